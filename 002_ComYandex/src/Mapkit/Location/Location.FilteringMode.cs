/*
 * Exposes the two constants of a Java enum to .NET and converts between names and constants. Every
 * member goes through the shared _members table, which resolves static fields and methods on the
 * Java class by the "name.signature" string each member passes. Nothing is cached here, so each
 * getter and call crosses JNI again. Returned local references are handed to the runtime, which
 * wraps them in managed peers.
 */
namespace Com.Yandex.Mapkit.Location
{
	[global::Android.Runtime.Register ("com/yandex/mapkit/location/FilteringMode", DoNotGenerateAcw=true)]
	public sealed class FilteringMode : global::Java.Lang.Enum
	{
		[global::Android.Runtime.Register("OFF")]
		public static global::Com.Yandex.Mapkit.Location.FilteringMode Off {
			get {
				const string __id = "OFF.Lcom/yandex/mapkit/location/FilteringMode;";
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.FilteringMode>(_members.StaticFields.GetObjectValue(__id).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[global::Android.Runtime.Register("ON")]
		public static global::Com.Yandex.Mapkit.Location.FilteringMode On {
			get {
				const string __id = "ON.Lcom/yandex/mapkit/location/FilteringMode;";
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Location.FilteringMode>(_members.StaticFields.GetObjectValue(__id).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		internal static nint class_ref {
			// JNI handle of the Java class, taken from the shared peer members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java constant; transfer says whether the wrapper
		/// takes over the reference.
		/// </summary>
		internal FilteringMode(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/location/FilteringMode;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Location.FilteringMode ValueOf(string name)
		{
			// The Java string is a local reference created here, so the finally block deletes it
			// even when valueOf throws.
			nint native_name = global::Android.Runtime.JNIEnv.NewString (name);
			try {
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/location/FilteringMode;";
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args[0] = new global::Java.Interop.JniArgumentValue (native_name);
				// A Java enum's valueOf throws IllegalArgumentException for a name that matches no
				// constant, so an unknown name surfaces as an exception to the caller rather than
				// as a null result.
				global::Java.Interop.JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Location.FilteringMode> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/yandex/mapkit/location/FilteringMode;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Location.FilteringMode[]? Values()
		{
			const string __id = "values.()[Lcom/yandex/mapkit/location/FilteringMode;";
			// values() returns a new Java array on each call; GetArray converts it into a managed
			// array of wrappers and takes ownership of the array reference.
			return (global::Com.Yandex.Mapkit.Location.FilteringMode[]?) global::Android.Runtime.JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Mapkit.Location.FilteringMode));
		}

		/// <summary>
		/// Binds the Java class name to this managed type; the JniPeerMembers, ThresholdClass and
		/// ThresholdType overrides below all report from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/location/FilteringMode", typeof (Com.Yandex.Mapkit.Location.FilteringMode));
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
