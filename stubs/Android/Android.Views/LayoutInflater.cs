// Stand-in for Android.Views.LayoutInflater: makes the views of a layout resource. The layout's XML (the app's
// embedded copy, see Android.Content.Res.ResourceTable) is read element by element: an element names its view class
// (TextView, androidx.appcompat.widget.Toolbar ...); a class this stand-in lacks becomes a plain ViewGroup or View.
// The attributes kept are the ones the stand-in's views have: id, text, hint, visibility and checked.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly string[] widgetNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };

        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>The layout's views; added to root and root answered when attachToRoot, as on Android.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var layout = ResourceTable.Xml("layout", "Layout", resource);
            var view = Make(layout.Root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View Make(XElement element)
        {
            var hasChildren = element.Elements().Any();
            var type = ViewType(element.Name.LocalName) ?? (hasChildren ? typeof(ViewGroup) : typeof(View));
            var view = (View)Activator.CreateInstance(type, Context);

            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = ResourceTable.Id("Id", id.Substring(id.IndexOf('/') + 1));
            var visibility = (string)element.Attribute(android + "visibility");
            if (visibility != null)
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (view is TextView text)
            {
                text.Text = ResourceTable.Text((string)element.Attribute(android + "text"));
                text.Hint = ResourceTable.Text((string)element.Attribute(android + "hint"));
            }
            if (view is CompoundButton button && (string)element.Attribute(android + "checked") == "true")
                button.Checked = true;

            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Make(child));
            return view;
        }

        /// <summary>The stand-in's view class an element names: a full Java name, or a short android.widget one.</summary>
        static Type ViewType(string name)
        {
            var assembly = typeof(View).Assembly;
            var candidates = name.Contains('.') ? new[] { name } : widgetNamespaces.Select(ns => ns + "." + name);
            return candidates
                .Select(c => assembly.GetType(c, false, true))
                .FirstOrDefault(t => t != null && typeof(View).IsAssignableFrom(t) && !t.IsAbstract);
        }
    }
}
