// Stand-in for InControl (InControl.BindingSource), not the package itself: one input an action is bound to (a key,
// a mouse button or a controller control); two sources are equal when they name the same input.
namespace InControl
{
    public abstract class BindingSource
    {
        public abstract string Name { get; }
        public abstract InputDeviceClass DeviceClass { get; }
        internal abstract BindingSourceType BindingSourceType { get; }

        /// <summary>The input's value now, from 0 (released) to 1 (fully pressed).</summary>
        internal abstract float Value { get; }

        public override bool Equals(object other) =>
            other is BindingSource source && source.BindingSourceType == BindingSourceType && source.Name == Name;

        public override int GetHashCode() => Name.GetHashCode() ^ (int)BindingSourceType;

        public static bool operator ==(BindingSource a, BindingSource b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(BindingSource a, BindingSource b) => !(a == b);

        /// <summary>The form in which PlayerActionSet.Save writes this source: "type:input".</summary>
        public override string ToString() => BindingSourceType + ":" + Name;

        /// <summary>Reads a source written by ToString, or null.</summary>
        internal static BindingSource Parse(string text)
        {
            string[] parts = text.Split(':');
            if (parts.Length != 2) return null;
            switch (parts[0])
            {
                case nameof(BindingSourceType.KeyBindingSource):
                    return System.Enum.TryParse(parts[1], out Key key) ? new KeyBindingSource(key) : null;
                case nameof(BindingSourceType.MouseBindingSource):
                    return System.Enum.TryParse(parts[1], out Mouse button) ? new MouseBindingSource(button) : null;
                case nameof(BindingSourceType.DeviceBindingSource):
                    return System.Enum.TryParse(parts[1], out InputControlType control) ? new DeviceBindingSource(control) : null;
            }
            return null;
        }
    }
}
