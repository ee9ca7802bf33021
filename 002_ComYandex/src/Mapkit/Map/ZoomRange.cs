/*
 * Lets C# hold Java objects of com/yandex/mapkit/map/ZoomRange as a typed wrapper derived from
 * Java.Lang.Object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='ZoomRange']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/ZoomRange", DoNotGenerateAcw=true)]
	public partial class ZoomRange : global::Java.Lang.Object
	{
		/// <summary>
		/// Static, so all ZoomRange wrappers share one resolved Java class and its cached member
		/// ids.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/ZoomRange", typeof (ZoomRange));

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
			// Reads the handle straight from the JniPeerMembers, giving the same value as
			// class_ref.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an already existing Java reference, taking ownership of it or not as transfer
		/// says.
		/// </summary>
		protected ZoomRange (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
