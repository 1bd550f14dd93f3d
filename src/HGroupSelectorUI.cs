/*
 * Header button for a group of menu items shown in a side pane; clicking runs the given callback,
 * and the header image takes the highlight colour while the header or anything inside the pane's
 * contents is selected.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class HGroupSelectorUI : MonoBehaviour {
	public Button Button;
	public LocalizedTextUI LocalizedTextUI;
	public Image Image;
	public Color HilightColor = Color.gray;

	private HPaneUI pane;
	private EventSystem eventSystem;
	private Color baseColor;
	private bool hasPositioned = false;

	public void Initialize(string locId, HPaneUI pane, Action callback) {
		baseColor = Image.color;

		this.pane = pane;
		LocalizedTextUI.SetKey(locId);
		eventSystem = FindObjectOfType<EventSystem>();
		Button.onClick.AddListener(() => { callback(); });
	}

	private void FixedUpdate() {
		if (!hasPositioned) {
			var rect = GetComponent<RectTransform>();
			// Placed once on the first fixed update: 16 units right of this header and raised by
			// its world height times 16, rounded.
			pane.GetComponent<RectTransform>().anchoredPosition = Vector2.right * 16 + rect.anchoredPosition + Vector2.up * Mathf.Round(rect.WorldRect().height * 16);
			hasPositioned = true;
		}

		var selected = Button.gameObject == eventSystem.currentSelectedGameObject || (eventSystem.currentSelectedGameObject != null && eventSystem.currentSelectedGameObject.transform.IsChildOf(pane.Contents));

		Image.color = selected ? HilightColor : baseColor;
	}
}
