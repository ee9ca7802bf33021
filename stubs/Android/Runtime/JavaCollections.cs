// Stand-in of Android.Runtime.JavaList<T> and JavaDictionary<K, V> (no Android runs here): the
// conversions between .NET collections and Java ones. With no JVM a collection has no Java side:
// it goes over as a null reference, and a null reference comes back as null.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
	public class JavaList<T> : Java.Lang.Object
	{
		public static IntPtr ToLocalJniHandle (IList<T> list) => IntPtr.Zero;

		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => null;
	}

	public class JavaDictionary<K, V> : Java.Lang.Object
	{
		public static IntPtr ToLocalJniHandle (IDictionary<K, V> dictionary) => IntPtr.Zero;

		public static IDictionary<K, V> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => null;
	}
}
