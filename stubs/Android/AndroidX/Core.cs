// Stand-in for the namespace of AndroidX.Core's app helpers (AndroidX.Core.App), which the app imports without using.
namespace AndroidX.Core.App
{
    internal static class NamespaceOnly { }
}
