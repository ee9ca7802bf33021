/*
 * Wraps a Java PolylinePosition, built from an int and a double that are read back as SegmentIndex
 * and SegmentPosition. Both getters return primitives straight from the Java accessors, so unlike
 * Subpolyline's getters there is no wrapping and no reference to own. Construction, serialize and
 * the Java-to-managed callbacks follow the same _members pattern as XYPoint and Subpolyline.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='PolylinePosition']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/geometry/PolylinePosition", DoNotGenerateAcw=true)]
	public class PolylinePosition : global::Java.Lang.Object {
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PolylinePosition () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the peer is already bound to a Java object.
			if (Handle != IntPtr.Zero)
				return;

			SetHandle (_members.InstanceMethods.StartCreateInstance ("()V", GetType (), null).Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::Android.Runtime.Register (".ctor", "(ID)V", "")]
		public unsafe PolylinePosition (int p0, double p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// No try/finally is needed here: both arguments are primitives, so there are no peers
			// to keep alive; (2, 0.5) would reach the Java constructor as int 2 and double 0.5.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			SetHandle (_members.InstanceMethods.StartCreateInstance ("(ID)V", GetType (), __args).Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(ID)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for Java calls to getSegmentIndex, created once on first request.
		/// </summary>
		static Delegate? cb_getSegmentIndex;
#pragma warning disable 0169
		static Delegate GetGetSegmentIndexHandler () => cb_getSegmentIndex ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSegmentIndex);

		/// <summary>
		/// Lets Java reach the managed SegmentIndex getter, including an override, since the
		/// property is virtual.
		/// </summary>
		static int n_GetSegmentIndex (IntPtr jnienv, IntPtr native__this)
			=> global::Java.Lang.Object.GetObject<PolylinePosition> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SegmentIndex;
#pragma warning restore 0169

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='PolylinePosition']/field[@name='segmentIndex']"
		public virtual unsafe int SegmentIndex {
			[Register ("getSegmentIndex", "()I", "GetGetSegmentIndexHandler")]
			get {
				// Every read crosses into Java; the int is returned with no conversion.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getSegmentIndex.()I", this, null);
			}
		}

		static Delegate? cb_getSegmentPosition;
#pragma warning disable 0169
		static Delegate GetGetSegmentPositionHandler () => cb_getSegmentPosition ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetSegmentPosition);

		/// <summary>
		/// Same as n_GetSegmentIndex, for the double position.
		/// </summary>
		static double n_GetSegmentPosition (IntPtr jnienv, IntPtr native__this)
			=> global::Java.Lang.Object.GetObject<PolylinePosition> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SegmentPosition;
#pragma warning restore 0169

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='PolylinePosition']/field[@name='segmentPosition']"
		public virtual unsafe double SegmentPosition {
			[Register ("getSegmentPosition", "()D", "GetGetSegmentPositionHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualDoubleMethod ("getSegmentPosition.()D", this, null);
			}
		}

		static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler () => cb_serialize_Lcom_yandex_runtime_bindings_Archive_ ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);

		/// <summary>
		/// The archive may be null and is passed on as such to the managed Serialize.
		/// </summary>
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			global::Com.Yandex.Mapkit.Geometry.PolylinePosition __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.PolylinePosition> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='PolylinePosition']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null becomes a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("serialize.(Lcom/yandex/runtime/bindings/Archive;)V", this, __args);
			} finally {
				// Keeps the archive peer alive until the Java call returns, since only its handle
				// was passed.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Member table for the PolylinePosition Java class, shared by all instances.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/PolylinePosition", typeof (PolylinePosition));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Binds an existing Java object, used when Subpolyline's Begin or End wraps a returned
		/// handle.
		/// </summary>
		protected PolylinePosition (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
