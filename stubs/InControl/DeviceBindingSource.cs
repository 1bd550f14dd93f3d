// Stand-in for InControl (InControl.DeviceBindingSource), not the package itself: a binding to one controller control;
// its value is the largest that control has on any attached controller.
namespace InControl
{
    public class DeviceBindingSource : BindingSource
    {
        internal readonly InputControlType Control;

        public DeviceBindingSource(InputControlType control)
        {
            Control = control;
        }

        public override string Name => Control.ToString();
        public override InputDeviceClass DeviceClass => InputDeviceClass.Controller;
        internal override BindingSourceType BindingSourceType => BindingSourceType.DeviceBindingSource;

        internal override float Value
        {
            get
            {
                float value = 0;
                foreach (var device in InputManager.Devices) value = System.Math.Max(value, device.GetControl(Control));
                return value;
            }
        }
    }
}
