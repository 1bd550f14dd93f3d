/*
 * Shared state for choice entries: the index of the chosen option and the option widgets in order.
 * An item counts as selected when its list position equals that index, so an item missing from the
 * list matches only when the index is -1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HierarchyMultiBase : HierarchyItem {
  protected int selected;
  protected List<HMultiItemUI> multiItems = new List<HMultiItemUI>();

  public HierarchyMultiBase(string locId, int selected) : base(locId) {
    this.selected = selected;
  }

  public bool IsSelected(HMultiItemUI item) {
    return this.selected == multiItems.IndexOf(item);
  }

  public virtual string GetSelectedText() {
    return "base";
  }
}
