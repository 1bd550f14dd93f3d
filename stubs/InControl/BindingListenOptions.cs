// Stand-in for InControl (InControl.BindingListenOptions), not the package itself: which inputs listening for a
// binding accepts (never mouse buttons), and the callbacks it reports to.
using System;

namespace InControl
{
    public class BindingListenOptions
    {
        public bool IncludeKeys = true;
        public bool IncludeControllers = true;

        /// <summary>Called with each input found while listening; returning false ignores that input.</summary>
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
        public Action<PlayerAction, BindingSource> OnBindingAdded;
        public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;

        internal bool Includes(BindingSource source) =>
            source.BindingSourceType == BindingSourceType.KeyBindingSource ? IncludeKeys :
            source.BindingSourceType == BindingSourceType.DeviceBindingSource && IncludeControllers;
    }
}
