/*
 * Wraps a Java geographic object class so managed code can build instances, read their name,
 * description text, geometry list, bounding box, attribution map, metadata container and string
 * list, and have them write themselves into an archive. Every call goes through one shared
 * `_members` cache, which looks up Java methods by a "name.signature" key. Getters call into Java
 * virtually and wrap the returned local reference. The paired static `n_*` callbacks handle the
 * other direction, letting Java reach managed overrides. Their `Get*Handler` factories are named
 * in the `Register` attributes and are resolved by the runtime by name.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/GeoObject", DoNotGenerateAcw=true)]
	public class GeoObject : global::Java.Lang.Object {
		/// <summary>
		/// Shared by every member below: it holds the Java class reference and resolves constructor
		/// and method IDs from the signature strings. It is static, so all instances and managed
		/// subclasses use the same lookup cache.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/GeoObject", typeof (GeoObject));

		/// <summary>
		/// Raw handle of the Java class, taken from the shared peer cache. `new` hides the base
		/// class's `class_ref` so code in this type gets this class's handle rather than the base
		/// one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the shared cache to the runtime base class, which uses it for this object's peer
		/// bookkeeping.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime base class compares the object's type against this class handle and the
		/// managed type below. That is how it tells a plain wrapper from a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. `transfer` states whether this wrapper takes ownership
		/// of that reference or leaves it with the caller.
		/// </summary>
		protected GeoObject (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/constructor[@name='GeoObject' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe GeoObject () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle can already be set at this point, for example when Java itself created the
			// object and is building its managed peer. Returning here avoids creating a second
			// Java instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing `GetType()` lets a managed subclass get its own Java-side type instead
				// of the plain bound class.
				JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle must be stored before `FinishCreateInstance` runs the Java
				// constructor. Otherwise any callback made during construction could not find this
				// managed peer.
				SetHandle (peerReference.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/constructor[@name='GeoObject' and count(parameter)=7 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.List&lt;com.yandex.mapkit.geometry.Geometry&gt;'] and parameter[4][@type='com.yandex.mapkit.geometry.BoundingBox'] and parameter[5][@type='java.util.Map&lt;java.lang.String, com.yandex.mapkit.Attribution&gt;'] and parameter[6][@type='com.yandex.runtime.TypeDictionary'] and parameter[7][@type='java.util.List&lt;java.lang.String&gt;']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/util/List;Lcom/yandex/mapkit/geometry/BoundingBox;Ljava/util/Map;Lcom/yandex/runtime/TypeDictionary;Ljava/util/List;)V", "")]
		public unsafe GeoObject (string? p0, string? p1, global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Geometry.Geometry>? p2, global::Com.Yandex.Mapkit.Geometry.BoundingBox? p3, global::System.Collections.Generic.IDictionary<string, global::Com.Yandex.Mapkit.Attribution>? p4, global::Com.Yandex.Runtime.ITypeDictionary? p5, global::System.Collections.Generic.IList<string>? p6) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The two strings and the three collections are each turned into a new Java local
			// reference. Those references belong to this constructor and are freed in the
			// `finally` block.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.Geometry>.ToLocalJniHandle (p2);
			IntPtr native_p4 = global::Android.Runtime.JavaDictionary<string, global::Com.Yandex.Mapkit.Attribution>.ToLocalJniHandle (p4);
			IntPtr native_p6 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p6);
			try {
				// Seven slots, filled in the same order as the parameters in the JNI signature; a
				// mismatch in order or count would pass arguments to the wrong Java parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				// `p3` and `p5` are already Java peers, so their existing handles are passed as
				// they are, and a null argument becomes a zero handle. No new local reference is
				// created for them, which is why they are missing from the deletions below.
				__args [3] = new JniArgumentValue (p3 is null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new JniArgumentValue (native_p4);
				__args [5] = new JniArgumentValue (p5 is null ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
				__args [6] = new JniArgumentValue (native_p6);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/util/List;Lcom/yandex/mapkit/geometry/BoundingBox;Ljava/util/Map;Lcom/yandex/runtime/TypeDictionary;Ljava/util/List;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/util/List;Lcom/yandex/mapkit/geometry/BoundingBox;Ljava/util/Map;Lcom/yandex/runtime/TypeDictionary;Ljava/util/List;)V", this, __args);
			} finally {
				// Frees only the local references made above, after the Java constructor has
				// finished with them.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p6);
				// Keeps the managed arguments reachable until the Java call returns. Without this,
				// a wrapper could be collected and its handle released while Java still uses it.
				GC.KeepAlive (p2);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
				GC.KeepAlive (p5);
				GC.KeepAlive (p6);
			}
		}

		/// <summary>
		/// Cached callback delegate, created on first request so that later lookups reuse it.
		/// </summary>
		static Delegate? cb_getAref;
#pragma warning disable 0169
		/// <summary>
		/// Named in the `Register` attribute on `Aref`. The runtime calls this when it binds the
		/// Java method to a managed override, and it builds the marshalling delegate on first use
		/// only.
		/// </summary>
		static Delegate GetGetArefHandler ()
		{
			if (cb_getAref is null)
				cb_getAref = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAref);
			return cb_getAref;
		}

		/// <summary>
		/// Runs when Java calls `getAref` on an object whose managed peer overrides `Aref`. It
		/// finds the peer without taking ownership of the Java reference, reads the managed
		/// property, and returns a new Java list local reference for Java to use.
		/// </summary>
		static IntPtr n_GetAref (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.GeoObject __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.GeoObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.Aref);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls `getAref` through virtual dispatch, so a Java subclass override takes effect.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<string>? Aref {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='getAref' and count(parameter)=0]"
			[Register ("getAref", "()Ljava/util/List;", "GetGetArefHandler")]
			get {
				// The "name.signature" string is the key the shared cache uses to find and cache
				// the Java method ID.
				const string __id = "getAref.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// `TransferLocalRef` makes the returned wrapper the owner of the local
					// reference from the call, so it is released through the wrapper and not here.
					return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same lazy callback pattern as for `Aref`, here for the attribution map.
		/// </summary>
		static Delegate? cb_getAttributionMap;
#pragma warning disable 0169
		static Delegate GetGetAttributionMapHandler ()
		{
			if (cb_getAttributionMap is null)
				cb_getAttributionMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAttributionMap);
			return cb_getAttributionMap;
		}

		static IntPtr n_GetAttributionMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.GeoObject __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.GeoObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Turns the managed dictionary into a new Java map local reference that is handed back
			// to Java.
			return global::Android.Runtime.JavaDictionary<string, global::Com.Yandex.Mapkit.Attribution>.ToLocalJniHandle (__this.AttributionMap);
		}
#pragma warning restore 0169

		public virtual unsafe global::System.Collections.Generic.IDictionary<string, global::Com.Yandex.Mapkit.Attribution>? AttributionMap {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='getAttributionMap' and count(parameter)=0]"
			[Register ("getAttributionMap", "()Ljava/util/Map;", "GetGetAttributionMapHandler")]
			get {
				const string __id = "getAttributionMap.()Ljava/util/Map;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned Java map and takes over its local reference.
					return global::Android.Runtime.JavaDictionary<string, global::Com.Yandex.Mapkit.Attribution>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_getBoundingBox;
#pragma warning disable 0169
		static Delegate GetGetBoundingBoxHandler ()
		{
			if (cb_getBoundingBox is null)
				cb_getBoundingBox = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBoundingBox);
			return cb_getBoundingBox;
		}

		/// <summary>
		/// Returns a new local reference to the bounding box peer produced by the managed getter.
		/// </summary>
		static IntPtr n_GetBoundingBox (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.GeoObject __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.GeoObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.BoundingBox);
		}
#pragma warning restore 0169

		public virtual unsafe global::Com.Yandex.Mapkit.Geometry.BoundingBox? BoundingBox {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='getBoundingBox' and count(parameter)=0]"
			[Register ("getBoundingBox", "()Lcom/yandex/mapkit/geometry/BoundingBox;", "GetGetBoundingBoxHandler")]
			get {
				const string __id = "getBoundingBox.()Lcom/yandex/mapkit/geometry/BoundingBox;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// `GetObject` returns the managed peer for the returned handle and takes
					// ownership of the local reference.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.BoundingBox> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_getDescriptionText;
#pragma warning disable 0169
		static Delegate GetGetDescriptionTextHandler ()
		{
			if (cb_getDescriptionText is null)
				cb_getDescriptionText = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDescriptionText);
			return cb_getDescriptionText;
		}

		static IntPtr n_GetDescriptionText (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.GeoObject __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.GeoObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Creates a new Java string local reference from the managed value, and Java receives
			// it as the method's return value.
			return global::Android.Runtime.JNIEnv.NewString (__this.DescriptionText);
		}
#pragma warning restore 0169

		public virtual unsafe string DescriptionText {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='getDescriptionText' and count(parameter)=0]"
			[Register ("getDescriptionText", "()Ljava/lang/String;", "GetGetDescriptionTextHandler")]
			get {
				const string __id = "getDescriptionText.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Copies the Java string into a managed string and takes ownership of the
					// local reference.
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_getGeometry;
#pragma warning disable 0169
		static Delegate GetGetGeometryHandler ()
		{
			if (cb_getGeometry is null)
				cb_getGeometry = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetGeometry);
			return cb_getGeometry;
		}

		static IntPtr n_GetGeometry (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.GeoObject __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.GeoObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same conversion as the `Aref` callback, but for the geometry list.
			return global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.Geometry>.ToLocalJniHandle (__this.Geometry);
		}
#pragma warning restore 0169

		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Geometry.Geometry>? Geometry {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='getGeometry' and count(parameter)=0]"
			[Register ("getGeometry", "()Ljava/util/List;", "GetGetGeometryHandler")]
			get {
				const string __id = "getGeometry.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The list wrapper owns the returned local reference, and items are read
					// through it as Java `Geometry` objects.
					return global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.Geometry>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_getMetadataContainer;
#pragma warning disable 0169
		static Delegate GetGetMetadataContainerHandler ()
		{
			if (cb_getMetadataContainer is null)
				cb_getMetadataContainer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMetadataContainer);
			return cb_getMetadataContainer;
		}

		/// <summary>
		/// Callback for `getMetadataContainer`, which returns the managed property's peer as a new
		/// local reference.
		/// </summary>
		static IntPtr n_GetMetadataContainer (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.GeoObject __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.GeoObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.MetadataContainer);
		}
#pragma warning restore 0169

		public virtual unsafe global::Com.Yandex.Runtime.ITypeDictionary? MetadataContainer {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='getMetadataContainer' and count(parameter)=0]"
			[Register ("getMetadataContainer", "()Lcom/yandex/runtime/TypeDictionary;", "GetGetMetadataContainerHandler")]
			get {
				const string __id = "getMetadataContainer.()Lcom/yandex/runtime/TypeDictionary;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The result is bound through the `ITypeDictionary` interface, so the runtime
					// gives back an interface wrapper over the Java object.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.ITypeDictionary> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName is null)
				cb_getName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.GeoObject __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.GeoObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same string conversion as the `DescriptionText` callback.
			return global::Android.Runtime.JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		public virtual unsafe string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// A static Java method called on the class itself. It has no handler delegate because a
		/// static method cannot be overridden from a managed subclass.
		/// </summary>
		public static unsafe string NativeName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='getNativeName' and count(parameter)=0]"
			[Register ("getNativeName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getNativeName.()Ljava/lang/String;";
				try {
					// Static calls take no instance, so only the method key and an empty argument
					// list are passed.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the `serialize` callback, created once on first request.
		/// </summary>
		static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ is null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		/// <summary>
		/// Java calls this to route `serialize` to a managed override. Both the instance and the
		/// archive are resolved with `DoNotTransfer`, because Java still owns those references for
		/// the whole callback.
		/// </summary>
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			global::Com.Yandex.Mapkit.GeoObject __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.GeoObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The archive handle is wrapped through the `IArchive` interface. The `!` only
			// silences the nullable warning, so a null archive reaches `Serialize` as null.
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='GeoObject']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The archive's existing peer handle is passed directly with no new local
				// reference, and a null archive is sent as a zero handle.
				__args [0] = new JniArgumentValue (archive is null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the archive wrapper, and so its handle, alive until the Java call returns.
				GC.KeepAlive (archive);
			}
		}

	}
}
