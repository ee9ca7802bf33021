/*
 * Wraps a Java animated-image object so that managed code can create it, read its frames and loop
 * count, and append frames. The object can be created from a loop count alone or from a loop count
 * plus a frame list. Each member forwards its call through JNI using one peer-member table shared
 * by all instances, which resolves each Java method from its name and signature. A constructor
 * allocates a Java object only when no Java instance is bound to the peer yet. The static n_
 * methods and their cached delegates let Java call the virtual members, so an override in a
 * managed subclass is reached from Java too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Com.Yandex.Runtime;
using Java.IO;
using Android.Graphics;
using Java.Lang;
using Android.Util;
using Android.Graphics.Drawables;
using Java.Nio;
using Java.Net;
using Java.Interop;
using Android.OS;

// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImage']"
namespace Com.Yandex.Runtime.Image {
	/// <summary>
	///   <para>An animated image built from a sequence of frames and a loop count.</para>
	/// </summary>
	/// <java-name>com/yandex/runtime/image/AnimatedImage</java-name>
	[global::Android.Runtime.Register ("com/yandex/runtime/image/AnimatedImage", DoNotGenerateAcw=true)]
	public class AnimatedImage : global::Java.Lang.Object {

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the peer-member table that all instances
		/// share.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// One table for the whole type, keyed by the JNI class name; every member below finds its
		/// Java method in it by the name-and-signature string it passes.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/runtime/image/AnimatedImage", typeof (AnimatedImage));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer tells whether this wrapper takes over
		/// the handle it is given.
		/// </summary>
		protected AnimatedImage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Android.Runtime.RegisterAttribute (".ctor", "(I)V", "")]
		public unsafe AnimatedImage (int p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java instance is already bound to this peer, so allocating
			// another one would leave it unbound.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			// Allocates the Java object for the runtime type of this, which may be a managed
			// subclass; SetHandle must run before FinishCreateInstance, because that step works on
			// this through its handle.
			var __r = _members.InstanceMethods.StartCreateInstance ("(I)V", ((object) this).GetType (), __args);
			// TransferLocalRef hands the new local reference over to the wrapper, so this
			// constructor does not release it itself.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction with the same signature and arguments that were used to start
			// it.
			_members.InstanceMethods.FinishCreateInstance ("(I)V", this, __args);
		}

		[Android.Runtime.RegisterAttribute (".ctor", "(ILjava/util/List;)V", "")]
		public unsafe AnimatedImage (int p0, global::System.Collections.Generic.IList<global::Com.Yandex.Runtime.Image.Frame?>? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Builds a Java list from the managed frames as a local reference; the finally block
			// releases it whether or not construction throws.
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::Com.Yandex.Runtime.Image.Frame>.ToLocalJniHandle (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				var __r = _members.InstanceMethods.StartCreateInstance ("(ILjava/util/List;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(ILjava/util/List;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Keeps p1 reachable until the JNI calls above have returned.
				global::System.GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Delegate that Java calls for getFrames, created lazily; the Register attribute on Frames
		/// names GetGetFramesHandler as the method that supplies it.
		/// </summary>
		static Delegate? cb_getFrames;
#pragma warning disable 0169
		static Delegate GetGetFramesHandler ()
		{
			if (cb_getFrames == null)
				cb_getFrames = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFrames);
			return cb_getFrames;
		}

		/// <summary>
		/// Entry point from Java: finds the managed peer for the Java object without taking
		/// ownership of its handle, then reads the virtual Frames property so that any override
		/// runs.
		/// </summary>
		static IntPtr n_GetFrames (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.Image.AnimatedImage __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed list into a new local Java list reference, which becomes the
			// return value to Java.
			return global::Android.Runtime.JavaList<global::Com.Yandex.Runtime.Image.Frame>.ToLocalJniHandle (__this.Frames);
		}
#pragma warning restore 0169

		/// <summary>
		///   <para>Returns the list of animation frames.</para>
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Yandex.Runtime.Image.Frame?>? Frames {
			[Register ("getFrames", "()Ljava/util/List;", "GetGetFramesHandler")]
			get {
				const string __id = "getFrames.()Ljava/util/List;";
				// Calls getFrames virtually, so an override on the Java side is honoured.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned Java list as a managed list and takes over its local
				// reference.
				return global::Android.Runtime.JavaList<global::Com.Yandex.Runtime.Image.Frame>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getLoopCount;
#pragma warning disable 0169
		static Delegate GetGetLoopCountHandler ()
		{
			if (cb_getLoopCount == null)
				cb_getLoopCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLoopCount);
			return cb_getLoopCount;
		}

		static int n_GetLoopCount (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Runtime.Image.AnimatedImage __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.LoopCount;
		}
#pragma warning restore 0169

		/// <summary>
		///   <para>Returns the animation loop count.</para>
		/// </summary>
		public virtual unsafe int LoopCount {
			[Register ("getLoopCount", "()I", "GetGetLoopCountHandler")]
			get {
				const string __id = "getLoopCount.()I";
				// Forwards directly to getLoopCount; a Java int needs no conversion.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to addFrame; the suffix in its name encodes the Java
		/// parameter types, an ImageProvider and a long.
		/// </summary>
		static Delegate? cb_addFrame_Lcom_yandex_runtime_image_ImageProvider_J;
#pragma warning disable 0169
		static Delegate GetAddFrame_Lcom_yandex_runtime_image_ImageProvider_JHandler ()
		{
			if (cb_addFrame_Lcom_yandex_runtime_image_ImageProvider_J == null)
				cb_addFrame_Lcom_yandex_runtime_image_ImageProvider_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_V) n_AddFrame_Lcom_yandex_runtime_image_ImageProvider_J);
			return cb_addFrame_Lcom_yandex_runtime_image_ImageProvider_J;
		}

		/// <summary>
		/// Java-to-managed path for addFrame: wraps the image handle as its managed peer without
		/// taking ownership and passes duration through unchanged.
		/// </summary>
		static void n_AddFrame_Lcom_yandex_runtime_image_ImageProvider_J (IntPtr jnienv, IntPtr native__this, IntPtr native_image, long duration)
		{
			global::Com.Yandex.Runtime.Image.AnimatedImage __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A zero handle from Java gives a null image here, and that null is passed on to
			// AddFrame.
			global::Com.Yandex.Runtime.Image.ImageProvider? image = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (native_image, JniHandleOwnership.DoNotTransfer);
			__this.AddFrame (image, duration);
		}
#pragma warning restore 0169

		/// <summary>
		///   <para>Adds the frame to animation.</para>
		/// </summary>
		[Register ("addFrame", "(Lcom/yandex/runtime/image/ImageProvider;J)V", "GetAddFrame_Lcom_yandex_runtime_image_ImageProvider_JHandler")]
		public virtual unsafe void AddFrame (global::Com.Yandex.Runtime.Image.ImageProvider? image, long duration)
		{
			const string __id = "addFrame.(Lcom/yandex/runtime/image/ImageProvider;J)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null image is sent as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue (duration);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps image reachable until the call has finished, so its handle stays valid for
				// the whole JNI call.
				global::System.GC.KeepAlive (image);
			}
		}

	}
}
