// Stand-in of Android.Views.ViewGroup (no Android runs here): children kept in order, with Parent,
// attach state, lookup and focus passed through the tree; layout parameters only hold their numbers.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
	public partial class ViewGroup : View, IViewParent
	{
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public MarginLayoutParams(LayoutParams source) : base(source) { }
			public MarginLayoutParams(MarginLayoutParams source) : base(source) { SetMargins(source.LeftMargin, source.TopMargin, source.RightMargin, source.BottomMargin); }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}

		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;
		public int ChildCount => children.Count;
		public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
		public int IndexOfChild(View child) => children.IndexOf(child);

		// The children a user would see now (a pager or tab host shows one page of several).
		internal virtual IEnumerable<View> ShownChildren => children;

		public void AddView(View child) => AddView(child, -1, null);
		public void AddView(View child, int index) => AddView(child, index, null);
		public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
		public void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));
		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			if (child == null) throw new ArgumentNullException(nameof(child));
			if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			if (@params != null) child.LayoutParameters = @params;
			else if (child.LayoutParameters == null) child.LayoutParameters = GenerateDefaultLayoutParams();
			// An index past the end appends here, where Android throws IndexOutOfBoundsException.
			children.Insert(index < 0 || index > children.Count ? children.Count : index, child);
			child.Parent = this;
			if (IsAttachedToWindow) child.DispatchAttached(true);
		}
		protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

		public virtual void RemoveView(View view) { int i = children.IndexOf(view); if (i >= 0) RemoveViewAt(i); }
		public virtual void RemoveViewAt(int index)
		{
			var child = children[index];
			child.FindFocus()?.ClearOwnFocus();
			children.RemoveAt(index);
			child.Parent = null;
			child.DispatchAttached(false);
		}
		public virtual void RemoveAllViews() { while (children.Count > 0) RemoveViewAt(children.Count - 1); }

		internal override View FindViewTraversal(int id)
		{
			if (Id == id) return this;
			foreach (var c in children) { var v = c.FindViewTraversal(id); if (v != null) return v; }
			return null;
		}
		public override View FindFocus()
		{
			if (IsFocused) return this;
			foreach (var c in children) { var v = c.FindFocus(); if (v != null) return v; }
			return null;
		}
		public override bool HasFocus => FindFocus() != null;
		public override void ClearFocus() { FindFocus()?.ClearOwnFocus(); }
		internal override void DispatchSetSelected(bool value) { foreach (var c in children) c.Selected = value; }
		internal override void DispatchAttached(bool attached)
		{
			if (IsAttachedToWindow == attached) return;
			base.DispatchAttached(attached);
			foreach (var c in children.ToArray()) c.DispatchAttached(attached);
		}
		public virtual void BringChildToFront(View child) { if (children.Remove(child)) children.Add(child); }
	}
}
