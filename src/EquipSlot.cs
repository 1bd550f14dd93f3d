/*
 * One horizontal row of equippable choices. It links each item's Selectable to its left and right
 * neighbours and to the chosen item of the rows above and below. Each frame it records which of
 * its items has UI focus and eases the border tint, the item visibility and the row's horizontal
 * scroll toward the current choice. SetupNavigation must run after Above and Below are assigned,
 * and again whenever a neighbouring row's Selected changes, because the up and down targets are
 * copied only at that moment.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
 using InControl;

public class EquipSlot : MonoBehaviour {
  public Image Border;
  public List<EquipItem> Items;
  public EquipItem Selected;
  public Transform ItemTransform;
  public EquipSlot Above, Below;
  public float Smooth = 15f;

  Canvas canvas;
  EventSystem eventSystem;

  void Start() {
    this.eventSystem = GameObject.FindObjectOfType<EventSystem>();
    canvas = GetComponentInParent<Canvas>();
  }

  /// <summary>
  /// Up and down lead to the neighbour rows' chosen items, not to the item in the same column.
  /// Passing null for left or right leaves that end of the pair without a horizontal link.
  /// </summary>
  void Connect(EquipItem left, EquipItem right) {
    var aboveItem = Above != null && Above.Selected != null ? Above.Selected.Selectable : null;
    var belowItem = Below != null && Below.Selected != null ? Below.Selected.Selectable : null;
    if (left != null) {
      var aNav = left.Selectable.navigation;
      aNav.selectOnRight = right != null ? right.Selectable : null;
      aNav.selectOnUp = aboveItem;
      aNav.selectOnDown = belowItem;
      left.Selectable.navigation = aNav;
    }
    if (right != null) {
      var aNav = right.Selectable.navigation;
      aNav.selectOnLeft = left != null ? left.Selectable : null;
      aNav.selectOnUp = aboveItem;
      aNav.selectOnDown = belowItem;
      right.Selectable.navigation = aNav;
    }
  }

  public void SetupNavigation() {
    if (Items.Count == 0) {
      return;
    }

    if (Selected == null) {
      Selected = Items[0];
    }

    EquipItem prev = null;
    // Pairs each item with its predecessor, so items A, B, C become A<->B<->C. The first call
    // links nothing on the left, and the final Connect(prev, null) clears the last item's right
    // link.
    for (var i = 0; i < Items.Count; i++) {
      var cur = Items[i];
      Connect(prev, cur);
      prev = cur;
    }
    Connect(prev, null);
  }

  void Update() {
    var somethingSelected = false;
    foreach (var item in Items) {
      if (eventSystem.currentSelectedGameObject == item.gameObject) {
        Selected = item;
        somethingSelected = true;
        break;
      }
    }
    Border.color = Color.Lerp(Border.color, Color.white * (somethingSelected ? 0.85f : 0.7f), Time.deltaTime * Smooth);
    foreach (var item in Items) {
      // Items other than Selected fade to clear only while no item in this row has focus; while
      // the row is focused, every item shows.
      item.Image.color = Color.Lerp(item.Image.color, Selected == item || somethingSelected ? Color.white : Color.clear, Time.deltaTime * Smooth);
    }
    if (Selected == null) {
      return;
    }
    // Slides ItemTransform so that the chosen item's local x, divided by the canvas's
    // referencePixelsPerUnit, is offset back toward x = 0.
    ItemTransform.position = new Vector3(
      Mathf.Lerp(ItemTransform.position.x, -Selected.transform.localPosition.x / canvas.referencePixelsPerUnit, Time.deltaTime * Smooth),
      ItemTransform.position.y,
      ItemTransform.position.z
    );
  }
}
