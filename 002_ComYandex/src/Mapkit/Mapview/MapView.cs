/*
 * Binds the Java MapView to C#: each member looks up its Java constructor or method by JNI name
 * and signature in one shared member table and calls it through JNI. The constructor makes the
 * Java view only if no handle exists yet, Map returns the Java map as a managed peer, and OnStart
 * and OnStop forward straight to Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Mapview
{
	/// <summary>
	/// The view that shows a map. It is added to a layout like any view; its Map is moved and
	/// given objects, and OnStart/OnStop follow the activity.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.mapview']/class[@name='MapView']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/mapview/MapView", DoNotGenerateAcw=true)]
	public partial class MapView : global::Android.Widget.FrameLayout
	{
		/// <summary>
		/// One table per class holds the Java class reference and resolves the method IDs named by
		/// the string keys below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/mapview/MapView", typeof (MapView));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the binding decide whether a virtual call goes
		/// straight to Java or through a managed override in a subclass.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.mapview']/class[@name='MapView']/constructor[@name='MapView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe MapView (global::Android.Content.Context? context) : base (context)
		{
			const string __id = "(Landroid/content/Context;)V";

			// A handle already set by the base constructor means the Java object exists, so a
			// second one is not made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// StartCreateInstance builds the Java object for the runtime type of this,
				// SetHandle takes its local reference, and FinishCreateInstance runs the Java
				// constructor.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		public virtual unsafe global::Com.Yandex.Mapkit.Map.IMap? Map {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.mapview']/class[@name='MapView']/method[@name='getMap' and count(parameter)=0]"
			[Register ("getMap", "()Lcom/yandex/mapkit/map/Map;", "")]
			get {
				const string __id = "getMap.()Lcom/yandex/mapkit/map/Map;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject wraps the returned local reference in a managed IMap peer; a null Java
				// result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IMap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.mapview']/class[@name='MapView']/method[@name='onStart' and count(parameter)=0]"
		[Register ("onStart", "()V", "")]
		public virtual unsafe void OnStart ()
		{
			const string __id = "onStart.()V";
			// MapHelperYandex calls this after starting the MapKit instance.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.mapview']/class[@name='MapView']/method[@name='onStop' and count(parameter)=0]"
		[Register ("onStop", "()V", "")]
		public virtual unsafe void OnStop ()
		{
			const string __id = "onStop.()V";
			// MapHelperYandex calls this before stopping MapKit, the reverse of the start order.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	}
}
