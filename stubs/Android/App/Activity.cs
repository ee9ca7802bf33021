// Stand-in of Android.App.Activity, ActivityGroup, TabActivity and LocalActivityManager (no Android
// runs here): activities live on the stand-in device's activity stack (Android.StandIn.Device) and go
// through Android's lifecycle order; a group's embedded activities follow the group's state.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
	public class Activity : ContextWrapper
	{
		internal const int Destroyed = -1, Initializing = 0, Created = 1, Started = 2, Resumed = 3;
		internal int LifeState;
		bool stopped;
		internal Activity ResultTo;
		internal string ResultWho;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal Intent ResultData;
		internal string EmbeddedId;
		internal readonly HashSet<string> DeniedPermissions = new HashSet<string>();

		public Activity() : base((Context)null) { }
		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal void Attach(Intent intent, Activity parent, string embeddedId)
		{
			AttachBase(Device.Application);
			Intent = intent;
			Parent = parent;
			EmbeddedId = embeddedId;
			Window = new Window(this);
		}

		public Window Window { get; private set; }
		public Intent Intent { get; set; }
		public Activity Parent { get; private set; }
		public bool IsFinishing { get; internal set; }
		public bool IsDestroyed => LifeState == Destroyed;
		public LayoutInflater LayoutInflater => LayoutInflater.From(this);
		public View CurrentFocus => Window?.CurrentFocus;

		public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);
		public View FindViewById(int id) => Window.FindViewById(id);
		public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);
		/// <summary>
		/// A view that already has a parent is detached first here, whereas Android's window throws
		/// when it is given a view that still has a parent.
		/// </summary>
		public virtual void SetContentView(View view)
		{
			(view.Parent as ViewGroup)?.RemoveView(view);
			Window.SetContentView(view);
		}

		protected virtual void OnCreate(Bundle savedInstanceState) => Device.Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
		protected virtual void OnRestart() { }
		protected virtual void OnStart() => Device.Application?.Dispatch(c => c.OnActivityStarted(this));
		protected virtual void OnResume() => Device.Application?.Dispatch(c => c.OnActivityResumed(this));
		protected virtual void OnPause() => Device.Application?.Dispatch(c => c.OnActivityPaused(this));
		protected virtual void OnStop() => Device.Application?.Dispatch(c => c.OnActivityStopped(this));
		protected virtual void OnDestroy() => Device.Application?.Dispatch(c => c.OnActivityDestroyed(this));
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

		public virtual void OnBackPressed() => Finish();

		// Key events reach an embedded activity first when its window holds the focus, as the real
		// view tree hands them on; otherwise this activity handles them.
		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			var child = (this as ActivityGroup)?.LocalActivityManager.CurrentActivity;
			if (child?.Window?.DecorView.FindFocus() != null && child.DispatchKeyEvent(e))
				return true;
			if (e.Action == KeyEventActions.Down)
				return OnKeyDown(e.KeyCode, e);
			if (e.Action == KeyEventActions.Up)
				return OnKeyUp(e.KeyCode, e);
			return false;
		}

		public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => keyCode == Keycode.Back;

		public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
		{
			if (keyCode != Keycode.Back)
				return false;
			OnBackPressed();
			return true;
		}

		public void RunOnUiThread(Action action)
		{
			if (Device.IsUiThread)
				action();
			else
				Device.Enqueue(action, 0, null);
		}

		public override void StartActivity(Intent intent) => Device.StartActivity(this, intent, -1);
		/// <summary>
		/// The options Bundle is dropped by this overload and by the one for results, whereas
		/// Android applies it to the launch.
		/// </summary>
		public override void StartActivity(Intent intent, Bundle options) => Device.StartActivity(this, intent, -1);
		public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(this, intent, requestCode);
		public void StartActivityForResult(Intent intent, int requestCode, Bundle options) => Device.StartActivity(this, intent, requestCode);

		public void SetResult([GeneratedEnum] Result resultCode) => SetResult(resultCode, null);
		public void SetResult([GeneratedEnum] Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish()
		{
			if (Parent != null)
			{
				Parent.FinishFromChild(this);
				return;
			}
			if (IsFinishing || LifeState == Destroyed)
				return;
			IsFinishing = true;
			Device.Enqueue(() => Device.FinishNow(this), 0, null);
		}

		public virtual void FinishFromChild(Activity child) => Finish();
		public virtual void FinishActivityFromChild(Activity child, int requestCode) => Device.FinishStartedFor(this, child, requestCode);

		// Transitions are animations: the stand-in shows the end state at once.
		public void OverridePendingTransition(int enterAnim, int exitAnim) { }
		public void OverrideActivityTransition([GeneratedEnum] OverrideTransition overrideType, int enterAnim, int exitAnim) { }

		public void RequestPermissions(string[] permissions, int requestCode) => Device.RequestPermissions(this, permissions, requestCode);
		public bool ShouldShowRequestPermissionRationale(string permission) => DeniedPermissions.Contains(permission);

		internal void DispatchActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
		internal void DispatchNewIntent(Intent intent) => OnNewIntent(intent);
		internal void DispatchPermissionsResult(int requestCode, string[] permissions, Permission[] results) => OnRequestPermissionsResult(requestCode, permissions, results);

		// Moves this activity up or down its lifecycle one callback at a time, in Android's order.
		internal void MoveTo(int desired)
		{
			if (LifeState == Destroyed)
				return;
			if (desired == Destroyed && LifeState == Initializing)
			{
				LifeState = Destroyed;
				return;
			}
			if (LifeState == Initializing)
			{
				LifeState = Created;
				OnCreate(null);
			}
			if (desired >= Started && LifeState == Created && !IsFinishing)
			{
				if (stopped)
					OnRestart();
				LifeState = Started;
				OnStart();
			}
			if (desired == Resumed && LifeState == Started && !IsFinishing)
			{
				LifeState = Resumed;
				OnResume();
			}
			if (desired <= Started && LifeState == Resumed)
			{
				LifeState = Started;
				OnPause();
			}
			if (desired <= Created && LifeState == Started)
			{
				LifeState = Created;
				stopped = true;
				OnStop();
			}
			if (desired == Destroyed && LifeState == Created)
			{
				LifeState = Destroyed;
				OnDestroy();
				Device.ActivityDestroyed(this);
			}
		}
	}

	public class ActivityGroup : Activity
	{
		public ActivityGroup() : this(true) { }
		public ActivityGroup(bool singleActivityMode) { LocalActivityManager = new LocalActivityManager(this, singleActivityMode); }
		protected ActivityGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { LocalActivityManager = new LocalActivityManager(this, true); }

		public LocalActivityManager LocalActivityManager { get; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			LocalActivityManager.DispatchCreate();
		}

		protected override void OnResume()
		{
			base.OnResume();
			LocalActivityManager.DispatchResume();
		}

		protected override void OnPause()
		{
			base.OnPause();
			LocalActivityManager.DispatchPause();
		}

		protected override void OnStop()
		{
			base.OnStop();
			LocalActivityManager.DispatchStop();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			LocalActivityManager.DispatchDestroy();
		}
	}

	public class TabActivity : ActivityGroup
	{
		public TabActivity() { }
		protected TabActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class LocalActivityManager : Java.Lang.Object
	{
		sealed class Record
		{
			public string Id;
			public Intent Intent;
			public Activity Activity;
			public Window Window;
		}

		readonly Activity parent;
		readonly bool singleMode;
		readonly Dictionary<string, Record> records = new Dictionary<string, Record>();
		readonly List<Record> order = new List<Record>();
		Record resumed;
		int curState = Activity.Initializing;

		public LocalActivityManager(Activity parent, bool singleMode)
		{
			this.parent = parent;
			this.singleMode = singleMode;
		}

		public Activity CurrentActivity => resumed?.Activity;
		public Activity GetActivity(string id) => id != null && records.TryGetValue(id, out var r) ? r.Activity : null;

		public Window StartActivity(string id, Intent intent)
		{
			if (curState <= Activity.Initializing)
				throw new InvalidOperationException("Activities can't be added until the containing group has been created.");
			bool sameIntent = false;
			if (!records.TryGetValue(id, out var r))
			{
				r = new Record { Id = id, Intent = intent };
				records[id] = r;
				order.Add(r);
			}
			else if (r.Intent != null)
				sameIntent = r.Intent.FilterEquals(intent);

			if (singleMode && resumed != null && resumed != r && curState == Activity.Resumed)
				resumed.Activity?.MoveTo(Activity.Started);

			if (r.Activity != null && !r.Activity.IsDestroyed)
			{
				if (sameIntent && (intent.Flags & ActivityFlags.ClearTop) == 0)
				{
					r.Intent = intent;
					return Show(r);
				}
				if (sameIntent && (intent.Flags & ActivityFlags.SingleTop) != 0)
				{
					r.Intent = intent;
					r.Activity.DispatchNewIntent(intent);
					return Show(r);
				}
				r.Activity.MoveTo(Activity.Destroyed);
			}
			r.Intent = intent;
			r.Activity = Device.CreateActivity(intent, parent, id);
			r.Window = r.Activity.Window;
			return Show(r);
		}

		Window Show(Record r)
		{
			if (singleMode)
				resumed = r;
			r.Activity.MoveTo(curState);
			return r.Window;
		}

		public Window DestroyActivity(string id, bool finish)
		{
			if (id == null || !records.TryGetValue(id, out var r))
				return null;
			if (r.Activity != null)
			{
				r.Activity.IsFinishing |= finish;
				r.Activity.MoveTo(Activity.Destroyed);
			}
			if (finish)
			{
				records.Remove(id);
				order.Remove(r);
			}
			if (resumed == r)
				resumed = null;
			return r.Window;
		}

		internal void DispatchCreate() => curState = Activity.Created;

		internal void DispatchResume()
		{
			curState = Activity.Resumed;
			foreach (var r in Targets())
				r.Activity?.MoveTo(Activity.Resumed);
		}

		internal void DispatchPause()
		{
			curState = Activity.Started;
			foreach (var r in Targets())
				r.Activity?.MoveTo(Activity.Started);
		}

		internal void DispatchStop()
		{
			curState = Activity.Created;
			foreach (var r in order.ToArray())
				r.Activity?.MoveTo(Activity.Created);
		}

		internal void DispatchDestroy()
		{
			curState = Activity.Destroyed;
			foreach (var r in order.ToArray())
			{
				if (r.Activity != null)
				{
					r.Activity.IsFinishing |= parent.IsFinishing;
					r.Activity.MoveTo(Activity.Destroyed);
				}
			}
			records.Clear();
			order.Clear();
			resumed = null;
		}

		IEnumerable<Record> Targets() => singleMode ? (resumed != null ? new[] { resumed } : Array.Empty<Record>()) : order.ToArray();
	}
}
