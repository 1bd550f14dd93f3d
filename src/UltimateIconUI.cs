/*
 * On each physics step, mirrors the player's ultimate on the HUD: its icon, a tint and an animator
 * flag for whether it can be used, and button text that fades in while it is usable. A sound plays
 * each time it becomes usable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UltimateIconUI : MonoBehaviour
{
    public Image Image;
    public SpriteRenderer[] Glow;
    public Animator Animator;
    public Color CanUseColor;
    public Color CantUseColor;
    public TextMeshProUGUI ButtonText;
    public AudioClip ChargedClip;

    private bool lastCanUse;

    public void FixedUpdate()
    {
        // Without a player or an ultimate, only the button text is hidden; the other visuals keep
        // their last state.
        if (Player.Instance == null || Player.Instance.UltimateAction.Ultimate == null)
        {
            ButtonText.enabled = false;
            return;
        }

        ButtonText.enabled = true;

        Image.sprite = Player.Instance.UltimateAction.Ultimate.Icon;
        Image.color = Player.Instance.UltimateAction.Ultimate.CanUse ? CanUseColor : CantUseColor;
        Animator.SetBool("CanUse", Player.Instance.UltimateAction.Ultimate.CanUse);
        ButtonText.color = Color.Lerp(ButtonText.color, Player.Instance.UltimateAction.Ultimate.CanUse ? Color.white : Color.clear, Time.fixedDeltaTime * 10);

        // lastCanUse starts false, so an ultimate that is already usable on the first step also
        // plays the clip.
        if (!lastCanUse && Player.Instance.UltimateAction.Ultimate.CanUse)
        {
            SoundManager.PlayAtPosition(Vector3.zero, ChargedClip, 1);
        }

        lastCanUse = Player.Instance.UltimateAction.Ultimate.CanUse;
    }
}
