// Stand-in for Android.Content.Intent: which activity to start (or which action and type, for other apps) and its extras.
using System;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";

        readonly Bundle extras = new Bundle();

        public Intent() { }

        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public Intent(string action) { Action = action; }

        public Intent(string action, Net.Uri uri) : this(action) { Data = uri; }

        /// <summary>The activity class the intent names (Android's component); null for an action meant for other apps.</summary>
        public Type ComponentType { get; }
        public virtual string MimeType { get; private set; }
        public virtual string Action { get; private set; }
        public virtual Net.Uri Data { get; private set; }
        public virtual ActivityFlags Flags { get; private set; }
        /// <summary>
        /// Returns the intent's own bundle, so changes to it show in the intent, unlike Android,
        /// which returns a copy; here an empty bundle gives null.
        /// </summary>
        public virtual Bundle Extras => extras.IsEmpty ? null : extras;

        /// <summary>
        /// Data and type stay independent in this stub, unlike Android, where SetData clears any
        /// type set before and SetType clears the data.
        /// </summary>
        public virtual Intent SetData(Net.Uri data)
        {
            Data = data;
            return this;
        }

        public virtual Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public virtual Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public virtual Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public virtual Intent SetType(string type)
        {
            MimeType = type;
            return this;
        }

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        /// <summary>The app's activity the intent names; an action for other apps resolves to none here.</summary>
        public virtual ComponentName ResolveActivity(PM.PackageManager pm) => ComponentType == null ? null : new ComponentName(App.StandIn.PackageName, ComponentType);

        public virtual bool HasExtra(string name) => extras.ContainsKey(name);

        public virtual Intent PutExtra(string name, string value) => Put(name, value);

        public virtual Intent PutExtra(string name, bool value) => Put(name, value);

        public virtual Intent PutExtra(string name, int value) => Put(name, value);

        public virtual Intent PutExtra(string name, float value) => Put(name, value);

        public virtual Intent PutExtra(string name, double value) => Put(name, value);

        public virtual Intent PutExtra(string name, byte[] value) => Put(name, value);

        public virtual Intent PutExtra(string name, int[] value) => Put(name, value);

        public virtual Intent PutExtra(string name, string[] value) => Put(name, value);

        public virtual Intent PutExtra(string name, Bundle value) => Put(name, value);

        public virtual Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public virtual int GetIntExtra(string name, int defaultValue) => extras.Get(name, defaultValue);

        public virtual float GetFloatExtra(string name, float defaultValue) => extras.Get(name, defaultValue);

        public virtual byte[] GetByteArrayExtra(string name) => extras.Get<byte[]>(name, null);

        public virtual int[] GetIntArrayExtra(string name) => extras.Get<int[]>(name, null);

        public virtual string[] GetStringArrayExtra(string name) => extras.Get<string[]>(name, null);

        public virtual string GetStringExtra(string name) => extras.Get<string>(name, null);

        public virtual bool GetBooleanExtra(string name, bool defaultValue) => extras.Get(name, defaultValue);

        Intent Put(string name, object value)
        {
            extras.Put(name, value);
            return this;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        SingleTop = 0x20000000,
        GrantReadUriPermission = 0x00000001
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        internal ComponentName(string package, Type type)
        {
            PackageName = package;
            Type = type;
        }

        public string PackageName { get; }
        public string ClassName => Type.FullName;
        internal Type Type { get; }
    }
}
