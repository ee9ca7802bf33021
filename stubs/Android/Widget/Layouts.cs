// Stand-in of Android.Widget layouts and simple widgets (no Android runs here): LinearLayout, RelativeLayout,
// FrameLayout, ScrollView, ImageView, ProgressBar, TimePicker, DatePicker with stored settings and state.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public enum LayoutRules
	{
		LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7,
		AlignBottom = 8, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12,
		CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15
	}

	public class LinearLayout : ViewGroup
	{
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public LayoutParams(MarginLayoutParams source) : base(source) { if (source is LayoutParams l) { Weight = l.Weight; Gravity = l.Gravity; } }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}

		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public Orientation Orientation { get; set; } = Orientation.Horizontal;
		public GravityFlags Gravity { get; private set; } = GravityFlags.Start | GravityFlags.Top;
		public void SetGravity(GravityFlags gravity) => Gravity = gravity;
		/// <summary>
		/// Always wrap content both ways here; Android gives a vertical LinearLayout a match-parent
		/// width with a wrap-content height.
		/// </summary>
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
	}

	public class RelativeLayout : ViewGroup
	{
		public new class LayoutParams : MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public void AddRule(LayoutRules verb) => rules[verb] = -1;
			public void AddRule(LayoutRules verb, int subject) => rules[verb] = subject;
			public void RemoveRule(LayoutRules verb) => rules.Remove(verb);
			public int GetRule(LayoutRules verb) => rules.TryGetValue(verb, out var s) ? s : 0;
		}

		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
	}

	public class FrameLayout : ViewGroup
	{
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}

		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int ScrollX { get; private set; }
		public int ScrollY { get; private set; }
		/// <summary>
		/// Only negative offsets are clamped here; Android also stops a scroll at the end of the
		/// child's content.
		/// </summary>
		public void ScrollTo(int x, int y) { ScrollX = Math.Max(0, x); ScrollY = Math.Max(0, y); }
		/// <summary>
		/// Jumps at once here, where Android animates the scroll.
		/// </summary>
		public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
		public void SmoothScrollBy(int dx, int dy) => ScrollTo(ScrollX + dx, ScrollY + dy);
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ImageView : View
	{
		public sealed class ScaleType : Java.Lang.Object
		{
			readonly string name;
			ScaleType(string name) { this.name = name; }
			public static ScaleType Center { get; } = new ScaleType("CENTER");
			public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");
			public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");
			public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
			public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
			public override string ToString() => name;
		}

		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public Drawable Drawable { get; private set; }
		public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
		public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
		public void SetImageResource(int resId) => Drawable = Android.StandIn.ResourceTable.GetDrawable(resId);
		public ScaleType GetScaleType() => scaleType;
		ScaleType scaleType = ScaleType.FitCenter;
		public void SetScaleType(ScaleType scaleType) => this.scaleType = scaleType;
		public bool AdjustViewBounds { get; private set; }
		public void SetAdjustViewBounds(bool adjustViewBounds) => AdjustViewBounds = adjustViewBounds;
		public ColorFilter ColorFilter { get; private set; }
		public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
		public void SetColorFilter(Color color) => SetColorFilter(color, PorterDuff.Mode.SrcAtop);
		public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
		// An address the image was loaded from (image loaders record it here).
		public string ImageUrl { get; set; }
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { Clickable = true; Focusable = true; }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; }
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Drawable IndeterminateDrawable { get; set; }
		/// <summary>
		/// Any value is stored here; Android clamps the progress between the minimum and Max.
		/// </summary>
		public int Progress { get; set; }
		public int Max { get; set; } = 100;
	}

	public class TimePicker : FrameLayout
	{
		public interface IOnTimeChangedListener { void OnTimeChanged(TimePicker view, int hourOfDay, int minute); }

		public TimePicker(Context context) : base(context) { }
		public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

		int hour = DateTime.Now.Hour, minute = DateTime.Now.Minute;
		IOnTimeChangedListener listener;
		public void SetOnTimeChangedListener(IOnTimeChangedListener onTimeChangedListener) => listener = onTimeChangedListener;
		public bool Is24HourView { get; private set; }
		public void SetIs24HourView(Java.Lang.Boolean is24HourView) => Is24HourView = (bool)is24HourView;
		public Java.Lang.Integer CurrentHour { get => new Java.Lang.Integer(hour); set => SetTime((int)value, minute); }
		public Java.Lang.Integer CurrentMinute { get => new Java.Lang.Integer(minute); set => SetTime(hour, (int)value); }
		public int Hour { get => hour; set => SetTime(value, minute); }
		public int Minute { get => minute; set => SetTime(hour, value); }
		void SetTime(int h, int m)
		{
			if (h == hour && m == minute) return;
			hour = h; minute = m;
			listener?.OnTimeChanged(this, h, m);
		}
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker(Context context) : base(context) { }
		public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
		static readonly DateTime epoch = new DateTime(1970, 1, 1);
		public DateTime DateTime { get; set; } = DateTime.Today;
		// Milliseconds since 1970-01-01; Android's range is 1900 to 2100 unless the app sets one.
		public long MinDate { get; set; } = (long)(new DateTime(1900, 1, 1) - epoch).TotalMilliseconds;
		public long MaxDate { get; set; } = (long)(new DateTime(2100, 12, 31) - epoch).TotalMilliseconds;
		// As the picker turns: a date outside its limits stops at the nearest one.
		public void UpdateDate(int year, int month, int dayOfMonth)
		{
			var date = new DateTime(year, month + 1, dayOfMonth);
			DateTime min = epoch.AddMilliseconds(MinDate).Date, max = epoch.AddMilliseconds(MaxDate).Date;
			DateTime = date < min ? min : date > max ? max : date;
		}
	}
}
