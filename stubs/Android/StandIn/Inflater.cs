// Stand-in machinery (no Android runs here): the layout inflater. Reads Resources/layout/<name>.xml and
// builds the views: tag -> type (Android.Widget.X, Android.Views.X, Android.Webkit.X or a full class
// name, created through its (Context, IAttributeSet) or (Context) constructor), then android:id,
// android:text/hint, android:visibility, android:orientation, android:enabled, android:checked, sizes,
// and the children (<include layout=...> and <merge> as Android reads them).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
	public static class Inflater
	{
		public const string AndroidNs = "http://schemas.android.com/apk/res/android";
		static readonly XNamespace A = AndroidNs;
		static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();

		public static View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot)
		{
			var path = ResourceTable.GetFilePath(layoutId);
			if (path == null || ResourceTable.GetKind(layoutId) != "layout")
				throw new System.IO.FileNotFoundException($"Resource ID #0x{layoutId:x} is not a layout under {ResourceTable.ResourcesDir}");
			var top = XDocument.Load(path).Root;
			if (top.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot) throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren(context, top, root);
				return root;
			}
			var view = Create(context, top, root);
			if (root != null && attachToRoot) { root.AddView(view); return root; }
			return view;
		}

		static void AddChildren(Context context, XElement e, ViewGroup parent)
		{
			foreach (var c in e.Elements())
			{
				if (c.Name.LocalName == "include")
				{
					var name = ((string)c.Attribute("layout") ?? "").Replace("@layout/", "");
					var included = Inflate(context, ResourceTable.GetId("layout", name), parent, false);
					if (included == parent) continue;
					// Android takes only an <include>'s id, visibility and layout_ attributes onto
					// the included view, while this stub also applies enabled, focusable and
					// clickable from it.
					ApplyCommon(included, c, parent);
					parent.AddView(included);
				}
				else if (c.Name.LocalName == "merge") AddChildren(context, c, parent);
				else parent.AddView(Create(context, c, parent));
			}
		}

		static View Create(Context context, XElement e, ViewGroup parent)
		{
			var type = Resolve(e.Name.LocalName) ?? throw new InvalidOperationException($"Binary XML: Error inflating class {e.Name.LocalName}");
			var attrs = new XmlAttributeSet(e);
			var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
			// Android needs the (Context, IAttributeSet) constructor and fails the inflation
			// without it, while this stub falls back to a (Context) constructor.
			var view = (View)(ctor != null ? ctor.Invoke(new object[] { context, attrs }) : Activator.CreateInstance(type, context));
			ApplyCommon(view, e, parent);
			if (view is TextView tv)
			{
				if (e.Attribute(A + "text") is XAttribute t) tv.Text = ResourceTable.Resolve(t.Value);
				if (e.Attribute(A + "hint") is XAttribute h) tv.Hint = ResourceTable.Resolve(h.Value);
			}
			if (view is ToggleButton tb)
			{
				if (e.Attribute(A + "textOn") is XAttribute on) tb.TextOn = ResourceTable.Resolve(on.Value);
				if (e.Attribute(A + "textOff") is XAttribute off) tb.TextOff = ResourceTable.Resolve(off.Value);
			}
			if (view is CompoundButton cb && (string)e.Attribute(A + "checked") == "true") cb.Checked = true;
			if (view is LinearLayout ll && (string)e.Attribute(A + "orientation") == "vertical") ll.Orientation = Orientation.Vertical;
			if (view is ViewGroup g) AddChildren(context, e, g);
			return view;
		}

		static void ApplyCommon(View view, XElement e, ViewGroup parent)
		{
			var id = (string)e.Attribute(A + "id");
			if (id != null) view.Id = ParseId(id);
			switch ((string)e.Attribute(A + "visibility"))
			{
				case "invisible": view.Visibility = ViewStates.Invisible; break;
				case "gone": view.Visibility = ViewStates.Gone; break;
				case "visible": view.Visibility = ViewStates.Visible; break;
			}
			if ((string)e.Attribute(A + "enabled") == "false") view.Enabled = false;
			if (e.Attribute(A + "focusable") is XAttribute f) view.Focusable = f.Value == "true";
			if (e.Attribute(A + "clickable") is XAttribute c) view.Clickable = c.Value == "true";
			var w = (string)e.Attribute(A + "layout_width");
			var h = (string)e.Attribute(A + "layout_height");
			if (w != null || h != null)
			{
				int wi = Size(w), hi = Size(h);
				view.LayoutParameters = parent switch
				{
					LinearLayout _ => new LinearLayout.LayoutParams(wi, hi),
					RelativeLayout _ => new RelativeLayout.LayoutParams(wi, hi),
					FrameLayout _ => new FrameLayout.LayoutParams(wi, hi),
					_ => new ViewGroup.MarginLayoutParams(wi, hi),
				};
			}
		}

		static int Size(string v) => v switch
		{
			null or "wrap_content" => ViewGroup.LayoutParams.WrapContent,
			"match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
			_ => (int)(ResourceTable.ParseDimension(v.StartsWith("@dimen/") ? ResourceTable.Resolve(v) : v) + 0.5f),
		};

		// "@+id/name", "@id/name" -> the app's id; "@android:id/name" -> the framework's.
		public static int ParseId(string value)
		{
			int slash = value.IndexOf('/');
			var name = value.Substring(slash + 1);
			int id = value.StartsWith("@android:", StringComparison.Ordinal) ? ResourceTable.GetId("android:id", name.ToLowerInvariant()) : ResourceTable.GetId("id", name);
			if (id == 0) throw new InvalidOperationException("No resource id for " + value);
			return id;
		}

		// A layout tag to a view type: short names in Android.Widget/Views/Webkit, or a full class name
		// (case-insensitive, so a Java-style lower-case package name is found too).
		static Type Resolve(string tag) => types.GetOrAdd(tag, t =>
		{
			var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes).Where(x => typeof(View).IsAssignableFrom(x)).ToList();
			if (!t.Contains('.'))
				return new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => all.FirstOrDefault(x => x.FullName == ns + t)).FirstOrDefault(x => x != null);
			return all.FirstOrDefault(x => x.FullName == t) ?? all.FirstOrDefault(x => string.Equals(x.FullName, t, StringComparison.OrdinalIgnoreCase));
		});

		static IEnumerable<Type> SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); }
		}
	}

	// The attributes of one layout element, as a custom view's constructor receives them.
	public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly List<XAttribute> attrs;
		public XmlAttributeSet(XElement e) { attrs = e.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList(); }
		public int AttributeCount => attrs.Count;
		public string GetAttributeName(int index) => attrs[index].Name.LocalName;
		public string GetAttributeValue(int index) => attrs[index].Value;
		public string GetAttributeValue(string namespaceUri, string name) =>
			attrs.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
	}
}
