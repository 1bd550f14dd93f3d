// Stand-in for Odin Inspector (Sirenix.OdinInspector.ButtonAttribute), not the package itself: marks a method that
// the editor shows as a button; it does nothing at run time. Declared only as ButtonAttribute, never Button, so
// that [Button] and UnityEngine.UI.Button do not clash.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
    }
}
