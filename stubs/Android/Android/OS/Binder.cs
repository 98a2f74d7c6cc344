// Stand-in for Android.OS.IBinder (the token of the one window views are shown in) and IParcelable.
namespace Android.OS
{
    public interface IBinder { }

    public interface IParcelable { }

    sealed class Binder : Java.Lang.Object, IBinder
    {
        internal static Binder WindowToken { get; } = new Binder();
    }
}
