// Stand-in of Android.Views.ViewPropertyAnimator (no Android runs here): target values are applied at once;
// the end actions run on the UI thread right after, as if the animation had finished.
using System;
using System.Collections.Generic;

namespace Android.Views
{
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;
		readonly List<Action> endActions = new List<Action>();
		bool posted;

		internal ViewPropertyAnimator(View view) { this.view = view; }

		public long Duration { get; private set; } = 300;
		public long StartDelay { get; private set; }
		public ViewPropertyAnimator Alpha(float value) { view.Alpha = value; return Schedule(); }
		public ViewPropertyAnimator TranslationY(float value) { view.TranslationY = value; return Schedule(); }
		public ViewPropertyAnimator TranslationX(float value) { view.TranslationX = value; return Schedule(); }
		public ViewPropertyAnimator ScaleX(float value) { view.ScaleX = value; return Schedule(); }
		public ViewPropertyAnimator ScaleY(float value) { view.ScaleY = value; return Schedule(); }
		public ViewPropertyAnimator SetDuration(long duration) { Duration = duration; return this; }
		public ViewPropertyAnimator SetStartDelay(long startDelay) { StartDelay = startDelay; return this; }
		/// <summary>
		/// The interpolator is dropped, as no frames run here.
		/// </summary>
		public ViewPropertyAnimator SetInterpolator(Animations.IInterpolator interpolator) => this;
		public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable) { endActions.Add(runnable.Run); return Schedule(); }
		public ViewPropertyAnimator WithEndAction(Action action) { endActions.Add(action); return Schedule(); }
		public void Start() => Schedule();
		/// <summary>
		/// Only pending end actions are dropped; the target values stay set. Android stops the
		/// properties where they are and skips the end actions.
		/// </summary>
		public void Cancel() => endActions.Clear();

		ViewPropertyAnimator Schedule()
		{
			if (posted) return this;
			posted = true;
			view.Post(() =>
			{
				posted = false;
				var run = endActions.ToArray();
				endActions.Clear();
				foreach (var a in run) a();
			});
			return this;
		}
	}

	public partial class View
	{
		public void BringToFront() => (Parent as ViewGroup)?.BringChildToFront(this);
	}
}
