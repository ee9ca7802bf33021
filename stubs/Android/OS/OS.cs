// Stand-in of Android.OS (no Android runs here): Bundle keeps typed values; Looper and Handler put
// work on the stand-in device's one UI thread (Android.StandIn.Device); Build describes the stand-in
// device; the vibrator only counts what it was asked to do.
using System;
using System.Collections.Generic;
using Android.StandIn;

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

		public Bundle() { }
		public Bundle(Bundle b) { if (b != null) foreach (var kv in b.Map) Map[kv.Key] = kv.Value; }

		public string GetString(string key) => Get(key) as string;
		public int GetInt(string key) => GetInt(key, 0);
		public int GetInt(string key, int defaultValue) => Get(key) is int v ? v : defaultValue;
		public void PutString(string key, string value) => Map[key] = value;

		internal object Get(string key) => key != null && Map.TryGetValue(key, out var v) ? v : null;
		internal void Put(string key, object value) => Map[key] = value;
		public override string ToString() => "Bundle[" + string.Join(", ", Map) + "]";
	}

	// A window's token (View.WindowToken); the stand-in has no binder, so no token is ever made.
	public interface IBinder
	{
	}

	public sealed class Looper : Java.Lang.Object
	{
		internal Looper() { }
		public static Looper MainLooper => Device.MainLooper;
	}

	public class Handler : Java.Lang.Object
	{
		public Handler(Looper looper) { if (looper == null) throw new ArgumentNullException(nameof(looper)); }
		public bool Post(Action action) { Device.Enqueue(action, 0, this); return true; }
		public bool PostDelayed(Action action, long delayMillis) { Device.Enqueue(action, delayMillis, this); return true; }
		public void RemoveCallbacks(Action action) => Device.RemoveQueued(action, this);
	}

	public class Build : Java.Lang.Object
	{
		/// <summary>
		/// A fixed value here, unlike Android, where it names the device's maker.
		/// </summary>
		public static string Manufacturer => "standin";
		public static string Fingerprint => "standin/device/device:14/" + Environment.OSVersion.Version + "/1:user/release-keys";

		public static class VERSION
		{
			/// <summary>
			/// Always 34 here, unlike Android, where it is the device's API level.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
		}

		public static class VERSION_CODES
		{
			public const BuildVersionCodes OMr1 = BuildVersionCodes.OMr1;
			public const BuildVersionCodes R = BuildVersionCodes.R;
			public const BuildVersionCodes Tiramisu = BuildVersionCodes.Tiramisu;
			public const BuildVersionCodes UpsideDownCake = BuildVersionCodes.UpsideDownCake;
		}
	}

	public enum BuildVersionCodes
	{
		O = 26,
		OMr1 = 27,
		P = 28,
		Q = 29,
		R = 30,
		S = 31,
		Tiramisu = 33,
		UpsideDownCake = 34,
	}

	public class Vibrator : Java.Lang.Object
	{
		internal Vibrator() { }
		internal long VibratedMillis { get; private set; }
		public void Vibrate(long milliseconds) => VibratedMillis += milliseconds;
		public void Vibrate(VibrationEffect vibe) => VibratedMillis += vibe?.Timing ?? 0;
	}

	public class VibratorManager : Java.Lang.Object
	{
		internal VibratorManager(Vibrator vibrator) { DefaultVibrator = vibrator; }
		public Vibrator DefaultVibrator { get; }
	}

	public class VibrationEffect : Java.Lang.Object
	{
		VibrationEffect(long timing, int amplitude) { Timing = timing; Amplitude = amplitude; }
		internal long Timing { get; }
		internal int Amplitude { get; }
		public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect(milliseconds, amplitude);
	}
}
