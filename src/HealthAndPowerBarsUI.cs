/*
 * Draws the player's health as one nib per point of maximum health, and ultimate power as one nib
 * per ultimate cost. Both nib lists are rebuilt from the templates whenever the player's values
 * change. Health nibs switch between full and empty sprites and spawn short flash copies for each
 * point gained or lost. FixedUpdate slides health nibs toward their stride positions and
 * alternates each full power nib between the flash sprite and its normal sprite. All of this waits
 * until WaitForPlayer supplies the player.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class HealthAndPowerBarsUI : MonoBehaviour {
  public RectTransform HealthGroup, PowerGroup;
  public Image HealthNib, PowerNib, PowerDeco;
  public Sprite HealthEmptySprite, HealthFullSprite, HealthFlashSprite;
  public Sprite[] PowerNibSprites;
  public Sprite PowerNibFlashSprite;
  public float HealthNibStride = 9f, PowerNibStride = 6f;
  public Chronos.Timeline Timeline;
  Player player;
  List<Image> healthNibs = new List<Image>();
  List<Image> powerNibs = new List<Image>();
  float lastHealth, lastHealthMax;

  /// <summary>
  /// The templates are hidden and moved under this object, so only their clones appear in the
  /// groups.
  /// </summary>
  void Start() {
    HealthNib.gameObject.SetActive(false);
    PowerNib.gameObject.SetActive(false);
    HealthNib.transform.SetParent(transform);
    PowerNib.transform.SetParent(transform);
    WaitForPlayer.Wait(delegate(Player player) {
      this.player = player;
      UpdateHealthUI(player);
      UpdatePowerUI(player);
      player.Health.Changed += delegate(ValueContainer container, float oldValue) {
        UpdateHealthUI(player);
      };
      player.UltimatePower.Changed += delegate(ValueContainer container, float oldValue) {
        UpdatePowerUI(player);
      };
    });
  }

  /// <summary>
  /// Grows or shrinks nibs to count and reports whether anything changed. New nibs are placed at
  /// index times width, so growing from 2 to 4 puts them at 2w and 3w. Removal takes nibs from the
  /// front; FixedUpdate then slides the remaining health nibs to i times stride.
  /// </summary>
  bool HandleList(int count, List<Image> nibs, RectTransform parent, Image prefab, float width) {
    if (nibs.Count < count) {
      // add nibs
      var c = count - nibs.Count;
      for (var i = 0; i < c; i++) {
        var nib = Instantiate(prefab, Vector3.zero, Quaternion.identity, parent);
        nib.gameObject.SetActive(true);
        nibs.Add(nib);
        nib.transform.localPosition = new Vector3((nibs.Count()-1) * width, 0, 0);
      }
      return true;
    }
    else if (nibs.Count > count) {
      // remove nibs
      var c = nibs.Count - count;
      for (var i = 0; i < c; i++) {
        var nib = nibs.First();
        nibs.Remove(nib);
        DestroyImmediate(nib.gameObject);
      }
      return true;
    }
    return false;
  }

  void UpdateHealthUI(Player player) {
    HandleList((int)player.Health.Max, healthNibs, HealthGroup, HealthNib, HealthNibStride);
    for (var i = 0; i < healthNibs.Count; i++) {
      // Nib i stands for health point i+1, so with Value 2.5, nibs 0 and 1 are full and nib 2 is
      // empty.
      healthNibs[i].sprite = (i+1) > player.Health.Value ? HealthEmptySprite : HealthFullSprite;
      // Falling from 5 to 3 flashes nibs 3 and 4 as lost. Rising from 3 to 5 flashes the same nibs
      // as gained, since gains cover indices from the old value up to just below the new one.
      var hasLostHealth = player.Health.Value < lastHealth && (i+1) <= lastHealth && (i+1) > player.Health.Value;
      var hasGainedHealth = player.Health.Value > lastHealth && (i >= lastHealth) && (i < player.Health.Value);
      if (hasLostHealth) {
        StartCoroutine(ExitNib(healthNibs[i]));
      }
      if (hasGainedHealth) {
        StartCoroutine(EnterNib(healthNibs[i]));
      }
    }
    lastHealth = player.Health.Value;
    lastHealthMax = player.Health.Max;
  }

  /// <summary>
  /// Copies the nib, centred on its world corners, with a centred pivot so that later scaling grows
  /// around its middle; the copy shares the nib's parent.
  /// </summary>
  Image CreateFlashNib(Image baseNib) {
    var corners = new Vector3[4];
    baseNib.rectTransform.GetWorldCorners(corners);
    var position = Vector3.Lerp(corners[0], corners[2], 0.5f);
    position.z = 0;
    var nib = Instantiate(baseNib, position, baseNib.rectTransform.rotation, baseNib.rectTransform.parent);
    nib.rectTransform.pivot = Vector2.one * 0.5f;
    return nib;
  }

  /// <summary>
  /// Fades in at 3 alpha per timeline second, about a third of a second, while shrinking from
  /// double size. It then fades out at the same rate and destroys itself. Steps run on fixed
  /// updates.
  /// </summary>
  IEnumerator EnterNib(Image baseNib, float delay = 0) {
    if (delay > 0) {
      yield return Timeline.WaitForSeconds(delay);
    }
    var nib = CreateFlashNib(baseNib);
    nib.sprite = HealthFlashSprite;
    nib.transform.localScale = Vector3.one * 2;
    nib.color = new Color(1, 1, 1, 0);
    while (nib.color.a < 1f) {
      nib.color += new Color(0, 0, 0, Timeline.fixedDeltaTime * 3);
      nib.transform.localScale = Vector3.Lerp(nib.transform.localScale, Vector3.one, Timeline.fixedDeltaTime * 5);
      yield return new WaitForFixedUpdate();
    }
    while (nib.color.a > 0f) {
      nib.color -= new Color(0, 0, 0, Timeline.fixedDeltaTime * 3);
      yield return new WaitForFixedUpdate();
    }
    Destroy(nib.gameObject);
  }

  /// <summary>
  /// Starts from the base nib's colour, loses 3 alpha per timeline second and grows by that
  /// fraction each fixed step, then destroys itself.
  /// </summary>
  IEnumerator ExitNib(Image baseNib, float delay = 0) {
    if (delay > 0) {
      yield return Timeline.WaitForSeconds(delay);
    }
    var nib = CreateFlashNib(baseNib);
    nib.sprite = HealthFlashSprite;
    while (nib.color.a > 0f) {
      nib.color -= new Color(0, 0, 0, Timeline.fixedDeltaTime * 3);
      nib.transform.localScale *= (1 + Timeline.fixedDeltaTime * 3);
      yield return new WaitForFixedUpdate();
    }
    Destroy(nib.gameObject);
  }

  void UpdatePowerUI(Player player) {
    if (player.UltimateAction.Ultimate == null) {
      return;
    }
    // One nib per full ultimate: Max 100 with Cost 30 gives ceil(3.33) = 4 nibs, and the last one
    // fills only to a third.
    var count = Mathf.CeilToInt(player.UltimatePower.Max / player.UltimateAction.Ultimate.Cost);
    // The decoration is placed just past the last nib, and only when the count changed.
    if (HandleList(count, powerNibs, PowerGroup, PowerNib, PowerNibStride)) {
      PowerDeco.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(
        RectTransform.Edge.Left,
        powerNibs.Count * PowerNibStride,
        PowerDeco.sprite.rect.width);
    }
    for (var i = 0; i < powerNibs.Count; i++) {
      // Segment i fills with the power between i*Cost and (i+1)*Cost, clamped to 0..1, and picks a
      // proportional sprite. With 5 sprites and fill 0.5, the index is 2.
      var segmentFill = Mathf.Clamp01((player.UltimatePower.Value - i * player.UltimateAction.Ultimate.Cost) / player.UltimateAction.Ultimate.Cost);
      powerNibs[i].sprite = PowerNibSprites[Mathf.RoundToInt(segmentFill * (PowerNibSprites.Count() - 1))];
    }
  }

  void FixedUpdate() {
    if (player == null) {
      return;
    }
    for (var i = 0; i < healthNibs.Count; i++) {
      var x = Mathf.Lerp(healthNibs[i].rectTransform.localPosition.x, i * HealthNibStride, Timeline.fixedDeltaTime * 5);
      healthNibs[i].rectTransform.localPosition = new Vector3(x, 0f, 0f);
    }
    for (var i = 0; i < powerNibs.Count; i++) {
      var segmentFill = Mathf.Clamp01((player.UltimatePower.Value - i * player.UltimateAction.Ultimate.Cost) / player.UltimateAction.Ultimate.Cost);
      // A full segment alternates on each fixed step: it shows the flash sprite when that isn't
      // showing, otherwise the top normal sprite.
      var shouldFlash = segmentFill == 1 && powerNibs[i].sprite != PowerNibFlashSprite;
      powerNibs[i].sprite = shouldFlash ? PowerNibFlashSprite : PowerNibSprites[Mathf.RoundToInt(segmentFill * (PowerNibSprites.Count() - 1))];
    }
  }
}
