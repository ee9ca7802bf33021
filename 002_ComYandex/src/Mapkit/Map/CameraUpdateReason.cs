/*
 * Wraps the Java enum com/yandex/mapkit/map/CameraUpdateReason as a sealed C# class. Its constants
 * are Java objects, not numbers: Gestures and Application each fetch the matching static field
 * through JNI whenever they are read.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='CameraUpdateReason']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/CameraUpdateReason", DoNotGenerateAcw=true)]
	public sealed class CameraUpdateReason : global::Java.Lang.Enum {

		/// <summary>
		/// Caches the Java class lookup and the static field ids used by the two properties.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/CameraUpdateReason", typeof (CameraUpdateReason));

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
			get { return typeof (CameraUpdateReason); }
		}

		/// <summary>
		/// Internal, so callers obtain values from the static properties or from Java calls that
		/// return this type.
		/// </summary>
		internal CameraUpdateReason (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='CameraUpdateReason']/field[@name='GESTURES']"
		[Register ("GESTURES")]
		public static global::Com.Yandex.Mapkit.Map.CameraUpdateReason Gestures {
			get {
				// Field name plus JNI descriptor identifies the static field; TransferLocalRef
				// hands the returned local reference to the wrapper, and the ! tells the compiler
				// to treat the result as non-null.
				const string __id = "GESTURES.Lcom/yandex/mapkit/map/CameraUpdateReason;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.CameraUpdateReason> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='CameraUpdateReason']/field[@name='APPLICATION']"
		[Register ("APPLICATION")]
		public static global::Com.Yandex.Mapkit.Map.CameraUpdateReason Application {
			get {
				const string __id = "APPLICATION.Lcom/yandex/mapkit/map/CameraUpdateReason;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.CameraUpdateReason> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
	}
}
