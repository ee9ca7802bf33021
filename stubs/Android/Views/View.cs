// Stand-in of Android.Views.View (no Android runs here): a node of a real view tree with stored
// properties; clicks, touches, focus and attach/layout callbacks are raised for real. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	public interface IViewParent
	{
		IViewParent Parent { get; }
		void RequestLayout();
	}

	public partial class View : Java.Lang.Object
	{
		public const int NoId = -1;

		public interface IOnClickListener { void OnClick(View v); }
		public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }
		public interface IOnLayoutChangeListener { void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom); }
		public interface IOnAttachStateChangeListener { void OnViewAttachedToWindow(View attachedView); void OnViewDetachedFromWindow(View detachedView); }

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
			public bool Handled { get; set; }
			public bool HasFocus { get; }
		}

		public static class MeasureSpec
		{
			const int ModeMask = unchecked((int)0xC0000000);
			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
			public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
			public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
		}

		public View(Context context) { Context = context; }
		public View(Context context, IAttributeSet attrs) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }

		public Context Context { get; }
		public Android.Content.Res.Resources Resources => Context?.Resources;
		public virtual int Id { get; set; } = NoId;
		public Java.Lang.Object Tag { get; set; }
		public IViewParent Parent { get; internal set; }
		public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }

		ViewStates visibility = ViewStates.Visible;
		public virtual ViewStates Visibility
		{
			get => visibility;
			set { visibility = value; if (value != ViewStates.Visible && IsFocused) ClearFocus(); }
		}
		public virtual bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public bool LongClickable { get; set; }
		public virtual bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		bool selected;
		public virtual bool Selected { get => selected; set { selected = value; DispatchSetSelected(value); } }
		internal virtual void DispatchSetSelected(bool value) { }

		public float Alpha { get; set; } = 1f;
		public float Elevation { get; set; }
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public float ScaleX { get; set; } = 1f;
		public float ScaleY { get; set; } = 1f;
		public float Rotation { get; set; }
		public StatusBarVisibility SystemUiVisibility { get; set; }
		public ViewOutlineProvider OutlineProvider { get; set; }
		public bool ClipToOutline { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }

		public Drawable Background { get; set; }
		public void SetBackground(Drawable background) => Background = background;
		public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
		public void SetBackgroundResource(int resid) => Background = Android.StandIn.ResourceTable.GetDrawable(resid);

		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

		// Geometry: only what Measure/Layout were given (the stand-in has no layout pass of its own).
		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }

		public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
			SetMeasuredDimension(SpecSize(widthMeasureSpec), SpecSize(heightMeasureSpec));
		/// <summary>
		/// Unspecified gives 0 here, so the default OnMeasure ignores the minimum size and the
		/// background. Android uses the suggested minimum size for Unspecified.
		/// </summary>
		static int SpecSize(int spec) => MeasureSpec.GetMode(spec) == MeasureSpecMode.Unspecified ? 0 : MeasureSpec.GetSize(spec);
		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

		public void Layout(int l, int t, int r, int b)
		{
			int ol = Left, ot = Top, or = Right, ob = Bottom;
			Left = l; Top = t; Right = r; Bottom = b;
			OnLayout(ol != l || ot != t || or != r || ob != b, l, t, r, b);
			if (ol != l || ot != t || or != r || ob != b)
				foreach (var x in layoutListeners.ToArray()) x.OnLayoutChange(this, l, t, r, b, ol, ot, or, ob);
		}
		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
		public virtual void RequestLayout() { }
		public void Invalidate() { }
		protected virtual void OnDraw(Canvas canvas) { }

		readonly List<IOnLayoutChangeListener> layoutListeners = new List<IOnLayoutChangeListener>();
		public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener) => layoutListeners.Add(listener);
		public void RemoveOnLayoutChangeListener(IOnLayoutChangeListener listener) => layoutListeners.Remove(listener);

		// The visible part of the stand-in screen below the status bar.
		public void GetWindowVisibleDisplayFrame(Rect outRect)
		{
			var m = new DisplayMetrics();
			outRect.Set(0, AndroidX.Core.View.WindowInsetsCompat.StatusBarHeight, m.WidthPixels, m.HeightPixels);
		}

		// Attached: in a window's tree (Window.DecorView is attached from the start).
		public bool IsAttachedToWindow { get; private set; }
		readonly List<IOnAttachStateChangeListener> attachListeners = new List<IOnAttachStateChangeListener>();
		public void AddOnAttachStateChangeListener(IOnAttachStateChangeListener listener) => attachListeners.Add(listener);
		public void RemoveOnAttachStateChangeListener(IOnAttachStateChangeListener listener) => attachListeners.Remove(listener);
		protected virtual void OnAttachedToWindow() { }
		protected virtual void OnDetachedFromWindow() { }
		internal virtual void DispatchAttached(bool attached)
		{
			if (IsAttachedToWindow == attached) return;
			IsAttachedToWindow = attached;
			if (attached) OnAttachedToWindow(); else OnDetachedFromWindow();
			foreach (var l in attachListeners.ToArray())
				if (attached) l.OnViewAttachedToWindow(this); else l.OnViewDetachedFromWindow(this);
		}

		/// <summary>
		/// Always null here, even while the view is attached; on Android an attached view gives its
		/// window's token.
		/// </summary>
		public Android.OS.IBinder WindowToken => null;

		ViewTreeObserver observer;
		public ViewTreeObserver ViewTreeObserver { get { var r = RootView; return r.observer ??= new ViewTreeObserver(); } }

		// Lookup: this view or, for groups, the first match in the subtree. Never makes one up.
		public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);
		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
		internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

		// Clicks.
		IOnClickListener clickListener;
		EventHandler click;
		public event EventHandler Click { add { click += value; Clickable = true; } remove { click -= value; } }
		public void SetOnClickListener(IOnClickListener l) { clickListener = l; if (l != null) Clickable = true; }
		public bool HasOnClickListeners => clickListener != null || click != null;
		public virtual bool PerformClick()
		{
			bool handled = HasOnClickListeners;
			clickListener?.OnClick(this);
			click?.Invoke(this, EventArgs.Empty);
			return handled;
		}

		// Touches: the listener sees the event first; an unconsumed Up on a clickable view clicks.
		IOnTouchListener touchListener;
		public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
		internal bool TakesTouches => Clickable || LongClickable || touchListener != null;
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Enabled && touchListener != null && touchListener.OnTouch(this, e)) return true;
			return OnTouchEvent(e);
		}
		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!Clickable && !LongClickable) return false;
			// Any Up clicks here: no Down is needed before it, nothing checks that it lands inside
			// the view, and long clicks never fire. Android clicks only on an Up that ends a press
			// on the view.
			if (Enabled && e.Action == MotionEventActions.Up) PerformClick();
			return true;
		}

		// Focus: one focused view per tree.
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public bool IsFocused { get; private set; }
		public virtual bool HasFocus => IsFocused;
		public bool RequestFocus()
		{
			// FocusableInTouchMode is not consulted here. On Android, a view in touch mode takes
			// focus only if it is focusable in touch mode.
			if (!Focusable || !Enabled || Visibility != ViewStates.Visible) return false;
			for (var p = Parent as ViewGroup; p != null; p = p.Parent as ViewGroup)
				if (p.DescendantFocusability == DescendantFocusability.BlockDescendants) return false;
			if (IsFocused) return true;
			RootView.FindFocus()?.SetFocused(false);
			SetFocused(true);
			return true;
		}
		public virtual void ClearFocus() => ClearOwnFocus();
		internal void ClearOwnFocus() { if (IsFocused) SetFocused(false); }
		public virtual View FindFocus() => IsFocused ? this : null;
		void SetFocused(bool focused)
		{
			IsFocused = focused;
			OnFocusChanged(focused);
			FocusChange?.Invoke(this, new FocusChangeEventArgs(true, focused));
		}
		internal virtual void OnFocusChanged(bool gainFocus) { }

		// Posting to the UI thread (the device's main looper).
		public bool Post(Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
		public bool Post(Java.Lang.IRunnable action) => Post(action.Run);
		public bool PostDelayed(Action action, long delayMillis) => new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(action, delayMillis);

		// Animations: nothing moves; each ends at once (see Animation, ViewPropertyAnimator).
		public Android.Views.Animations.Animation Animation { get; private set; }
		public void StartAnimation(Android.Views.Animations.Animation animation) { Animation?.Cancel(); Animation = animation; animation?.Run(this); }
		public void ClearAnimation() { var a = Animation; Animation = null; a?.Cancel(); }
		public bool IsShown => Android.StandIn.ViewActions.IsShown(this);
		ViewPropertyAnimator animator;
		public ViewPropertyAnimator Animate() => animator ??= new ViewPropertyAnimator(this);

		public override string ToString() => GetType().Name + (Id != NoId ? "#" + Android.StandIn.ResourceTable.GetName(Id) : "");
	}

	public abstract class ViewOutlineProvider : Java.Lang.Object
	{
		public abstract void GetOutline(View view, Outline outline);
	}

	public static class ViewConfiguration
	{
		public static int LongPressTimeout => 400;
	}

	public class ViewTreeObserver : Java.Lang.Object
	{
		public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }

		readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();
		EventHandler globalLayout;
		bool posted;

		// The stand-in has no layout passes: a global layout is dispatched once, after a listener arrives.
		public event EventHandler GlobalLayout { add { globalLayout += value; Schedule(); } remove { globalLayout -= value; } }
		public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { listeners.Add(listener); Schedule(); }
		public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) => listeners.Remove(victim);
		public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener victim) => listeners.Remove(victim);

		void Schedule()
		{
			if (posted) return;
			posted = true;
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(DispatchOnGlobalLayout);
		}
		public void DispatchOnGlobalLayout()
		{
			posted = false;
			foreach (var l in listeners.ToArray()) l.OnGlobalLayout();
			globalLayout?.Invoke(this, EventArgs.Empty);
		}
	}
}
