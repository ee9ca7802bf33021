// Stand-in of Java.Lang.Object (no Android runs here): the base of every managed peer of a Java
// object. There is no JVM: a peer's handle is whatever it was given (IntPtr.Zero for a purely
// managed object, or the fresh handle the binding's inert JNI hands out when it "creates" the Java
// instance), and peers with a handle are kept by it so GetObject finds them again.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/Object", DoNotGenerateAcw = true)]
	public partial class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));
		static readonly Dictionary<IntPtr, WeakReference<Object>> peers = new Dictionary<IntPtr, WeakReference<Object>> ();

		IntPtr handle;

		public Object ()
		{
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		public IntPtr Handle => handle;

		public JniObjectReference PeerReference => new JniObjectReference (handle);

		public virtual JniPeerMembers JniPeerMembers => _members;

		protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected virtual Type ThresholdType => _members.ManagedPeerType;

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			lock (peers) {
				if (handle != IntPtr.Zero)
					peers.Remove (handle);
				handle = value;
				if (value != IntPtr.Zero)
					peers [value] = new WeakReference<Object> (this);
			}
		}

		internal static Object PeekObject (IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (peers) {
				return peers.TryGetValue (handle, out var peer) && peer.TryGetTarget (out var target) ? target : null;
			}
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer)
			where T : class
		{
			return PeekObject (handle) as T;
		}

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer)
			where T : class
		{
			return GetObject<T> (handle, transfer);
		}

		public void Dispose ()
		{
			Dispose (true);
			SetHandle (IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
		}

		// Java boxes values that go where an object is expected (view tags, extras).
		public static implicit operator Object (int value) => new Integer (value);
		public static implicit operator Object (long value) => new Long (value);
		public static implicit operator Object (float value) => new Float (value);
		public static implicit operator Object (double value) => new Double (value);
		public static implicit operator Object (bool value) => new Boolean (value);
		public static implicit operator Object (string value) => value == null ? null : new String (value);

		public static explicit operator int (Object value) => value is Integer v ? v.IntValue () : throw Unboxing (value, "int");
		public static explicit operator long (Object value) => value is Long v ? v.LongValue () : throw Unboxing (value, "long");
		public static explicit operator float (Object value) => value is Float v ? v.FloatValue () : throw Unboxing (value, "float");
		public static explicit operator double (Object value) => value is Double v ? v.DoubleValue () : throw Unboxing (value, "double");
		public static explicit operator bool (Object value) => value is Boolean v ? v.BooleanValue () : throw Unboxing (value, "bool");
		public static explicit operator string (Object value) => value?.ToString ();

		static InvalidCastException Unboxing (Object value, string type) =>
			new InvalidCastException (string.Format (CultureInfo.InvariantCulture, "Unable to convert instance of type '{0}' to type '{1}'.",
				value == null ? "null" : value.GetType ().FullName, type));
	}
}
