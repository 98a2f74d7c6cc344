// Stand-in for Plugin.Permissions' PermissionsImplementation: the activity hands it Android's answer to a
// permission request; the stand-in asks for no permissions, so no request waits for an answer.
using Android.Content.PM;

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}
