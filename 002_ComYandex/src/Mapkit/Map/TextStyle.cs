/*
 * Wraps a Java text-style object and its nested placement enum so that managed code can build,
 * read and change map object text appearance through JNI. Every member goes through a static
 * peer-member table keyed by JNI name and signature. Constructors create a Java instance and bind
 * it to this wrapper, getters and setters call the matching Java methods on it, and Placement
 * reads Java static fields. Reference arguments cross as raw handles, with null sent as a Java
 * null. Returned references are wrapped, and the wrapper takes ownership of the local reference.
 * Only the bound handle is held on the managed side, so every property read asks the Java object
 * again.
 */
using System;
using System.Runtime.Versioning;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map {
	/// <summary>
	/// <para>Map object text appearance.</para>
	/// </summary>
	/// <java-name>
	/// com/yandex/mapkit/map/TextStyle
	/// </java-name>
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/TextStyle", DoNotGenerateAcw=true)]
	public sealed class TextStyle : global::Java.Lang.Object {
		/// <summary>
		/// Shared lookup table for the Java class and its members. Each call below finds its Java
		/// method by the "name.signature" string it passes in, so a string that does not match the
		/// Java declaration fails at the call, not at build time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/TextStyle", typeof (TextStyle));

		/// <summary>
		/// Raw JNI class handle, taken from the same peer table that all calls use.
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
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// managed type this binding stands for. The base compares the runtime type of an instance
		/// against these.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists, such as one returned by a Java method and
		/// passed to GetObject below. The transfer value decides whether this wrapper takes over
		/// that reference.
		/// </summary>
		internal TextStyle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates an empty Java TextStyle through its no-argument Java constructor.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe TextStyle ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle at this point means a Java-side instance is already bound, so
			// creating a second Java object here would orphan one of them.
			if (Handle != IntPtr.Zero)
				return;

			// Creation is split in two steps that use the same signature. StartCreateInstance
			// yields the new Java reference, and the handle is attached before
			// FinishCreateInstance runs, so the wrapper is already bound while the Java
			// constructor completes.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// TransferLocalRef hands the local reference over to this wrapper, which then owns its
			// lifetime.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']"
		[Register (".ctor", "(FLjava/lang/Integer;FLjava/lang/Integer;Lcom/yandex/mapkit/map/TextStyle$Placement;FZZ)V", "")]
		public unsafe TextStyle (float size, global::Java.Lang.Integer? color, float outlineWidth, global::Java.Lang.Integer? outlineColor, global::Com.Yandex.Mapkit.Map.TextStyle.Placement? placement, float offset, bool offsetFromIcon, bool textOptional)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The argument slots must follow the Java signature order exactly: size, color,
			// outline width, outline color, placement, offset, offset-from-icon flag, optional
			// flag. Swapping two floats would still compile and would silently assign the wrong
			// values.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue (size);
				// The colors are boxed Java Integers, not ints, so "no color" can be passed as
				// null. Null becomes IntPtr.Zero, which Java sees as null.
				__args [1] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [2] = new JniArgumentValue (outlineWidth);
				__args [3] = new JniArgumentValue ((outlineColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) outlineColor).Handle);
				__args [4] = new JniArgumentValue ((placement == null) ? IntPtr.Zero : ((global::Java.Lang.Object) placement).Handle);
				__args [5] = new JniArgumentValue (offset);
				__args [6] = new JniArgumentValue (offsetFromIcon);
				__args [7] = new JniArgumentValue (textOptional);
				// The type passed here is the runtime type, not TextStyle. Because the class is
				// sealed, the two are the same.
				var __r = _members.InstanceMethods.StartCreateInstance ("(FLjava/lang/Integer;FLjava/lang/Integer;Lcom/yandex/mapkit/map/TextStyle$Placement;FZZ)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(FLjava/lang/Integer;FLjava/lang/Integer;Lcom/yandex/mapkit/map/TextStyle$Placement;FZZ)V", this, __args);
			} finally {
				// Only a raw handle was copied into the argument block. These calls keep each
				// managed wrapper reachable until after the JNI call, so the wrapper cannot be
				// collected and its handle released while Java may still be reading it. Primitive
				// arguments need no such step.
				GC.KeepAlive (color);
				GC.KeepAlive (outlineColor);
				GC.KeepAlive (placement);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='getColor' and count(parameter)=0]"
		public unsafe global::Java.Lang.Integer Color {
			// Reads the text color as a Java Integer.
			[Register ("getColor", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getColor.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Java may return null. A zero handle comes back as a managed null even though the
				// property type is not marked nullable, so callers should check for null before
				// unboxing.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='getOffset' and count(parameter)=0]"
		public unsafe float Offset {
			// The float size, offset and outline width getters use the Single variant of the
			// invoke, Single being the .NET name for a 32-bit float that matches JNI "F".
			[Register ("getOffset", "()F", "")]
			get {
				const string __id = "getOffset.()F";
				return _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='getOffsetFromIcon' and count(parameter)=0]"
		public unsafe bool OffsetFromIcon {
			// Boolean getters map JNI "Z" to bool directly. No reference is returned, so there is
			// no local reference to release.
			[Register ("getOffsetFromIcon", "()Z", "")]
			get {
				const string __id = "getOffsetFromIcon.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='getOutlineColor' and count(parameter)=0]"
		public unsafe global::Java.Lang.Integer OutlineColor {
			[Register ("getOutlineColor", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getOutlineColor.()Ljava/lang/Integer;";
				// Same pattern as Color: a fresh local reference is wrapped on each read, and a
				// Java null gives a managed null.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='getOutlineWidth' and count(parameter)=0]"
		public unsafe float OutlineWidth {
			[Register ("getOutlineWidth", "()F", "")]
			get {
				const string __id = "getOutlineWidth.()F";
				return _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='getSize' and count(parameter)=0]"
		public unsafe float Size {
			// Each of these property reads is a separate JNI call. A loop that reads Size
			// repeatedly crosses into Java every time.
			[Register ("getSize", "()F", "")]
			get {
				const string __id = "getSize.()F";
				return _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='getTextOptional' and count(parameter)=0]"
		public unsafe bool TextOptional {
			// Exposed as a property like the other getters. It has no managed setter;
			// SetTextOptional below changes it.
			[Register ("getTextOptional", "()Z", "")]
			get {
				const string __id = "getTextOptional.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='getPlacement' and count(parameter)=0]"
		[Register ("getPlacement", "()Lcom/yandex/mapkit/map/TextStyle$Placement;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle.Placement GetPlacement ()
		{
			// Placement is exposed as a method, not a property, but works the same way: the Java
			// enum constant comes back wrapped as the nested Placement type below.
			const string __id = "getPlacement.()Lcom/yandex/mapkit/map/TextStyle$Placement;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "")]
		public unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? archive)
		{
			// Asks the Java object to write itself into the given archive. Nothing is returned, so
			// only the argument needs handling.
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The archive is typed as an interface, but only its JNI handle is sent. The cast
				// means the implementing object must derive from Java.Lang.Object, or this line
				// throws InvalidCastException before any JNI call.
				__args [0] = new JniArgumentValue (archive == null ? IntPtr.Zero : ((global::Java.Lang.Object) archive).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the archive wrapper alive until the Java call has returned, as in the
				// constructor.
				GC.KeepAlive (archive);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='setColor' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
		[Register ("setColor", "(Ljava/lang/Integer;)Lcom/yandex/mapkit/map/TextStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle SetColor (global::Java.Lang.Integer? color)
		{
			// Each setter returns the TextStyle that the Java method returns, so calls can be
			// chained, for example SetSize(14f).SetColor(c).SetTextOptional(true). The returned
			// wrapper comes from GetObject over that Java reference.
			const string __id = "setColor.(Ljava/lang/Integer;)Lcom/yandex/mapkit/map/TextStyle;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passing null sends a Java null, which clears the color in whatever way the Java
				// side defines.
				__args [0] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// The returned local reference is taken over by the wrapper, so no separate
				// release is needed here.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (color);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='setOffset' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("setOffset", "(F)Lcom/yandex/mapkit/map/TextStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle SetOffset (float offset)
		{
			const string __id = "setOffset.(F)Lcom/yandex/mapkit/map/TextStyle;";
			// A float argument holds no handle, so this setter needs no try/finally and no
			// KeepAlive, unlike the reference-typed setters.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (offset);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='setOffsetFromIcon' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setOffsetFromIcon", "(Z)Lcom/yandex/mapkit/map/TextStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle SetOffsetFromIcon (bool offsetFromIcon)
		{
			// Same shape as SetOffset with a JNI boolean. The bool is widened into a
			// JniArgumentValue slot.
			const string __id = "setOffsetFromIcon.(Z)Lcom/yandex/mapkit/map/TextStyle;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (offsetFromIcon);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='setOutlineColor' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
		[Register ("setOutlineColor", "(Ljava/lang/Integer;)Lcom/yandex/mapkit/map/TextStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle SetOutlineColor (global::Java.Lang.Integer? outlineColor)
		{
			// Outline color follows SetColor: a nullable boxed Integer, with null sent as a Java
			// null and the wrapper kept alive through the call.
			const string __id = "setOutlineColor.(Ljava/lang/Integer;)Lcom/yandex/mapkit/map/TextStyle;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((outlineColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) outlineColor).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (outlineColor);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='setOutlineWidth' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("setOutlineWidth", "(F)Lcom/yandex/mapkit/map/TextStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle SetOutlineWidth (float outlineWidth)
		{
			// Outline width is a plain float, sent by value.
			const string __id = "setOutlineWidth.(F)Lcom/yandex/mapkit/map/TextStyle;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (outlineWidth);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='setPlacement' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.map.TextStyle.Placement']]"
		[Register ("setPlacement", "(Lcom/yandex/mapkit/map/TextStyle$Placement;)Lcom/yandex/mapkit/map/TextStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle SetPlacement (global::Com.Yandex.Mapkit.Map.TextStyle.Placement? placement)
		{
			// Placement is a wrapped Java enum constant, so it is sent by handle like the colors,
			// with null passed as a Java null.
			const string __id = "setPlacement.(Lcom/yandex/mapkit/map/TextStyle$Placement;)Lcom/yandex/mapkit/map/TextStyle;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((placement == null) ? IntPtr.Zero : ((global::Java.Lang.Object) placement).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (placement);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='setSize' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("setSize", "(F)Lcom/yandex/mapkit/map/TextStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle SetSize (float size)
		{
			// Text size is sent as a float. No range check is done on the managed side, so any
			// value reaches Java unchanged.
			const string __id = "setSize.(F)Lcom/yandex/mapkit/map/TextStyle;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (size);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle']/method[@name='setTextOptional' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setTextOptional", "(Z)Lcom/yandex/mapkit/map/TextStyle;", "")]
		public unsafe global::Com.Yandex.Mapkit.Map.TextStyle SetTextOptional (bool textOptional)
		{
			// Last setter, with the same chaining return as the rest.
			const string __id = "setTextOptional.(Z)Lcom/yandex/mapkit/map/TextStyle;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (textOptional);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Wrapper for the Java enum nested in TextStyle. Its constants are read from Java static
		/// fields rather than held as managed values.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/map/TextStyle$Placement", DoNotGenerateAcw=true)]
		public sealed class Placement : global::Java.Lang.Enum {
			/// <summary>
			/// This table hides the outer class's _members, so inside Placement every lookup goes
			/// to the nested enum class and not to TextStyle.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/TextStyle$Placement", typeof (Placement));

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='BOTTOM_LEFT']"
			[Register ("BOTTOM_LEFT")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement BottomLeft {
				get {
					// Every read fetches the static field through JNI and wraps the returned local
					// reference. Nothing is cached, so repeated reads repeat the JNI call.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("BOTTOM_LEFT.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='BOTTOM_RIGHT']"
			[Register ("BOTTOM_RIGHT")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement BottomRight {
				get {
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("BOTTOM_RIGHT.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='CENTER']"
			[Register ("CENTER")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement Center {
				get {
					// Field name and type signature are joined as "NAME.Lclass;". The class part
					// must match the nested class name with "$", as registered on the type.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("CENTER.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='BOTTOM']"
			[Register ("BOTTOM")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement Bottom {
				get {
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("BOTTOM.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='LEFT']"
			[Register ("LEFT")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement Left {
				get {
					// Same lookup pattern as the other constants. A field name missing from the
					// Java enum fails on the first read of this property.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("LEFT.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='RIGHT']"
			[Register ("RIGHT")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement Right {
				get {
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("RIGHT.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='TOP_LEFT']"
			[Register ("TOP_LEFT")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement TopLeft {
				get {
					// Corner constants follow the same lookup pattern, each with its own field
					// name.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("TOP_LEFT.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='TOP_RIGHT']"
			[Register ("TOP_RIGHT")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement TopRight {
				get {
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("TOP_RIGHT.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/field[@name='TOP']"
			[Register ("TOP")]
			public static global::Com.Yandex.Mapkit.Map.TextStyle.Placement Top {
				get {
					// Last constant. The set of properties here matches the fields listed for this
					// enum.
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (_members.StaticFields.GetObjectValue ("TOP.Lcom/yandex/mapkit/map/TextStyle$Placement;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// JNI class handle of the nested enum, taken from the Placement table and not from the
			/// outer one.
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
			/// Used when Java hands back an existing constant, for example from GetObject in the
			/// getters above. Placement has no public constructor, because the enum constants
			/// already exist in Java.
			/// </summary>
			internal Placement (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/map/TextStyle$Placement;", "")]
			public static unsafe global::Com.Yandex.Mapkit.Map.TextStyle.Placement ValueOf (string name)
			{
				// The managed string is first copied into a new Java string, which is a local
				// reference that this method must release itself.
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// This is a static call, so no instance is involved. Java enum valueOf throws
					// for a name that matches no constant, and that error surfaces here as a
					// managed exception.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/map/TextStyle$Placement;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.TextStyle.Placement> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Runs on success and on a Java exception alike, so the temporary Java string
					// is never left behind.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.map']/class[@name='TextStyle.Placement']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/yandex/mapkit/map/TextStyle$Placement;", "")]
			public static unsafe global::Com.Yandex.Mapkit.Map.TextStyle.Placement[] Values ()
			{
				// Copies the Java array of constants into a new managed Placement array.
				// TransferLocalRef lets GetArray release the Java array reference once the copy is
				// done.
				return (global::Com.Yandex.Mapkit.Map.TextStyle.Placement[]) JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/yandex/mapkit/map/TextStyle$Placement;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Mapkit.Map.TextStyle.Placement));
			}
		}
	}
}
