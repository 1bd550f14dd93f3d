// Stand-in for InControl's default UI input (what InControlInputModule reads), not the package itself: move by
// arrows, D-pad or left stick, submit by Return or Action1, cancel by Escape or Action2.
namespace InControl
{
    internal class InputModuleActions : PlayerActionSet
    {
        public readonly PlayerTwoAxisAction Move;
        public readonly PlayerAction Submit, Cancel;

        public InputModuleActions()
        {
            var left = Create("Left", Key.LeftArrow, InputControlType.DPadLeft, InputControlType.LeftStickLeft);
            var right = Create("Right", Key.RightArrow, InputControlType.DPadRight, InputControlType.LeftStickRight);
            var down = Create("Down", Key.DownArrow, InputControlType.DPadDown, InputControlType.LeftStickDown);
            var up = Create("Up", Key.UpArrow, InputControlType.DPadUp, InputControlType.LeftStickUp);
            Move = CreateTwoAxisPlayerAction(left, right, down, up);
            Submit = Create("Submit", Key.Return, InputControlType.Action1);
            Cancel = Create("Cancel", Key.Escape, InputControlType.Action2);
        }

        PlayerAction Create(string name, Key key, params InputControlType[] controls)
        {
            var action = CreatePlayerAction(name);
            action.AddDefaultBinding(key);
            foreach (var control in controls) action.AddDefaultBinding(control);
            return action;
        }
    }
}
