/*
 * Binds the Java MapWindow interface to .NET. It exposes the window's width and height, its focus
 * point, rectangle and region, its gesture focus settings, its scale factor and its point of view.
 * It converts between screen coordinates and geographic points. Size changes go to
 * ISizeChangedListener objects added and removed through a matching pair of methods, and Map
 * returns the IMap that belongs to this window.
 */
using Android.Runtime;
using Com.Yandex.Mapkit;
using Com.Yandex.Mapkit.Geometry;

using Java.Interop;

namespace Com.Yandex.Mapkit.Map;

[Register("com/yandex/mapkit/map/MapWindow", "", "Com.Yandex.Mapkit.Map.IMapWindowInvoker")]
public interface IMapWindow : IJavaObject
{
	/// <summary>
	/// Pairs with RemoveSizeChangedListener below. The listener is passed to Java as a
	/// SizeChangedListener.
	/// </summary>
	[Register("addSizeChangedListener", "(Lcom/yandex/mapkit/map/SizeChangedListener;)V", "GetAddSizeChangedListener_Lcom_yandex_mapkit_map_SizeChangedListener_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")]
	void AddSizeChangedListener (ISizeChangedListener p0);

	/// <summary>
	/// Declared as a non-nullable ScreenPoint, whereas FocusRect and GestureFocusPoint below are
	/// declared nullable.
	/// </summary>
	ScreenPoint FocusPoint {
		[Register("getFocusPoint", "()Lcom/yandex/mapkit/ScreenPoint;", "GetGetFocusPointHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setFocusPoint", "(Lcom/yandex/mapkit/ScreenPoint;)V", "GetSetFocusPoint_Lcom_yandex_mapkit_ScreenPoint_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] set;
	}

	ScreenRect? FocusRect {
		[Register("getFocusRect", "()Lcom/yandex/mapkit/ScreenRect;", "GetGetFocusRectHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setFocusRect", "(Lcom/yandex/mapkit/ScreenRect;)V", "GetSetFocusRect_Lcom_yandex_mapkit_ScreenRect_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] set;
	}

	/// <summary>
	/// Read-only: only getFocusRegion is bound, and it returns a VisibleRegion.
	/// </summary>
	VisibleRegion FocusRegion {
		[Register("getFocusRegion", "()Lcom/yandex/mapkit/map/VisibleRegion;", "GetGetFocusRegionHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
	}

	/// <summary>
	/// A nullable ScreenPoint, read and written through getGestureFocusPoint and
	/// setGestureFocusPoint.
	/// </summary>
	ScreenPoint? GestureFocusPoint {
		[Register("getGestureFocusPoint", "()Lcom/yandex/mapkit/ScreenPoint;", "GetGetGestureFocusPointHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setGestureFocusPoint", "(Lcom/yandex/mapkit/ScreenPoint;)V", "GetSetGestureFocusPoint_Lcom_yandex_mapkit_ScreenPoint_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] set;
	}

	/// <summary>
	/// The property has the same name as its type, GestureFocusPointMode, which C# allows. Both
	/// accessors pass that type to and from Java.
	/// </summary>
	GestureFocusPointMode GestureFocusPointMode {
		[Register("getGestureFocusPointMode", "()Lcom/yandex/mapkit/map/GestureFocusPointMode;", "GetGetGestureFocusPointModeHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setGestureFocusPointMode", "(Lcom/yandex/mapkit/map/GestureFocusPointMode;)V", "GetSetGestureFocusPointMode_Lcom_yandex_mapkit_map_GestureFocusPointMode_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] set;
	}

	[Register("height", "()I", "GetHeightHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")]
	int Height ();

	bool IsValid {
		[Register("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
	}

	/// <summary>
	/// Read-only accessor for this window's IMap, bound to getMap.
	/// </summary>
	IMap Map {
		[Register("getMap", "()Lcom/yandex/mapkit/map/Map;", "GetGetMapHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
	}

	/// <summary>
	/// Read and written as one whole PointOfView value through getPointOfView and setPointOfView.
	/// </summary>
	PointOfView PointOfView {
		[Register("getPointOfView", "()Lcom/yandex/mapkit/map/PointOfView;", "GetGetPointOfViewHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setPointOfView", "(Lcom/yandex/mapkit/map/PointOfView;)V", "GetSetPointOfView_Lcom_yandex_mapkit_map_PointOfView_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] set;
	}

	/// <summary>
	/// A float (F in both signatures), read and written through getScaleFactor and setScaleFactor.
	/// </summary>
	float ScaleFactor {
		[Register("getScaleFactor", "()F", "GetGetScaleFactorHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setScaleFactor", "(F)V", "GetSetScaleFactor_FHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")] set;
	}

	[Register("removeSizeChangedListener", "(Lcom/yandex/mapkit/map/SizeChangedListener;)V", "GetRemoveSizeChangedListener_Lcom_yandex_mapkit_map_SizeChangedListener_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")]
	void RemoveSizeChangedListener (ISizeChangedListener p0);

	/// <summary>
	/// Converts a ScreenPoint to a geographic Point; WorldToScreen below does the reverse. Both
	/// return types are declared non-nullable.
	/// </summary>
	[Register("screenToWorld", "(Lcom/yandex/mapkit/ScreenPoint;)Lcom/yandex/mapkit/geometry/Point;", "GetScreenToWorld_Lcom_yandex_mapkit_ScreenPoint_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")]
	Point ScreenToWorld (ScreenPoint p0);

	[Register("width", "()I", "GetWidthHandler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")]
	int Width ();

	[Register("worldToScreen", "(Lcom/yandex/mapkit/geometry/Point;)Lcom/yandex/mapkit/ScreenPoint;", "GetWorldToScreen_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IMapWindowInvoker, YandexMaps.AndroidBinding")]
	ScreenPoint WorldToScreen (Point p0);
}
