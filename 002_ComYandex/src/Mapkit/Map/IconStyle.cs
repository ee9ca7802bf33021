/*
 * Wraps a Java icon style object holding optional display settings: anchor, rotation type, scale,
 * flat, visible, z-index and tappable area. These can be read through properties, changed through
 * chainable setters, or written to an archive. Every member forwards to a Java method through the
 * shared _members table, naming it by a "name.signature" string, and turns returned local
 * references into managed wrappers that take them over. Arguments are passed as raw handles, with
 * null sent as a zero handle, and each call keeps its managed arguments alive until the Java call
 * returns. Instances are either created through the Java constructors or wrap an existing handle
 * via the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/IconStyle", DoNotGenerateAcw=true)]
	public sealed class IconStyle : global::Java.Lang.Object {

		/// <summary>
		/// Handle of the Java class itself, read from the shared member table. No per-instance
		/// class reference is kept, so nothing extra is released on dispose.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this wrapper takes over the
		/// given reference or leaves it with the caller.
		/// </summary>
		internal IconStyle (IntPtr handle, JniHandleOwnership transfer) : 
				base (handle, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/constructor[@name='IconStyle' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe IconStyle () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the base constructor has already bound a Java instance to this
			// wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// JNI signature of the no-argument Java constructor; the same string goes to both
			// creation steps.
			const string __id = "()V";
			// StartCreateInstance returns a local reference that SetHandle takes over, and
			// FinishCreateInstance completes construction with the same signature and arguments.
			// The steps must run in this order, so the wrapper is bound to its handle before
			// construction finishes.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/constructor[@name='IconStyle' and count(parameter)=7]"
		[Register (".ctor", "(Landroid/graphics/PointF;Lcom/yandex/mapkit/map/RotationType;Ljava/lang/Float;Ljava/lang/Boolean;Ljava/lang/Boolean;Ljava/lang/Float;Lcom/yandex/mapkit/map/Rect;)V", "")]
		public unsafe IconStyle (global::Android.Graphics.PointF? anchor, global::Com.Yandex.Mapkit.Map.RotationType? rotationType, global::Java.Lang.Float? scale, global::Java.Lang.Boolean? flat, global::Java.Lang.Boolean? visible, global::Java.Lang.Float? zIndex, global::Com.Yandex.Mapkit.Map.Rect? tappableArea) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the no-argument constructor when a Java instance is already
			// bound.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Each nullable argument becomes a raw handle, zero for null, so any of the seven
				// settings can be sent as Java null.
				var __p0 = new JniArgumentValue (anchor == null ? IntPtr.Zero : anchor.Handle);
				var __p1 = new JniArgumentValue (rotationType == null ? IntPtr.Zero : rotationType.Handle);
				var __p2 = new JniArgumentValue (scale == null ? IntPtr.Zero : scale.Handle);
				var __p3 = new JniArgumentValue (flat == null ? IntPtr.Zero : flat.Handle);
				var __p4 = new JniArgumentValue (visible == null ? IntPtr.Zero : visible.Handle);
				var __p5 = new JniArgumentValue (zIndex == null ? IntPtr.Zero : zIndex.Handle);
				var __p6 = new JniArgumentValue (tappableArea == null ? IntPtr.Zero : tappableArea.Handle);
				// The order in this array must match the parameter order of the JNI signature
				// below: anchor, rotation type, scale, flat, visible, z-index, tappable area.
				var __parms = stackalloc JniArgumentValue [7];
				__parms [0] = __p0;
				__parms [1] = __p1;
				__parms [2] = __p2;
				__parms [3] = __p3;
				__parms [4] = __p4;
				__parms [5] = __p5;
				__parms [6] = __p6;
				const string __id = "(Landroid/graphics/PointF;Lcom/yandex/mapkit/map/RotationType;Ljava/lang/Float;Ljava/lang/Boolean;Ljava/lang/Boolean;Ljava/lang/Float;Lcom/yandex/mapkit/map/Rect;)V";
				// Same two-step creation as the no-argument constructor, now with the seven
				// arguments passed to both steps.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __parms);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __parms);
			} finally {
				// Runs even if construction throws. It keeps each argument wrapper, and so its
				// Java reference, reachable until the JNI call that used its raw handle has
				// returned.
				global::System.GC.KeepAlive (anchor);
				global::System.GC.KeepAlive (rotationType);
				global::System.GC.KeepAlive (scale);
				global::System.GC.KeepAlive (flat);
				global::System.GC.KeepAlive (visible);
				global::System.GC.KeepAlive (zIndex);
				global::System.GC.KeepAlive (tappableArea);
			}
		}

		/// <summary>
		/// Binds this managed type to the Java class name; each constructor, property and method
		/// here dispatches through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/IconStyle", typeof (IconStyle));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the Java class handle itself, the same value as class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='getAnchor' and count(parameter)=0]"
		public unsafe global::Android.Graphics.PointF? Anchor {
			[Register ("getAnchor", "()Landroid/graphics/PointF;", "")]
			get {
				// The member table resolves the Java method from this "name.signature" key; name
				// and signature must match the Java declaration exactly.
				const string __id = "getAnchor.()Landroid/graphics/PointF;";
				// No arguments, so a null argument pointer is passed.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// The returned local reference is handed to the wrapper with TransferLocalRef, so
				// it is not freed here; the nullable result type allows for a Java null.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='getFlat' and count(parameter)=0]"
		public unsafe global::Java.Lang.Boolean? Flat {
			[Register ("getFlat", "()Ljava/lang/Boolean;", "")]
			get {
				// Boxed Java Boolean rather than bool, so the result can be null as well as true
				// or false.
				const string __id = "getFlat.()Ljava/lang/Boolean;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='getRotationType' and count(parameter)=0]"
		public unsafe global::Com.Yandex.Mapkit.Map.RotationType? RotationType {
			[Register ("getRotationType", "()Lcom/yandex/mapkit/map/RotationType;", "")]
			get {
				const string __id = "getRotationType.()Lcom/yandex/mapkit/map/RotationType;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Converted with GetObject like any other Java object; RotationType is a wrapper
				// type, not a managed enum.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.RotationType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='getScale' and count(parameter)=0]"
		public unsafe global::Java.Lang.Float? Scale {
			[Register ("getScale", "()Ljava/lang/Float;", "")]
			get {
				// Boxed Java Float, so the value can be null instead of a number.
				const string __id = "getScale.()Ljava/lang/Float;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='getTappableArea' and count(parameter)=0]"
		public unsafe global::Com.Yandex.Mapkit.Map.Rect? TappableArea {
			[Register ("getTappableArea", "()Lcom/yandex/mapkit/map/Rect;", "")]
			get {
				const string __id = "getTappableArea.()Lcom/yandex/mapkit/map/Rect;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Read the same way as the other getters; the Rect comes back as a wrapper that
				// owns its own reference.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.Rect> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='getVisible' and count(parameter)=0]"
		public unsafe global::Java.Lang.Boolean? Visible {
			[Register ("getVisible", "()Ljava/lang/Boolean;", "")]
			get {
				const string __id = "getVisible.()Ljava/lang/Boolean;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Same boxed-Boolean pattern as Flat, so null is a possible result.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='getZIndex' and count(parameter)=0]"
		public unsafe global::Java.Lang.Float? ZIndex {
			[Register ("getZIndex", "()Ljava/lang/Float;", "")]
			get {
				const string __id = "getZIndex.()Ljava/lang/Float;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Same boxed-Float pattern as Scale.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "")]
		public unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			try {
				// The interface is cast to Java.Lang.Object to reach its handle, so an archive
				// implementation that is not a Java.Lang.Object throws InvalidCastException before
				// any Java call.
				var __p0 = new JniArgumentValue ((archive == null) ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				var __parms = stackalloc JniArgumentValue [1];
				__parms [0] = __p0;
				const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
				// The Java method returns void, so there is no reference to convert back.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __parms);
			} finally {
				// Keeps the archive wrapper reachable until the Java call that used its raw handle
				// has finished.
				global::System.GC.KeepAlive (archive);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='setAnchor' and count(parameter)=1 and parameter[1][@type='android.graphics.PointF']]"
		[Register ("setAnchor", "(Landroid/graphics/PointF;)Lcom/yandex/mapkit/map/IconStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.IconStyle SetAnchor (global::Android.Graphics.PointF? anchor)
		{
			try {
				// A null anchor is sent as a zero handle, that is Java null; otherwise the
				// PointF's own handle is passed.
				var __p0 = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __parms = stackalloc JniArgumentValue [1];
				__parms [0] = __p0;
				const string __id = "setAnchor.(Landroid/graphics/PointF;)Lcom/yandex/mapkit/map/IconStyle;";
				// The Java setter returns an IconStyle, which GetObject wraps, so calls can be
				// chained, for example style.SetScale(s).SetVisible(v).
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __parms);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IconStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the anchor wrapper alive across the JNI call, even if it throws.
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='setFlat' and count(parameter)=1 and parameter[1][@type='java.lang.Boolean']]"
		[Register ("setFlat", "(Ljava/lang/Boolean;)Lcom/yandex/mapkit/map/IconStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.IconStyle SetFlat (global::Java.Lang.Boolean? flat)
		{
			try {
				// Same argument pattern as SetAnchor: a null flat goes to Java as null.
				var __p0 = new JniArgumentValue ((flat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) flat).Handle);
				var __parms = stackalloc JniArgumentValue [1];
				__parms [0] = __p0;
				const string __id = "setFlat.(Ljava/lang/Boolean;)Lcom/yandex/mapkit/map/IconStyle;";
				// Result is wrapped with TransferLocalRef, as in every setter here.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __parms);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IconStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (flat);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='setRotationType' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.map.RotationType']]"
		[Register ("setRotationType", "(Lcom/yandex/mapkit/map/RotationType;)Lcom/yandex/mapkit/map/IconStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.IconStyle SetRotationType (global::Com.Yandex.Mapkit.Map.RotationType? rotationType)
		{
			try {
				// A null rotation type is passed to Java as null; a non-null one passes its
				// wrapper's handle.
				var __p0 = new JniArgumentValue ((rotationType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rotationType).Handle);
				var __parms = stackalloc JniArgumentValue [1];
				__parms [0] = __p0;
				const string __id = "setRotationType.(Lcom/yandex/mapkit/map/RotationType;)Lcom/yandex/mapkit/map/IconStyle;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __parms);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IconStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the rotationType wrapper reachable until the Java call has returned.
				global::System.GC.KeepAlive (rotationType);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='setScale' and count(parameter)=1 and parameter[1][@type='java.lang.Float']]"
		[Register ("setScale", "(Ljava/lang/Float;)Lcom/yandex/mapkit/map/IconStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.IconStyle SetScale (global::Java.Lang.Float? scale)
		{
			try {
				// The boxed Float's handle is sent, so a null scale reaches Java as null, not 0.
				var __p0 = new JniArgumentValue ((scale == null) ? IntPtr.Zero : ((global::Java.Lang.Object) scale).Handle);
				var __parms = stackalloc JniArgumentValue [1];
				__parms [0] = __p0;
				const string __id = "setScale.(Ljava/lang/Float;)Lcom/yandex/mapkit/map/IconStyle;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __parms);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IconStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the scale wrapper reachable until the Java call has returned.
				global::System.GC.KeepAlive (scale);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='setTappableArea' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.map.Rect']]"
		[Register ("setTappableArea", "(Lcom/yandex/mapkit/map/Rect;)Lcom/yandex/mapkit/map/IconStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.IconStyle SetTappableArea (global::Com.Yandex.Mapkit.Map.Rect? tappableArea)
		{
			try {
				// A null tappable area is sent as Java null.
				var __p0 = new JniArgumentValue ((tappableArea == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tappableArea).Handle);
				var __parms = stackalloc JniArgumentValue [1];
				__parms [0] = __p0;
				const string __id = "setTappableArea.(Lcom/yandex/mapkit/map/Rect;)Lcom/yandex/mapkit/map/IconStyle;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __parms);
				// Returns the wrapped IconStyle from Java for chaining, like the other setters.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IconStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (tappableArea);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='setVisible' and count(parameter)=1 and parameter[1][@type='java.lang.Boolean']]"
		[Register ("setVisible", "(Ljava/lang/Boolean;)Lcom/yandex/mapkit/map/IconStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.IconStyle SetVisible (global::Java.Lang.Boolean? visible)
		{
			try {
				// Same boxed-Boolean argument as SetFlat; null is passed through.
				var __p0 = new JniArgumentValue ((visible == null) ? IntPtr.Zero : ((global::Java.Lang.Object) visible).Handle);
				var __parms = stackalloc JniArgumentValue [1];
				__parms [0] = __p0;
				const string __id = "setVisible.(Ljava/lang/Boolean;)Lcom/yandex/mapkit/map/IconStyle;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __parms);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IconStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the visible wrapper reachable until the Java call has returned.
				global::System.GC.KeepAlive (visible);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='IconStyle']/method[@name='setZIndex' and count(parameter)=1 and parameter[1][@type='java.lang.Float']]"
		[Register ("setZIndex", "(Ljava/lang/Float;)Lcom/yandex/mapkit/map/IconStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.IconStyle SetZIndex (global::Java.Lang.Float? zIndex)
		{
			try {
				// Same boxed-Float argument as SetScale; a null zIndex reaches Java as null.
				var __p0 = new JniArgumentValue ((zIndex == null) ? IntPtr.Zero : ((global::Java.Lang.Object) zIndex).Handle);
				var __parms = stackalloc JniArgumentValue [1];
				__parms [0] = __p0;
				const string __id = "setZIndex.(Ljava/lang/Float;)Lcom/yandex/mapkit/map/IconStyle;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __parms);
				// Takes over the returned local reference, so the caller gets a wrapper it can
				// keep chaining on.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IconStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the zIndex wrapper alive across the JNI call, even if it throws.
				global::System.GC.KeepAlive (zIndex);
			}
		}

	}
}
