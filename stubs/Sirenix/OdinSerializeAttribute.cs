// Stand-in for Odin Serializer (Sirenix.Serialization.OdinSerializeAttribute), not the package itself: marks a field
// that Odin serializes; it does nothing at run time.
using System;

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OdinSerializeAttribute : Attribute
    {
    }
}
