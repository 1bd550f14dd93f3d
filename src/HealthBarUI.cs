/*
 * Shows the player's health, floored to whole points, on a segmented bar and redraws it on every
 * health change once the player exists. While a player instance exists, it also fades the group in
 * at two alpha per second.
 */
using UnityEngine;
using KartridgeTools;

public class HealthBarUI : MonoBehaviour {
  public SegmentedBarUI Bar;
  public CanvasGroup CanvasGroup;

  void Start() {
    WaitForPlayer.Wait(delegate(Player player) {
      Player.Instance.Health.Changed += delegate(ValueContainer healthContainer, float oldValue) {
        UpdateUI();
      };
      UpdateUI();
    });
  }

  void FixedUpdate() {
    if (Player.Instance == null) {
      return;
    }
    CanvasGroup.alpha = Mathf.Min(CanvasGroup.alpha + Time.fixedDeltaTime * 2, 1);
  }

  void UpdateUI() {
    if (Player.Instance == null) {
      return;
    }
    Bar.Set(Mathf.FloorToInt(Player.Instance.Health.Max), Mathf.FloorToInt(Player.Instance.Health.Value), 0);
  }
}
