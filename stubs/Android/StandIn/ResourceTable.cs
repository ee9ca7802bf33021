// Stand-in machinery (no Android runs here): the app's resource table. Ids <-> names come from the app's
// generated _Microsoft.Android.Resource.Designer.ResourceConstant (found among the loaded assemblies) and
// the framework ids (Android.Resource); files and values from the Resources folder copied next to the
// program (AppContext.BaseDirectory/Resources).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.StandIn
{
	public static class ResourceTable
	{
		// Designer class name -> resource type as written in XML and folder names.
		static readonly Dictionary<string, string> Kinds = new Dictionary<string, string>
		{
			["Animation"] = "anim", ["Color"] = "color", ["Dimension"] = "dimen", ["Drawable"] = "drawable", ["Id"] = "id",
			["Layout"] = "layout", ["Mipmap"] = "mipmap", ["String"] = "string", ["Style"] = "style",
		};

		static readonly object gate = new object();
		static Dictionary<int, (string Kind, string Name)> byId;
		static Dictionary<string, int> byKey;
		static Dictionary<string, string> values;

		public static string ResourcesDir { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		static void Load()
		{
			lock (gate)
			{
				if (byId != null) return;
				var designer = AppDomain.CurrentDomain.GetAssemblies()
					.Select(a => a.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant", false))
					.FirstOrDefault(t => t != null);
				var ids = new Dictionary<int, (string, string)>();
				var keys = new Dictionary<string, int>();
				void Add(string kind, string name, int id) { ids.TryAdd(id, (kind, name)); keys.TryAdd(kind + "/" + name, id); }
				foreach (var nested in designer?.GetNestedTypes() ?? Type.EmptyTypes)
					if (Kinds.TryGetValue(nested.Name, out var kind))
						foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
							if (f.IsLiteral && f.FieldType == typeof(int)) Add(kind, f.Name, (int)f.GetRawConstantValue());
				foreach (var f in typeof(Android.Resource.Id).GetFields()) Add("android:id", f.Name.ToLowerInvariant(), (int)f.GetRawConstantValue());
				foreach (var f in typeof(Android.Resource.Color).GetFields()) Add("android:color", f.Name.ToLowerInvariant(), (int)f.GetRawConstantValue());
				values = LoadValues();
				if (designer == null) { byKey = keys; return; }
				byKey = keys; byId = ids;
			}
		}

		// values/*.xml: "string/name", "color/name", "dimen/name" -> the text as written.
		static Dictionary<string, string> LoadValues()
		{
			var d = new Dictionary<string, string>();
			var dir = System.IO.Path.Combine(ResourcesDir, "values");
			if (!Directory.Exists(dir)) return d;
			foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
				foreach (var e in XDocument.Load(file).Root.Elements())
				{
					var name = (string)e.Attribute("name");
					if (name == null || e.Name.LocalName == "public" || e.Name.LocalName == "style") continue;
					var kind = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
					d[kind + "/" + name] = e.Value.Trim();
				}
			return d;
		}

		static Dictionary<int, (string Kind, string Name)> Ids { get { Load(); return byId ?? new Dictionary<int, (string, string)>(); } }

		// The id of a resource by type and name, e.g. GetId("layout", "TabForm"), GetId("android:id", "tabhost"); 0 if none.
		public static int GetId(string kind, string name) { Load(); return byKey.TryGetValue(kind + "/" + name, out var id) ? id : 0; }
		public static string GetName(int id) => Ids.TryGetValue(id, out var e) ? e.Name : null;
		public static string GetKind(int id) => Ids.TryGetValue(id, out var e) ? e.Kind : null;

		// The file of a layout, drawable, mipmap or animation (Resources/<type>[-qualifiers]/<name>.*), or null.
		public static string GetFilePath(int id)
		{
			if (!Ids.TryGetValue(id, out var e) || !Directory.Exists(ResourcesDir)) return null;
			return Directory.GetDirectories(ResourcesDir)
				.Where(d => { var n = System.IO.Path.GetFileName(d); return n == e.Kind || n.StartsWith(e.Kind + "-", StringComparison.Ordinal); })
				.OrderBy(d => d.Length)
				.SelectMany(d => Directory.GetFiles(d, e.Name + ".*"))
				.FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f).Split('.')[0] == e.Name);
		}

		static string Value(int id, string kind)
		{
			if (Ids.TryGetValue(id, out var e) && e.Kind == kind && values.TryGetValue(kind + "/" + e.Name, out var v)) return v;
			// A missing value throws KeyNotFoundException here, where Android throws
			// Resources.NotFoundException.
			throw new KeyNotFoundException($"Resource ID #0x{id:x} ({kind}) has no value");
		}

		// A string as Android reads it: @string/x references followed, \n \' \" \\ unescaped.
		public static string GetString(int id) => Resolve(Value(id, "string"));
		public static Color GetColor(int id) => id == Android.Resource.Color.Transparent ? Color.Transparent : ParseColorValue(Value(id, "color"));
		public static float GetDimension(int id) => ParseDimension(Value(id, "dimen"));
		/// <summary>
		/// Negative sizes round from f + 0.5 here, so -1.6 gives -1. Android rounds them with f -
		/// 0.5, giving -2.
		/// </summary>
		public static int GetDimensionPixelSize(int id) { var f = GetDimension(id); var r = (int)(f + 0.5f); return r != 0 ? r : f == 0 ? 0 : f > 0 ? 1 : -1; }

		// A drawable for SetBackgroundResource/SetImageResource: colours become ColorDrawables.
		public static Drawable GetDrawable(int id)
		{
			// An id of 0 gives null here, where Android throws Resources.NotFoundException.
			if (id == 0) return null;
			var kind = GetKind(id);
			if (kind == "color" || kind == "android:color") return new ColorDrawable(GetColor(id));
			return new ResourceDrawable(id);
		}

		// An attribute value of a layout: "@string/x" and "@color/x" looked up, escapes removed.
		public static string Resolve(string raw)
		{
			if (raw == null) return null;
			if (raw.StartsWith("@string/", StringComparison.Ordinal)) return GetString(GetId("string", raw.Substring(8)));
			if (raw.StartsWith("@color/", StringComparison.Ordinal)) return Value(GetId("color", raw.Substring(7)), "color");
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < raw.Length; i++)
			{
				char c = raw[i];
				if (c == '\\' && i + 1 < raw.Length) { c = raw[++i]; sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c); }
				else if (c != '"') sb.Append(c);
			}
			return sb.ToString();
		}

		public static Color ParseColorValue(string v)
		{
			v = Resolve(v);
			if (v.Length == 4 || v.Length == 5) v = "#" + string.Concat(v.Substring(1).Select(ch => new string(ch, 2)));
			return Color.ParseColor(v);
		}

		public static float ParseDimension(string v)
		{
			var m = new Android.Util.DisplayMetrics();
			string[] units = { "dip", "dp", "sp", "px", "pt", "in", "mm" };
			var unit = units.FirstOrDefault(u => v.EndsWith(u, StringComparison.Ordinal)) ?? throw new FormatException("Bad dimension " + v);
			float x = float.Parse(v.Substring(0, v.Length - unit.Length), CultureInfo.InvariantCulture);
			var t = unit switch
			{
				"dip" or "dp" => Android.Util.ComplexUnitType.Dip, "sp" => Android.Util.ComplexUnitType.Sp, "pt" => Android.Util.ComplexUnitType.Pt,
				"in" => Android.Util.ComplexUnitType.In, "mm" => Android.Util.ComplexUnitType.Mm, _ => Android.Util.ComplexUnitType.Px,
			};
			return Android.Util.TypedValue.ApplyDimension(t, x, m);
		}
	}
}
