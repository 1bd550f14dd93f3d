/*
 * Menu-tree entry that instantiates the label prefab under the parent and returns its rectangle.
 * The localisation id goes to the base but is not handed to the label widget here.
 */
using UnityEngine;


public class HierarchyLabel : HierarchyItem {
  HLabelUI label;

  public HierarchyLabel(string locId) : base(locId) {
  }

  public override RectTransform Instantiate(Transform parent, HierarchyRepository hierarchyRepository) {
    label = GameObject.Instantiate(hierarchyRepository.Label, Vector3.zero, Quaternion.identity, parent);
    return label.gameObject.GetComponent<RectTransform>();
  }
}
