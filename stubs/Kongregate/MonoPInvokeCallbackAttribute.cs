// Stand-in for the Kongregate/Kartridge SDK's own copy of MonoPInvokeCallbackAttribute (Kongregate namespace), not the
// SDK itself: src/KartridgePlatform.cs uses [MonoPInvokeCallback] while importing only Kongregate; it is Unity's
// AOT attribute under this namespace.
using System;

namespace Kongregate
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : AOT.MonoPInvokeCallbackAttribute
    {
        public MonoPInvokeCallbackAttribute(Type type) : base(type) { }
    }
}
