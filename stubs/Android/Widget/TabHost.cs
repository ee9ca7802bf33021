// Stand-in of Android.Widget.TabHost and TabWidget (no Android runs here): tab specs with their indicator
// and content; an intent content is started as an embedded activity through the LocalActivityManager
// and its window's decor view shown in the tab content frame; CurrentTab switches, gives the shown content
// the focus (so keys go to that tab's activity) and raises TabChanged.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class TabWidget : LinearLayout
	{
		public TabWidget(Context context) : base(context) { }
		public TabWidget(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int TabCount => ChildCount;
		public View GetChildTabViewAt(int index) => GetChildAt(index);
	}

	public class TabHost : FrameLayout
	{
		public class TabChangeEventArgs : EventArgs
		{
			public TabChangeEventArgs(string tabId) { TabId = tabId; }
			public string TabId { get; }
		}

		public class TabSpec : Java.Lang.Object
		{
			internal TabSpec(string tag) { Tag = tag; }
			public string Tag { get; }
			internal View Indicator;
			internal string Label;
			internal Intent ContentIntent;
			internal int ContentViewId;
			public TabSpec SetIndicator(View view) { Indicator = view; return this; }
			public TabSpec SetIndicator(string label) { Label = label; return this; }
			public TabSpec SetContent(Intent intent) { ContentIntent = intent; return this; }
			/// <summary>
			/// Only the id is stored here; Android finds the view in the tab content frame at once,
			/// hides it and throws if there is none, where this stub looks it up when the tab is
			/// shown and leaves the tab empty if it is missing.
			/// </summary>
			public TabSpec SetContent(int viewId) { ContentViewId = viewId; return this; }
			internal View Shown;
		}

		sealed class IndicatorClick : Java.Lang.Object, IOnClickListener
		{
			readonly TabHost host; readonly View indicator;
			public IndicatorClick(TabHost host, View indicator) { this.host = host; this.indicator = indicator; }
			public void OnClick(View v) => host.CurrentTab = host.TabWidget.IndexOfChild(indicator);
		}

		readonly List<TabSpec> specs = new List<TabSpec>();
		LocalActivityManager activityManager;
		int current = -1;

		public TabHost(Context context) : base(context) { }
		public TabHost(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<TabChangeEventArgs> TabChanged;
		public TabWidget TabWidget { get; private set; }
		public FrameLayout TabContentView { get; private set; }

		// Finds the tab widget (android:id/tabs) and the content frame (android:id/tabcontent) among the children.
		public void Setup()
		{
			TabWidget = FindViewById<TabWidget>(Android.Resource.Id.Tabs) ?? throw new InvalidOperationException("Your TabHost must have a TabWidget whose id attribute is 'android.R.id.tabs'");
			TabContentView = FindViewById<FrameLayout>(Android.Resource.Id.Tabcontent) ?? throw new InvalidOperationException("Your TabHost must have a FrameLayout whose id attribute is 'android.R.id.tabcontent'");
		}
		public void Setup(LocalActivityManager activityGroup) { Setup(); activityManager = activityGroup; }

		public TabSpec NewTabSpec(string tag) => new TabSpec(tag);

		public void AddTab(TabSpec tabSpec)
		{
			if (TabWidget == null) throw new InvalidOperationException("TabHost.Setup() was not called");
			// A spec with neither a view nor a label gets a TextView of its tag here, where
			// Android throws IllegalArgumentException; Android also throws when a spec has no
			// content, which this stub does not check.
			var indicator = tabSpec.Indicator ?? new TextView(Context) { Text = tabSpec.Label ?? tabSpec.Tag };
			indicator.SetOnClickListener(new IndicatorClick(this, indicator));
			TabWidget.AddView(indicator);
			specs.Add(tabSpec);
			if (tabSpec.ContentIntent != null && activityManager == null)
				throw new InvalidOperationException("Did you forget to call 'public void setup(LocalActivityManager activityGroup)'?");
			if (current == -1) CurrentTab = 0;
		}

		public void ClearAllTabs()
		{
			TabWidget?.RemoveAllViews();
			TabContentView?.RemoveAllViews();
			specs.Clear();
			current = -1;
		}

		public int CurrentTab
		{
			get => current;
			set
			{
				if (value < 0 || value >= specs.Count || value == current) return;
				if (current >= 0 && specs[current].Shown != null) specs[current].Shown.Visibility = ViewStates.Gone;
				if (current >= 0) TabWidget.GetChildAt(current).Selected = false;
				current = value;
				var spec = specs[value];
				TabWidget.GetChildAt(value).Selected = true;
				if (spec.ContentIntent != null)
				{
					var decor = activityManager.StartActivity(spec.Tag, spec.ContentIntent)?.DecorView;
					if (spec.Shown != null && spec.Shown != decor) TabContentView.RemoveView(spec.Shown);
					if (decor != null && decor.Parent != TabContentView)
					{
						(decor.Parent as ViewGroup)?.RemoveView(decor);
						TabContentView.AddView(decor, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
					}
					// The embedded window's decor can take the focus, so keys reach that activity.
					if (decor != null) decor.Focusable = decor.FocusableInTouchMode = true;
					spec.Shown = decor;
				}
				else if (spec.ContentViewId != 0)
					spec.Shown = FindViewById(spec.ContentViewId);
				if (spec.Shown != null) spec.Shown.Visibility = ViewStates.Visible;
				// The shown content takes the focus unless the tab widget holds it.
				if (spec.Shown != null && !TabWidget.HasFocus) spec.Shown.RequestFocus();
				TabChanged?.Invoke(this, new TabChangeEventArgs(spec.Tag));
			}
		}

		public string CurrentTabTag => current >= 0 ? specs[current].Tag : null;
		public View CurrentTabView => current >= 0 ? TabWidget.GetChildAt(current) : null;
		public View CurrentView => current >= 0 ? specs[current].Shown : null;
		public void SetCurrentTabByTag(string tag)
		{
			int i = specs.FindIndex(s => s.Tag == tag);
			if (i >= 0) CurrentTab = i;
		}
	}
}
