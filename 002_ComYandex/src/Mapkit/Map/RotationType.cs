/*
 * Wraps the Java enum com/yandex/mapkit/map/RotationType as a sealed Java.Lang.Enum; values come
 * from Java and are wrapped by the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='RotationType']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/RotationType", DoNotGenerateAcw=true)]
	public sealed class RotationType : global::Java.Lang.Enum {

		/// <summary>
		/// Holds the Java class lookup shared by every RotationType wrapper; class_ref and
		/// ThresholdClass both return its handle.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/RotationType", typeof (RotationType));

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

		protected override global::System.Type ThresholdType {
			get { return typeof (RotationType); }
		}

		internal RotationType (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
	}
}
