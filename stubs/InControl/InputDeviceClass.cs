// Stand-in for InControl (InControl.InputDeviceClass), not the package itself: the kind of device a binding or device belongs to.
namespace InControl
{
    public enum InputDeviceClass
    {
        Keyboard, Mouse, Controller
    }
}
