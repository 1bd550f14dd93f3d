// Stand-in for InControl (InControl.Key), not the package itself: the keyboard keys that the game binds; the host presses them with InputManager.SetKey.
namespace InControl
{
    public enum Key
    {
        A, C, D, F, H, P, R, S, V, W, Control, Shift, Space, Return, Escape, LeftArrow, RightArrow, UpArrow, DownArrow
    }
}
