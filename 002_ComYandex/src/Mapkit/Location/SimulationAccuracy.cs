/*
 * Presents a Java enum with two simulation accuracy levels, Coarse and Fine, as a managed class
 * wrapping the Java constants. The static properties read the Java static fields through the
 * shared peer table, and ValueOf and Values call the enum's static Java methods by signature.
 * Instances are only created by the runtime from existing Java objects, through the internal
 * handle constructor.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Android.Graphics;

namespace Com.Yandex.Mapkit.Location
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='SimulationAccuracy']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/location/SimulationAccuracy", DoNotGenerateAcw=true)]
	public sealed class SimulationAccuracy : global::Java.Lang.Enum {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/location/SimulationAccuracy", typeof (SimulationAccuracy));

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
			get { return typeof (SimulationAccuracy); }
		}

		/// <summary>Constructor that initializes the managed peer for an existing native JNI object.</summary>
		/// <remarks>This constructor is used when the runtime requires creation of a wrapper instance to represent an existing native instance.</remarks>
		internal SimulationAccuracy (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='SimulationAccuracy']/field[@name='COARSE']"
		[Register ("COARSE")]
		public static global::Com.Yandex.Mapkit.Location.SimulationAccuracy Coarse {
			get {
				const string __id = "COARSE.Lcom/yandex/mapkit/location/SimulationAccuracy;";
				// Fetched from Java on each access rather than cached; the local reference is
				// handed over to GetObject with TransferLocalRef.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.SimulationAccuracy> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='SimulationAccuracy']/field[@name='FINE']"
		[Register ("FINE")]
		public static global::Com.Yandex.Mapkit.Location.SimulationAccuracy Fine {
			get {
				const string __id = "FINE.Lcom/yandex/mapkit/location/SimulationAccuracy;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.SimulationAccuracy> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='SimulationAccuracy']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/location/SimulationAccuracy;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Location.SimulationAccuracy? ValueOf (string name)
		{
			// The Java string built from the name is always deleted in finally, so the local
			// reference is not left behind even when valueOf throws for a name that matches
			// neither constant.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/location/SimulationAccuracy;", __args);
				return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Location.SimulationAccuracy> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='SimulationAccuracy']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/yandex/mapkit/location/SimulationAccuracy;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Location.SimulationAccuracy[] Values ()
		{
			const string __id = "values.()[Lcom/yandex/mapkit/location/SimulationAccuracy;";
			try {
				 var __v = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Converts the fresh Java array, which holds both constants in declaration order,
				// into a managed array of wrappers and takes over its local reference.
				return (global::Com.Yandex.Mapkit.Location.SimulationAccuracy[]) JNIEnv.GetArray (__v.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Mapkit.Location.SimulationAccuracy));
			} finally {
			}
		}
	}
}
