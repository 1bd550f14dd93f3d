/*
 * Boss health bar. The slider and text refresh only when the Health Hurt event fires, while the
 * canvas group fades toward Visible at a rate of 10 per second of the game clock.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHealthBar : MonoBehaviour
{
    public Health Health;
    public Slider Slider;
    public Text Text;
    public CanvasGroup HealthCanvasGroup;
    public bool Visible;

    private void Start()
    {
        Health.Hurt += () =>
        {
            // Fraction for the slider, e.g. 250 of 1000 gives 0.25.
            Slider.value = Health.Value / Health.Max;
            Text.text = Mathf.FloorToInt(Health.Value) + "/" + Mathf.FloorToInt(Health.Max);
        };
    }

    private void FixedUpdate()
    {
        HealthCanvasGroup.alpha = Mathf.Lerp(HealthCanvasGroup.alpha, Visible ? 1 : 0, Game.Instance.GameClock.fixedDeltaTime * 10);
    }
}
