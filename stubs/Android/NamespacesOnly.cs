// Stand-in for namespaces of packages the app imports without using anything from them (AndroidSwipeLayout,
// SixLabors.ImageSharp, Xamarin.Essentials, the Android.Animation and Java.Nio.Channels parts of Mono.Android).
namespace AndroidSwipeLayout
{
    internal static class NamespaceOnly { }
}

namespace SixLabors.ImageSharp.Processing
{
    internal static class NamespaceOnly { }
}

namespace Xamarin.Essentials
{
    internal static class NamespaceOnly { }
}

namespace Android.Animation
{
    internal static class NamespaceOnly { }
}

namespace Java.Nio.Channels
{
    internal static class NamespaceOnly { }
}
