// Stand-in of Android.Animation (no Android runs here): animators jump to their end value at once (on the
// UI thread, right after Start), raising Update with it; object animators set the view property.
using System;
using System.Collections.Generic;
using Android.Views;

namespace Android.Animation
{
	public interface ITimeInterpolator { float GetInterpolation(float input); }

	public interface ITypeEvaluator
	{
		Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue);
	}

	public class ArgbEvaluator : Java.Lang.Object, ITypeEvaluator
	{
		public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue)
		{
			int s = (int)startValue, e = (int)endValue, r = 0;
			for (int shift = 0; shift < 32; shift += 8)
			{
				int a = (s >> shift) & 0xff, b = (e >> shift) & 0xff;
				r |= ((int)Math.Round(a + (b - a) * fraction) & 0xff) << shift;
			}
			return r;
		}
	}

	public abstract class Animator : Java.Lang.Object
	{
		public abstract long Duration { get; }
		public ITimeInterpolator Interpolator { get; private set; }
		public void SetInterpolator(ITimeInterpolator value) => Interpolator = value;
		public bool IsRunning { get; protected set; }
		public abstract void Start();
		public virtual void Cancel() => IsRunning = false;
	}

	public class ValueAnimator : Animator
	{
		public class AnimatorUpdateEventArgs : EventArgs
		{
			public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
			public ValueAnimator Animation { get; }
		}

		internal Java.Lang.Object[] values = Array.Empty<Java.Lang.Object>();
		ITypeEvaluator evaluator;
		long duration = 300;

		public event EventHandler<AnimatorUpdateEventArgs> Update;
		public Java.Lang.Object AnimatedValue { get; private set; }
		public override long Duration => duration;
		public ValueAnimator SetDuration(long duration) { this.duration = duration; return this; }
		public void SetEvaluator(ITypeEvaluator value) => evaluator = value;

		public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { values = Array.ConvertAll(values, v => (Java.Lang.Object)v) };
		public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { values = Array.ConvertAll(values, v => (Java.Lang.Object)v) };

		public override void Start()
		{
			IsRunning = true;
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
			{
				if (!IsRunning) return;
				IsRunning = false;
				var end = values.Length == 0 ? null : values[values.Length - 1];
				AnimatedValue = evaluator != null && values.Length > 0 ? evaluator.Evaluate(1f, values[0], end) : end;
				OnEnd();
				Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
			});
		}
		internal virtual void OnEnd() { }
	}

	public sealed class ObjectAnimator : ValueAnimator
	{
		Java.Lang.Object target;
		string property;

		public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
		{
			return new ObjectAnimator { target = target, property = propertyName, Values = values, values = Array.ConvertAll(values, v => (Java.Lang.Object)v) };
		}
		float[] Values { get; set; }

		internal override void OnEnd()
		{
			if (!(target is View v) || Values.Length == 0) return;
			float x = Values[Values.Length - 1];
			// Only these six property names reach the view; any other name is silently ignored
			// here, whereas Android finds the target's matching setter by name.
			switch (property)
			{
				case "scaleX": v.ScaleX = x; break;
				case "scaleY": v.ScaleY = x; break;
				case "alpha": v.Alpha = x; break;
				case "translationX": v.TranslationX = x; break;
				case "translationY": v.TranslationY = x; break;
				case "rotation": v.Rotation = x; break;
			}
		}
	}

	public sealed class AnimatorSet : Animator
	{
		readonly List<Animator> items = new List<Animator>();
		long duration = -1;
		public override long Duration => duration;
		public void PlayTogether(params Animator[] items) => this.items.AddRange(items);
		public AnimatorSet SetDuration(long duration)
		{
			this.duration = duration;
			// Only children already added take this duration; Android's AnimatorSet hands its
			// duration to every child when the set starts, so children added later by PlayTogether
			// can differ here.
			foreach (var a in items) if (a is ValueAnimator v) v.SetDuration(duration);
			return this;
		}
		public override void Start() { foreach (var a in items) a.Start(); }
		public override void Cancel() { foreach (var a in items) a.Cancel(); }
	}
}
