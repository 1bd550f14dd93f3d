/*
 * Drives one row of the controls menu that shows and rebinds a single input action for either
 * keyboard or controller. Initialize stores the action, device class and localization prefix, then
 * subscribes to device and language changes so the shown binding text is re-read from the
 * localization manager. Clicking the main button shows a listen prompt and asks the controls to
 * rebind, with a success or failure notice when the callback fires. The clear button removes the
 * bindings of the row's device class, or resets all bindings for menu rows, then saves shortly
 * after.
 */
using InControl;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class HActionBindingUI : MonoBehaviour {
	public Button Button;
	public Button ClearButton;
	public LocalizedTextUI LocalizedTextUI;

	public TextMeshProUGUI BindingText;
	public HierarchyItem Item;
	private EventSystem eventSystem;
	private Color baseColor;
	private PlayerAction action;
	private InputDeviceClass inputDeviceClass;
	private string prefix;

	public void UpdateBindingText() {
		// The key uses the action name as written, e.g. prefix "player_" and action "Jump" give
		// "$key_player_Jump", while the label key in Initialize lower-cases it to
		// "player_action_jump".
		string key = "$key_" + prefix + action.Name;
		BindingText.text = Game.Instance.LocalizationManager.GetKeyText(key, inputDeviceClass);
	}

	public void Initialize(PlayerAction action, InputDeviceClass inputDeviceClass, string prefix = "player_") {
		this.action = action;
		this.inputDeviceClass = inputDeviceClass;
		this.prefix = prefix;
		LocalizedTextUI.SetKey(prefix + "action_" + action.Name.ToLower());

		UpdateBindingText();

		Game.Instance.Controls.DeviceChanged += (InputDevice d) => {
			UpdateBindingText();
		};

		Game.Instance.LocalizationManager.LanguageChanged += () => {
			UpdateBindingText();
		};

		LocalizationManager loc = Game.Instance.LocalizationManager;

		Button.onClick.AddListener(() => {
			BindingText.text = loc.GetString("options_controls_" + (inputDeviceClass == InputDeviceClass.Controller ? "controller" : "keyboard") + "_listen");

			// The action set is chosen by membership: an action found in PlayerActions rebinds
			// there, and any other action is treated as a menu action.
			Game.Instance.Controls.RebindAction(Game.Instance.Controls.PlayerActions.Actions.Contains(action) ? Game.Instance.Controls.PlayerActions : Game.Instance.Controls.MenuActions, action, inputDeviceClass, (BindingSource bs) => {
				string actionText = loc.GetString(prefix + "action_" + action.Name.ToLower());
				string bindingText = loc.GetKeyText("$key_" + prefix + action.Name, inputDeviceClass);

				if (bs == null) {
					Game.Instance.Notify(loc.GetString("options_bind_failure", actionText, bindingText), Game.Instance.Icons.Error);
				} else {
					Game.Instance.Notify(loc.GetString("options_bind_success", actionText, bindingText), Game.Instance.Icons.Ok);
				}
				UpdateBindingText();
			});
		});

		ClearButton.onClick.AddListener(() => {
			if (prefix.StartsWith("menu")) {
				action.ResetBindings();
			} else {
				// Bindings are copied into an array first, so the loop does not walk the same
				// collection that RemoveBinding alters.
				var copy = new BindingSource[action.Bindings.Count];

				action.Bindings.CopyTo(copy, 0);
				foreach (var binding in copy) {
					if ((inputDeviceClass == InputDeviceClass.Controller && binding is DeviceBindingSource) || (inputDeviceClass == InputDeviceClass.Keyboard && binding is KeyBindingSource)) {
						action.RemoveBinding(binding);
					}
				}
			}
			// Saving is deferred by 0.1 seconds through Invoke by method name, so SaveControls
			// must keep that exact name.
			Invoke("SaveControls", 0.1f);
		});
	}

	// The row is usable only while its menu item is not Disabled.
	void Update() {
		Button.interactable = ClearButton.interactable = !Item.Disabled;
	}

	private void SaveControls() {
		Game.Instance.Controls.Save();
	}
}
