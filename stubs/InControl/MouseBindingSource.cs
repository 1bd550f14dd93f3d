// Stand-in for InControl (InControl.MouseBindingSource), not the package itself: a binding to one mouse button,
// pressed while the host holds it down (InputManager.SetMouseButton).
namespace InControl
{
    public class MouseBindingSource : BindingSource
    {
        internal readonly Mouse Control;

        public MouseBindingSource(Mouse button)
        {
            Control = button;
        }

        public override string Name => Control.ToString();
        public override InputDeviceClass DeviceClass => InputDeviceClass.Mouse;
        internal override BindingSourceType BindingSourceType => BindingSourceType.MouseBindingSource;
        internal override float Value => InputManager.IsMouseButtonDown(Control) ? 1 : 0;
    }
}
