/*
 * Exposes the Java class com.yandex.mapkit.MapKitFactory to C# through JNI. A single static
 * peer-member table resolves each Java static method from a key made of its name and JNI
 * signature, and each wrapper invokes the method through that table. Arguments are converted to
 * JNI values before the call: the key becomes a new Java string, which is freed afterwards, and
 * the context becomes its Java handle, which is kept alive for the call. The object reference that
 * comes back is wrapped as an IMapKit.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit
{
	/// <summary>
	/// Entry point of MapKit: the API key is set before Initialize, and GetInstance returns the
	/// MapKit whose OnStart/OnStop follow the activity showing the map.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='MapKitFactory']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/MapKitFactory", DoNotGenerateAcw=true)]
	public partial class MapKitFactory : global::Java.Lang.Object
	{
		/// <summary>
		/// One table per bound class: it resolves the Java class and the static methods named by
		/// the "name.signature" strings used below, and every property and call in this class reads
		/// from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/MapKitFactory", typeof (MapKitFactory));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists; transfer
		/// says whether the wrapper takes over the JNI reference or only borrows it.
		/// </summary>
		protected MapKitFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='MapKitFactory']/method[@name='getInstance' and count(parameter)=0]"
		[Register ("getInstance", "()Lcom/yandex/mapkit/MapKit;", "")]
		public static unsafe global::Com.Yandex.Mapkit.IMapKit? GetInstance ()
		{
			const string __id = "getInstance.()Lcom/yandex/mapkit/MapKit;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// TransferLocalRef hands the local reference returned by the call to the wrapper, so
			// it is not freed here; a null Java result gives null.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.IMapKit> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='MapKitFactory']/method[@name='initialize' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("initialize", "(Landroid/content/Context;)V", "")]
		public static unsafe void Initialize (global::Android.Content.Context? context)
		{
			const string __id = "initialize.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as null; any other context is passed as the
				// Java handle behind the managed object.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Keeps the managed context reachable until the Java call has returned, so its
				// handle cannot be collected while Java is still using it.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='MapKitFactory']/method[@name='setApiKey' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setApiKey", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetApiKey (string? apiKey)
		{
			const string __id = "setApiKey.(Ljava/lang/String;)V";
			// Makes a JNI local reference to a new Java string; the finally block frees it even
			// when the Java call throws.
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_apiKey);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_apiKey);
			}
		}
	}
}
