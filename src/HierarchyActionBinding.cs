/*
 * Menu-tree entry for one input action's binding. Instantiate uses the controller prefab when the
 * device class is Controller and the general binding prefab otherwise. It initialises the widget
 * with the action, device class and prefix, and links the widget back to this item.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class HierarchyActionBinding : HierarchyItem {
  HActionBindingUI button;
  InputDeviceClass inputDeviceClass;
  string prefix;
  PlayerAction action;

  /// <summary>
  /// Uses the parameterless base constructor, so LocalizationId stays unset.
  /// </summary>
  public HierarchyActionBinding(PlayerAction action, InputDeviceClass inputDeviceClass, string prefix) {
    this.action = action;
    this.prefix = prefix;
    this.inputDeviceClass = inputDeviceClass;
  }

  public override RectTransform Instantiate(Transform parent, HierarchyRepository hierarchyRepository) {
    button = GameObject.Instantiate(
      inputDeviceClass == InputDeviceClass.Controller ? hierarchyRepository.ActionBindingController : hierarchyRepository.ActionBinding,
      Vector3.zero, Quaternion.identity, parent
    );
    button.Initialize(this.action, inputDeviceClass, prefix);
    button.Item = this;
    return button.gameObject.GetComponent<RectTransform>();
  }
}
