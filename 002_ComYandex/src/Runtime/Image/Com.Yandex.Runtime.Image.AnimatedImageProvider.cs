/*
 * Binds the Java AnimatedImageProvider class so managed code can both call it and subclass it. The
 * static From* factories turn managed arguments into JNI values, call a Java static method through
 * the shared _members table, release any temporary local reference and wrap the returned object.
 * The abstract Id and Image getters run the other way. When a managed subclass overrides them, the
 * runtime asks GetGetIdHandler and GetGetImageHandler for delegates. Java calls then land in
 * n_GetId and n_GetImage, which find the managed peer and turn its answer back into a JNI handle.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Runtime.Image;

[global::Android.Runtime.Register ("com/yandex/runtime/image/AnimatedImageProvider", DoNotGenerateAcw=true)]
public abstract class AnimatedImageProvider : global::Java.Lang.Object {
	/// <summary>
	/// Every lookup below goes through this one member table, keyed by the Java class name and this
	/// managed type. Method keys are "name.signature" strings, so a mistyped key is only noticed
	/// when that call is actually made.
	/// </summary>
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/runtime/image/AnimatedImageProvider", typeof (AnimatedImageProvider));

	/// <summary>
	/// Subclasses supply the value. Java's getId reaches the override through GetGetIdHandler,
	/// which the attribute names, and then n_GetId.
	/// </summary>
	public abstract string? Id {
		[global::Android.Runtime.Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler")] get;
	}

	/// <summary>
	/// Typed as plain Java.Lang.Object because the Java getter is declared to return
	/// java.lang.Object, so callers must cast the result to the concrete type they expect.
	/// </summary>
	public abstract global::Java.Lang.Object? Image {
		[global::Android.Runtime.Register ("getImage", "()Ljava/lang/Object;", "GetGetImageHandler")] get;
	}

	/// <summary>
	/// Raw JNI handle of the Java class. 'new' hides the inherited member of the same name, so code
	/// in this type sees its own class.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and managed
	/// type these bindings belong to.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an already existing Java object. transfer says whether the new peer takes over the
	/// given reference. AnimatedImageProviderInvoker builds its base through this constructor.
	/// </summary>
	protected AnimatedImageProvider (IntPtr is_handle, JniHandleOwnership transfer) : base (is_handle, transfer)
	{
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']/constructor[@name='AnimatedImageProvider' and count(parameter)=0]"
	[global::Android.Runtime.Register (".ctor", "()V", "")]
	public unsafe AnimatedImageProvider () : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Handle is already set only when the runtime has bound this peer to a Java object before
		// the constructor body runs; creating a second Java instance would then orphan the first.
		if (Handle != global::System.IntPtr.Zero)
			return;

		const string __id = "()V";

		// Start and Finish together create and initialise the Java object for this.GetType(), so a
		// managed subclass gets its own Java type rather than the abstract base. SetHandle sits
		// between them so the peer is bound to the new reference before initialisation completes.
		var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
		// TransferLocalRef: the peer takes over the local reference and is responsible for
		// releasing it.
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance (__id, this, null);
	}

	/// <summary>
	/// Built on the first request and then reused for every later registration.
	/// </summary>
	static Delegate? cb_getId;

	/// <summary>
	/// Named in the Register attribute on Id. It returns the delegate through which Java calls
	/// n_GetId on a managed subclass.
	/// </summary>
	static Delegate GetGetIdHandler ()
	{
		if (cb_getId is null)
			cb_getId = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetId);
		return cb_getId;
	}

	static IntPtr n_GetId (IntPtr jnienv, IntPtr native__this)
	{
		// Finds the managed peer behind the Java 'this'. DoNotTransfer is used because that
		// reference still belongs to the calling Java frame.
		global::Com.Yandex.Runtime.Image.AnimatedImageProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImageProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Hands Java a new local string reference, and a null Id is passed back as a Java null.
		return JNIEnv.NewString (__this.Id);
	}

	static Delegate? cb_getImage;

	static Delegate GetGetImageHandler ()
	{
		if (cb_getImage is null)
			cb_getImage = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetImage);
		return cb_getImage;
	}

	static IntPtr n_GetImage (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Yandex.Runtime.Image.AnimatedImageProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImageProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// ToLocalJniHandle gives Java a fresh local reference to the image object, or a null
		// reference when Image is null.
		return JNIEnv.ToLocalJniHandle (__this.Image);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']/method[@name='fromAnimatedImage' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.image.AnimatedImage']]"
	[global::Android.Runtime.Register ("fromAnimatedImage", "(Lcom/yandex/runtime/image/AnimatedImage;)Lcom/yandex/runtime/image/AnimatedImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.AnimatedImageProvider? FromAnimatedImage (global::Com.Yandex.Runtime.Image.AnimatedImage? image)
	{
		// The try/finally holds image alive until the Java call returns. Without it, image could
		// be collected and its Java reference released while Java is still using it.
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null image reaches Java as a null reference.
			__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromAnimatedImage.(Lcom/yandex/runtime/image/AnimatedImage;)Lcom/yandex/runtime/image/AnimatedImageProvider;", __args);
			// The wrapper takes ownership of the returned local reference. The result is null when
			// Java returns null.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			global::System.GC.KeepAlive (image);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']/method[@name='fromAsset' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("fromAsset", "(Landroid/content/Context;Ljava/lang/String;)Lcom/yandex/runtime/image/AnimatedImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.AnimatedImageProvider? FromAsset (global::Android.Content.Context? context, string? file)
	{
		// The Java string is a local reference created here, so the finally block deletes it even
		// when the Java call throws.
		IntPtr native_file = JNIEnv.NewString (file);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JniArgumentValue (native_file);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromAsset.(Landroid/content/Context;Ljava/lang/String;)Lcom/yandex/runtime/image/AnimatedImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_file);
			GC.KeepAlive (context);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']/method[@name='fromByteArray' and count(parameter)=1 and parameter[1][@type='byte[]']]"
	[global::Android.Runtime.Register ("fromByteArray", "([B)Lcom/yandex/runtime/image/AnimatedImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.AnimatedImageProvider? FromByteArray (byte[]? data)
	{
		// NewArray copies the managed bytes into a new Java byte array for the call.
		IntPtr native_data = JNIEnv.NewArray (data);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_data);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromByteArray.([B)Lcom/yandex/runtime/image/AnimatedImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// For a non-null array, the Java array's contents are copied back into data before the
			// local reference is freed, so any change made on the Java side shows up in the
			// caller's array. A null data skips both steps.
			if (data != null) {
				JNIEnv.CopyArray (native_data, data);
				JNIEnv.DeleteLocalRef (native_data);
			}
			GC.KeepAlive (data);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']/method[@name='fromFile' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("fromFile", "(Ljava/lang/String;)Lcom/yandex/runtime/image/AnimatedImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.AnimatedImageProvider? FromFile (string? path)
	{
		// No managed object needs keeping alive here, and only the temporary Java string has to be
		// deleted afterwards.
		IntPtr native_path = JNIEnv.NewString (path);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_path);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromFile.(Ljava/lang/String;)Lcom/yandex/runtime/image/AnimatedImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_path);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='AnimatedImageProvider']/method[@name='fromResource' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='int']]"
	[global::Android.Runtime.Register ("fromResource", "(Landroid/content/Context;I)Lcom/yandex/runtime/image/AnimatedImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.AnimatedImageProvider? FromResource (global::Android.Content.Context? context, int res)
	{
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			// res goes to Java unchanged as a JNI int; context is held alive by the finally block
			// until the call returns.
			__args [1] = new JniArgumentValue (res);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromResource.(Landroid/content/Context;I)Lcom/yandex/runtime/image/AnimatedImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.AnimatedImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			GC.KeepAlive (context);
		}
	}
}
