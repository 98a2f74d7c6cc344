// Stand-in for Microsoft.Maui.ApplicationModel.Platform, the Android part of Microsoft.Maui.Essentials: the permission
// answers an activity passes on (Permissions here answers without asking Android).
namespace Microsoft.Maui.ApplicationModel
{
    public static class Platform
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}
