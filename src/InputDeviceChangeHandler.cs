/// <summary>
/// Callback that receives the InControl input device involved in a change.
/// </summary>
public delegate void InputDeviceChangeHandler(InControl.InputDevice device);
