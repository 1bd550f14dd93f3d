// Stand-in for InControl (InControl.BindingSourceType), not the package itself: the kind of a binding source.
namespace InControl
{
    public enum BindingSourceType
    {
        DeviceBindingSource, KeyBindingSource, MouseBindingSource
    }
}
