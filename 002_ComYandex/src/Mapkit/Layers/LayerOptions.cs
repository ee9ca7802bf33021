/*
 * Gives managed code a Java layer-settings object. It can be created empty or with every setting
 * at once, read through one getter per setting, changed through setters and written to an archive.
 * Every member goes through the static _members table, which finds the Java method by a
 * "name.signature" key and dispatches on the wrapped object. Each setter returns a LayerOptions
 * that wraps the Java return value, so calls can be chained. Arguments that are Java objects are
 * kept alive until their call ends.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Layers
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/layers/LayerOptions", DoNotGenerateAcw=true)]
	public sealed class LayerOptions : global::Java.Lang.Object {
		/// <summary>
		/// Binds this type to its Java class name; class_ref, ThresholdClass and every method call
		/// below resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/layers/LayerOptions", typeof (LayerOptions));

		/// <summary>
		/// Reports the Java class handle held by the peer members; ThresholdClass returns the same
		/// value.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Used to wrap an existing Java object; transfer says whether this wrapper takes over the
		/// passed reference.
		/// </summary>
		internal LayerOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe LayerOptions () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The guard skips creation when a handle is already attached, so at most one Java
			// object is made per wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance yields the new Java object as a local reference, SetHandle takes
			// it over, and FinishCreateInstance completes construction. The signature string must
			// match in both calls and must match the Java constructor.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);

		}

		[Register (".ctor", "(ZZZZJLcom/yandex/mapkit/layers/OverzoomMode;ZZ)V", "")]
		public unsafe LayerOptions (bool p0, bool p1, bool p2, bool p3, long p4, global::Com.Yandex.Mapkit.Layers.OverzoomMode? p5, bool p6, bool p7) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Slots follow the Java signature ZZZZJ, then the mode, then ZZ: four booleans,
				// the long at index 4, the mode object at index 5, then two booleans. A null mode
				// is passed as a null reference.
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
				__args [6] = new JniArgumentValue (p6);
				__args [7] = new JniArgumentValue (p7);
				// Same start-then-finish sequence as the empty constructor, with the eight
				// arguments given to both steps.
				var __r = _members.InstanceMethods.StartCreateInstance ("(ZZZZJLcom/yandex/mapkit/layers/OverzoomMode;ZZ)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(ZZZZJLcom/yandex/mapkit/layers/OverzoomMode;ZZ)V", this, __args);
			} finally {
				// Keeps the mode's managed wrapper reachable until the Java constructor has
				// returned, so its handle cannot be released while the call still uses it.
				global::System.GC.KeepAlive (p5);
			}
		}

		/// <summary>
		/// Each getter below calls the Java getter of the same name with no arguments, passing null
		/// for the argument buffer.
		/// </summary>
		public unsafe bool Active {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='getActive' and count(parameter)=0]"
			[Register ("getActive", "()Z", "")]
			get {
				// Returns the Java boolean directly; the key joins the method name and its JNI
				// signature.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getActive.()Z", this, null);
			}
		}

		public unsafe bool AnimateOnActivation {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='getAnimateOnActivation' and count(parameter)=0]"
			[Register ("getAnimateOnActivation", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getAnimateOnActivation.()Z", this, null);
			}
		}

		public unsafe bool Cacheable {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='getCacheable' and count(parameter)=0]"
			[Register ("getCacheable", "()Z", "")]
			get {
				// Reads the value from Java on every access; nothing is cached on the managed
				// side.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getCacheable.()Z", this, null);
			}
		}

		public unsafe bool NightModeAvailable {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='getNightModeAvailable' and count(parameter)=0]"
			[Register ("getNightModeAvailable", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getNightModeAvailable.()Z", this, null);
			}
		}

		public unsafe global::Com.Yandex.Mapkit.Layers.OverzoomMode OverzoomMode {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='getOverzoomMode' and count(parameter)=0]"
			[Register ("getOverzoomMode", "()Lcom/yandex/mapkit/layers/OverzoomMode;", "")]
			get {
				// The returned enum constant arrives as a local reference, which TransferLocalRef
				// hands to the resulting wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.OverzoomMode> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getOverzoomMode.()Lcom/yandex/mapkit/layers/OverzoomMode;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		public unsafe long TileAppearingAnimationDuration {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='getTileAppearingAnimationDuration' and count(parameter)=0]"
			[Register ("getTileAppearingAnimationDuration", "()J", "")]
			get {
				// The J in the signature is a Java long, read here as a 64-bit value with no
				// conversion.
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getTileAppearingAnimationDuration.()J", this, null);
			}
		}

		public unsafe bool Transparent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='getTransparent' and count(parameter)=0]"
			[Register ("getTransparent", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getTransparent.()Z", this, null);
			}
		}

		public unsafe bool VersionSupport {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='getVersionSupport' and count(parameter)=0]"
			[Register ("getVersionSupport", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getVersionSupport.()Z", this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "")]
		public unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? p0)
		{
			// The archive is passed by handle, with null sent as a null reference; KeepAlive holds
			// its wrapper until the Java call has finished.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("serialize.(Lcom/yandex/runtime/bindings/Archive;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='setActive' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setActive", "(Z)Lcom/yandex/mapkit/layers/LayerOptions;", "")]
		public unsafe global::Com.Yandex.Mapkit.Layers.LayerOptions SetActive (bool p0)
		{
			// Sends the flag and wraps the LayerOptions that the Java setter returns. That return
			// value is what allows chaining, e.g. new
			// LayerOptions().SetActive(true).SetCacheable(false).
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.LayerOptions> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setActive.(Z)Lcom/yandex/mapkit/layers/LayerOptions;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='setAnimateOnActivation' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setAnimateOnActivation", "(Z)Lcom/yandex/mapkit/layers/LayerOptions;", "")]
		public unsafe global::Com.Yandex.Mapkit.Layers.LayerOptions SetAnimateOnActivation (bool p0)
		{
			// Same pattern as SetActive: one boolean slot on the stack, the call, then the wrapped
			// return value.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.LayerOptions> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setAnimateOnActivation.(Z)Lcom/yandex/mapkit/layers/LayerOptions;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='setCacheable' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setCacheable", "(Z)Lcom/yandex/mapkit/layers/LayerOptions;", "")]
		public unsafe global::Com.Yandex.Mapkit.Layers.LayerOptions SetCacheable (bool p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.LayerOptions> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setCacheable.(Z)Lcom/yandex/mapkit/layers/LayerOptions;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='setNightModeAvailable' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setNightModeAvailable", "(Z)Lcom/yandex/mapkit/layers/LayerOptions;", "")]
		public unsafe global::Com.Yandex.Mapkit.Layers.LayerOptions SetNightModeAvailable (bool p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.LayerOptions> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setNightModeAvailable.(Z)Lcom/yandex/mapkit/layers/LayerOptions;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='setOverzoomMode' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.layers.OverzoomMode']]"
		[Register ("setOverzoomMode", "(Lcom/yandex/mapkit/layers/OverzoomMode;)Lcom/yandex/mapkit/layers/LayerOptions;", "")]
		public unsafe global::Com.Yandex.Mapkit.Layers.LayerOptions SetOverzoomMode (global::Com.Yandex.Mapkit.Layers.OverzoomMode? p0)
		{
			// Unlike the boolean setters, this argument is a Java object, so the call sits in
			// try/finally to keep p0 alive until it returns; null is sent as a null reference.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("setOverzoomMode.(Lcom/yandex/mapkit/layers/OverzoomMode;)Lcom/yandex/mapkit/layers/LayerOptions;", this, __args);
				// The wrapper takes over the result's local reference before the finally block
				// runs KeepAlive.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.LayerOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='setTileAppearingAnimationDuration' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setTileAppearingAnimationDuration", "(J)Lcom/yandex/mapkit/layers/LayerOptions;", "")]
		public unsafe global::Com.Yandex.Mapkit.Layers.LayerOptions SetTileAppearingAnimationDuration (long p0)
		{
			// The duration goes to Java unchanged as a 64-bit long; no range check is made here.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.LayerOptions> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setTileAppearingAnimationDuration.(J)Lcom/yandex/mapkit/layers/LayerOptions;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='setTransparent' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setTransparent", "(Z)Lcom/yandex/mapkit/layers/LayerOptions;", "")]
		public unsafe global::Com.Yandex.Mapkit.Layers.LayerOptions SetTransparent (bool p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.LayerOptions> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setTransparent.(Z)Lcom/yandex/mapkit/layers/LayerOptions;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='LayerOptions']/method[@name='setVersionSupport' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setVersionSupport", "(Z)Lcom/yandex/mapkit/layers/LayerOptions;", "")]
		public unsafe global::Com.Yandex.Mapkit.Layers.LayerOptions SetVersionSupport (bool p0)
		{
			// As with the other setters, the returned wrapper takes over the local reference from
			// the call, so no reference has to be freed here.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.LayerOptions> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setVersionSupport.(Z)Lcom/yandex/mapkit/layers/LayerOptions;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

	}
}
