using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	/// <summary>
	/// Where the camera looks: the target point, the zoom, the azimuth and the tilt. An immutable
	/// value; moving the map takes a new one.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='CameraPosition']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/CameraPosition", DoNotGenerateAcw=true)]
	public partial class CameraPosition : global::Java.Lang.Object
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/CameraPosition", typeof (CameraPosition));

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

		protected CameraPosition (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='CameraPosition']/constructor[@name='CameraPosition' and count(parameter)=4 and parameter[1][@type='com.yandex.mapkit.geometry.Point'] and parameter[2][@type='float'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
		[Register (".ctor", "(Lcom/yandex/mapkit/geometry/Point;FFF)V", "")]
		public unsafe CameraPosition (global::Com.Yandex.Mapkit.Geometry.Point target, float zoom, float azimuth, float tilt) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lcom/yandex/mapkit/geometry/Point;FFF)V";

			if (Handle != IntPtr.Zero)
				return;

			try {
				// Same order as the signature: the point, then zoom, azimuth and tilt.
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((target == null) ? IntPtr.Zero : ((global::Java.Lang.Object) target).Handle);
				__args [1] = new JniArgumentValue (zoom);
				__args [2] = new JniArgumentValue (azimuth);
				__args [3] = new JniArgumentValue (tilt);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (target);
			}
		}

		public unsafe global::Com.Yandex.Mapkit.Geometry.Point? Target {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='CameraPosition']/method[@name='getTarget' and count(parameter)=0]"
			[Register ("getTarget", "()Lcom/yandex/mapkit/geometry/Point;", "")]
			get {
				const string __id = "getTarget.()Lcom/yandex/mapkit/geometry/Point;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe float Zoom {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='CameraPosition']/method[@name='getZoom' and count(parameter)=0]"
			[Register ("getZoom", "()F", "")]
			get {
				const string __id = "getZoom.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}
	}
}
