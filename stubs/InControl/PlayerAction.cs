// Stand-in for InControl (InControl.PlayerAction), not the package itself: a named action whose state each frame is
// the strongest of its bindings' inputs (silent while InputManager.Enabled is false); its bindings can be added,
// removed, reset to the defaults, and replaced by listening for the next input pressed.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public class PlayerAction
    {
        /// <summary>Value from which an analog input counts as pressed.</summary>
        internal const float PressThreshold = 0.5f;

        readonly List<BindingSource> bindings = new List<BindingSource>();
        readonly List<BindingSource> defaultBindings = new List<BindingSource>();
        bool state, lastState;
        float value;
        int updatedFrame = -1;
        bool listening;
        int listenFrame;
        BindingSource replacing;

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            Owner = owner;
            Bindings = bindings.AsReadOnly();
            owner.Add(this);
        }

        public string Name { get; }
        internal PlayerActionSet Owner { get; }
        public ReadOnlyCollection<BindingSource> Bindings { get; }
        public BindingListenOptions ListenOptions { get; set; }

        /// <summary>The kind of binding that last gave this action input.</summary>
        public BindingSourceType LastInputType { get; private set; }

        public bool IsPressed { get { Update(); return state; } }
        public bool State => IsPressed;
        public bool WasPressed { get { Update(); return state && !lastState; } }
        public float Value { get { Update(); return value; } }

        public void AddDefaultBinding(Key key) => AddDefaultBinding(new KeyBindingSource(key));
        public void AddDefaultBinding(InputControlType control) => AddDefaultBinding(new DeviceBindingSource(control));
        public void AddDefaultBinding(Mouse button) => AddDefaultBinding(new MouseBindingSource(button));

        void AddDefaultBinding(BindingSource source)
        {
            if (!defaultBindings.Contains(source)) defaultBindings.Add(source);
            AddBinding(source);
        }

        /// <summary>Adds the binding unless the action has it already.</summary>
        internal bool AddBinding(BindingSource source)
        {
            if (source == null || bindings.Contains(source)) return false;
            bindings.Add(source);
            return true;
        }

        public void RemoveBinding(BindingSource source) => bindings.Remove(source);
        internal void ClearBindings() => bindings.Clear();

        public void ResetBindings()
        {
            bindings.Clear();
            bindings.AddRange(defaultBindings);
        }

        /// <summary>
        /// From the next frame on, the next input pressed that the listen options accept replaces binding (or is added when
        /// binding is null or gone); the action is silent meanwhile. Only one action of a set listens at a time.
        /// </summary>
        public void ListenForBindingReplacing(BindingSource binding)
        {
            foreach (var action in Owner.Actions) action.StopListeningForBinding();
            listening = true;
            listenFrame = Time.frameCount;
            replacing = binding;
        }

        public void StopListeningForBinding()
        {
            listening = false;
            replacing = null;
        }

        /// <summary>Brings the state up to this frame's input; runs once a frame.</summary>
        internal void Update()
        {
            InputManager.Update();
            if (updatedFrame == Time.frameCount) return;
            updatedFrame = Time.frameCount;
            if (listening && listenFrame != updatedFrame) Listen();

            lastState = state;
            value = 0;
            if (InputManager.Enabled && !listening)
            {
                foreach (var binding in bindings)
                {
                    float v = binding.Value;
                    if (v <= value) continue;
                    value = v;
                    LastInputType = binding.BindingSourceType;
                }
            }
            state = value >= PressThreshold;
        }

        void Listen()
        {
            var options = ListenOptions ?? new BindingListenOptions();
            foreach (var source in InputManager.NewPresses)
            {
                if (!options.Includes(source)) continue;
                bool accepted = options.OnBindingFound == null || options.OnBindingFound(this, source);
                if (!listening) return;
                if (!accepted) continue;
                if (bindings.Contains(source) && source != replacing)
                {
                    options.OnBindingRejected?.Invoke(this, source, BindingSourceRejectionType.DuplicateBindingOnAction);
                    return;
                }
                int index = replacing == null ? -1 : bindings.IndexOf(replacing);
                if (index >= 0) bindings[index] = source;
                else bindings.Add(source);
                StopListeningForBinding();
                options.OnBindingAdded?.Invoke(this, source);
                return;
            }
        }
    }
}
