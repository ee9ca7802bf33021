/*
 * Describes, for .NET, the members every object on a MapKit map shares, and binds them to the Java
 * MapObject interface. Each property maps to a Java getter and setter pair and each method to a
 * Java method; every attribute holds the Java name, its JNI signature and the invoker handler that
 * forwards the call. An object carries visibility, a drag flag, a z-order and attached user data.
 * It reports taps and drags through listener interfaces declared alongside.
 */
using Android.Runtime;
using Com.Yandex.Mapkit;

using Java.Interop;
using Java.Lang;

namespace Com.Yandex.Mapkit.Map;

[Register("com/yandex/mapkit/map/MapObject", "", "Com.Yandex.Mapkit.Map.IMapObjectInvoker")]
public interface IMapObject : IJavaObject
{
	/// <summary>
	/// Get and set bind to isDraggable and setDraggable, which pass a Java boolean (Z in the JNI
	/// signatures).
	/// </summary>
	bool Draggable {
		[Register("isDraggable", "()Z", "GetIsDraggableHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setDraggable", "(Z)V", "GetSetDraggable_ZHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] set;
	}

	/// <summary>
	/// Read-only: only isValid is bound, so this property has no setter.
	/// </summary>
	bool IsValid {
		[Register("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] get;
	}

	/// <summary>
	/// Tap listeners are added here and taken off with RemoveTapListener. Drag listening has only
	/// SetDragListener, and this interface declares no method to remove it.
	/// </summary>
	[Register("addTapListener", "(Lcom/yandex/mapkit/map/MapObjectTapListener;)V", "GetAddTapListener_Lcom_yandex_mapkit_map_MapObjectTapListener_Handler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")]
	void AddTapListener (IMapObjectTapListener p0);

	IBaseMapObjectCollection Parent {
		[Register("getParent", "()Lcom/yandex/mapkit/map/BaseMapObjectCollection;", "GetGetParentHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] get;
	}

	[Register("removeTapListener", "(Lcom/yandex/mapkit/map/MapObjectTapListener;)V", "GetRemoveTapListener_Lcom_yandex_mapkit_map_MapObjectTapListener_Handler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")]
	void RemoveTapListener (IMapObjectTapListener p0);

	[Register("setDragListener", "(Lcom/yandex/mapkit/map/MapObjectDragListener;)V", "GetSetDragListener_Lcom_yandex_mapkit_map_MapObjectDragListener_Handler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")]
	void SetDragListener (IMapObjectDragListener p0);

	/// <summary>
	/// An overload of the Java setVisible that also takes an Animation and an ICallback. The plain
	/// Visible setter below binds the one-argument setVisible(Z).
	/// </summary>
	[Register("setVisible", "(ZLcom/yandex/mapkit/Animation;Lcom/yandex/mapkit/map/Callback;)V", "GetSetVisible_ZLcom_yandex_mapkit_Animation_Lcom_yandex_mapkit_map_Callback_Handler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")]
	void SetVisible (bool p0, Animation p1, ICallback p2);

	/// <summary>
	/// Typed as Java.Lang.Object, so only Java-bridged objects can be stored here. The declaration
	/// marks the value as nullable.
	/// </summary>
	Java.Lang.Object? UserData {
		[Register("getUserData", "()Ljava/lang/Object;", "GetGetUserDataHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setUserData", "(Ljava/lang/Object;)V", "GetSetUserData_Ljava_lang_Object_Handler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] set;
	}

	bool Visible {
		[Register("isVisible", "()Z", "GetIsVisibleHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setVisible", "(Z)V", "GetSetVisible_ZHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] set;
	}

	/// <summary>
	/// A float, read and written through getZIndex and setZIndex (F in both signatures).
	/// </summary>
	float ZIndex {
		[Register("getZIndex", "()F", "GetGetZIndexHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] get;
		[Register("setZIndex", "(F)V", "GetSetZIndex_FHandler:Com.Yandex.Mapkit.Map.IMapObjectInvoker, YandexMaps.AndroidBinding")] set;
	}
}
