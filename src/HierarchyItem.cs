/*
 * Base node of the menu tree, holding a localisation id, a parent and a disabled flag. By default
 * it creates no widget, returning null, and does nothing on layout.
 */
using UnityEngine;

public class HierarchyItem {
  public string LocalizationId;
  public HierarchyItem Parent;
  public bool Disabled;

  public HierarchyItem() {
  }
  
  public HierarchyItem(string locId) {
    this.LocalizationId = locId;
  }

  public virtual RectTransform Instantiate(Transform parent, HierarchyRepository hierarchyRepository) {
    return null;
  }

  public virtual void UpdateLayout() {
  }
}
