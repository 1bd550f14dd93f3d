/*
 * Menu-tree entry for a pressable button. Instantiate picks the confirm prefab or the plain one
 * according to Confirm at that moment, and pressing the widget calls the callback with this item.
 * Setting Confirm later does not replace an existing widget.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class HierarchyButton : HierarchyItem {
  bool confirm;
  HButtonUI button;
  Action<HierarchyButton> callback;

  public bool Confirm {
    get => confirm;
    set => confirm = value;
  }

  public HierarchyButton(string locId, Action<HierarchyButton> callback, bool confirm = false) : base(locId) {
    this.callback = callback;
    this.confirm = confirm;
  }

  public override RectTransform Instantiate(Transform parent, HierarchyRepository hierarchyRepository) {
    button = GameObject.Instantiate(confirm ? hierarchyRepository.ConfirmButton : hierarchyRepository.Button, Vector3.zero, Quaternion.identity, parent);
    button.Initialize(LocalizationId, delegate() {
      callback(this);
    });
    return button.gameObject.GetComponent<RectTransform>();
  }
}
