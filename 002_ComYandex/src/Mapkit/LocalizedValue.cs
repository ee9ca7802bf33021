/*
 * Gives C# a typed wrapper around Java objects of com/yandex/mapkit/LocalizedValue, built on
 * Java.Lang.Object so the runtime can map a JNI handle to this type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='LocalizedValue']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/LocalizedValue", DoNotGenerateAcw=true)]
	public partial class LocalizedValue : global::Java.Lang.Object
	{
		/// <summary>
		/// One per class, holding the resolved Java class; class_ref and ThresholdClass both read
		/// its handle.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/LocalizedValue", typeof (LocalizedValue));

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
		/// Called with a handle coming from Java; JniHandleOwnership says who releases that handle.
		/// </summary>
		protected LocalizedValue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
