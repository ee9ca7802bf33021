/*
 * Wraps the Java enum com/yandex/mapkit/map/GestureFocusPointMode as a sealed C# class; values
 * exist as Java objects and are wrapped through the internal handle constructor when they reach
 * C#.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='GestureFocusPointMode']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/GestureFocusPointMode", DoNotGenerateAcw=true)]
	public sealed class GestureFocusPointMode : global::Java.Lang.Enum {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/GestureFocusPointMode", typeof (GestureFocusPointMode));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Returns the declared type directly, since the class is sealed and no subclass can stand
		/// in for it.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (GestureFocusPointMode); }
		}

		internal GestureFocusPointMode (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
	}
}
