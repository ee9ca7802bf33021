/*
 * Lets managed code call a Java object that implements the simulation-finished listener interface.
 * The constructor checks that the handle really implements the interface and keeps a global
 * reference to the object's runtime Java class; OnSimulationFinished resolves its method ID
 * against that class once and caches it per instance, and Dispose releases the class reference.
 * The static n_ callback works the other way round, forwarding a Java call to a managed listener.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Yandex.Mapkit.Location
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulatorListener']"
	[Register ("com/yandex/mapkit/location/LocationSimulatorListener", DoNotGenerateAcw=true)]
	internal class ILocationSimulatorListenerInvoker : Java.Lang.Object, ILocationSimulatorListener {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/location/LocationSimulatorListener", typeof (ILocationSimulatorListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static new ILocationSimulatorListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<ILocationSimulatorListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor stores the handle and throws InvalidCastException
			// naming the object's actual Java class when it does not implement the interface.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.location.LocationSimulatorListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Frees the global class reference and zeroes the field, so a second Dispose skips the
			// delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILocationSimulatorListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference; it is promoted to a global one so it stays
			// valid for later calls, and the local reference is freed right away.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onSimulationFinished;
#pragma warning disable 0169
		static Delegate GetOnSimulationFinishedHandler ()
		{
			if (cb_onSimulationFinished == null)
				cb_onSimulationFinished = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnSimulationFinished);
			return cb_onSimulationFinished;
		}

		static void n_OnSimulationFinished (IntPtr jnienv, IntPtr native__this)
		{
			Com.Yandex.Mapkit.Location.ILocationSimulatorListener? __this = Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Location.ILocationSimulatorListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnSimulationFinished ();
		}
#pragma warning restore 0169

		IntPtr id_onSimulationFinished;
		public void OnSimulationFinished ()
		{
			// The method ID is looked up against the object's runtime class on the first call and
			// reused after that.
			if (id_onSimulationFinished == IntPtr.Zero)
				id_onSimulationFinished = JNIEnv.GetMethodID (class_ref, "onSimulationFinished", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_onSimulationFinished);
		}

	}
}
