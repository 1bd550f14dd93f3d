/*
 * Header button for a multi-option setting: like the group selector, it places its pane once and
 * highlights while it or a pane child is selected. It also shows the current choice by keeping a
 * second localized text keyed to the owning item's selected text.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HMultiSelectorUI : MonoBehaviour {
	public Button Button;
	public LocalizedTextUI LocalizedTextUI;
	public LocalizedTextUI LocalizedValueTextUI;
	public Image Image;
	public Color HilightColor = Color.gray;

	private HierarchyMultiBase hierarchyMulti;
	private HPaneUI pane;
	private EventSystem eventSystem;
	private Color baseColor;
	private bool hasPositioned = false;

	public void Initialize(HierarchyMultiBase hierarchyMulti, string locId, HPaneUI pane, Action callback) {
		this.hierarchyMulti = hierarchyMulti;
		baseColor = Image.color;

		this.pane = pane;
		LocalizedTextUI.SetKey(locId);
		eventSystem = FindObjectOfType<EventSystem>();
		Button.onClick.AddListener(() => { callback(); });
	}

	private void FixedUpdate() {
		if (!hasPositioned) {
			var rect = GetComponent<RectTransform>();
			pane.GetComponent<RectTransform>().anchoredPosition = Vector2.right * 16 + rect.anchoredPosition + Vector2.up * Mathf.Round(rect.WorldRect().height * 16);
			hasPositioned = true;
		}

		var selected = Button.gameObject == eventSystem.currentSelectedGameObject || (eventSystem.currentSelectedGameObject != null && eventSystem.currentSelectedGameObject.transform.IsChildOf(pane.Contents));

		Image.color = selected ? HilightColor : baseColor;

		var key = hierarchyMulti.GetSelectedText();
		// Comparing first means the value text is only re-keyed when the selection changes, not on
		// every fixed update.
		if (LocalizedValueTextUI.Key != key) {
			LocalizedValueTextUI.SetKey(key);
		}
	}
}
