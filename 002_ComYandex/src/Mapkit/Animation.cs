/*
 * Wraps the Java class com/yandex/mapkit/Animation and its nested enum Animation$Type for C#
 * through JNI. Each type keeps one static JniPeerMembers that resolves and caches the Java class
 * and the members named by their JNI signatures, and every property and constructor goes through
 * it. Smooth and Linear read the Java enum constants, and the public Animation constructor passes
 * one of them plus a float duration to the Java constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Animation']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/Animation", DoNotGenerateAcw=true)]
	public partial class Animation : global::Java.Lang.Object
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Animation.Type']"
		[global::Android.Runtime.Register ("com/yandex/mapkit/Animation$Type", DoNotGenerateAcw=true)]
		public sealed class Type : global::Java.Lang.Enum {

			/// <summary>
			/// Shared by every Type wrapper and looked up by JNI name, so the string must match the
			/// Java class exactly, including the $ of the nested class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/Animation$Type", typeof (Type));

			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Type); }
			}

			/// <summary>
			/// Internal, so outside code gets Type values from Smooth and Linear instead of
			/// wrapping handles itself.
			/// </summary>
			internal Type (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Animation.Type']/field[@name='SMOOTH']"
			[Register ("SMOOTH")]
			public static global::Com.Yandex.Mapkit.Animation.Type Smooth {
				get {
					// The id is the field name, a dot, then the JNI type descriptor; the static
					// field is read again on each get, and TransferLocalRef hands the returned
					// local reference to the wrapper so it is not leaked.
					const string __id = "SMOOTH.Lcom/yandex/mapkit/Animation$Type;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Animation.Type> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Animation.Type']/field[@name='LINEAR']"
			[Register ("LINEAR")]
			public static global::Com.Yandex.Mapkit.Animation.Type Linear {
				get {
					const string __id = "LINEAR.Lcom/yandex/mapkit/Animation$Type;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Animation.Type> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/Animation", typeof (Animation));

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

		protected Animation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit']/class[@name='Animation']/constructor[@name='Animation' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.Animation.Type'] and parameter[2][@type='float']]"
		[Register (".ctor", "(Lcom/yandex/mapkit/Animation$Type;F)V", "")]
		public unsafe Animation (global::Com.Yandex.Mapkit.Animation.Type? type, float duration) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lcom/yandex/mapkit/Animation$Type;F)V";

			// A handle already present means the Java peer was made before this constructor ran,
			// so a second Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
				__args [1] = new JniArgumentValue (duration);
				// The runtime type is passed so a C# subclass gets an object of its own Java peer
				// class; StartCreateInstance, SetHandle and FinishCreateInstance must run in this
				// order.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the managed type wrapper reachable until the JNI call has used its handle;
				// a null type is sent as a null reference.
				global::System.GC.KeepAlive (type);
			}
		}
	}
}
