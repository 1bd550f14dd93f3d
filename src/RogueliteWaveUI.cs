using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the level script's wave progress: the share of the current wave run, the wave number out of
/// the total, and whether the wave is still flawless.
/// </summary>
public class RogueliteWaveUI : MonoBehaviour
{
	public Slider Progress;
	public Text WaveText;
	public GameObject FlawlessIcon;
	public GemSpawner GemSpawner;

	/// <summary>
	/// Progress is clamped to 0..1 and the wave number to the wave count (after the last wave the
	/// script reports one more).
	/// </summary>
	public void UpdateUI(float progress, int wave, int waveCount, bool flawless)
	{
		Progress.value = Mathf.Clamp01(progress);
		WaveText.text = Mathf.Min(wave, waveCount) + "/" + waveCount;
		FlawlessIcon.SetActive(flawless);
	}
}
