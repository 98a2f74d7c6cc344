// Stand-in for Android.Resource (the framework's own resource ids): the attributes the app names.
namespace Android
{
    public sealed class Resource : Java.Lang.Object
    {
        public sealed class Attribute : Java.Lang.Object
        {
            public const int StateEnabled = 16842910;
        }
    }
}
