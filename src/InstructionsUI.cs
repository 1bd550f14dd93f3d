/*
 * Instructions screen that selects its default control, lists each player action with its keyboard
 * binding names, fades in, and loads the Menu scene when the menu back action is pressed.
 */
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class InstructionsUI : MonoBehaviour {
	public GameObject DefaultSelected;
	public Text KeyboardBindings;
	private bool wasPaused;

	// Use this for initialization
	void Start() {
		Game.Instance.EventSystem.SetSelectedGameObject(DefaultSelected);
		UpdateKeyboardBindingsText();
		Game.Instance.FadeIn();
	}

	private void UpdateKeyboardBindingsText() {
		var actions = Game.Instance.Controls.PlayerActions;
		string text = "";
		foreach (var action in actions.Actions) {
			text += $"<color=#aaaf>[{action.Name}]</color> " + System.String.Join(", ", action.Bindings.Where(b => b.DeviceClass == InputDeviceClass.Keyboard).Select(b => b.Name).ToArray()) + "\n";
		}
		KeyboardBindings.text = text;
	}

	void Update() {
		// Comparing with last frame's Paused flag catches the frame a pause ends, then re-selects
		// the default control and rebuilds the list from the current bindings.
		if (wasPaused && !Game.Instance.Paused) {
			Game.Instance.EventSystem.SetSelectedGameObject(DefaultSelected);
			UpdateKeyboardBindingsText();
		}
		if (Game.Instance.Controls.MenuActions.Back.WasPressed) {
			Game.Instance.FadeThenLoadScene("Menu", "");
		}
		wasPaused = Game.Instance.Paused;
	}
}
