// Stand-in for InControl (InControl.Mouse), not the package itself: the mouse buttons that the game binds; the host presses them with InputManager.SetMouseButton.
namespace InControl
{
    public enum Mouse
    {
        LeftButton, RightButton, MiddleButton
    }
}
