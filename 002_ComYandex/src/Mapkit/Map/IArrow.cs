/*
 * Binds the Java type com/yandex/mapkit/map/Arrow as a C# interface whose properties forward to
 * registered Java getters and setters. Each accessor carries a Register attribute with three
 * parts: the Java method name, its JNI signature, and a connector naming a handler on
 * IArrowInvoker in the YandexMaps.AndroidBinding assembly. The interface-level attribute names
 * that invoker as the type used to wrap Java instances. Getters and setters are registered one by
 * one, so a property with only a get has no Java setter exposed through this interface.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/Arrow", "", "Com.Yandex.Mapkit.Map.IArrowInvoker")]
public interface IArrow : IJavaObject, global::System.IDisposable, Java.Interop.IJavaPeerable
{
	int FillColor{
		[global::Android.Runtime.Register ("getFillColor", "()I", "GetGetFillColorHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setFillColor", "(I)V", "GetSetFillColor_IHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	bool IsValid{
		[global::Android.Runtime.Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// Length, OutlineWidth and TriangleHeight are Java floats (JNI F), each with its own get and
	/// set method.
	/// </summary>
	float Length{
		[global::Android.Runtime.Register ("getLength", "()F", "GetGetLengthHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setLength", "(F)V", "GetSetLength_FHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	int OutlineColor{
		[global::Android.Runtime.Register ("getOutlineColor", "()I", "GetGetOutlineColorHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setOutlineColor", "(I)V", "GetSetOutlineColor_IHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	float OutlineWidth{
		[global::Android.Runtime.Register ("getOutlineWidth", "()F", "GetGetOutlineWidthHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setOutlineWidth", "(F)V", "GetSetOutlineWidth_FHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	/// <summary>
	/// Read-only here: only getPosition is registered, and it returns a
	/// com/yandex/mapkit/geometry/PolylinePosition object, so the position cannot be set through
	/// this interface.
	/// </summary>
	Com.Yandex.Mapkit.Geometry.PolylinePosition Position{
		[global::Android.Runtime.Register ("getPosition", "()Lcom/yandex/mapkit/geometry/PolylinePosition;", "GetGetPositionHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	float TriangleHeight{
		[global::Android.Runtime.Register ("getTriangleHeight", "()F", "GetGetTriangleHeightHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setTriangleHeight", "(F)V", "GetSetTriangleHeight_FHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	/// <summary>
	/// Maps to isVisible and setVisible with JNI Z, so it carries a Java boolean.
	/// </summary>
	bool Visible{
		[global::Android.Runtime.Register ("isVisible", "()Z", "GetIsVisibleHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setVisible", "(Z)V", "GetSetVisible_ZHandler:Com.Yandex.Mapkit.Map.IArrowInvoker, YandexMaps.AndroidBinding")]
		set;
	}
}
