/*
 * Exposes the three constants of a Java enum for horizontal placement and converts between names
 * and constants. Each constant getter reads a static Java field through the shared _members table
 * and returns the managed peer for it. ValueOf and Values call the enum's static valueOf and
 * values methods. Nothing is cached here, so each access crosses JNI again.
 */
namespace Com.Yandex.Mapkit.Logo
{
	[global::Android.Runtime.Register ("com/yandex/mapkit/logo/HorizontalAlignment", DoNotGenerateAcw=true)]
	public sealed class HorizontalAlignment : global::Java.Lang.Enum
	{
		[global::Android.Runtime.Register("CENTER")]
		public static global::Com.Yandex.Mapkit.Logo.HorizontalAlignment Center {
			get {
				const string __id = "CENTER.Lcom/yandex/mapkit/logo/HorizontalAlignment;";
			// TransferLocalRef gives the field's local reference to GetObject, which releases it
			// after returning the peer.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.HorizontalAlignment>(_members.StaticFields.GetObjectValue(__id).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[global::Android.Runtime.Register("LEFT")]
		public static global::Com.Yandex.Mapkit.Logo.HorizontalAlignment Left {
			get {
				const string __id = "LEFT.Lcom/yandex/mapkit/logo/HorizontalAlignment;";
			// Same static-field lookup as Center, for LEFT.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.HorizontalAlignment>(_members.StaticFields.GetObjectValue(__id).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[global::Android.Runtime.Register("RIGHT")]
		public static global::Com.Yandex.Mapkit.Logo.HorizontalAlignment Right {
			get {
				const string __id = "RIGHT.Lcom/yandex/mapkit/logo/HorizontalAlignment;";
			// Same static-field lookup as Center, for RIGHT.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.HorizontalAlignment>(_members.StaticFields.GetObjectValue(__id).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		internal static nint class_ref {
			// JNI handle of the Java enum class, read from the shared peer members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java constant; transfer decides reference
		/// ownership.
		/// </summary>
		internal HorizontalAlignment(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/logo/HorizontalAlignment;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Logo.HorizontalAlignment ValueOf(string name)
		{
			// Local reference for the name; the finally block deletes it even if valueOf throws.
			nint native_name = global::Android.Runtime.JNIEnv.NewString (name);
			try {
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/logo/HorizontalAlignment;";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args[0] = new global::Java.Interop.JniArgumentValue (native_name);
				// An unknown name makes Java's valueOf throw IllegalArgumentException, which
				// reaches the caller instead of a null.
				global::Java.Interop.JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Logo.HorizontalAlignment> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/yandex/mapkit/logo/HorizontalAlignment;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Logo.HorizontalAlignment[]? Values()
		{
			const string __id = "values.()[Lcom/yandex/mapkit/logo/HorizontalAlignment;";
			// Converts the fresh Java array into a managed array of peers, with GetArray taking
			// ownership of the array reference.
			return (global::Com.Yandex.Mapkit.Logo.HorizontalAlignment[]?) global::Android.Runtime.JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Mapkit.Logo.HorizontalAlignment));
		}

		/// <summary>
		/// Binds the Java class to this type; all static field and method lookups and the overrides
		/// below use it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/logo/HorizontalAlignment", typeof (Com.Yandex.Mapkit.Logo.HorizontalAlignment));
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
