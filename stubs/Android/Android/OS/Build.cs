// Stand-in for Android.OS.Build and Environment: the device is Android 14 (API 34); external storage is the host's folder.
namespace Android.OS
{
    public class Build : Java.Lang.Object
    {
        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
        }
    }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, O = 26, UpsideDownCake = 34 }

    public class Environment : Java.Lang.Object
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(App.StandIn.StorageDirectory);
        public static string DirectoryPictures => "Pictures";
    }
}
