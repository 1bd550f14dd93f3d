using System;
using System.Linq;
using InControl;
using UnityEngine;

/// <summary>
/// The input settings Game holds: the gameplay and menu action sets, their rebinding, and their
/// bindings kept in PlayerPrefs.
/// </summary>
public class Controls : MonoBehaviour
{
	public PlayerActions PlayerActions { get; private set; }
	public MenuActions MenuActions { get; private set; }

	public event InputDeviceChangeHandler DeviceChanged;

	float aimX = 1;

	public Vector3 AimDirection
	{
		get
		{
			var x = PlayerActions.Move.X;
			if (x != 0)
			{
				aimX = x > 0 ? 1 : -1;
			}
			var y = PlayerActions.Move.Y + PlayerActions.LookUp.Value - PlayerActions.LookDown.Value;
			return new Vector3(aimX, Mathf.Clamp(y, -1, 1), 0);
		}
	}

	void Awake()
	{
		PlayerActions = new PlayerActions();
		MenuActions = new MenuActions();
		if (PlayerPrefs.HasKey("PlayerActions"))
		{
			PlayerActions.Load(PlayerPrefs.GetString("PlayerActions"));
		}
		if (PlayerPrefs.HasKey("MenuActions"))
		{
			MenuActions.Load(PlayerPrefs.GetString("MenuActions"));
		}
		InputManager.OnActiveDeviceChanged += OnActiveDeviceChanged;
	}

	void OnDestroy()
	{
		InputManager.OnActiveDeviceChanged -= OnActiveDeviceChanged;
	}

	void OnActiveDeviceChanged(InputDevice device)
	{
		DeviceChanged?.Invoke(device);
	}

	public void Save()
	{
		PlayerPrefs.SetString("PlayerActions", PlayerActions.Save());
		PlayerPrefs.SetString("MenuActions", MenuActions.Save());
	}

	public void ResetControls()
	{
		PlayerActions.Reset();
		MenuActions.Reset();
		Save();
	}

	/// <summary>
	/// Listens for the next input of deviceClass and makes it the action's binding for that class,
	/// replacing the first one it has. The bindings of menu Back are refused for gameplay actions.
	/// Calls back with the new binding once saved, or with null when the rebind failed.
	/// </summary>
	public void RebindAction(PlayerActionSet set, PlayerAction action, InputDeviceClass deviceClass, Action<BindingSource> callback)
	{
		action.ListenOptions = new BindingListenOptions
		{
			IncludeKeys = deviceClass == InputDeviceClass.Keyboard,
			IncludeControllers = deviceClass == InputDeviceClass.Controller,
			OnBindingFound = (a, binding) =>
			{
				if (set != MenuActions && MenuActions.Back.Bindings.Any(d => d.Name == binding.Name))
				{
					a.StopListeningForBinding();
					callback(null);
					return false;
				}
				return true;
			},
			OnBindingAdded = (a, binding) =>
			{
				Save();
				callback(binding);
			},
			OnBindingRejected = (a, binding, reason) =>
			{
				a.StopListeningForBinding();
				callback(null);
			},
		};
		action.ListenForBindingReplacing(action.Bindings.FirstOrDefault(d => d.DeviceClass == deviceClass));
	}
}
