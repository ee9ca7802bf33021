/*
 * Wraps a Java object implementing the location view source interface so that it can be held as
 * the managed interface type. No interface methods are bound here: construction checks the
 * object's type and keeps a global reference to its Java class, and Dispose releases that
 * reference before the base cleanup runs.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Android.Graphics;

namespace Com.Yandex.Mapkit.Location
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationViewSource']"
	[Register ("com/yandex/mapkit/location/LocationViewSource", DoNotGenerateAcw=true)]
	internal class ILocationViewSourceInvoker : Java.Lang.Object, ILocationViewSource {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/location/LocationViewSource", typeof (ILocationViewSourceInvoker));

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

		public static new ILocationViewSource? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<ILocationViewSource> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Rejects handles whose object does not implement the interface, before the base
			// constructor stores them.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.location.LocationViewSource"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILocationViewSourceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Keeps a global reference to the runtime class, which stays valid beyond this call,
			// and frees the temporary local one.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

	}
}
