/*
 * Sets up a localized menu button that runs an optional click action and paints its text white
 * while the event system has this object selected.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class HButtonUI : MonoBehaviour {
	public Button Button;
	public LocalizedTextUI LocalizedTextUI;
	private TextMeshProUGUI text;

	private Color baseColor;

	public virtual void Initialize(string locId, Action clicked = null) {
		LocalizedTextUI.SetKey(locId);
		text = GetComponentInChildren<TextMeshProUGUI>();
		baseColor = text.color;
		if (clicked != null) {
			Button.onClick.AddListener(() => {
				clicked();
			});
		}
	}

	/// <summary>
	/// Needs Initialize to have run first, since text and baseColor are only captured there.
	/// </summary>
	private void Update() {
		text.color = Game.Instance.EventSystem.currentSelectedGameObject == gameObject ? Color.white : baseColor;
	}
}
