// Stand-in of Android.Runtime.JNINativeWrapper (no Android runs here): no Java calls back into
// managed code, so the callback is handed back unwrapped.
using System;

namespace Android.Runtime
{
	public static class JNINativeWrapper
	{
		public static Delegate CreateDelegate (Delegate dlg)
		{
			if (dlg == null)
				throw new ArgumentNullException (nameof (dlg));
			return dlg;
		}
	}
}
