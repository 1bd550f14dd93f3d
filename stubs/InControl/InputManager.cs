// Stand-in for InControl (InControl.InputManager), not the package itself: the input state that the host or a test
// sets (keys and mouse buttons here, controllers through attached InputDevices), and each frame the presses new since
// the last frame, the active device (the one last pressed) and every live action set brought up to date. All of it
// is cleared by EngineHost.Reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        static readonly InputDevice keyboard = new InputDevice("Keyboard", InputDeviceClass.Keyboard);
        static readonly List<InputDevice> devices = new List<InputDevice>();
        static readonly HashSet<Key> keys = new HashSet<Key>(), lastKeys = new HashSet<Key>();
        static readonly HashSet<Mouse> buttons = new HashSet<Mouse>(), lastButtons = new HashSet<Mouse>();
        static readonly List<WeakReference<PlayerActionSet>> sets = new List<WeakReference<PlayerActionSet>>();
        static InputDevice activeDevice = keyboard;
        static InputManagerUpdater updater;
        static int updatedFrame = -1;

        static InputManager()
        {
            EngineHost.Resetting += () =>
            {
                keys.Clear();
                lastKeys.Clear();
                buttons.Clear();
                lastButtons.Clear();
                devices.Clear();
                sets.Clear();
                NewPresses.Clear();
                activeDevice = keyboard;
                updatedFrame = -1;
                Enabled = true;
                OnActiveDeviceChanged = null;
            };
        }

        /// <summary>The inputs pressed this frame that were not pressed at the previous update.</summary>
        internal static readonly List<BindingSource> NewPresses = new List<BindingSource>();

        /// <summary>While false, every action is released.</summary>
        public static bool Enabled { get; set; } = true;

        /// <summary>The device last pressed: the keyboard (for keys and mouse buttons too) or an attached controller.</summary>
        public static InputDevice ActiveDevice
        {
            get
            {
                Update();
                return activeDevice;
            }
        }

        /// <summary>The attached controllers.</summary>
        internal static List<InputDevice> Devices => devices;

        public static event Action<InputDevice> OnActiveDeviceChanged;

        /// <summary>Host side: plugs a controller in.</summary>
        public static void AttachDevice(InputDevice device)
        {
            if (devices.Contains(device)) return;
            devices.Add(device);
        }

        /// <summary>Host side: unplugs a controller; the keyboard becomes active if it was.</summary>
        public static void DetachDevice(InputDevice device)
        {
            if (devices.Remove(device) && activeDevice == device) SetActiveDevice(keyboard);
        }

        /// <summary>Host side: holds a key down or lets it go.</summary>
        public static void SetKey(Key key, bool down)
        {
            if (down) keys.Add(key);
            else keys.Remove(key);
        }

        /// <summary>Host side: holds a mouse button down or lets it go.</summary>
        public static void SetMouseButton(Mouse button, bool down)
        {
            if (down) buttons.Add(button);
            else buttons.Remove(button);
        }

        internal static bool IsKeyDown(Key key) => keys.Contains(key);
        internal static bool IsMouseButtonDown(Mouse button) => buttons.Contains(button);

        internal static void Register(PlayerActionSet set) => sets.Add(new WeakReference<PlayerActionSet>(set));

        /// <summary>Brings the input up to this frame, once a frame: called by the hidden updater and on any read.</summary>
        internal static void Update()
        {
            if (updater == null)
            {
                var go = new GameObject("InControl");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<InputManagerUpdater>();
            }
            if (updatedFrame == Time.frameCount) return;
            updatedFrame = Time.frameCount;

            NewPresses.Clear();
            foreach (var key in keys) if (!lastKeys.Contains(key)) NewPresses.Add(new KeyBindingSource(key));
            foreach (var button in buttons) if (!lastButtons.Contains(button)) NewPresses.Add(new MouseBindingSource(button));
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            lastButtons.Clear();
            lastButtons.UnionWith(buttons);
            InputDevice pressed = NewPresses.Count > 0 ? keyboard : null;
            foreach (var device in devices)
            {
                int count = NewPresses.Count;
                device.CollectNewPresses(NewPresses);
                if (NewPresses.Count > count) pressed = device;
            }
            if (pressed != null && pressed != activeDevice) SetActiveDevice(pressed);

            sets.RemoveAll(r => !r.TryGetTarget(out _));
            foreach (var reference in sets.ToArray())
            {
                if (reference.TryGetTarget(out var set)) set.Update();
            }
        }

        static void SetActiveDevice(InputDevice device)
        {
            activeDevice = device;
            OnActiveDeviceChanged?.Invoke(device);
        }
    }
}
