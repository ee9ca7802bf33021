// Stand-in of Android.Graphics (no Android runs here): geometry holds its numbers; paints, paths, shaders
// and filters hold their settings; Canvas draws nothing.
using System;
using System.Collections.Generic;
using Android.Content.Res;

namespace Android.Graphics
{
	public class Rect : Java.Lang.Object
	{
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
		public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public class RectF : Java.Lang.Object
	{
		public RectF() { }
		public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public RectF(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom) { }
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
		public float Width() => Right - Left;
		public float Height() => Bottom - Top;
	}

	public class PointF : Java.Lang.Object
	{
		public PointF() { }
		public PointF(float x, float y) { X = x; Y = y; }
		public float X { get; set; }
		public float Y { get; set; }
	}

	public class Path : Java.Lang.Object
	{
		// The outline as a list of commands, e.g. "M 1 2", "L 3 4", "C ...", "Z".
		readonly List<string> commands = new List<string>();
		public IReadOnlyList<string> Commands => commands;
		public void Reset() => commands.Clear();
		public void MoveTo(float x, float y) => commands.Add($"M {x} {y}");
		public void LineTo(float x, float y) => commands.Add($"L {x} {y}");
		public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3) => commands.Add($"C {x1} {y1} {x2} {y2} {x3} {y3}");
		public void Close() => commands.Add("Z");
	}

	public class Matrix : Java.Lang.Object
	{
		internal float ScaleX = 1f, ScaleY = 1f;
		public void PostScale(float sx, float sy) { ScaleX *= sx; ScaleY *= sy; }
	}

	public class Shader : Java.Lang.Object
	{
		public sealed class TileMode : Java.Lang.Object
		{
			TileMode() { }
			public static TileMode Clamp { get; } = new TileMode();
			public static TileMode Repeat { get; } = new TileMode();
			public static TileMode Mirror { get; } = new TileMode();
		}
	}

	public class BitmapShader : Shader
	{
		public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
	}

	public class LinearGradient : Shader
	{
		public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile) { Colors = colors; }
		public int[] Colors { get; }
	}

	public class ColorFilter : Java.Lang.Object { }

	public class ColorMatrix : Java.Lang.Object
	{
		public float Saturation { get; private set; } = 1f;
		public void SetSaturation(float sat) => Saturation = sat;
	}

	public class ColorMatrixColorFilter : ColorFilter
	{
		public ColorMatrixColorFilter(ColorMatrix matrix) { Matrix = matrix; }
		public ColorMatrix Matrix { get; }
	}

	public sealed class BlendMode : Java.Lang.Object
	{
		BlendMode() { }
		public static BlendMode SrcIn { get; } = new BlendMode();
		public static BlendMode SrcAtop { get; } = new BlendMode();
	}

	public class BlendModeColorFilter : ColorFilter
	{
		public BlendModeColorFilter(Color color, BlendMode mode) { Color = color; Mode = mode; }
		public Color Color { get; }
		public BlendMode Mode { get; }
	}

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode : Java.Lang.Object
		{
			Mode() { }
			public static Mode SrcIn { get; } = new Mode();
			public static Mode SrcAtop { get; } = new Mode();
			public static Mode Multiply { get; } = new Mode();
		}
	}

	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
		public Color Color { get; }
		public PorterDuff.Mode Mode { get; }
	}

	public enum Format { Unknown = 0, Translucent = -3, Transparent = -2, Opaque = -1 }

	[Flags] public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4 }

	public class Paint : Java.Lang.Object
	{
		public Paint() { }
		public Paint(PaintFlags flags) { AntiAlias = (flags & PaintFlags.AntiAlias) != 0; }
		public bool AntiAlias { get; set; }
		public float TextSize { get; set; } = 12f;
		public int Alpha { get; set; } = 255;
		public Color Color { get; set; } = Color.Black;
		public Shader Shader { get; private set; }
		public ColorFilter ColorFilter { get; private set; }
		public Typeface Typeface { get; private set; }
		public Shader SetShader(Shader shader) => Shader = shader;
		public ColorFilter SetColorFilter(ColorFilter filter) => ColorFilter = filter;
		public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;
		// No fonts here: an average glyph is taken as half the text size wide.
		public float MeasureText(string text) => (text?.Length ?? 0) * TextSize * 0.5f;
	}

	public class Canvas : Java.Lang.Object
	{
		public Canvas() { }
		public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public int Width => Bitmap?.Width ?? 0;
		public int Height => Bitmap?.Height ?? 0;
		public void DrawPath(Path path, Paint paint) { }
		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
		public void DrawColor(Color color) { }
	}

	public class Outline : Java.Lang.Object
	{
		public Rect Rect { get; private set; }
		public float Radius { get; private set; }
		public void SetRoundRect(Rect rect, float radius) { Rect = rect; Radius = radius; }
		public void SetRoundRect(int left, int top, int right, int bottom, float radius) => SetRoundRect(new Rect(left, top, right, bottom), radius);
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface : Java.Lang.Object
	{
		Typeface(string name, TypefaceStyle style) { Name = name; Style = style; }
		public string Name { get; }
		public TypefaceStyle Style { get; }
		public bool IsBold => (Style & TypefaceStyle.Bold) != 0;
		public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
		public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);
		public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Name ?? Default.Name, style);
		public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);
	}

	public class ColorSpace : Java.Lang.Object { }
}
