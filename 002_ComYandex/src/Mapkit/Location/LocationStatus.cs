/*
 * Presents a Java enum of location availability states as a managed class whose instances wrap the
 * Java constants. Each static property reads its Java static field through the shared peer table
 * and wraps the returned reference, while ValueOf and Values call the enum's static Java methods.
 * The only constructor is internal and takes an existing handle, so instances come from Java
 * objects rather than from managed construction.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Android.Graphics;

namespace Com.Yandex.Mapkit.Location
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='LocationStatus']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/location/LocationStatus", DoNotGenerateAcw=true)]
	public sealed class LocationStatus : global::Java.Lang.Enum {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/location/LocationStatus", typeof (LocationStatus));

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
			get { return typeof (LocationStatus); }
		}

		/// <summary>Constructor that initializes the managed peer for an existing native JNI object.</summary>
		/// <remarks>This constructor is used when the runtime requires creation of a wrapper instance to represent an existing native instance.</remarks>
		internal LocationStatus (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='LocationStatus']/field[@name='AVAILABLE']"
		[Register ("AVAILABLE")]
		public static global::Com.Yandex.Mapkit.Location.LocationStatus Available {
			get {
				const string __id = "AVAILABLE.Lcom/yandex/mapkit/location/LocationStatus;";
				// The field is read from Java on every access; no managed value is cached here,
				// and the local reference goes to GetObject, which takes it over.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.LocationStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='LocationStatus']/field[@name='NOT_AVAILABLE']"
		[Register ("NOT_AVAILABLE")]
		public static global::Com.Yandex.Mapkit.Location.LocationStatus NotAvailable {
			get {
				const string __id = "NOT_AVAILABLE.Lcom/yandex/mapkit/location/LocationStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.LocationStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='LocationStatus']/field[@name='RESET']"
		[Register ("RESET")]
		public static global::Com.Yandex.Mapkit.Location.LocationStatus Reset {
			get {
				const string __id = "RESET.Lcom/yandex/mapkit/location/LocationStatus;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.LocationStatus> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='LocationStatus']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/location/LocationStatus;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Location.LocationStatus? ValueOf (string name)
		{
			// The name is turned into a Java string local reference that the finally block
			// deletes, whether or not the call succeeds. Under Java enum rules, a name matching no
			// constant makes valueOf throw, and that shows up here as an exception.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Static call keyed by name and signature; the returned reference is handed over
				// to the wrapper in the next step.
				JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/location/LocationStatus;", __args);
				return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Location.LocationStatus> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='LocationStatus']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/yandex/mapkit/location/LocationStatus;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Location.LocationStatus[] Values ()
		{
			const string __id = "values.()[Lcom/yandex/mapkit/location/LocationStatus;";
			try {
				 var __v = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Java's values() returns a new array of every constant in declaration order;
				// GetArray builds a managed array of wrappers from it and takes over the local
				// reference.
				return (global::Com.Yandex.Mapkit.Location.LocationStatus[]) JNIEnv.GetArray (__v.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Mapkit.Location.LocationStatus));
			} finally {
			}
		}
	}
}
