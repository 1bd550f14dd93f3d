// Stand-in for packages and engine namespaces that src/ imports but uses nothing from (DOTween, Kartridge SDK and
// tools, Animancer, Fluid Unique IDs, MelsaTia, FundamentalGameplayKit, XEntity, Literal, Tweening,
// UnityEngine.Networking, UnityEngine.Assertions), not the packages themselves: C# accepts `using N;` only when N
// holds a type, so each namespace gets one empty placeholder type that no code names.
namespace DG.Tweening { public static class NamespacePlaceholder { } }
namespace Kartridge { public static class NamespacePlaceholder { } }
namespace KartridgeSDK.Core { public static class NamespacePlaceholder { } }
namespace KartridgeTools { public static class NamespacePlaceholder { } }
namespace Animancer { public static class NamespacePlaceholder { } }
namespace CleverCrow.Fluid.UniqueIds { public static class NamespacePlaceholder { } }
namespace MelsaTia.BaseSystem { public static class NamespacePlaceholder { } }
namespace XEntity { public static class NamespacePlaceholder { } }
namespace Literal { public static class NamespacePlaceholder { } }
namespace Tweening { public static class NamespacePlaceholder { } }
namespace UnityEngine.Networking { public static class NamespacePlaceholder { } }
namespace UnityEngine.Assertions { public static class NamespacePlaceholder { } }

namespace FundamentalGameplayKit
{
    /// <summary>Target of `using static FundamentalGameplayKit.Targeting;`: no members, so it brings no names in.</summary>
    public static class Targeting { }
}
