/*
 * Pulses the image while the player is alive with health at or below Threshold, and eases it to
 * clear otherwise. The pulse scales the starting colour, forced opaque, to between 0.5 and 1.0 of
 * itself, at Speed radians per timeline second.
 */
using UnityEngine;
using UnityEngine.UI;
using KartridgeTools;

public class HealthBorderUI : MonoBehaviour {
  public float Speed = 10;
  public float Threshold = 2;
  public Chronos.Timeline Timeline;
  Player player;
  Image image;
  Color color;

  void Start() {
    image = GetComponent<Image>();
    color = image.color;
    color.a = 1;
    WaitForPlayer.Wait(delegate(Player p) {
      player = p;
    });
  }

  void Update() {
    var active = player != null && player.Health.Value <= Threshold && player.Health.IsAlive;
    var flash = color * (Mathf.Sin(Timeline.time * Speed) * 0.25f + 0.75f);
    image.color = Color.Lerp(image.color, active ? flash : Color.clear, Timeline.deltaTime * 10);
  }
}
