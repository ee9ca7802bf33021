/*
 * Binds the Java ImageProvider class, which supplies a Bitmap and a string Id to the Java side.
 * Managed code can subclass it. The abstract Id and Image getters and the virtual IsCacheable are
 * reached from Java through cached handler delegates and the n_ callbacks, which look up the
 * managed peer and convert its result to JNI. The static From* factories work the other way. They
 * call Java static methods through the shared _members table, pack their arguments into a
 * stack-allocated JNI array, release any temporary Java string in a finally block and wrap the
 * returned provider. Both public constructors share the same create-then-bind sequence.
 */
using Android.Graphics;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Runtime.Image;

[global::Android.Runtime.Register ("com/yandex/runtime/image/ImageProvider", DoNotGenerateAcw=true)]
public abstract class ImageProvider : global::Java.Lang.Object {
	/// <summary>
	/// Every constructor, getter and factory below resolves its Java member through this table,
	/// using a "name.signature" key.
	/// </summary>
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/runtime/image/ImageProvider", typeof (ImageProvider));

	/// <summary>
	/// Implemented by subclasses. Java's getId reaches the override through GetGetIdHandler and
	/// n_GetId, and ImageProviderInvoker implements it by calling Java.
	/// </summary>
	public abstract string? Id {
		[global::Android.Runtime.Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler")] get;
	}

	/// <summary>
	/// Typed as an Android Bitmap to match the Java getter's signature. n_GetImage hands it to Java
	/// as a local reference.
	/// </summary>
	public abstract Bitmap? Image {
		[global::Android.Runtime.Register ("getImage", "()Landroid/graphics/Bitmap;", "GetGetImageHandler")] get;
	}

	/// <summary>
	/// Raw JNI handle of the Java class. 'new' hides the inherited member so this type reports its
	/// own class.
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
	/// Together with ThresholdType, this tells the Java.Lang.Object base which Java class and
	/// managed type these bindings belong to.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java object; transfer decides whether the peer takes over the given
	/// reference. ImageProviderInvoker reaches its base through this constructor.
	/// </summary>
	protected ImageProvider (IntPtr is_handle, JniHandleOwnership transfer) : base (is_handle, transfer)
	{
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/constructor[@name='ImageProvider' and count(parameter)=0]"
	[global::Android.Runtime.Register (".ctor", "()V", "")]
	public unsafe ImageProvider () : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Creation is skipped when the runtime has already bound this peer to a Java object, so
		// that no second instance is made.
		if (Handle != global::System.IntPtr.Zero)
			return;

		const string __id = "()V";

		// Creates and initialises the Java object for this.GetType(), so a managed subclass gets
		// its own Java type. SetHandle binds the peer to the new reference before
		// FinishCreateInstance completes initialisation.
		var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance (__id, this, null);
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/constructor[@name='ImageProvider' and count(parameter)=1 and parameter[1][@type='boolean']]"
	[global::Android.Runtime.Register (".ctor", "(Z)V", "")]
	public unsafe ImageProvider (bool isPersistent) : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// This is the same guard as in the parameterless constructor.
		if (Handle != global::System.IntPtr.Zero)
			return;

		// isPersistent is passed to the Java (Z)V constructor as a JNI boolean. The managed object
		// keeps no copy of it.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (isPersistent);
		// The signature string and argument array given to Start and Finish must match, so that
		// the boolean Java constructor is the one used.
		var __r = _members.InstanceMethods.StartCreateInstance ("(Z)V", ((object) this).GetType (), __args);
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("(Z)V", this, __args);
	}

	/// <summary>
	/// Built on the first request and reused afterwards.
	/// </summary>
	static Delegate? cb_getId;

	/// <summary>
	/// Named in the Register attribute on Id. It returns the delegate through which Java calls
	/// n_GetId.
	/// </summary>
	static Delegate GetGetIdHandler ()
	{
		if (cb_getId is null)
			cb_getId = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetId);
		return cb_getId;
	}

	static IntPtr n_GetId (IntPtr jnienv, IntPtr native__this)
	{
		// Finds the managed peer behind the Java 'this'. DoNotTransfer leaves the caller's
		// reference with the caller.
		global::Com.Yandex.Runtime.Image.ImageProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// A new local string reference goes back to Java, and a null Id arrives there as a Java
		// null.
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
		global::Com.Yandex.Runtime.Image.ImageProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Hands Java a new local reference to the Bitmap, or a null reference when Image is null.
		return JNIEnv.ToLocalJniHandle (__this.Image);
	}

	/// <summary>
	/// Cached delegate for isCacheable, created once by GetIsCacheableHandler.
	/// </summary>
	static Delegate? cb_isCacheable;

	static Delegate GetIsCacheableHandler ()
	{
		if (cb_isCacheable is null)
			cb_isCacheable = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCacheable);
		return cb_isCacheable;
	}

	static bool n_IsCacheable (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Yandex.Runtime.Image.ImageProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns the peer's IsCacheable value to Java as a JNI boolean.
		return __this.IsCacheable;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='isCacheable' and count(parameter)=0]"
	public virtual unsafe bool IsCacheable {
		[global::Android.Runtime.Register ("isCacheable", "()Z", "GetIsCacheableHandler")]
		get {
			const string __id = "isCacheable.()Z";
			// The call is made with no arguments, and the Java boolean comes back as a managed
			// bool.
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='fromAsset' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("fromAsset", "(Landroid/content/Context;Ljava/lang/String;)Lcom/yandex/runtime/image/ImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.ImageProvider? FromAsset (global::Android.Content.Context? context, string? file)
	{
		// A temporary Java string is made for the file name and deleted in the finally block, even
		// when the call throws.
		IntPtr native_file = JNIEnv.NewString (file);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null context reaches Java as a null reference.
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JniArgumentValue (native_file);
			// The static call is resolved by its "name.signature" key, and the wrapper owns the
			// returned local reference, or is null when Java returns null.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromAsset.(Landroid/content/Context;Ljava/lang/String;)Lcom/yandex/runtime/image/ImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_file);
			// Keeps context reachable until Java has finished using its reference.
			GC.KeepAlive (context);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='fromAsset' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean']]"
	[global::Android.Runtime.Register ("fromAsset", "(Landroid/content/Context;Ljava/lang/String;Z)Lcom/yandex/runtime/image/ImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.ImageProvider? FromAsset (global::Android.Content.Context? context, string? file, bool isPersistent)
	{
		// This overload follows FromAsset(context, file) but adds isPersistent as a third JNI
		// boolean argument.
		IntPtr native_file = JNIEnv.NewString (file);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JniArgumentValue (native_file);
			__args [2] = new JniArgumentValue (isPersistent);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromAsset.(Landroid/content/Context;Ljava/lang/String;Z)Lcom/yandex/runtime/image/ImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_file);
			GC.KeepAlive (context);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='fromBitmap' and count(parameter)=1 and parameter[1][@type='android.graphics.Bitmap']]"
	[global::Android.Runtime.Register ("fromBitmap", "(Landroid/graphics/Bitmap;)Lcom/yandex/runtime/image/ImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.ImageProvider? FromBitmap (global::Android.Graphics.Bitmap? bitmap)
	{
		// Only a managed object crosses over here, so the finally block just keeps bitmap alive
		// and has nothing to delete.
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((bitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromBitmap.(Landroid/graphics/Bitmap;)Lcom/yandex/runtime/image/ImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			GC.KeepAlive (bitmap);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='fromBitmap' and count(parameter)=3 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='boolean'] and parameter[3][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("fromBitmap", "(Landroid/graphics/Bitmap;ZLjava/lang/String;)Lcom/yandex/runtime/image/ImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.ImageProvider? FromBitmap (global::Android.Graphics.Bitmap? bitmap, bool isPersistent, string? imageId)
	{
		// imageId becomes a temporary Java string, which is released in the finally block.
		IntPtr native_imageId = JNIEnv.NewString (imageId);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			// The argument order must follow the signature (Bitmap, boolean, String); a swap would
			// hand Java values of the wrong types.
			__args [0] = new JniArgumentValue ((bitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
			__args [1] = new JniArgumentValue (isPersistent);
			__args [2] = new JniArgumentValue (native_imageId);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromBitmap.(Landroid/graphics/Bitmap;ZLjava/lang/String;)Lcom/yandex/runtime/image/ImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_imageId);
			// Releases the temporary string and keeps bitmap alive until after the call.
			GC.KeepAlive (bitmap);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='fromFile' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("fromFile", "(Ljava/lang/String;)Lcom/yandex/runtime/image/ImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.ImageProvider? FromFile (string? path)
	{
		// The path is the only argument, so the only cleanup is deleting the temporary Java
		// string.
		IntPtr native_path = JNIEnv.NewString (path);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_path);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromFile.(Ljava/lang/String;)Lcom/yandex/runtime/image/ImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_path);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='fromFile' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
	[global::Android.Runtime.Register ("fromFile", "(Ljava/lang/String;Z)Lcom/yandex/runtime/image/ImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.ImageProvider? FromFile (string? path, bool isPersistent)
	{
		// This overload is the same as FromFile(path) with isPersistent appended as a JNI boolean.
		IntPtr native_path = JNIEnv.NewString (path);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_path);
			__args [1] = new JniArgumentValue (isPersistent);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromFile.(Ljava/lang/String;Z)Lcom/yandex/runtime/image/ImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_path);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='fromResource' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='int']]"
	[global::Android.Runtime.Register ("fromResource", "(Landroid/content/Context;I)Lcom/yandex/runtime/image/ImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.ImageProvider? FromResource (global::Android.Content.Context? context, int res)
	{
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			// res is passed to Java unchanged as a JNI int.
			__args [1] = new JniArgumentValue (res);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromResource.(Landroid/content/Context;I)Lcom/yandex/runtime/image/ImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			GC.KeepAlive (context);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.image']/class[@name='ImageProvider']/method[@name='fromResource' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='int'] and parameter[3][@type='boolean']]"
	[global::Android.Runtime.Register ("fromResource", "(Landroid/content/Context;IZ)Lcom/yandex/runtime/image/ImageProvider;", "")]
	public unsafe static global::Com.Yandex.Runtime.Image.ImageProvider? FromResource (global::Android.Content.Context? context, int res, bool isPersistent)
	{
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			// The argument order follows the (Context, int, boolean) signature.
			__args [1] = new JniArgumentValue (res);
			__args [2] = new JniArgumentValue (isPersistent);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromResource.(Landroid/content/Context;IZ)Lcom/yandex/runtime/image/ImageProvider;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Image.ImageProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Keeps context reachable until the Java call returns.
			GC.KeepAlive (context);
		}
	}
}
