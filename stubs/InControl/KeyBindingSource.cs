// Stand-in for InControl (InControl.KeyBindingSource), not the package itself: a binding to one keyboard key, pressed
// while the host holds that key down (InputManager.SetKey).
namespace InControl
{
    public class KeyBindingSource : BindingSource
    {
        internal readonly Key Control;

        public KeyBindingSource(Key key)
        {
            Control = key;
        }

        public override string Name => Control.ToString();
        public override InputDeviceClass DeviceClass => InputDeviceClass.Keyboard;
        internal override BindingSourceType BindingSourceType => BindingSourceType.KeyBindingSource;
        internal override float Value => InputManager.IsKeyDown(Control) ? 1 : 0;
    }
}
