// Stand-in for InControl (InControl.InputDevice), not the package itself: a device whose controls the host or a test
// sets (SetControl); a controller counts once it is attached with InputManager.AttachDevice.
using System.Collections.Generic;

namespace InControl
{
    public class InputDevice
    {
        readonly Dictionary<InputControlType, float> controls = new Dictionary<InputControlType, float>();
        readonly Dictionary<InputControlType, float> lastControls = new Dictionary<InputControlType, float>();

        public InputDevice(string name, InputDeviceClass deviceClass = InputDeviceClass.Controller)
        {
            Name = name;
            DeviceClass = deviceClass;
        }

        public string Name { get; }
        public InputDeviceClass DeviceClass { get; }

        /// <summary>Host side: sets a control's value, from 0 (released) to 1 (fully pressed).</summary>
        public void SetControl(InputControlType control, float value) => controls[control] = value;

        internal float GetControl(InputControlType control) => controls.TryGetValue(control, out float value) ? value : 0;

        /// <summary>Adds to found the controls pressed since the previous call, and remembers the values for the next.</summary>
        internal void CollectNewPresses(List<BindingSource> found)
        {
            foreach (var pair in controls)
            {
                lastControls.TryGetValue(pair.Key, out float last);
                if (pair.Value >= PlayerAction.PressThreshold && last < PlayerAction.PressThreshold) found.Add(new DeviceBindingSource(pair.Key));
            }
            lastControls.Clear();
            foreach (var pair in controls) lastControls[pair.Key] = pair.Value;
        }

        public override string ToString() => Name;
    }
}
