// Stand-in of Android.Views.MotionEvent and KeyEvent (no Android runs here): the device builds them for taps
// and keys; they carry the action, position and key code.
using System;

namespace Android.Views
{
	public sealed class MotionEvent : Java.Lang.Object
	{
		MotionEvent() { }
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
			new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, X = x, Y = y, RawX = x, RawY = y };
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public MotionEventActions Action { get; private set; }
		public MotionEventActions ActionMasked => Action;
		public float X { get; private set; }
		public float Y { get; private set; }
		public float RawX { get; internal set; }
		public float RawY { get; internal set; }
		public float GetX() => X;
		public float GetY() => Y;
		public void Recycle() { }
	}

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
		public int RepeatCount => 0;
	}
}
