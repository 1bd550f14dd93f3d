/*
 * Menu item that lets the player choose one of several labelled values of type T. Instantiate
 * builds a selector header and a pane under the given parent, creates one row per entry in the
 * pane's contents, and returns the header's rect as the item's own. Choosing a row stores its
 * index and passes that row's value to the callback. Row positions, the pane's place and the
 * header-to-first-row navigation are recomputed by UpdateLayout, which runs 0.1 seconds after the
 * rows are built and again 0.1 seconds after every language change.
 */
using UnityEngine;
using System;
using TMPro;
using InControl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using UnityEngine.EventSystems;
using Sirenix.Serialization;
using UnityEngine.Events;

public class HierarchyMulti<T> : HierarchyMultiBase {
	private HMultiSelectorUI multiSelector;
	private HPaneUI pane;

	private List<RectTransform> childRects = new List<RectTransform>();

	private List<KeyValuePair<string, T>> items;
	private Action<T> callback;

	public override string GetSelectedText () {
		// Guards both ends: an index of -1, or one at or past the list's end, yields the fallback
		// text instead of throwing; the result is used as a localization key by the selector.
		if (selected < 0 || selected >= items.Count) {
			return "Unknown Item";
		}
		return items[selected].Key;
	}

	public HierarchyMulti(string locId, List<KeyValuePair<string, T>> items, int selected, Action<T> callback) : base(locId, selected) {
		this.items = items;
		this.callback = callback;
	}

	private void UpdateSelectedIndex(int i) {
		this.selected = i;
		callback(items[i].Value);
	}

	private void CreateChildren(List<KeyValuePair<string, T>> items, HierarchyRepository hierarchyRepository) {
		DestroyUtil.DestroyChildren(pane.Contents);
		this.items = items;

		float y = 0;
		childRects.Clear();
		for (int i = 0; i < items.Count; i++) {
			// j copies the loop index so each row's click handler captures its own index rather
			// than the final value of i.
			int j = i;
			var item = items[i];
			var instance = GameObject.Instantiate(hierarchyRepository.MultiItem, Vector3.zero, Quaternion.identity, pane.Contents);
			var rect = instance.GetComponent<RectTransform>();
			childRects.Add(rect);
			instance.Initialize(this, item.Key, () => {
				UpdateSelectedIndex(j);
			});
			multiItems.Add(instance);

			// Rows stack downward and shift left by an eighth of their depth: two rows 20 high
			// give y of 21 then 42, placing them 3 and then 5 units left.
			y += Mathf.Round(rect.rect.height + 1);
			rect.anchoredPosition = Vector3.down * y + Vector3.right * Mathf.Round(y * -0.125f);
		}

		Game.Instance.StartCoroutine(DelayUpdateLayout(0.1f));
	}

	public override RectTransform Instantiate(Transform parent, HierarchyRepository hierarchyRepository) {
		base.Instantiate(parent, hierarchyRepository);

		multiSelector = GameObject.Instantiate(hierarchyRepository.MultiSelector, Vector3.zero, Quaternion.identity, parent);
		pane = GameObject.Instantiate(hierarchyRepository.Pane, Vector3.zero, Quaternion.identity, parent);
		pane.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

		multiSelector.Initialize(this, LocalizationId, pane, () => {
			if (multiSelector.Button.navigation.selectOnRight != null) {
				multiSelector.Button.navigation.selectOnRight.Select();
			}
		});
		pane.Initialize(LocalizationId, multiSelector.Button);

		CreateChildren(items, hierarchyRepository);

		Game.Instance.LocalizationManager.LanguageChanged += () => {
			Game.Instance.StartCoroutine(DelayUpdateLayout(0.1f));
		};

		return multiSelector.gameObject.GetComponent<RectTransform>();
	}

	private IEnumerator DelayUpdateLayout(float delay = 0.1f) {
		yield return new WaitForSeconds(delay);
		UpdateLayout();
	}

	public override void UpdateLayout() {
		// Returns early when called before Instantiate has created the pane.
		if (pane == null) { return; }
		pane.transform.localPosition = multiSelector.transform.localPosition + Vector3.right * 8 + Vector3.up * (multiSelector.GetComponent<RectTransform>().sizeDelta.y + 1);

		float y = 0;
		Selectable firstChild = null;
		foreach (var childRect in childRects) {
			if (firstChild == null) {
				firstChild = childRect.GetComponent<Selectable>();
			}

			y += Mathf.Round(childRect.rect.height + 1);
			childRect.localPosition = Vector3.down * y + Vector3.right * Mathf.Round(y * -0.125f);
		}

		UIUtils.SetupLoopingVerticalNavigation(pane.Contents, multiSelector.Button, null, false);
		// Explicit mode is set after the helper call so the header's right arrow leads to the
		// first row, or to nothing when there are no rows.
		var nav = multiSelector.Button.navigation;
		nav.mode = Navigation.Mode.Explicit;
		nav.selectOnRight = firstChild;
		multiSelector.Button.navigation = nav;
	}
}
