// Stand-in for Unity's AOT.MonoPInvokeCallbackAttribute, not the engine itself: marks a static method that native
// code calls back; with no native code here it only records the delegate type.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
