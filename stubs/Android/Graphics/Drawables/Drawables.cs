// Stand-in of Android.Graphics.Drawables (no Android runs here): drawables hold their colour, bitmap,
// bounds and corner settings; drawing does nothing.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; private set; } = new Rect();
		public ColorFilter ColorFilter { get; private set; }
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;

		public void SetBounds(int left, int top, int right, int bottom)
		{
			Bounds = new Rect(left, top, right, bottom);
			OnBoundsChange(Bounds);
		}
		protected virtual void OnBoundsChange(Rect bounds) { }
		public virtual Drawable Mutate() => this;

		public abstract void Draw(Canvas canvas);
		public abstract void SetAlpha(int alpha);
		public abstract void SetColorFilter(ColorFilter colorFilter);
		public abstract int Opacity { get; }
		public void SetColorFilter(Color color, PorterDuff.Mode mode) => SetColorFilter(new PorterDuffColorFilter(color, mode));

		// Base for the stand-in's own drawables: alpha and filter are only kept.
		internal void KeepFilter(ColorFilter cf) => ColorFilter = cf;
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable() { }
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }
		public int Alpha { get => Color.A; set { var c = Color; c.A = (byte)value; Color = c; } }
		public override void Draw(Canvas canvas) { }
		public override void SetAlpha(int alpha) => Alpha = alpha;
		public override void SetColorFilter(ColorFilter colorFilter) => KeepFilter(colorFilter);
		public override int Opacity => Color.A == 255 ? (int)Format.Opaque : Color.A == 0 ? (int)Format.Transparent : (int)Format.Translucent;
	}

	public class GradientDrawable : Drawable
	{
		public GradientDrawable() { }
		public int Color { get; private set; }
		public float CornerRadius { get; private set; }
		public float[] CornerRadii { get; private set; }
		public int Alpha { get; private set; } = 255;
		public void SetColor(int argb) => Color = argb;
		public void SetCornerRadius(float radius) { CornerRadius = radius; CornerRadii = null; }
		public void SetCornerRadii(float[] radii) => CornerRadii = radii;
		public override void Draw(Canvas canvas) { }
		public override void SetAlpha(int alpha) => Alpha = alpha;
		public override void SetColorFilter(ColorFilter colorFilter) => KeepFilter(colorFilter);
		public override int Opacity => (int)Format.Translucent;
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public int Alpha { get; private set; } = 255;
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;
		public override void Draw(Canvas canvas) { }
		public override void SetAlpha(int alpha) => Alpha = alpha;
		public override void SetColorFilter(ColorFilter colorFilter) => KeepFilter(colorFilter);
		public override int Opacity => (int)Format.Translucent;
	}
}

namespace Android.StandIn
{
	using Android.Graphics;
	using Android.Graphics.Drawables;

	// A drawable resource (Resources/drawable, mipmap): which one it is, by id and name.
	public sealed class ResourceDrawable : Drawable
	{
		public ResourceDrawable(int id) { ResourceId = id; }
		public int ResourceId { get; }
		public string Name => ResourceTable.GetName(ResourceId);
		public override void Draw(Canvas canvas) { }
		public override void SetAlpha(int alpha) { }
		public override void SetColorFilter(ColorFilter colorFilter) => KeepFilter(colorFilter);
		public override int Opacity => (int)Format.Translucent;
	}
}
