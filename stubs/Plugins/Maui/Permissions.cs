// Stand-in for Microsoft.Maui.ApplicationModel.Permissions (Microsoft.Maui.Essentials throws on plain net10.0):
// the user grants every permission the app asks for; a caller may set one denied.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Maui.ApplicationModel
{
    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted, Limited }

    public static class Permissions
    {
        /// <summary>Permissions the user refuses (stand-in input), by permission class.</summary>
        public static HashSet<Type> Denied { get; } = new HashSet<Type>();

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => RequestAsync<TPermission>();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(Denied.Contains(typeof(TPermission)) ? PermissionStatus.Denied : PermissionStatus.Granted);

        public abstract class BasePermission { }

        public class Camera : BasePermission { }

        public class StorageRead : BasePermission { }

        public class StorageWrite : BasePermission { }
    }
}
