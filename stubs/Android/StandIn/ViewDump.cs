// Stand-in machinery (no Android runs here): what the device prints and does on a screen. ViewDump writes
// the shown views of a tree as text; ViewActions finds shown views by id name and taps, types and
// navigates them as a user's finger and keyboard would (touch down/up through the touch listeners,
// bubbling to the parent that takes it, or held past the long-press timeout; list item taps, and
// views without an id by a path of positions as the screen shows them; one keystroke per character).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace Android.StandIn
{
	public static class ViewDump
	{
		// One line per shown view that has an id or a text, takes a tap, or groups two or more such views,
		// indented by nesting; list items as "#n".
		public static void Describe(View root, StringBuilder sb) => Describe(root, sb, 0, null);

		static void Describe(View v, StringBuilder sb, int depth, string prefix)
		{
			if (v.Visibility != ViewStates.Visible) return;
			var line = Label(v);
			if (prefix != null || line != null)
			{
				sb.Append(' ', depth * 2);
				if (prefix != null) sb.Append(prefix).Append(' ');
				sb.Append(line ?? v.GetType().Name).Append('\n');
				depth++;
			}
			if (v is ViewGroup g)
			{
				int i = 0;
				foreach (var c in g.ShownChildren.ToList())
					Describe(c, sb, depth, g is AdapterView ? "#" + i++ : null);
			}
		}

		// Whether the view puts anything on the screen text (itself or a shown descendant).
		internal static bool ShowsAnything(View v) =>
			v.Visibility == ViewStates.Visible && (Label(v) != null || (v is ViewGroup g && g.ShownChildren.Any(ShowsAnything)));

		// The children of a group as the screen shows them under it: a group without a line of its own
		// (it shows one thing) stands for that one thing.
		internal static IEnumerable<View> Items(ViewGroup g) =>
			g.ShownChildren.Where(ShowsAnything).SelectMany(c => Label(c) == null && c is ViewGroup cg ? Items(cg) : new[] { c });

		// A view without an id or a text still gets a line (its type) when a tap can reach it only by its
		// position, or when it groups two or more shown things.
		static string Label(View v) => Line(v) ?? (v.TakesTouches || (v is ViewGroup g && g.ShownChildren.Count(ShowsAnything) > 1) ? v.GetType().Name : null);

		static string Line(View v)
		{
			var name = v.Id != View.NoId ? ResourceTable.GetName(v.Id) : null;
			var parts = new List<string>();
			if (v is TextView t)
			{
				if (t is CompoundButton cb) parts.Add(cb.Checked ? "[x]" : "[ ]");
				if (t.Text.Length > 0) parts.Add("\"" + t.Text.Replace("\n", "\\n") + "\"");
				else if (!string.IsNullOrEmpty(t.Hint)) parts.Add("(hint \"" + t.Hint + "\")");
			}
			if (v is AdapterView<IListAdapter> list && list.Adapter != null) parts.Add($"({list.Adapter.Count} items)");
			if (v is ViewPager vp && vp.Adapter != null) parts.Add($"(page {vp.CurrentItem + 1} of {vp.Adapter.Count})");
			if (v is WebView w && w.Url != null) parts.Add("<" + w.Url + ">");
			if (v is ImageView iv && iv.ImageUrl != null) parts.Add("<" + iv.ImageUrl + ">");
			if (v is DatePicker dp) parts.Add(dp.DateTime.ToString("dd.MM.yyyy"));
			if (v is TimePicker tp) parts.Add($"{tp.Hour:00}:{tp.Minute:00}");
			if (name == null && parts.Count == 0) return null;
			if (!v.Enabled) parts.Add("(disabled)");
			if (v.Selected && !(v is ViewGroup)) parts.Add("(selected)");
			if (v.IsFocused) parts.Add("(focused)");
			return v.GetType().Name + (name != null ? " " + name : "") + (parts.Count > 0 ? " " + string.Join(" ", parts) : "");
		}
	}

	public static class ViewActions
	{
		// An id by name: the app's (@+id/name) first, then the framework's (@android:id/name).
		public static int IdOf(string name)
		{
			int id = ResourceTable.GetId("id", name);
			return id != 0 ? id : ResourceTable.GetId("android:id", name.ToLowerInvariant());
		}

		// The first shown view with this id in the tree (hidden pages, tabs and gone views are skipped).
		public static View FindShown(View root, string idName)
		{
			int id = IdOf(idName);
			return id == 0 ? null : Shown(root).FirstOrDefault(v => v.Id == id);
		}

		public static IEnumerable<View> Shown(View root)
		{
			if (root.Visibility != ViewStates.Visible) yield break;
			yield return root;
			if (root is ViewGroup g)
				foreach (var c in g.ShownChildren.ToList())
					foreach (var v in Shown(c)) yield return v;
		}

		public static bool IsShown(View v)
		{
			for (; v != null; v = v.Parent as View)
			{
				if (v.Visibility != ViewStates.Visible) return false;
				if (v.Parent is ViewGroup p && !p.ShownChildren.Contains(v)) return false;
			}
			return true;
		}

		// A finger down and up on the view: the touch goes to the view, or up to the first parent that takes it.
		// Held (a long press), the finger comes up once the device's clock is past the long-press timeout.
		public static bool Tap(View v, bool hold = false)
		{
			if (v == null || !IsShown(v)) return false;
			for (var target = v; target != null; target = target.Parent as View)
			{
				long now = Environment.TickCount64, held = hold ? ViewConfiguration.LongPressTimeout + 100 : 50;
				if (!target.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, target.Width / 2f, target.Height / 2f, 0))) continue;
				var touched = target;
				void Up() => touched.DispatchTouchEvent(MotionEvent.Obtain(now, now + held, MotionEventActions.Up, touched.Width / 2f, touched.Height / 2f, 0));
				if (hold) Device.PostDelayed(Up, held);
				else Up();
				return true;
			}
			return false;
		}

		// A tap on position n of a list (a clickable row takes it itself, else the list's item click; a row
		// without either, or a long press, goes to the outermost view in the row that takes touches, e.g.
		// its card), a pager (swipes to page n) or any other group (its n-th child as the screen text shows
		// it, e.g. a tab indicator; blank dividers don't count). With a path, each position but the last
		// steps into that item: `0 2` is child 2 of item 0.
		public static bool TapItem(View v, IReadOnlyList<int> path, bool hold = false)
		{
			for (int i = 0; i < path.Count - 1 && v != null; i++)
				v = v is AdapterView<IListAdapter> l ? l.GetChildAt(path[i]) : v is ViewGroup vg ? ViewDump.Items(vg).ElementAtOrDefault(path[i]) : null;
			int position = path[path.Count - 1];
			if (v == null || !IsShown(v)) return false;
			switch (v)
			{
				case AdapterView<IListAdapter> list:
					if (list.Adapter == null || position < 0 || position >= list.Adapter.Count) return false;
					var row = list.GetChildAt(position);
					if (row != null && row.Clickable) return Tap(row, hold);
					if (!hold && list.PerformItemClick(row, position, list.Adapter.GetItemId(position))) return true;
					return Tap(OutermostTakingTouches(row), hold);
				case ViewPager pager:
					if (pager.Adapter == null || position < 0 || position >= pager.Adapter.Count) return false;
					pager.SetCurrentItem(position, true);
					return true;
				case ViewGroup g:
					return Tap(ViewDump.Items(g).ElementAtOrDefault(position), hold);
			}
			return false;
		}

		// The shown view that takes touches nearest the top of the tree, level by level.
		static View OutermostTakingTouches(View root)
		{
			for (var level = root == null ? new List<View>() : new List<View> { root }; level.Count > 0;
				level = level.OfType<ViewGroup>().SelectMany(g => g.ShownChildren).Where(c => c.Visibility == ViewStates.Visible).ToList())
				if (level.FirstOrDefault(x => x.TakesTouches) is { } found) return found;
			return null;
		}

		// Typing into a field: it takes focus, then each character goes in at the cursor (TextChanged each time).
		// A date picker is turned to a date (dd.MM.yyyy) and a time picker to a time (HH:mm) instead.
		public static bool Type(View v, string text)
		{
			if (!IsShown(v)) return false;
			if (v is DatePicker dp && DateTime.TryParseExact(text, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
			{
				dp.UpdateDate(date.Year, date.Month - 1, date.Day);
				return true;
			}
			if (v is TimePicker tp && TimeSpan.TryParseExact(text, "h\\:mm", CultureInfo.InvariantCulture, out var time))
			{
				tp.Hour = time.Hours;
				tp.Minute = time.Minutes;
				return true;
			}
			if (!(v is EditText e) || !e.Enabled) return false;
			e.RequestFocus();
			foreach (var ch in text) e.TypeAtCursor(ch.ToString());
			return true;
		}

		// Clears a field as a user selecting all and deleting would.
		public static bool Clear(View v)
		{
			if (!(v is EditText e) || !IsShown(v) || !e.Enabled) return false;
			e.RequestFocus();
			e.Text = "";
			return true;
		}

		// The page in a WebView goes to another address (a link or redirect): the client may take it over.
		public static bool Navigate(View v, string url)
		{
			if (!(v is WebView w)) return false;
			w.Navigate(url);
			return true;
		}
	}
}
