/*
 * Exposes the two constants of a Java enum for vertical placement and converts between names and
 * constants. Each constant getter reads a static Java field through the shared _members table and
 * wraps the result as a managed peer. ValueOf and Values call the enum's static Java methods.
 * Nothing is cached, so every access crosses JNI again.
 */
namespace Com.Yandex.Mapkit.Logo
{
	[global::Android.Runtime.Register ("com/yandex/mapkit/logo/VerticalAlignment", DoNotGenerateAcw=true)]
	public sealed class VerticalAlignment : global::Java.Lang.Enum
	{
		[global::Android.Runtime.Register("BOTTOM")]
		public static global::Com.Yandex.Mapkit.Logo.VerticalAlignment Bottom {
			get {
				const string __id = "BOTTOM.Lcom/yandex/mapkit/logo/VerticalAlignment;";
			// TransferLocalRef hands the field's local reference to GetObject, which releases it
			// once the peer is returned.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.VerticalAlignment>(_members.StaticFields.GetObjectValue(__id).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[global::Android.Runtime.Register("TOP")]
		public static global::Com.Yandex.Mapkit.Logo.VerticalAlignment Top {
			get {
				const string __id = "TOP.Lcom/yandex/mapkit/logo/VerticalAlignment;";
			// Same static-field lookup as Bottom, for TOP.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.VerticalAlignment>(_members.StaticFields.GetObjectValue(__id).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		internal static nint class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java constant; transfer decides reference
		/// ownership.
		/// </summary>
		internal VerticalAlignment(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/logo/VerticalAlignment;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Logo.VerticalAlignment ValueOf(string name)
		{
			// Local reference for the name, deleted in the finally block even when valueOf throws.
			nint native_name = global::Android.Runtime.JNIEnv.NewString (name);
			try {
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/logo/VerticalAlignment;";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args[0] = new global::Java.Interop.JniArgumentValue (native_name);
				// A name matching no constant makes Java's valueOf throw IllegalArgumentException,
				// which reaches the caller instead of a null.
				global::Java.Interop.JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.VerticalAlignment> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/yandex/mapkit/logo/VerticalAlignment;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Logo.VerticalAlignment[]? Values()
		{
			const string __id = "values.()[Lcom/yandex/mapkit/logo/VerticalAlignment;";
			// GetArray turns the new Java array into a managed array of peers and takes ownership
			// of the array reference.
			return (global::Com.Yandex.Mapkit.Logo.VerticalAlignment[]?) global::Android.Runtime.JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Mapkit.Logo.VerticalAlignment));
		}

		/// <summary>
		/// Binds the Java class to this type; all lookups above and the overrides below use it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/logo/VerticalAlignment", typeof (Com.Yandex.Mapkit.Logo.VerticalAlignment));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
