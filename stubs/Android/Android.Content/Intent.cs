// Stand-in for Android.Content.Intent: what to start or broadcast (a component class, or an action with data) and
// the extras it carries.
using System;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Flags = o.Flags;
            ComponentType = o.ComponentType;
            Component = o.Component;
            if (o.extras != null)
                extras = new Bundle(o.extras);
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
            // Here the class name is the .NET type's full name, whereas Xamarin.Android gives the
            // generated Java class's name.
            Component = new ComponentName(packageContext, type);
        }

        /// <summary>The class named by the explicit component, or null for an implicit intent.</summary>
        internal Type ComponentType { get; set; }

        public ComponentName Component { get; private set; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>A copy of the extras, or null when there are none (as Android's getExtras).</summary>
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        internal void SetComponent(Type type)
        {
            ComponentType = type;
            Component = new ComponentName(Android.App.Application.Context, type);
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        Bundle Writable => extras ?? (extras = new Bundle());

        public Intent PutExtra(string name, string value)
        {
            Writable.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, long value)
        {
            Writable.PutLong(name, value);
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            Writable.PutAll(extras);
            return this;
        }

        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);

        public void RemoveExtra(string name) => extras?.Remove(name);

        public string GetStringExtra(string name) => extras?.GetString(name);

        public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);

        /// <summary>
        /// Android's toString writes cmp= as package/class; here only the class name is written.
        /// </summary>
        public override string ToString() =>
            "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
            + (Flags != 0 ? "flg=0x" + ((int)Flags).ToString("x") + " " : "") + (Component != null ? "cmp=" + Component.ClassName + " " : "")
            + (extras != null ? "(has extras) " : "") + "}";
    }
}
