// Stand-in for InControl (InControl.InputControlType), not the package itself: the controller controls that the game binds; the host sets them with InputDevice.SetControl.
namespace InControl
{
    public enum InputControlType
    {
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        LeftBumper, RightTrigger,
        Start, Back, Command, Plus, Minus, Share
    }
}
