// Stand-in for Android.Views.LayoutInflater: builds a view tree from the app's layout XML (Resources/layout/<name>.xml,
// read at run time). An element names the view class: a short name is an Android widget (android.widget, android.view,
// android.webkit), a dotted name is a full class name (AndroidX or the app's own views; case is ignored).
// Attributes applied: android:id (through Resource.Id), android:text, android:visibility, android:layout_width/height (match_parent, wrap_content, dp, px).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] WidgetPackages = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
        static readonly ConcurrentDictionary<string, Type> viewTypes = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => From(context);

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // Android keeps resource file names in lower case, so the name matches whatever case the file has.
            var name = StandIn.ResourceName("Layout", resource) + ".xml";
            var file = Directory.EnumerateFiles(Path.Combine(StandIn.ResourceDirectory, "layout"))
                .First(m => string.Equals(Path.GetFileName(m), name, StringComparison.OrdinalIgnoreCase));
            var view = Create(XElement.Load(file));
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        View Create(XElement element)
        {
            // Android's special tags include, merge, fragment and requestFocus get no handling
            // here: they are looked up as view classes and end in InvalidOperationException.
            var type = ViewType(element.Name.LocalName);
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = (View)(withAttrs != null
                ? withAttrs.Invoke(new object[] { context, new XmlAttributeSet(element) })
                : Activator.CreateInstance(type, context));

            string Attr(string name) => (string)element.Attribute(AndroidNs + name);
            var id = Attr("id");
            if (id != null)
            {
                var name = id.Substring(id.IndexOf('/') + 1);
                view.Id = StandIn.ResourceId("Id", name);
                if (view.Id == 0)
                    throw new InvalidOperationException($"Resource.Id.{name} is missing (layout element {element.Name.LocalName})");
            }
            if (Attr("text") != null && view is TextView textView)
                textView.Text = Attr("text");
            if (Attr("visibility") != null)
                view.Visibility = Enum.Parse<ViewStates>(Attr("visibility"), true);
            view.LayoutParameters = new ViewGroup.LayoutParams(Size(Attr("layout_width")), Size(Attr("layout_height")));

            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }

        int Size(string value) => value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
            : value == null || value == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
            : value.EndsWith("dp") ? (int)(float.Parse(value[..^2], CultureInfo.InvariantCulture) * context.Resources.DisplayMetrics.Density) : int.Parse(value.TrimEnd('p', 'x'));

        static Type ViewType(string name) => viewTypes.GetOrAdd(name, _ =>
        {
            var names = name.Contains('.') ? new[] { name } : WidgetPackages.Select(p => p + name).ToArray();
            var stub = typeof(View).Assembly;
            var app = StandIn.Application.GetType().Assembly;
            var assemblies = app.GetReferencedAssemblies().Select(Assembly.Load).Append(app)
                .Where(a => a == stub || a.GetReferencedAssemblies().Any(r => r.Name == stub.GetName().Name));
            return assemblies.SelectMany(a => a.GetExportedTypes())
                .FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && names.Contains(t.FullName, StringComparer.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"No view class {name}");
        });
    }
}
