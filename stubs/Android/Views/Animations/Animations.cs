// Stand-in of Android.Views.Animations (no Android runs here): an animation started on a view moves nothing
// and ends at once on the UI thread (listener: start, then end); an infinite one runs until cleared.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.Views.Animations
{
	public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

	public interface IInterpolator : Android.Animation.ITimeInterpolator { }

	public class LinearInterpolator : Java.Lang.Object, IInterpolator
	{
		public float GetInterpolation(float input) => input;
	}

	public abstract class Animation : Java.Lang.Object
	{
		public const int Infinite = -1;

		public interface IAnimationListener
		{
			void OnAnimationStart(Animation animation);
			void OnAnimationEnd(Animation animation);
			void OnAnimationRepeat(Animation animation);
		}

		public long Duration { get; set; }
		public int RepeatCount { get; set; }
		public bool FillAfter { get; set; }
		public IInterpolator Interpolator { get; set; }
		public bool HasStarted { get; private set; }
		public bool HasEnded { get; private set; }

		IAnimationListener listener;
		public void SetAnimationListener(IAnimationListener listener) => this.listener = listener;

		internal void Run(View view)
		{
			HasStarted = false; HasEnded = false;
			view.Post(() =>
			{
				if (HasEnded || view.Animation != this) return;
				HasStarted = true;
				listener?.OnAnimationStart(this);
				// Duration, a RepeatCount above zero and FillAfter do nothing here, and
				// OnAnimationRepeat is never called, whereas Android plays each repeat over
				// Duration milliseconds and calls OnAnimationRepeat between repeats.
				if (RepeatCount != Infinite) End();
			});
		}

		public void Cancel() { if (HasStarted && !HasEnded) End(); else HasEnded = true; }

		void End()
		{
			HasEnded = true;
			listener?.OnAnimationEnd(this);
		}
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
		public float FromAlpha { get; }
		public float ToAlpha { get; }
	}

	public class RotateAnimation : Animation
	{
		/// <summary>
		/// The pivot arguments are ignored; Android rotates about the point they give.
		/// </summary>
		public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
		{ FromDegrees = fromDegrees; ToDegrees = toDegrees; }
		public float FromDegrees { get; }
		public float ToDegrees { get; }
	}

	// An animation read from Resources/anim: its root tag (set, alpha, translate, scale, rotate) and duration.
	public sealed class XmlAnimation : Animation
	{
		internal XmlAnimation(string kind) { Kind = kind; }
		public string Kind { get; }
	}

	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Context context, int id)
		{
			var path = Android.StandIn.ResourceTable.GetFilePath(id) ?? throw new System.IO.FileNotFoundException("No animation resource " + id);
			var root = XDocument.Load(path).Root;
			XNamespace android = Android.StandIn.Inflater.AndroidNs;
			var durations = root.DescendantsAndSelf().Select(e => (string)e.Attribute(android + "duration")).Where(d => d != null).Select(long.Parse);
			var anim = new XmlAnimation(root.Name.LocalName) { Duration = durations.DefaultIfEmpty(0).Max() };
			if ((string)root.Attribute(android + "repeatCount") is string rc) anim.RepeatCount = rc == "infinite" ? Animation.Infinite : int.Parse(rc);
			anim.FillAfter = (string)root.Attribute(android + "fillAfter") == "true";
			return anim;
		}
	}
}
