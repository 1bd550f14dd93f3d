/*
 * Localized checkbox row that starts in the given state and forwards each change to the callback
 * before setting isOn to that same value.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class HToggleUI : MonoBehaviour {
	public Toggle Toggle;
	public LocalizedTextUI LocalizedTextUI;

	public void Initialize(string locId, bool selected, Action<bool> callback) {
		LocalizedTextUI.SetKey(locId);

		Toggle.isOn = selected;
		Toggle.onValueChanged.AddListener((bool isOn) => {
			callback(isOn);
			Toggle.isOn = isOn;
		});
	}
}
