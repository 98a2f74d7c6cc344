// Stand-in for Android.Content.Intent: which activity to start (or which action, for other apps) and its extras.
using System;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        readonly Bundle extras = new Bundle();

        public Intent() { }

        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public Intent(string action) { Action = action; }

        public Intent(string action, Net.Uri uri) : this(action) { Data = uri; }

        /// <summary>The activity class the intent names (Android's component); null for an action meant for other apps.</summary>
        public Type ComponentType { get; }
        public virtual string Action { get; private set; }
        public virtual Net.Uri Data { get; private set; }
        public virtual ActivityFlags Flags { get; private set; }
        public virtual Bundle Extras => extras.IsEmpty ? null : extras;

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

        public virtual Intent PutExtra(string name, string value) => Put(name, value);

        public virtual Intent PutExtra(string name, bool value) => Put(name, value);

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
        SingleTop = 0x20000000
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
