/*
 * Fills the end-of-level panel of a campaign level with preformatted strings and plays the
 * animator trigger named after the result. After half a second it moves menu focus to Exit on
 * success, or to Retry otherwise. Retry reloads the active scene, and the map action loads the
 * map, both through the game's fade.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CampaignLevelResultUI : MonoBehaviour
{
	public Animator Animator;

	public Text GemsText;
	public TextMeshProUGUI LevelText;
	public Text WaveText;
	public Text TotalGemsText;
	public Text TimeText;
	public Text TriesText;
	public Button RetryButton;
	public Button ExitButton;
	public Button SubmitButton;

	public void Show(CampaignLevelResult result, string levelText, string wave, string gems, string totalGems, string time, string tries)
	{
		// The trigger name is the enum member's name, so the animator needs a trigger for each
		// result value it is shown with.
		Animator.SetTrigger(result.ToString());
		GemsText.text = gems;
		LevelText.text = levelText;
		WaveText.text = wave;
		TotalGemsText.text = totalGems;
		TimeText.text = time;
		TriesText.text = tries;

		StartCoroutine(SelectButton(result));
	}

	IEnumerator SelectButton(CampaignLevelResult result)
	{
		// Endless results leave the selection unchanged.
		if (result == CampaignLevelResult.Endless) { yield break; }

		yield return new WaitForSeconds(.5f);

		Game.Instance.EventSystem.SetSelectedGameObject(result == CampaignLevelResult.Success ? ExitButton.gameObject : RetryButton.gameObject);
	}

	public void DoRetry()
	{
		// Reloads the current scene by its name, passing "campaign" as the second argument.
		Game.Instance.FadeThenLoadScene(SceneManager.GetActiveScene().name, "campaign");
	}

	public void DoGoToMap()
	{
		Game.Instance.FadeThenLoadScene("Map", "");
	}
}
