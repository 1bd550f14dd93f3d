/*
 * Group node of a menu tree. Instantiate creates a selector button and a pane, instantiates every
 * child into the pane's contents, and returns the selector as this item's rectangle. UpdateLayout
 * stacks the child rectangles down the pane with a slight leftward slant, recurses into the
 * children, loops vertical navigation within the pane and points the selector's right link at the
 * first child. Instantiate must run before UpdateLayout, which reads the pane and the selector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HierarchyGroup : HierarchyItem {
  public List<HierarchyItem> Children = new List<HierarchyItem>();
  List<RectTransform> childRects = new List<RectTransform>();
  HGroupSelectorUI groupSelector;
  HPaneUI pane;

  bool forceVisible = false;

  public bool ForceVisible {
    get => forceVisible;
    set => forceVisible = value;
  }

  public HierarchyGroup(string locId, List<HierarchyItem> children = null, bool forceVisible = false) : base(locId) {
    this.forceVisible = forceVisible;
    if (children != null) {
      AddChildren(children);
    }
  }

  /// <summary>
  /// Sets Parent on each child and returns this group so calls can be chained.
  /// </summary>
  public HierarchyGroup AddChildren(List<HierarchyItem> children) {
    foreach (var child in children) {
      Children.Add(child);
      child.Parent = this;
    }
    return this;
  }

  public override RectTransform Instantiate(Transform parent, HierarchyRepository hierarchyRepository) {
    base.Instantiate(parent, hierarchyRepository);
    groupSelector = GameObject.Instantiate(hierarchyRepository.GroupSelector, Vector3.zero, Quaternion.identity, parent);
    pane = GameObject.Instantiate(hierarchyRepository.Pane, Vector3.zero, Quaternion.identity, parent);
    pane.ForceVisible = forceVisible;
    pane.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
    // Activating the selector moves focus to its right navigation target, which UpdateLayout sets
    // to the first child.
    groupSelector.Initialize(LocalizationId, pane, delegate {
      if (groupSelector.Button.navigation.selectOnRight != null) {
        groupSelector.Button.navigation.selectOnRight.Select();
      }
    });
    // A force-visible group hides its selector, so its pane shows without one.
    if (forceVisible) {
      groupSelector.gameObject.SetActive(false);
    }
    pane.Initialize(LocalizationId, groupSelector.Button);
    foreach (var child in Children) {
      var childRect = child.Instantiate(pane.Contents, hierarchyRepository);
      // Children that return no rectangle, as the base item does, are logged and left out of
      // layout.
      if (childRect == null) {
        Debug.Log("null rt: " + child);
        continue;
      }
      childRects.Add(childRect);
    }

    // Text size can change with language, so layout is redone after a 0.1 s wait.
    Game.Instance.LocalizationManager.LanguageChanged += delegate {
      Game.Instance.StartCoroutine(DelayUpdateLayout());
    };

    return groupSelector.gameObject.GetComponent<RectTransform>();
  }

  IEnumerator DelayUpdateLayout(float delay = 0.1f) {
    yield return new WaitForSeconds(delay);
    UpdateLayout();
  }

  public override void UpdateLayout() {
    // Places the pane 8 units right of the selector and one unit above the selector's height.
    pane.transform.localPosition = groupSelector.transform.localPosition + Vector3.right * 8 + Vector3.up * (groupSelector.GetComponent<RectTransform>().sizeDelta.y + 1);
    var y = 0f;
    Selectable firstChild = null;
    foreach (var childRect in childRects) {
      if (firstChild == null) {
        firstChild = childRect.GetComponent<Selectable>();
      }
      // Each child sits one unit below its predecessor's rounded height. The x offset is -y/8
      // rounded, so a child 40 units down sits 5 units left.
      y += (float)Math.Round(childRect.rect.height + 1);
      childRect.localPosition = Vector3.down * y + Vector3.right * (float)Math.Round(y * -0.125f);
    }
    foreach (var child in Children) {
      child.UpdateLayout();
    }
    UIUtils.SetupLoopingVerticalNavigation(pane.Contents, groupSelector.Button);
    var nav = groupSelector.Button.navigation;
    nav.mode = Navigation.Mode.Explicit;
    nav.selectOnRight = firstChild;
    groupSelector.Button.navigation = nav;
  }
}
