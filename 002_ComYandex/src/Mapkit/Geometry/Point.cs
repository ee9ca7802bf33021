/*
 * Wraps a Java geographic point that holds a latitude and a longitude as doubles. Managed code
 * creates a point through a constructor that starts a Java instance, reads its coordinates through
 * virtual Java calls, and can write it into an archive. The n_ callbacks let Java reach managed
 * overrides of Latitude, Longitude and Serialize. Their delegates are built once by the handler
 * factories and cached in static fields. All lookups share the static _members table for the bound
 * class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry {
	/// <summary>Java class <c>com.yandex.mapkit.geometry.Point</c>.</summary>
	///     <format type="text/html">
	/// <a target="_blank" href="https://yandex.ru/docs/maps/mobile-sdk/mapkit_android/reference/com/yandex/mapkit/geometry/Point.html">[Android
	/// Documentation]</a>
	/// </format>
	/// <remarks>
	/// <para>
	/// Geo location point defined with pair of floating-point values - lattitude and longitude. Example of usage:
	/// <code>{.java}
	/// Point p = Point(30.0, 120.0); // lat: 30, lon: 120
	/// PlacemarkMapObject placemark = mapView.getMap().getMapObjects().addPlacemark(p);
	/// placemark.setText("I'm here!");
	/// </code>
	/// </para>
	/// </remarks>
	[global::Android.Runtime.Register ("com/yandex/mapkit/geometry/Point", DoNotGenerateAcw=true)]
	public class Point : global::Java.Lang.Object {
		/// <summary>
		/// The class name must match the Java class exactly, or the constructor and method lookups
		/// fail.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/Point", typeof (Point));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type declared here;
		/// the runtime uses them when deciding how to dispatch virtual calls on an instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java point; transfer says whether this wrapper takes over the
		/// reference.
		/// </summary>
		protected Point (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate? cb_getLatitude;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on first request and caches it; the Register attribute on Latitude
		/// names this factory.
		/// </summary>
		static Delegate GetGetLatitudeHandler ()
		{
			if (cb_getLatitude is null)
				cb_getLatitude = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetLatitude);
			return cb_getLatitude;
		}

		static double n_GetLatitude (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the double to Java by value, so no JNI reference is made or freed, unlike
			// the list-returning callbacks in the other geometry wrappers.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Latitude;
		}
#pragma warning restore 0169

		static Delegate? cb_getLongitude;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy caching as the latitude factory, serving the Longitude property.
		/// </summary>
		static Delegate GetGetLongitudeHandler ()
		{
			if (cb_getLongitude is null)
				cb_getLongitude = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetLongitude);
			return cb_getLongitude;
		}

		static double n_GetLongitude (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Longitude;
		}
#pragma warning restore 0169

		static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ is null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			// DoNotTransfer leaves both references owned by the Java caller, which still needs
			// them after this callback.
			global::Com.Yandex.Mapkit.Geometry.Point? __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Point']/constructor[@name='Point' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Point () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the runtime has already attached a Java instance to this
			// wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [0];
				// GetType() lets a managed subclass get a Java instance of its own type. SetHandle
				// then takes over the local reference before FinishCreateInstance runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Point']/constructor[@name='Point' and count(parameter)=2 and parameter[1][@type='double'] and parameter[2][@type='double']]"
		[Register (".ctor", "(DD)V", "")]
		public unsafe Point (double latitude, double longitude) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The order must follow the "(DD)V" signature, latitude then longitude: new
				// Point(55.5, 37.5) yields Latitude 55.5 and Longitude 37.5, while swapped slots
				// would silently exchange the axes.
				__args [0] = new JniArgumentValue (latitude);
				__args [1] = new JniArgumentValue (longitude);
				var __r = _members.InstanceMethods.StartCreateInstance ("(DD)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(DD)V", this, __args);
			} finally {
			}
		}

		public virtual unsafe double Latitude {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Point']/method[@name='getLatitude' and count(parameter)=0]"
			[Register ("getLatitude", "()D", "GetGetLatitudeHandler")]
			get {
				const string __id = "getLatitude.()D";
				// Reads the value from Java on every access; nothing is cached on the managed
				// side.
				return _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
			}
		}

		public virtual unsafe double Longitude {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Point']/method[@name='getLongitude' and count(parameter)=0]"
			[Register ("getLongitude", "()D", "GetGetLongitudeHandler")]
			get {
				const string __id = "getLongitude.()D";
				// Same virtual Java call as Latitude, using the getLongitude method identifier.
				return _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Point']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null archive becomes a null Java reference; a non-null one must derive from
				// Java.Lang.Object, or the cast throws InvalidCastException.
				__args [0] = new JniArgumentValue (archive is null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("serialize.(Lcom/yandex/runtime/bindings/Archive;)V", this, __args);
			} finally {
				// Keeps archive reachable until the Java call ends, so its handle stays valid
				// during the call.
				global::System.GC.KeepAlive (archive);
			}
		}

	}
}
