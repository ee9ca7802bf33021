/*
 * Declares the managed binding of the Java interface com/yandex/runtime/view/PlatformView, so .NET
 * code can call a Java platform view through its peer object. Register attributes tie every member
 * to its Java method name and JNI signature. They also name the handler getter in
 * IPlatformViewInvoker, in the YandexMaps.AndroidBinding assembly, that the binding runtime uses
 * for dispatch.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Runtime.View {
	[Register ("com/yandex/runtime/view/PlatformView", "", "Com.Yandex.Runtime.View.IPlatformViewInvoker")]
	public interface IPlatformView : IJavaObject, IDisposable, IJavaPeerable
	{

		/// <summary>
		/// The Java getter isDebugModeEnabled returns a Java boolean, as the "()Z" signature shows.
		/// </summary>
		bool IsDebugModeEnabled {
			[Register ("isDebugModeEnabled", "()Z", "GetIsDebugModeEnabledHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
			get;
		}


		/// <summary>
		/// Maps to the Java getter getNativePlatformView, which returns a
		/// com.yandex.runtime.NativeObject.
		/// </summary>
		NativeObject NativePlatformView {
			[Register ("getNativePlatformView", "()Lcom/yandex/runtime/NativeObject;", "GetGetNativePlatformViewHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
			get;
		}


		global::Android.Views.View View {
			[Register ("getView", "()Landroid/view/View;", "GetGetViewHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		/// <summary>
		/// The signature "(ILandroid/view/Surface;)V" takes an int and then an
		/// android.view.Surface, and returns nothing; RemoveSurface takes the int alone.
		/// </summary>
		[Register ("addSurface", "(ILandroid/view/Surface;)V", "GetAddSurface_ILandroid_view_Surface_Handler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void AddSurface (int p0, global::Android.Views.Surface p1);

		[Register ("destroyNativePlatformView", "()V", "GetDestroyNativePlatformViewHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void DestroyNativePlatformView ();

		[Register ("onMemoryWarning", "()V", "GetOnMemoryWarningHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void OnMemoryWarning ();

		[Register ("pause", "()V", "GetPauseHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void Pause ();

		[Register ("removeSurface", "(I)V", "GetRemoveSurface_IHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void RemoveSurface (int p0);

		[Register ("resume", "()V", "GetResumeHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void Resume ();

		/// <summary>
		/// The signature "(Z)V" takes one Java boolean and returns nothing.
		/// </summary>
		[Register ("setNoninteractive", "(Z)V", "GetSetNoninteractive_ZHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void SetNoninteractive (bool p0);

		[Register ("start", "()V", "GetStartHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void Start ();

		[Register ("stop", "()V", "GetStopHandler:Com.Yandex.Runtime.View.IPlatformViewInvoker, YandexMaps.AndroidBinding")]
		void Stop ();

	}
}
