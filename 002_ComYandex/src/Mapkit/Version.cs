/*
 * Wraps a Java version object that is built from, and reports, a string. A managed string is
 * turned into a JNI string for the constructor, and Str turns the Java result back into a managed
 * string. All lookups go through one static _members table keyed by the JNI class name. The n_
 * methods let Java call the virtual Str getter and Serialize on the managed peer.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Version']"
	[global::Android.Runtime.Register("com/yandex/mapkit/Version", DoNotGenerateAcw = true)]
	public partial class Version : global::Java.Lang.Object
	{
		/// <summary>
		/// Class handle for this binding, the same value as ThresholdClass.
		/// </summary>
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java Version reference without calling a Java constructor.
		/// </summary>
		protected Version (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/Version", typeof (Version));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Version']/constructor[@name='Version' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Version () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a handle is already bound, so the peer never gets a second Java
			// object.
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Version']/constructor[@name='Version' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe Version (string? str) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The Java string is a local reference created here, so this constructor must release
			// it.
			IntPtr native_str = JNIEnv.NewString (str);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_str);
				JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", ((object) this).GetType (), __args);
				// SetHandle takes the new object's local reference before the constructor is
				// finished with the same signature.
				SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// Runs whether or not creation throws, so the temporary string reference is always
				// released; the Java object holds its own reference.
				JNIEnv.DeleteLocalRef (native_str);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getStr, made on first request.
		/// </summary>
		static global::System.Delegate cb_getStr;
#pragma warning disable 0169
		static global::System.Delegate GetGetStrHandler ()
		{
			if (cb_getStr == null)
				cb_getStr = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStr);
			return cb_getStr;
		}

		/// <summary>
		/// Java calls this to read Str from a managed subclass; the managed result is turned into a
		/// new Java string for the caller.
		/// </summary>
		static IntPtr n_GetStr (nint jnienv, nint native__this)
		{
			global::Com.Yandex.Mapkit.Version __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Version> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string __ret = __this.Str!;
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		public virtual unsafe string? Str {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Version']/method[@name='getStr' and count(parameter)=0]"
			[Register ("getStr", "()Ljava/lang/String;", "GetGetStrHandler")]
			get {
				const string __id = "getStr.()Ljava/lang/String;";
				// GetString copies the Java string into a managed string and, with
				// TransferLocalRef, releases the returned local reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::System.Delegate cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static global::System.Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
		{
			if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
				cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
			return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
		}

		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (nint jnienv, nint native__this, nint native_archive)
		{
			// Both references are borrowed from Java, so neither is owned by the wrappers made
			// here.
			global::Com.Yandex.Mapkit.Version __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Version> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Version']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// Null maps to a zero handle so Java receives null for the archive.
				__args [0] = new JniArgumentValue ((archive == null) ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the archive wrapper alive until the Java call returns.
				global::System.GC.KeepAlive (archive);
			}
		}
	}
}
