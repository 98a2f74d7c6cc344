// Stand-in for Android.Runtime.Extensions: JavaCast, which here is a plain cast (every peer is already its managed type).
namespace Android.Runtime
{
    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }
}
