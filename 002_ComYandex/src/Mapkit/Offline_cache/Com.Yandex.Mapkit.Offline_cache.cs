/*
 * Lets managed code and Java objects from an offline-cache package call each other through JNI.
 * The two invoker classes wrap Java objects that implement the region listener interfaces. A
 * managed call such as OnRegionProgress looks up a Java method ID the first time it runs on that
 * instance, then calls the Java method on the wrapped handle. The static n_ methods carry calls
 * the other way: they find the managed peer for a JNI handle and forward the call to it. Region
 * reads its properties and serializes by invoking Java virtual methods, and RegionState exposes
 * the Java enum constants and its static values and valueOf. Each class resolves every member
 * through one static JniPeerMembers built from its Java class name, so that name must match the
 * Java type exactly.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Offline_cache {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/interface[@name='RegionListener']"
	[Register ("com/yandex/mapkit/offline_cache/RegionListener", DoNotGenerateAcw=true)]
	internal class IRegionListenerInvoker : Java.Lang.Object, global::Com.Yandex.Mapkit.Offline_cache.IRegionListener {

		/// <summary>
		/// Built once for this invoker type and keyed by the Java interface name. The Validate
		/// check resolves the interface class through this object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/RegionListener", typeof (IRegionListenerInvoker));

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, which may be any class
		/// implementing the interface. The constructor creates it and Dispose deletes it; method
		/// IDs are looked up against it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed wrapper for a JNI handle. transfer states whether the wrapper takes
		/// over the JNI reference or leaves it with the caller.
		/// </summary>
		public static new global::Com.Yandex.Mapkit.Offline_cache.IRegionListener? GetObject (IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IRegionListener> (handle, transfer);
		}

		/// <summary>
		/// The interface class itself, owned by _members and never freed here. Only Validate uses
		/// it.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The class and type below are what the base Java.Lang.Object reports for this peer. For
		/// an invoker that is the object's own runtime class, not the interface.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Runs inside the base constructor call, so a handle that does not implement the interface
		/// throws before any wrapper state exists. The message names the Java class of the
		/// offending instance.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.yandex.mapkit.offline_cache.RegionListener'.");
			return handle;
		}

		/// <summary>
		/// The class reference is deleted and zeroed before the base releases the object handle.
		/// The zero check keeps a second Dispose from deleting the same global reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Handle is valid only after the base constructor has stored it. GetObjectClass returns a
		/// local reference, which is valid only in the current JNI frame. It is promoted to a
		/// global reference for the life of the wrapper, and the local one is freed at once so
		/// local references do not pile up.
		/// </summary>
		public IRegionListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Holds the callback delegate in a static field, so later requests get the same instance
		/// and it stays reachable while Java may call it.
		/// </summary>
		static Delegate? cb_onRegionProgress_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on first request only. The cast selects the marshal delegate type
		/// that matches n_OnRegionProgress_I's parameters and void return.
		/// </summary>
		static Delegate GetOnRegionProgress_IHandler ()
		{
			if (cb_onRegionProgress_I == null)
				cb_onRegionProgress_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnRegionProgress_I);
			return cb_onRegionProgress_I;
		}

		/// <summary>
		/// Entry point when Java invokes onRegionProgress on a managed implementation.
		/// DoNotTransfer leaves the incoming reference owned by JNI; the found peer's method gets
		/// the int unchanged.
		/// </summary>
		static void n_OnRegionProgress_I (IntPtr jnienv, IntPtr native__this, int stateProgress)
		{
			global::Com.Yandex.Mapkit.Offline_cache.IRegionListener? __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IRegionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnRegionProgress (stateProgress);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for this instance; zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_onRegionProgress_I;
		/// <summary>
		/// The lookup by name and signature "(I)V" happens once per instance. Each later call only
		/// fills one stack-allocated argument and calls the Java method, so a value of 42 arrives
		/// in Java as onRegionProgress(42).
		/// </summary>
		public unsafe void OnRegionProgress (int stateProgress)
		{
			if (id_onRegionProgress_I == IntPtr.Zero)
				id_onRegionProgress_I = JNIEnv.GetMethodID (class_ref, "onRegionProgress", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (stateProgress);
			JNIEnv.CallVoidMethod  (Handle, id_onRegionProgress_I, __args);
		}

		static Delegate? cb_onRegionStateChanged_I;
#pragma warning disable 0169
		static Delegate GetOnRegionStateChanged_IHandler ()
		{
			if (cb_onRegionStateChanged_I == null)
				cb_onRegionStateChanged_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnRegionStateChanged_I);
			return cb_onRegionStateChanged_I;
		}

		/// <summary>
		/// Reverse path for state changes; the state is forwarded as a plain int with no mapping to
		/// RegionState.
		/// </summary>
		static void n_OnRegionStateChanged_I (IntPtr jnienv, IntPtr native__this, int state)
		{
			global::Com.Yandex.Mapkit.Offline_cache.IRegionListener? __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IRegionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnRegionStateChanged (state);
		}
#pragma warning restore 0169

		IntPtr id_onRegionStateChanged_I;
		/// <summary>
		/// Same pattern as OnRegionProgress: resolve the "(I)V" method ID once, then pass state as
		/// the single int argument.
		/// </summary>
		public unsafe void OnRegionStateChanged (int state)
		{
			if (id_onRegionStateChanged_I == IntPtr.Zero)
				id_onRegionStateChanged_I = JNIEnv.GetMethodID (class_ref, "onRegionStateChanged", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (state);
			JNIEnv.CallVoidMethod  (Handle, id_onRegionStateChanged_I, __args);
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/interface[@name='RegionListUpdatesListener']"
	[Register ("com/yandex/mapkit/offline_cache/RegionListUpdatesListener", DoNotGenerateAcw=true)]
	internal class IRegionListUpdatesListenerInvoker : Java.Lang.Object, global::Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListener {

		/// <summary>
		/// Shared member table for the list-updates interface, keyed by its Java name.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/RegionListUpdatesListener", typeof (IRegionListUpdatesListenerInvoker));

		/// <summary>
		/// Global reference to the wrapped object's runtime class, owned by this instance until
		/// Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new global::Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListener? GetObject (IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListener> (handle, transfer);
		}

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Throws InvalidCastException for a handle whose object is not a
		/// RegionListUpdatesListener, before the base takes the handle.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.yandex.mapkit.offline_cache.RegionListUpdatesListener'.");
			return handle;
		}

		/// <summary>
		/// Deletes the class reference once, then lets the base release the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Same local-to-global promotion as the other invoker, so class_ref survives past the
		/// current JNI frame.
		/// </summary>
		public IRegionListUpdatesListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onListUpdated;
#pragma warning disable 0169
		/// <summary>
		/// Created once and kept static; the cast matches n_OnListUpdated, which takes only the two
		/// JNI pointers.
		/// </summary>
		static Delegate GetOnListUpdatedHandler ()
		{
			if (cb_onListUpdated == null)
				cb_onListUpdated = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnListUpdated);
			return cb_onListUpdated;
		}

		/// <summary>
		/// Java-to-managed entry for onListUpdated; the peer is found without taking ownership of
		/// the reference.
		/// </summary>
		static void n_OnListUpdated (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListener? __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnListUpdated ();
		}
#pragma warning restore 0169

		IntPtr id_onListUpdated;
		/// <summary>
		/// The method takes no arguments, so no argument buffer is built and the no-argument
		/// CallVoidMethod overload is used after the "()V" ID is cached.
		/// </summary>
		public void OnListUpdated ()
		{
			if (id_onListUpdated == IntPtr.Zero)
				id_onListUpdated = JNIEnv.GetMethodID (class_ref, "onListUpdated", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_onListUpdated);
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='Region']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/Region", DoNotGenerateAcw=true)]
	public class Region : Java.Lang.Object {

		/// <summary>
		/// One table per Region type. Every getter below finds its Java method through it with a
		/// "name.signature" key.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/Region", typeof (Region));

		/// <summary>
		/// Unlike the invokers, this is the Region class itself, shared by all instances and owned
		/// by _members.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Wraps an existing Java Region without creating a new Java object.
		/// </summary>
		protected Region (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// If a handle is already set, the Java object exists and nothing is created. Otherwise
		/// StartCreateInstance builds the object for GetType(), so a managed subclass gets a
		/// matching Java object. SetHandle binds the returned local reference to this instance
		/// before FinishCreateInstance completes construction.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe Region () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Strings are turned into Java strings before the try block and freed in finally. Object
		/// arguments travel as their handles. For example, Region(5, "A", null, p, null, 0, null)
		/// sends 5, a new Java string, a zero handle, p's handle, zero, 0L and zero.
		/// </summary>
		[Register (".ctor", "(ILjava/lang/String;Ljava/lang/String;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/LocalizedValue;JLjava/lang/Integer;)V", "")]
		public unsafe Region (int id, string? name, string? country, global::Com.Yandex.Mapkit.Geometry.Point? center, global::Com.Yandex.Mapkit.LocalizedValue? size, long releaseTime, global::Java.Lang.Integer? parentId) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_country = JNIEnv.NewString (country);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (id);
				__args [1] = new JniArgumentValue (native_name);
				__args [2] = new JniArgumentValue (native_country);
				// A null managed argument becomes a zero handle, which Java receives as null.
				__args [3] = new JniArgumentValue (center == null ? IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [4] = new JniArgumentValue (size == null ? IntPtr.Zero : ((global::Java.Lang.Object) size).Handle);
				__args [5] = new JniArgumentValue (releaseTime);
				__args [6] = new JniArgumentValue (parentId == null ? IntPtr.Zero : ((global::Java.Lang.Object) parentId).Handle);
				// The signature string must match a Java constructor exactly. It is repeated in
				// FinishCreateInstance with the same arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(ILjava/lang/String;Ljava/lang/String;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/LocalizedValue;JLjava/lang/Integer;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(ILjava/lang/String;Ljava/lang/String;Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/mapkit/LocalizedValue;JLjava/lang/Integer;)V", this, __args);
			} finally {
				// Keeps the wrappers reachable until the Java constructor has used their handles,
				// so they are not collected mid-call.
				global::System.GC.KeepAlive (center);
				global::System.GC.KeepAlive (size);
				global::System.GC.KeepAlive (parentId);
				// A null name produced no Java string, so only a non-null name has a local
				// reference to free.
				if (name != null) {
					JNIEnv.DeleteLocalRef (native_name);
				}
				if (country != null) {
					JNIEnv.DeleteLocalRef (native_country);
				}
			}
		}

		/// <summary>
		/// Static callback cache used when Java calls getCenter on a managed subclass that
		/// overrides Center.
		/// </summary>
		static Delegate? cb_getCenter;
#pragma warning disable 0169
		static Delegate GetGetCenterHandler ()
		{
			if (cb_getCenter == null)
				cb_getCenter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCenter);
			return cb_getCenter;
		}

		/// <summary>
		/// Returns a fresh local JNI handle for the managed result, so Java gets a reference valid
		/// in its own frame.
		/// </summary>
		static IntPtr n_GetCenter (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Offline_cache.Region __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.Region> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Center);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='Region']/method[@name='getCenter' and count(parameter)=0]"
		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point Center {
			[Register ("getCenter", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetCenterHandler")]
			get {
				const string __id = "getCenter.()Lcom/yandex/mapkit/geometry/Point;";
				try {
					// Virtual dispatch, so a Java subclass's getCenter runs. The result is a local
					// reference that the following line hands over to the wrapper.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef gives the wrapper ownership of that local reference. The
					// result is declared non-null here, while ParentId and Size stay nullable.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		static Delegate? cb_getCountry;
#pragma warning disable 0169
		static Delegate GetGetCountryHandler ()
		{
			if (cb_getCountry == null)
				cb_getCountry = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCountry);
			return cb_getCountry;
		}

		static IntPtr n_GetCountry (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Offline_cache.Region __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.Region> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed string into a new Java string for the Java caller.
			return JNIEnv.NewString (__this.Country);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='Region']/method[@name='getCountry' and count(parameter)=0]"
		public virtual unsafe string Country {
			[Register ("getCountry", "()Ljava/lang/String;", "GetGetCountryHandler")]
			get {
				const string __id = "getCountry.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString copies the Java string into a managed string and, by
					// TransferLocalRef, releases the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		static Delegate? cb_getId;
#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetId);
			return cb_getId;
		}

		/// <summary>
		/// A primitive int passes straight back to Java with no handle conversion.
		/// </summary>
		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Offline_cache.Region __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.Region> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Id;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='Region']/method[@name='getId' and count(parameter)=0]"
		public virtual unsafe int Id {
			[Register ("getId", "()I", "GetGetIdHandler")]
			get {
				const string __id = "getId.()I";
				try {
					// The int comes back as a plain value, so there is no reference to release.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Offline_cache.Region __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.Region> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='Region']/method[@name='getName' and count(parameter)=0]"
		public virtual unsafe string Name {
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		static Delegate? cb_getParentId;
#pragma warning disable 0169
		static Delegate GetGetParentIdHandler ()
		{
			if (cb_getParentId == null)
				cb_getParentId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetParentId);
			return cb_getParentId;
		}

		static IntPtr n_GetParentId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Offline_cache.Region __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.Region> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A null managed ParentId goes back to Java as a null reference.
			return JNIEnv.ToLocalJniHandle (__this.ParentId);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='Region']/method[@name='getParentId' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Integer? ParentId {
			[Register ("getParentId", "()Ljava/lang/Integer;", "GetGetParentIdHandler")]
			get {
				const string __id = "getParentId.()Ljava/lang/Integer;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// A Java Integer rather than an int, so the value can be absent; a null Java
					// result gives null here.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_getReleaseTime;
#pragma warning disable 0169
		static Delegate GetGetReleaseTimeHandler ()
		{
			if (cb_getReleaseTime == null)
				cb_getReleaseTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetReleaseTime);
			return cb_getReleaseTime;
		}

		/// <summary>
		/// JNI type J is a 64-bit long, matching the managed long.
		/// </summary>
		static long n_GetReleaseTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Offline_cache.Region __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.Region> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ReleaseTime;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='Region']/method[@name='getReleaseTime' and count(parameter)=0]"
		public virtual unsafe long ReleaseTime {
			[Register ("getReleaseTime", "()J", "GetGetReleaseTimeHandler")]
			get {
				const string __id = "getReleaseTime.()J";
				try {
					// Uses the Int64 call to match the "()J" signature; a mismatched call kind
					// would not read the return value correctly.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_getSize;
#pragma warning disable 0169
		static Delegate GetGetSizeHandler ()
		{
			if (cb_getSize == null)
				cb_getSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSize);
			return cb_getSize;
		}

		static IntPtr n_GetSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Offline_cache.Region __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.Region> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Size);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='Region']/method[@name='getSize' and count(parameter)=0]"
		public virtual unsafe global::Com.Yandex.Mapkit.LocalizedValue? Size {
			[Register ("getSize", "()Lcom/yandex/mapkit/LocalizedValue;", "GetGetSizeHandler")]
			get {
				const string __id = "getSize.()Lcom/yandex/mapkit/LocalizedValue;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Size may come back null, which the nullable return type allows.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.LocalizedValue> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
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
		/// Reverse path for serialize: the archive handle is wrapped without taking ownership, then
		/// passed to the managed override.
		/// </summary>
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			global::Com.Yandex.Mapkit.Offline_cache.Region __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.Region> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the archive's handle, or zero for null, to the Java serialize method. KeepAlive
		/// holds the archive until the call returns.
		/// </summary>
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (archive == null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (archive);
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/RegionState", DoNotGenerateAcw=true)]
	public sealed class RegionState : global::Java.Lang.Enum {

		/// <summary>
		/// Member table for the Java enum, used by the constant getters and the static methods
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/RegionState", typeof (RegionState));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/field[@name='AVAILABLE']"
		[Register ("AVAILABLE")]
		public static global::Com.Yandex.Mapkit.Offline_cache.RegionState Available {
			// Each read fetches the static field from Java again; no value is cached on the
			// managed side.
			get {
				const string __id = "AVAILABLE.Lcom/yandex/mapkit/offline_cache/RegionState;";

				var __rm = _members.StaticFields.GetObjectValue (__id);
				// The field value arrives as a local reference that the returned wrapper takes
				// over.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.RegionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/field[@name='COMPLETED']"
		[Register ("COMPLETED")]
		public static global::Com.Yandex.Mapkit.Offline_cache.RegionState Completed {
			// Same fetch as Available, for the COMPLETED constant.
			get {
				const string __id = "COMPLETED.Lcom/yandex/mapkit/offline_cache/RegionState;";

				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.RegionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/field[@name='DOWNLOADING']"
		[Register ("DOWNLOADING")]
		public static global::Com.Yandex.Mapkit.Offline_cache.RegionState Downloading {
			// Reads DOWNLOADING from Java on every access.
			get {
				const string __id = "DOWNLOADING.Lcom/yandex/mapkit/offline_cache/RegionState;";

				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.RegionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/field[@name='NEED_UPDATE']"
		[Register ("NEED_UPDATE")]
		public static global::Com.Yandex.Mapkit.Offline_cache.RegionState NeedUpdate {
			// The managed name NeedUpdate maps to the Java field NEED_UPDATE through the id
			// string.
			get {
				const string __id = "NEED_UPDATE.Lcom/yandex/mapkit/offline_cache/RegionState;";

				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.RegionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/field[@name='OUTDATED']"
		[Register ("OUTDATED")]
		public static global::Com.Yandex.Mapkit.Offline_cache.RegionState Outdated {
			// Reads OUTDATED from Java on every access.
			get {
				const string __id = "OUTDATED.Lcom/yandex/mapkit/offline_cache/RegionState;";

				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.RegionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/field[@name='PAUSED']"
		[Register ("PAUSED")]
		public static global::Com.Yandex.Mapkit.Offline_cache.RegionState Paused {
			// Reads PAUSED from Java on every access.
			get {
				const string __id = "PAUSED.Lcom/yandex/mapkit/offline_cache/RegionState;";

				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.RegionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/field[@name='UNSUPPORTED']"
		[Register ("UNSUPPORTED")]
		public static global::Com.Yandex.Mapkit.Offline_cache.RegionState Unsupported {
			// Reads UNSUPPORTED from Java on every access.
			get {
				const string __id = "UNSUPPORTED.Lcom/yandex/mapkit/offline_cache/RegionState;";

				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.RegionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}


		/// <summary>
		/// The enum class handle, owned by _members and shared by all constants.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Internal, so managed code can only wrap constants Java already holds and cannot create
		/// new ones.
		/// </summary>
		internal RegionState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/offline_cache/RegionState;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Offline_cache.RegionState? ValueOf (string? name)
		{
			// Java's Enum.valueOf matches names exactly and case-sensitively: "PAUSED" gives
			// Paused, but "Paused" fails with an exception raised from the Java call.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/offline_cache/RegionState;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.RegionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only a non-null name created a Java string that needs freeing.
				if (name != null)
					JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.offline_cache']/class[@name='RegionState']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/yandex/mapkit/offline_cache/RegionState;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Offline_cache.RegionState?[]? Values ()
		{
			// Calls the enum's static values(). GetArray turns the returned Java array into a
			// managed array of RegionState wrappers and releases the local array reference.
			const string __id = "values.()[Lcom/yandex/mapkit/offline_cache/RegionState;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return (global::Com.Yandex.Mapkit.Offline_cache.RegionState?[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Mapkit.Offline_cache.RegionState));
			} finally {
			}
		}

	}
}
