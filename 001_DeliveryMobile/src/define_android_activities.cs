/*
 * Three Android activities: a group activity that stacks child activities inside one window with
 * slide animations, and two full-screen pagers for products and marketing actions that refresh
 * page images on app-wide update events. The group keeps a stack of child ids in _idList.
 * StartChildActivity pushes an id, FinishActivityFromChild and OnBackPressed pop one, and
 * CloseAllChildActivity pops back to the root; each pop restarts the child below as the content
 * view. Each pager subscribes to AppDelegate.Sender.OnUpdateImage in OnCreate and unsubscribes in
 * OnDestroy. OnResume and OnPause toggle a visibility flag, and an update that arrives while
 * paused is stored and applied on the next resume.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using DeliveryMobile.Extensions;
using AndroidX.ViewPager.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.App;
using Android.Runtime;
using Android.Content;
namespace DeliveryMobile {
	[global::Android.App.ActivityAttribute (Label="Группы", ScreenOrientation=global::Android.Content.PM.ScreenOrientation.Portrait)]
	[global::System.Obsolete (@"obsolete")]
	public class GroupListActivityGroup : global::Android.App.ActivityGroup {
		/// <summary>
		/// Its Name is the id of the root child started in OnCreate, and the same string is looked
		/// up in GroupListScrollToTop.
		/// </summary>
		static readonly Type DefaultType = typeof (GroupListForm);
		/// <summary>
		/// Stack of child ids, with the root at index 0 and the visible child last; each push or
		/// pop is paired with a LocalActivityManager start or destroy.
		/// </summary>
		List<string> _idList = new List<string> ();
		protected override void OnCreate (global::Android.OS.Bundle? savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			_idList = new List<string> ();
			StartChildActivity (DefaultType.Name, new Intent (this, DefaultType));
		}

		/// <summary>
		/// isNoDefault is true unless id is already on top. Example: with [GroupListForm], starting
		/// "X" holds the current view, slides X in and gives [GroupListForm, X]; starting "X" again
		/// only restarts it and sets content, with no animation or push.
		/// </summary>
		public void StartChildActivity (string id, Intent intent)
		{
			var isNoDefault = _idList.Count <= 0 || _idList[_idList.Count - 1] != id;

			if (isNoDefault)
				LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation (AnimationUtils.LoadAnimation (this, Resource.Animation.hold));

			// If the manager or window is null, nothing is pushed and the content stays as it was,
			// though the hold animation has already started.
			if (LocalActivityManager?.StartActivity (id, intent) is not Android.Views.Window window)
				return;

			if (isNoDefault)
			{
				window.DecorView.StartAnimation (AnimationUtils.LoadAnimation (this, Resource.Animation.push_left_in));

				_idList.Add (id);
			}

			// Setting the child's decor view as content is what makes the child visible inside the
			// group.
			SetContentView (window.DecorView);
		}

		/// <summary>
		/// The child and requestCode are ignored; the top id is always the one popped. Example: [A,
		/// B, C] gives n=2, so C is destroyed and removed, n becomes 1, and B is restarted with
		/// push_right_out. With only [A], nothing is destroyed and A is restarted.
		/// </summary>
		public override void FinishActivityFromChild (Activity child, int requestCode)
		{
			if (_idList.Count <= 0)
				return;

			var n = _idList.Count - 1;

			if (n > 0)
			{
				LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation (AnimationUtils.LoadAnimation (this, Resource.Animation.hold_left_out));
				LocalActivityManager?.DestroyActivity (_idList[n], true);

				// The post-decrement removes index n, then leaves n on the new top entry.
				_idList.RemoveAt (n--);
			}

			var id = _idList[n];
			
			// Restarting under the same id with the child's own intent brings that child back as
			// the content view.
			if (LocalActivityManager?.GetActivity (id)?.Intent is not Intent intent)
				return;

			if (LocalActivityManager?.StartActivity (id, intent) is not Android.Views.Window window)
				return;

			window.DecorView.StartAnimation (AnimationUtils.LoadAnimation (this, Resource.Animation.push_right_out));

			SetContentView (window.DecorView);
		}

		/// <summary>
		/// Pops every child above the root, top first. Only the first pass animates, because
		/// isAnimated is cleared after use. Example: [A, B, C] destroys C, then B, and restarts A.
		/// </summary>
		public void CloseAllChildActivity (bool isAnimated = false)
		{
			// With only the root, or nothing, on the stack, the method does nothing and does not
			// even restart the root.
			if (_idList.Count <= 1)
				return;

			while (_idList.Count > 1)
			{
				if (isAnimated)
				{
					LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation (AnimationUtils.LoadAnimation (this, Resource.Animation.hold_left_out));
					
					isAnimated = false;
				}

				LocalActivityManager?.DestroyActivity (_idList[_idList.Count - 1], true);
				_idList.RemoveAt (_idList.Count - 1);
			}

			var id = _idList[0];

			if (LocalActivityManager?.GetActivity (id)?.Intent is not Intent intent)
				return;

			if (LocalActivityManager?.StartActivity (id, intent) is not Android.Views.Window window)
				return;

			window.DecorView.StartAnimation (AnimationUtils.LoadAnimation (this, Resource.Animation.push_right_out));

			SetContentView (window.DecorView);
		}

		/// <summary>
		/// With a child above the root, the top activity is finished through
		/// FinishActivityFromChild. At the root, the press goes to the parent, but only when that
		/// parent is a TabHostForm.
		/// </summary>
		public override void OnBackPressed ()
		{
			var n = _idList.Count;
			if (n > 1)
			{
				// If the top id is not known to the manager, the press is consumed with no effect.
				if (LocalActivityManager?.GetActivity (_idList[n - 1]) is not Activity activity)
					return;

				FinishActivityFromChild (activity, 0);
			}
			else
				(Parent as TabHostForm)?.OnBackPressed ();
		}

		/// <summary>
		/// Back key-down is reported as handled so the base class does not act on it; the back
		/// action runs in OnKeyUp.
		/// </summary>
		public override bool OnKeyDown ([GeneratedEnum] Keycode keyCode, KeyEvent e) => keyCode == Keycode.Back || base.OnKeyDown (keyCode, e);
        
		public override bool OnKeyUp ([GeneratedEnum] Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back)
			{
				OnBackPressed ();
				
				return true;
			}
			
			return base.OnKeyUp (keyCode, e);
		}
		
		/// <summary>
		/// Forwards results to the visible child through reflection, since OnActivityResult is not
		/// public. If the method is not found, the null-conditional skips the call.
		/// </summary>
		protected override void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent? data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			if (_idList.Count <= 0)
				return;

			var activity = LocalActivityManager?.GetActivity (_idList[_idList.Count - 1]);
			if (activity == null)
				return;

			activity.GetType ().GetMethod (@"OnActivityResult", BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke (activity, new object[] { requestCode, resultCode, data! });
		}

		/// <summary>
		/// Does nothing while the stack is empty; otherwise it scrolls the root list, found by the
		/// id OnCreate used.
		/// </summary>
		public void GroupListScrollToTop ()
		{
			if (_idList.Count == 0)
				return;

			if (LocalActivityManager?.GetActivity ("GroupListForm") is GroupListForm form)
				form.ScrollToTop ();
		}
	}
}

namespace DeliveryMobile {
	[global::Android.App.ActivityAttribute (Label="Продукт", ScreenOrientation=global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class ProductPageForm : global::Android.App.Activity
	{
		/// <summary>
		/// Latest created instance, set at the end of OnCreate and cleared by CloseForm.
		/// </summary>
		public static ProductPageForm? self;
		ViewPager vPager = null!;
		int position;
		
		/// <summary>
		/// Turns a null Resources or DisplayMetrics into an exception rather than passing null on.
		/// </summary>
		Android.Content.Res.Resources AppResources => Resources ?? throw new InvalidOperationException ();
		Android.Util.DisplayMetrics AppDisplayMetrics => AppResources.DisplayMetrics ?? throw new InvalidOperationException ();

		#region Обновление картинок	
		/// <summary>
		/// Removing first keeps repeated calls from attaching the handler twice. Visibility is set
		/// here because creation happens before the first resume, so OnResumeForm returns early on
		/// that first resume.
		/// </summary>
		void SubscribeEvent ()
		{
			UnSubscribeEvent ();
			AppDelegate.Sender.OnUpdateImage += UpdateImageIfNeeded;
			isFormVisible = true;
		}

		void UnSubscribeEvent ()
		{
			AppDelegate.Sender.OnUpdateImage -= UpdateImageIfNeeded;
		}

		/// <summary>
		/// True between resume and pause; it decides whether an update is applied at once or
		/// stored.
		/// </summary>
		bool isFormVisible;
		bool isUpdateImage;
		/// <summary>
		/// Last image update that arrived while paused; a later one overwrites an earlier one.
		/// </summary>
		TabHostForm.UpdateImageProgress? updateImage;

		/// <summary>
		/// Only acts after a pause, then replays the stored update.
		/// </summary>
		void OnResumeForm ()
		{
			if (isFormVisible)
				return;

			isFormVisible = true;
			if (isUpdateImage && updateImage != null)
				UpdateImage (updateImage.ItemId, updateImage.FileName, updateImage.Kind);
		}

		/// <summary>
		/// Clears the stored update, so only updates that arrive after this pause are replayed.
		/// </summary>
		void OnStopForm ()
		{
			isFormVisible = false;
			updateImage = null;
		}

		/// <summary>
		/// Only product and sticker images are handled. When visible, the update is posted to the
		/// UI thread; otherwise it is stored for OnResumeForm.
		/// </summary>
		void UpdateImageIfNeeded (TabHostForm.UpdateImageProgress.KindImage kind, Guid id, string fileName)
		{
			if ((kind == TabHostForm.UpdateImageProgress.KindImage.Product)
				|| (kind == TabHostForm.UpdateImageProgress.KindImage.Sticker))
			{
				if (isFormVisible)
					RunOnUiThread (delegate
					{
						UpdateImage (id, fileName, kind);
					});
				else
					updateImage = new TabHostForm.UpdateImageProgress (kind, id, fileName);
				
				isUpdateImage = !isFormVisible;
			}
		}
		#endregion
		
		protected override void OnCreate (global::Android.OS.Bundle? savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			if (Window == null)
				return;

			SetContentView (Resource.Layout.vpage);

			Window.AddFlags (Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);

			// OR-ing into the current flags keeps bits already set; dark status icons are used
			// over a light background.
			if (AppColor.ProductPhotoEmptyBG.IsLight ())
				Window.DecorView.SystemUiVisibility = (StatusBarVisibility)((int)Window.DecorView.SystemUiVisibility | (int)SystemUiFlags.LightStatusBar);

			// The light navigation bar flag is only applied on API 27 or later.
			if (OperatingSystem.IsAndroidVersionAtLeast (27) && AppColor.ListItemBottomPanelBG.IsLight ())
				Window.DecorView.SystemUiVisibility = (StatusBarVisibility)((int)Window.DecorView.SystemUiVisibility | (int)SystemUiFlags.LightNavigationBar);

			Window.SetNavigationBarColor (AppColor.ListItemBottomPanelBG);

			Window.SetStatusBarColor (Android.Graphics.Color.Transparent);

			this.ApplyInsetsWithStatusAndNavigationBar ();

			// Start page from the extras, with negatives clamped to 0; CloseForm compares against
			// it later.
			position = Intent?.GetIntExtra ("paramPosition", 0) ?? 0;
			var name = Intent?.GetStringExtra ("paramName") ?? string.Empty;
			var code = Intent?.GetStringExtra ("paramCode") ?? string.Empty;

			if (position < 0)
				position = 0;

			vPager = FindViewById<ViewPager> (Resource.Id.vpager) ?? throw new NullReferenceException ();
			// Converts the margin to pixels. Example: 10 × density 2.625 = 26.25, which becomes
			// 26.
			vPager.PageMargin = (int)Convert.ToInt16(AppConfig.ActionCellMarginLeft * AppDisplayMetrics.Density);
			vPager.Adapter = new ProductForm (this, Intent!);
			vPager.SetCurrentItem (position, false);
			SubscribeEvent ();

			// Sent only when the bonus system and this metric are both on; missing names or codes
			// are sent as empty strings.
			if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListProductSelect)
				Metrics.EventProductSelect (AppSettings.OwnerPhone, name ?? "", code ?? "");

			self = this;
		}

		void VPager_PageSelected(object? sender, ViewPager.PageSelectedEventArgs e)
		{
			for (var i = 0; i < vPager.ChildCount; i++)
			{
				var view = vPager.GetChildAt (i)?.Tag as ProductForm.ViewHolder;
				if ((view != null) && (view.Position == e.Position))
				{
					view.sv.Post (delegate {
						view.sv.ScrollTo (0, 0);
					});
				}
			}
		}

		/// <summary>
		/// Passes the pager to ProductForm.UpdateImage, which applies the new file to the matching
		/// page.
		/// </summary>
		void UpdateImage (Guid productId, string fileName, TabHostForm.UpdateImageProgress.KindImage kind) => ProductForm.UpdateImage (vPager, productId, fileName, kind);

		public override void OnBackPressed ()
		{
			CloseForm (vPager.CurrentItem);
		}

		/// <summary>
		/// Returns Ok with paramPosition only when the page changed. Example: opened at 3 and
		/// closed at 5 sets a result of 5; closed at 3 sets no result.
		/// </summary>
		public void CloseForm (int position)
		{
			self = null;
			if (this.position != position)
			{
				var intent = new Intent ();
				intent.PutExtra ("paramPosition", position);
				SetResult (Android.App.Result.Ok, intent);
			}

			Finish ();
			OverridePendingTransition (AppAnimation.None, AppAnimation.Exit);
		}

		/// <summary>
		/// Disposes the pager along with the activity when disposing from managed code.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				vPager?.Dispose ();
			}

			base.Dispose (disposing);
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			OnResumeForm ();
		}

		protected override void OnPause ()
		{
			base.OnPause ();

			OnStopForm ();
		}

		/// <summary>
		/// Unsubscribing before destroy means the event source no longer holds this activity's
		/// handler.
		/// </summary>
		protected override void OnDestroy ()
		{
			UnSubscribeEvent ();
			
			base.OnDestroy ();
		}
    }
}

namespace DeliveryMobile {
	[global::Android.App.ActivityAttribute (Label="Акция", ScreenOrientation=global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class ActionPageForm : global::Android.App.Activity
    {
		/// <summary>
		/// Latest created instance, set at the end of OnCreate and cleared by CloseForm.
		/// </summary>
		public static ActionPageForm? self;
		int position;
		ViewPager vPager = null!;

		Android.Content.Res.Resources AppResources => Resources ?? throw new InvalidOperationException ();
		Android.Util.DisplayMetrics AppDisplayMetrics => AppResources.DisplayMetrics ?? throw new InvalidOperationException ();

		#region Обновление картинок	
		/// <summary>
		/// Same subscription scheme as the product pager: remove first, then add, and mark the form
		/// visible.
		/// </summary>
		void SubscribeEvent ()
		{
			UnSubscribeEvent ();
			AppDelegate.Sender.OnUpdateImage += UpdateImageIfNeeded;
			isFormVisible = true;
		}

		void UnSubscribeEvent ()
		{
			AppDelegate.Sender.OnUpdateImage -= UpdateImageIfNeeded;
		}

		bool isFormVisible;
		bool isUpdateImage;
		TabHostForm.UpdateImageProgress? updateImage;

		void OnResumeForm ()
		{
			if (isFormVisible)
				return;

			isFormVisible = true;
			if (isUpdateImage && updateImage != null)
				UpdateImage (updateImage.ItemId, updateImage.FileName);
		}

		void OnStopForm ()
		{
			isFormVisible = false;
			updateImage = null;
		}

		/// <summary>
		/// Only marketing action images are handled; other kinds are ignored.
		/// </summary>
		void UpdateImageIfNeeded (TabHostForm.UpdateImageProgress.KindImage kind, Guid id, string fileName)
		{
			if (kind == TabHostForm.UpdateImageProgress.KindImage.MarketingAction)
			{
				if (isFormVisible)
					RunOnUiThread (delegate
					{
						UpdateImage (id, fileName);
					});
				else
					updateImage = new TabHostForm.UpdateImageProgress (kind, id, fileName);
				
				isUpdateImage = !isFormVisible;
			}
		}
		#endregion

		protected override void OnCreate (global::Android.OS.Bundle? savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			if (Window == null)
				return;

			SetContentView (Resource.Layout.vpage);

			Window.AddFlags (Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);

			if (AppColor.ProductPhotoEmptyBG.IsLight ())
				Window.DecorView.SystemUiVisibility = (StatusBarVisibility)((int)Window.DecorView.SystemUiVisibility | (int)SystemUiFlags.LightStatusBar);

			if (OperatingSystem.IsAndroidVersionAtLeast (27) && AppColor.ListItemBottomPanelBG.IsLight ())
				Window.DecorView.SystemUiVisibility = (StatusBarVisibility)((int)Window.DecorView.SystemUiVisibility | (int)SystemUiFlags.LightNavigationBar);

			Window.SetStatusBarColor (Android.Graphics.Color.Transparent);

			Window.SetNavigationBarColor (AppColor.ListItemBottomPanelBG);

			this.ApplyInsetsCustom (_ => { });

            // Start page from the extras, clamped to at least 0.
            position = Intent?.GetIntExtra ("paramPosition", 0) ?? 0;
            if (position < 0)
                position = 0;

			vPager = FindViewById<ViewPager> (Resource.Id.vpager) ?? throw new NullReferenceException ();
			vPager.PageMargin = (int)Convert.ToInt16 (AppConfig.ActionCellMarginLeft * AppDisplayMetrics.Density);
			vPager.Adapter = new ActionForm (this, Intent!);
			vPager.SetCurrentItem (position, false);
			
			SubscribeEvent ();
			self = this;
		}

		public void UpdateImage (Guid actionId, string fileName) => ActionForm.UpdateImage (vPager, actionId, fileName); 

		/// <summary>
		/// Unlike CloseForm, this leaves self set and only adds the exit transition.
		/// </summary>
		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
			OverridePendingTransition (AppAnimation.None, AppAnimation.Exit);
		}

		/// <summary>
		/// Clears self and finishes without setting any result.
		/// </summary>
		public void CloseForm ()
		{
			self = null;
            Finish();
            OverridePendingTransition(AppAnimation.None, AppAnimation.Exit);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				vPager?.Dispose ();
			}

			base.Dispose (disposing);
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			OnResumeForm ();
		}

		protected override void OnPause ()
		{
			base.OnPause ();

			OnStopForm ();
		}

		/// <summary>
		/// Removes the image handler before the base destroy runs.
		/// </summary>
		protected override void OnDestroy ()
		{
			UnSubscribeEvent ();

			base.OnDestroy ();
		}
	}
}
