// Stand-in of Android.Runtime.JNIEnv (no Android runs here): there is no JVM behind it, so method and
// class lookups find nothing (IntPtr.Zero), calls return their type's default, strings and arrays
// have no Java side, and an object's handle is its own local and global reference.
using System;

namespace Android.Runtime
{
	public static class JNIEnv
	{
		public static IntPtr GetObjectClass (IntPtr jobject) => IntPtr.Zero;

		public static IntPtr GetMethodID (IntPtr kls, string name, string signature) => IntPtr.Zero;

		// As in JNI, a null reference is an instance of every class; no class can be asked about others.
		public static bool IsInstanceOf (IntPtr obj, IntPtr clazz) => obj == IntPtr.Zero;

		public static string GetClassNameFromInstance (IntPtr jobject)
		{
			var peer = Java.Lang.Object.PeekObject (jobject);
			return peer == null ? "null" : peer.JniPeerMembers.JniPeerTypeName.Replace ('/', '.');
		}

		public static IntPtr NewGlobalRef (IntPtr jobject) => jobject;

		public static void DeleteGlobalRef (IntPtr jobject)
		{
		}

		public static void DeleteLocalRef (IntPtr jobject)
		{
		}

		public static IntPtr ToLocalJniHandle (IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

		public static IntPtr NewString (string text) => IntPtr.Zero;

		public static string GetString (IntPtr value, JniHandleOwnership transfer) => null;

		public static IntPtr NewArray (byte[] array) => IntPtr.Zero;

		public static void CopyArray (IntPtr src, byte[] dest)
		{
		}

		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => null;

		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod)
		{
		}

		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms)
		{
		}

		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod) => false;

		public static unsafe bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => false;

		public static float CallFloatMethod (IntPtr jobject, IntPtr jmethod) => 0f;

		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;

		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;
	}
}
