// Stand-in of AndroidX.ViewPager.Widget (no Android runs here): the pager holds its adapter and keeps the
// current page and its neighbours instantiated through it (others destroyed), as ViewPager does; a user
// sees the current page only.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		internal event Action DataSetChanged;
		public abstract int Count { get; }
		public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("Required method instantiateItem was not overridden");
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("Required method destroyItem was not overridden");
		public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
		public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke();
	}

	public class ViewPager : ViewGroup
	{
		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) { Position = position; }
			public int Position { get; }
		}

		readonly Dictionary<int, Java.Lang.Object> items = new Dictionary<int, Java.Lang.Object>();
		PagerAdapter adapter;
		int current;

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;
		/// <summary>
		/// PageMargin is only stored here and affects nothing, while ViewPager leaves that many
		/// pixels between pages.
		/// </summary>
		public int PageMargin { get; set; }

		public PagerAdapter Adapter
		{
			get => adapter;
			set
			{
				if (adapter != null)
				{
					adapter.DataSetChanged -= Populate;
					foreach (var kv in items.ToArray()) adapter.DestroyItem(this, kv.Key, kv.Value);
					items.Clear();
				}
				adapter = value;
				current = 0;
				if (adapter != null) { adapter.DataSetChanged += Populate; Populate(); }
			}
		}

		public int CurrentItem { get => current; set => SetCurrentItem(value, true); }
		/// <summary>
		/// smoothScroll is ignored, so the page changes at once, whereas ViewPager animates the
		/// scroll when smoothScroll is true.
		/// </summary>
		public void SetCurrentItem(int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count == 0) return;
			item = Math.Max(0, Math.Min(item, adapter.Count - 1));
			bool changed = item != current;
			current = item;
			Populate();
			if (changed) PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
		}

		void Populate()
		{
			int count = adapter.Count;
			if (current >= count) current = Math.Max(0, count - 1);
			foreach (var kv in items.ToArray())
				if (kv.Key < current - 1 || kv.Key > current + 1 || kv.Key >= count) { items.Remove(kv.Key); adapter.DestroyItem(this, kv.Key, kv.Value); }
			for (int p = Math.Max(0, current - 1); p <= Math.Min(count - 1, current + 1); p++)
				if (!items.ContainsKey(p)) items[p] = adapter.InstantiateItem(this, p);
			if (items.TryGetValue(current, out var primary)) adapter.SetPrimaryItem(this, current, primary);
		}

		internal override IEnumerable<Android.Views.View> ShownChildren
		{
			get
			{
				if (adapter == null || !items.TryGetValue(current, out var primary)) return Enumerable.Empty<Android.Views.View>();
				return base.ShownChildren.Where(c => adapter.IsViewFromObject(c, primary));
			}
		}
	}
}
