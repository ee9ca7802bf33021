// Stand-in of Android.Content.Res (no Android runs here): the app's resources as the stand-in's
// resource table (Android.StandIn.ResourceTable) reads them from Resources/, on the stand-in's one
// fixed screen (Android.Util.DisplayMetrics).
using System;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Util;

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		internal Resources() { }

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

		public Drawable GetDrawable(int id) => ResourceTable.GetDrawable(id);
		public Drawable GetDrawable(int id, Theme theme) => ResourceTable.GetDrawable(id);
		public float GetDimension(int id) => ResourceTable.GetDimension(id);
		public int GetDimensionPixelSize(int id) => ResourceTable.GetDimensionPixelSize(id);
		// A colour, or a colour <selector> file: its last item (the one without states) is the default.
		public ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(ResourceTable.GetKind(id) == "color" ? ResourceTable.GetColor(id)
			: ResourceTable.ParseColorValue((string)System.Xml.Linq.XDocument.Load(ResourceTable.GetFilePath(id)).Root.Elements().Last().Attribute(System.Xml.Linq.XName.Get("color", "http://schemas.android.com/apk/res/android"))));

		// Resource ids by name; of the framework's own ("android" package) the stand-in has only ids.
		public int GetIdentifier(string name, string defType, string defPackage) =>
			string.IsNullOrEmpty(name) ? 0 : ResourceTable.GetId(defPackage == "android" ? "android:" + defType : defType, name);

		public sealed class Theme : Java.Lang.Object
		{
			internal Theme() { }
		}
	}

	public class ColorStateList : Java.Lang.Object
	{
		ColorStateList(Color color) { DefaultColor = color; }
		public int DefaultColor { get; }
		public static ColorStateList ValueOf(Color color) => new ColorStateList(color);
	}

	public sealed class AssetManager : Java.Lang.Object
	{
		internal AssetManager() { }
	}
}
