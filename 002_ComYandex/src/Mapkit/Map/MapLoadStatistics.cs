/*
 * Wraps Java objects of com/yandex/mapkit/map/MapLoadStatistics so C# code can receive and hold
 * them as a typed Java.Lang.Object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='MapLoadStatistics']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/MapLoadStatistics", DoNotGenerateAcw=true)]
	public partial class MapLoadStatistics : global::Java.Lang.Object
	{
		/// <summary>
		/// The class name is the JNI form with slashes; member lookups made by this type are cached
		/// here.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/MapLoadStatistics", typeof (MapLoadStatistics));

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

		/// <summary>
		/// Reports the managed type registered with JniPeerMembers so the base class knows which C#
		/// type this peer represents.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected MapLoadStatistics (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
