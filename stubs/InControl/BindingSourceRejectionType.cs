// Stand-in for InControl (InControl.BindingSourceRejectionType), not the package itself: why listening refused a found binding.
namespace InControl
{
    public enum BindingSourceRejectionType
    {
        DuplicateBindingOnAction
    }
}
