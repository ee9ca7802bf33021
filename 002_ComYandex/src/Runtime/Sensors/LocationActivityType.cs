/*
 * Exposes the constants of a Java enum of user-activity kinds as static properties, together with
 * the enum's values and valueOf methods. On every access, each property reads the matching Java
 * static field through JNI and wraps the returned reference as a managed peer. The constructor is
 * internal, so instances come only from wrapping Java references and are never built from managed
 * code.
 */
using System;
using Android.Runtime;
using Java.IO;
using Java.Lang;
using Java.Interop;
using Android.OS;

// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.runtime.sensors']/class[@name='LocationActivityType']"
namespace Com.Yandex.Runtime.Sensors {
	/// <summary>
	///   <para>Activity of the user for whom the location is tracked.</para>
	/// </summary>
	/// <java-name>com/yandex/runtime/sensors/LocationActivityType</java-name>
	[global::Android.Runtime.Register ("com/yandex/runtime/sensors/LocationActivityType", DoNotGenerateAcw=true)]
	public sealed class LocationActivityType : global::Java.Lang.Enum {
		/// <summary>
		///   <para>Automatically detect activity of the user.</para>
		/// </summary>
		/// <java-name>AUTO_DETECT</java-name>
		[Register ("AUTO_DETECT")]
		public static global::Com.Yandex.Runtime.Sensors.LocationActivityType AutoDetect {
			// Reads the static field by name and type signature through the shared table, then
			// hands its local reference to the wrapper; the null-forgiving operator assumes the
			// field is never null.
			get {
				const string __id = "AUTO_DETECT.Lcom/yandex/runtime/sensors/LocationActivityType;";
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Sensors.LocationActivityType> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		///   <para>User is in car.</para>
		/// </summary>
		/// <java-name>CAR</java-name>
		[Register ("CAR")]
		public static global::Com.Yandex.Runtime.Sensors.LocationActivityType Car {
			get {
				// Same lookup as the other constants, keyed by the field name CAR.
				const string __id = "CAR.Lcom/yandex/runtime/sensors/LocationActivityType;";
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Sensors.LocationActivityType> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <java-name>OTHER</java-name>
		[Register ("OTHER")]
		public static global::Com.Yandex.Runtime.Sensors.LocationActivityType Other {
			get {
				// Same pattern, keyed by the field name OTHER.
				const string __id = "OTHER.Lcom/yandex/runtime/sensors/LocationActivityType;";
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Sensors.LocationActivityType> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		///   <para>User is walking.</para>
		/// </summary>
		/// <java-name>PEDESTRIAN</java-name>
		[Register ("PEDESTRIAN")]
		public static global::Com.Yandex.Runtime.Sensors.LocationActivityType Pedestrian {
			get {
				// Same pattern, keyed by the field name PEDESTRIAN.
				const string __id = "PEDESTRIAN.Lcom/yandex/runtime/sensors/LocationActivityType;";
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Sensors.LocationActivityType> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.sensors']/class[@name='LocationActivityType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/yandex/runtime/sensors/LocationActivityType;", "")]
		public static unsafe global::Com.Yandex.Runtime.Sensors.LocationActivityType[] Values ()
		{
			// Java's values() returns a new array of all the constants in declaration order on
			// each call.
			const string __id = "values.()[Lcom/yandex/runtime/sensors/LocationActivityType;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Converts the Java array into a managed array of wrappers and takes over the array's
			// local reference.
			return (global::Com.Yandex.Runtime.Sensors.LocationActivityType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Runtime.Sensors.LocationActivityType));
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Shared table that holds the class reference and resolves the fields and methods used
		/// above, keyed by the JNI class name.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/runtime/sensors/LocationActivityType", typeof (LocationActivityType));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so managed code outside the assembly cannot create a constant; it only wraps a
		/// reference that came from Java.
		/// </summary>
		internal LocationActivityType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.sensors']/class[@name='LocationActivityType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/runtime/sensors/LocationActivityType;", "")]
		public static unsafe global::Com.Yandex.Runtime.Sensors.LocationActivityType ValueOf (string? p0)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/yandex/runtime/sensors/LocationActivityType;";
			// Creates a Java string for the name; the finally block releases it whether or not
			// valueOf throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Java's valueOf needs the exact constant name, for example "CAR" to get Car; a
				// name that matches no constant makes the Java call throw.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Sensors.LocationActivityType> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
