/*
 * Wraps a Java location record so managed code can build one and read its values through JNI. One
 * static peer-member table binds this type to its Java class, and every constructor, getter and
 * Serialize call goes through it using a name-plus-signature key. Each getter and Serialize also
 * has a lazily cached delegate and a static n_ callback, named in its Register attribute, so Java
 * calls on a managed subclass reach the overriding member. The optional values are boxed Java
 * Double objects, where a null wrapper travels as a null Java reference; the two timestamps are
 * plain 64-bit longs.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Android.Graphics;

namespace Com.Yandex.Mapkit.Location
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/location/Location", DoNotGenerateAcw=true)]
	public class Location : global::Java.Lang.Object {

		/// <summary>
		/// Shared by all instances: maps the managed type to the Java class name, so method lookups
		/// for both constructors, the getters and Serialize resolve against that class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/location/Location", typeof (Location));

		internal static IntPtr class_ref {
			get {
				// Handle of the Java class held by the peer table; it is also what ThresholdClass
				// returns.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType together tell the runtime where this binding's own
		/// class ends, so a managed subclass can be told apart from this type when members are
		/// invoked.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Location); }
		}

		/// <summary>Constructor that initializes the managed peer for an existing native JNI object.</summary>
		/// <remarks>This constructor is used when the runtime requires creation of a wrapper instance to represent an existing native instance.</remarks>
		protected Location (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/constructor[@name='Location' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Location () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer is already attached, for example when the
			// runtime creates this managed object for an existing Java one; making a second Java
			// object would orphan it, so construction stops.
			if (Handle != IntPtr.Zero)
				return;
			// GetType() is passed so that a managed subclass gets a Java object of its own
			// registered Java type instead of this base class.
			JniObjectReference native = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// SetHandle has to run between Start and Finish so the wrapper owns the new reference
			// before construction completes; TransferLocalRef hands the local reference over to
			// the wrapper to manage.
			SetHandle (native.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/constructor[@name='Location' and count(parameter)=8 and parameter[1][@type='com.yandex.mapkit.geometry.Point'] and parameter[2][@type='java.lang.Double'] and parameter[3][@type='java.lang.Double'] and parameter[4][@type='java.lang.Double'] and parameter[5][@type='java.lang.Double'] and parameter[6][@type='java.lang.Double'] and parameter[7][@type='long'] and parameter[8][@type='long']]"
		[Register (".ctor", "(Lcom/yandex/mapkit/geometry/Point;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;JJ)V", "")]
		public unsafe Location (global::Com.Yandex.Mapkit.Geometry.Point position, global::Java.Lang.Double? speed, global::Java.Lang.Double? accuracy, global::Java.Lang.Double? heading, global::Java.Lang.Double? altitude, global::Java.Lang.Double? altitudeAccuracy, long absoluteTimestamp, long relativeTimestamp) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the parameterless constructor: an attached peer means the Java
			// object already exists.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Eight stack slots filled in the Java constructor's parameter order: the point,
				// five optional Doubles, then two longs.
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				// A null argument becomes a zero handle, which JNI receives as Java null; with
				// speed null and accuracy boxed as 5.0, slot 1 holds zero and slot 2 holds the
				// Double's handle.
				__args [0] = new JniArgumentValue ((position == null) ? IntPtr.Zero : ((global::Java.Lang.Object) position).Handle);
				__args [1] = new JniArgumentValue ((speed == null) ? IntPtr.Zero : ((global::Java.Lang.Object) speed).Handle);
				__args [2] = new JniArgumentValue ((accuracy == null) ? IntPtr.Zero : ((global::Java.Lang.Object) accuracy).Handle);
				__args [3] = new JniArgumentValue ((heading == null) ? IntPtr.Zero : ((global::Java.Lang.Object) heading).Handle);
				__args [4] = new JniArgumentValue ((altitude == null) ? IntPtr.Zero : ((global::Java.Lang.Object) altitude).Handle);
				__args [5] = new JniArgumentValue ((altitudeAccuracy == null) ? IntPtr.Zero : ((global::Java.Lang.Object) altitudeAccuracy).Handle);
				// The timestamps are passed as raw 64-bit values, matching the two J entries at
				// the end of the signature.
				__args [6] = new JniArgumentValue (absoluteTimestamp);
				__args [7] = new JniArgumentValue (relativeTimestamp);
				// This signature string must list the same types in the same order as the slots
				// above; otherwise the constructor lookup does not match.
				JniObjectReference native = _members.InstanceMethods.StartCreateInstance ("(Lcom/yandex/mapkit/geometry/Point;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;JJ)V", GetType (), __args);
				SetHandle (native.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/yandex/mapkit/geometry/Point;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;Ljava/lang/Double;JJ)V", this, __args);
			} finally {
				// Keeps every argument wrapper reachable until the Java call has returned, so the
				// collector cannot finalize one and release its handle while the raw pointer is
				// still sitting in a slot.
				global::System.GC.KeepAlive (position);
				global::System.GC.KeepAlive (speed);
				global::System.GC.KeepAlive (accuracy);
				global::System.GC.KeepAlive (heading);
				global::System.GC.KeepAlive (altitude);
				global::System.GC.KeepAlive (altitudeAccuracy);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='getAbsoluteTimestamp' and count(parameter)=0]"
		[Register ("getAbsoluteTimestamp", "()J", "GetGetAbsoluteTimestampHandler")]
		public virtual unsafe long AbsoluteTimestamp {
			get {
				const string __id = "getAbsoluteTimestamp.()J";
				// Virtual invocation, so a Java-side or managed override of the getter is honored;
				// the result comes back as a primitive and needs no reference handling.
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			}
		}
		/// <summary>
		/// Created on first request and reused; the runtime asks for it through the handler name in
		/// Register when a managed subclass overrides this property.
		/// </summary>
		static Delegate? cb_getAbsoluteTimestamp;
		static Delegate GetGetAbsoluteTimestampHandler ()
		{
			// There is no lock: two threads may each build a delegate, but both wrap the same
			// static method, so either result works.
			if (cb_getAbsoluteTimestamp == null)
				cb_getAbsoluteTimestamp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetAbsoluteTimestamp);
			return cb_getAbsoluteTimestamp;
		}

		/// <summary>
		/// Java calls this for an overridden getter. It finds the managed wrapper for the Java
		/// object without taking ownership of the handle, then reads the property, which dispatches
		/// to the override.
		/// </summary>
		static long n_GetAbsoluteTimestamp (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AbsoluteTimestamp;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='getAccuracy' and count(parameter)=0]"
		[Register ("getAccuracy", "()Ljava/lang/Double;", "GetGetAccuracyHandler")]
		public virtual unsafe global::Java.Lang.Double? Accuracy {
			get {
				const string __id = "getAccuracy.()Ljava/lang/Double;";
				// The returned local reference is handed to GetObject with TransferLocalRef so it
				// gets released; a Java null yields a null Double.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate? cb_getAccuracy;
		static Delegate GetGetAccuracyHandler ()
		{
			if (cb_getAccuracy == null)
				cb_getAccuracy = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAccuracy);
			return cb_getAccuracy;
		}

		static IntPtr n_GetAccuracy (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Turns the managed result back into a new local reference for Java to take; a null
			// Double gives a zero handle.
			return JNIEnv.ToLocalJniHandle (__this.Accuracy);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='getAltitude' and count(parameter)=0]"
		[Register ("getAltitude", "()Ljava/lang/Double;", "GetGetAltitudeHandler")]
		public virtual unsafe global::Java.Lang.Double? Altitude {
			get {
				const string __id = "getAltitude.()Ljava/lang/Double;";
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate? cb_getAltitude;
		static Delegate GetGetAltitudeHandler ()
		{
			if (cb_getAltitude == null)
				cb_getAltitude = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAltitude);
			return cb_getAltitude;
		}

		static IntPtr n_GetAltitude (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Altitude);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='getAltitudeAccuracy' and count(parameter)=0]"
		[Register ("getAltitudeAccuracy", "()Ljava/lang/Double;", "GetGetAltitudeAccuracyHandler")]
		public virtual unsafe global::Java.Lang.Double? AltitudeAccuracy {
			get {
				const string __id = "getAltitudeAccuracy.()Ljava/lang/Double;";
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate? cb_getAltitudeAccuracy;
		static Delegate GetGetAltitudeAccuracyHandler ()
		{
			if (cb_getAltitudeAccuracy == null)
				cb_getAltitudeAccuracy = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAltitudeAccuracy);
			return cb_getAltitudeAccuracy;
		}

		static IntPtr n_GetAltitudeAccuracy (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AltitudeAccuracy);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='getHeading' and count(parameter)=0]"
		[Register ("getHeading", "()Ljava/lang/Double;", "GetGetHeadingHandler")]
		public virtual unsafe global::Java.Lang.Double? Heading {
			get {
				const string __id = "getHeading.()Ljava/lang/Double;";
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate? cb_getHeading;
		static Delegate GetGetHeadingHandler ()
		{
			if (cb_getHeading == null)
				cb_getHeading = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHeading);
			return cb_getHeading;
		}

		static IntPtr n_GetHeading (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Heading);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='getPosition' and count(parameter)=0]"
		[Register ("getPosition", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetPositionHandler")]
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point Position {
			get {
				const string __id = "getPosition.()Lcom/yandex/mapkit/geometry/Point;";
				// Same call-and-wrap path as the Double getters; the result is a Point wrapper
				// rather than a boxed number.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate? cb_getPosition;
		static Delegate GetGetPositionHandler ()
		{
			if (cb_getPosition == null)
				cb_getPosition = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPosition);
			return cb_getPosition;
		}

		static IntPtr n_GetPosition (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Position);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='getRelativeTimestamp' and count(parameter)=0]"
		[Register ("getRelativeTimestamp", "()J", "GetGetRelativeTimestampHandler")]
		public virtual unsafe long RelativeTimestamp {
			get {
				const string __id = "getRelativeTimestamp.()J";
				// Read the same way as AbsoluteTimestamp but through its own Java getter; the two
				// values are set independently as the last two constructor arguments.
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			}
		}
		static Delegate? cb_getRelativeTimestamp;
		static Delegate GetGetRelativeTimestampHandler ()
		{
			if (cb_getRelativeTimestamp == null)
				cb_getRelativeTimestamp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetRelativeTimestamp);
			return cb_getRelativeTimestamp;
		}

		static long n_GetRelativeTimestamp (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.RelativeTimestamp;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='getSpeed' and count(parameter)=0]"
		[Register ("getSpeed", "()Ljava/lang/Double;", "GetGetSpeedHandler")]
		public virtual unsafe global::Java.Lang.Double? Speed {
			get {
				const string __id = "getSpeed.()Ljava/lang/Double;";
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate? cb_getSpeed;
		static Delegate GetGetSpeedHandler ()
		{
			if (cb_getSpeed == null)
				cb_getSpeed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSpeed);
			return cb_getSpeed;
		}

		static IntPtr n_GetSpeed (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Speed);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/class[@name='Location']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive archive)
		{
			// Hands this location to the Java serialize method along with the archive; a null
			// archive goes across as Java null.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((archive == null) ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the archive wrapper alive until the Java call returns, for the same reason
				// as in the constructor.
				global::System.GC.KeepAlive (archive);
			}
		}
		static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		/// <summary>
		/// Java calls this when a managed subclass overrides Serialize. Both handles are wrapped
		/// without taking ownership, since Java still owns these references, and the call is then
		/// forwarded to the managed method.
		/// </summary>
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			global::Com.Yandex.Mapkit.Location.Location __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.Location> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive!);
		}
#pragma warning restore 0169

	}
}
