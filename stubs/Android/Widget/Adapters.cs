// Stand-in of Android.Widget adapters and list views (no Android runs here): a ListView holds its adapter
// and builds one item view per position through GetView (again on NotifyDataSetChanged); an item tap
// raises ItemClick.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public interface IAdapter
	{
		int Count { get; }
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter { }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		internal event Action DataSetChanged;
		public abstract int Count { get; }
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke();
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public BaseAdapter() { }
		public abstract T this[int position] { get; }
	}

	public abstract class AdapterView : ViewGroup
	{
		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null) return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}
	}

	public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public abstract T Adapter { get; set; }
		public int Count => Adapter?.Count ?? 0;
	}

	public abstract class AbsListView : AdapterView<IListAdapter>
	{
		protected AbsListView(Context context) : base(context) { }
		protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		IListAdapter adapter;
		public override IListAdapter Adapter
		{
			get => adapter;
			set
			{
				if (adapter is BaseAdapter old) old.DataSetChanged -= Rebuild;
				adapter = value;
				// Only a BaseAdapter's changes are followed here; Android observes any adapter it
				// is given.
				if (adapter is BaseAdapter now) now.DataSetChanged += Rebuild;
				// A new adapter never gets another adapter's rows to reuse.
				RemoveAllViews();
				Rebuild();
			}
		}

		// The item views, one per position, built through the adapter (on NotifyDataSetChanged the old view is handed back to be reused).
		void Rebuild()
		{
			var old = new List<View>();
			for (int i = 0; i < ChildCount; i++) old.Add(GetChildAt(i));
			RemoveAllViews();
			if (adapter == null) return;
			for (int i = 0; i < adapter.Count; i++)
			{
				// Unlike Android, which builds views only for rows on screen and recycles scrapped
				// ones by view type, this stub builds one for every position and passes the old
				// child at the same index as convertView.
				var v = adapter.GetView(i, i < old.Count ? old[i] : null, this);
				if (v == null) continue;
				(v.Parent as ViewGroup)?.RemoveView(v);
				AddView(v);
			}
		}

		public int FirstVisiblePosition { get; private set; }
		public void SetSelection(int position) => FirstVisiblePosition = Math.Max(0, position);
		/// <summary>
		/// Offset and duration are ignored here and the jump is immediate; Android scrolls
		/// smoothly.
		/// </summary>
		public void SmoothScrollToPositionFromTop(int position, int offset, int duration) => SetSelection(position);
		public int DividerHeight { get; set; }
		public bool NestedScrollingEnabled { get; set; }
	}

	public class ExpandableListView : ListView
	{
		public ExpandableListView(Context context) : base(context) { }
	}
}
