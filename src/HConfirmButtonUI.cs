/*
 * Turns a menu button into a two-step action: pressing it reveals a confirm button reached by
 * navigating right, and only pressing that confirm button runs the click action, hides it and
 * returns selection to the main button.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class HConfirmButtonUI : HButtonUI {
	public Button ConfirmButton;
	private GameObject lastSelected;

	public override void Initialize(string locId, Action clicked) {
		base.Initialize(locId, null);
		ConfirmButton.gameObject.SetActive(false);

		Button.onClick.AddListener(() => {
			ShowConfirm();
		});

		ConfirmButton.onClick.AddListener(() => {
			clicked();
			HideConfirm();
			Button.Select();
			lastSelected = null;
		});
	}

	private void ShowConfirm() {
		ConfirmButton.gameObject.SetActive(true);
		var nav = Button.navigation;
		nav.selectOnRight = ConfirmButton;
		Button.navigation = nav;
	}

	private void HideConfirm() {
		ConfirmButton.gameObject.SetActive(false);
		var nav = Button.navigation;
		nav.selectOnRight = null;
		Button.navigation = nav;
	}

	private void FixedUpdate() {
		// Hides the confirm button when focus moves from it back to the main button, or when focus
		// leaves the main button for anything but the confirm button.
		if (lastSelected == ConfirmButton.gameObject && Game.Instance.EventSystem.currentSelectedGameObject == Button.gameObject || lastSelected != Game.Instance.EventSystem.currentSelectedGameObject && lastSelected == Button.gameObject && Game.Instance.EventSystem.currentSelectedGameObject != ConfirmButton.gameObject) {
			HideConfirm();
		}
		lastSelected = Game.Instance.EventSystem.currentSelectedGameObject;
	}
}
