/*
 * Declares the C# interface through which managed code drives a Java map object over JNI, plus the
 * nested camera-callback interface and its invoker. Each property accessor and method on IMap
 * carries a Register attribute with three parts: the Java method name, its JNI signature, and a
 * connector naming a handler method on IMapInvoker in the YandexMaps.AndroidBinding assembly.
 * ICameraCallbackInvoker wraps an existing Java Map$CameraCallback handle and works in both
 * directions. n_OnMoveFinished_Z carries a call from Java into the managed peer. OnMoveFinished
 * carries a managed call back into Java through a method ID it caches on first use.
 */
using System;
using Android.Runtime;
using Com.Yandex.Mapkit.Geometry;
using Com.Yandex.Mapkit.Geometry.Geo;
using Com.Yandex.Mapkit.Layers;
using Com.Yandex.Mapkit.Logo;
using Java.Interop;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Com.Yandex.Mapkit.Map
{
    /// <summary>
    /// The third argument names the invoker type the runtime uses to wrap a Java instance of this
    /// interface when there is no managed object behind it.
    /// </summary>
    [Register("com/yandex/mapkit/map/Map", "", "Com.Yandex.Mapkit.Map.IMapInvoker")]
    public interface IMap : IJavaObject
    {
        /// <summary>
        /// Read-only, because only a getter is registered. It maps to Java getCameraBounds with no
        /// arguments.
        /// </summary>
        ICameraBounds CameraBounds
        { [Register("getCameraBounds", "()Lcom/yandex/mapkit/map/CameraBounds;", "GetGetCameraBoundsHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get; }

        CameraPosition CameraPosition
        { [Register("getCameraPosition", "()Lcom/yandex/mapkit/map/CameraPosition;", "GetGetCameraPositionHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get; }

        /// <summary>
        /// The Java is/set pair becomes one read-write property. Its signatures are ()Z and (Z)V,
        /// so the value crosses JNI as a primitive boolean.
        /// </summary>
        bool FastTapEnabled
        {
            [Register("isFastTapEnabled", "()Z", "GetIsFastTapEnabledHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get;
            [Register("setFastTapEnabled", "(Z)V", "GetSetFastTapEnabled_ZHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] set;
        }

        /// <summary>
        /// Read-only. It maps to Java isValid, and no setter is registered.
        /// </summary>
        bool IsValid
        { [Register("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get; }

        ILogo Logo
        { [Register("getLogo", "()Lcom/yandex/mapkit/logo/Logo;", "GetGetLogoHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get; }

        IMapObjectCollection MapObjects
        { [Register("getMapObjects", "()Lcom/yandex/mapkit/map/MapObjectCollection;", "GetGetMapObjectsHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get; }

        /// <summary>
        /// The getter and setter both carry the Java MapType reference type in their signatures, so
        /// the value is passed as an object, not as an int.
        /// </summary>
        MapType MapType
        {
            [Register("getMapType", "()Lcom/yandex/mapkit/map/MapType;", "GetGetMapTypeHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get;
            [Register("setMapType", "(Lcom/yandex/mapkit/map/MapType;)V", "GetSetMapType_Lcom_yandex_mapkit_map_MapType_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] set;
        }

        bool NightModeEnabled
        {
            [Register("isNightModeEnabled", "()Z", "GetIsNightModeEnabledHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get;
            [Register("setNightModeEnabled", "(Z)V", "GetSetNightModeEnabled_ZHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] set;
        }

        /// <summary>
        /// The signature uses java.lang.Integer, not int. The value is therefore a Java object
        /// reference that can be null, unlike the boolean properties around it.
        /// </summary>
        Integer PoiLimit
        {
            [Register("getPoiLimit", "()Ljava/lang/Integer;", "GetGetPoiLimitHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get;
            [Register("setPoiLimit", "(Ljava/lang/Integer;)V", "GetSetPoiLimit_Ljava_lang_Integer_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] set;
        }

        /// <summary>
        /// The four gesture flags (rotate, scroll, tilt, zoom) share one shape: a Java is/set pair
        /// with ()Z and (Z)V signatures.
        /// </summary>
        bool RotateGesturesEnabled
        {
            [Register("isRotateGesturesEnabled", "()Z", "GetIsRotateGesturesEnabledHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get;
            [Register("setRotateGesturesEnabled", "(Z)V", "GetSetRotateGesturesEnabled_ZHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] set;
        }

        bool ScrollGesturesEnabled
        {
            [Register("isScrollGesturesEnabled", "()Z", "GetIsScrollGesturesEnabledHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get;
            [Register("setScrollGesturesEnabled", "(Z)V", "GetSetScrollGesturesEnabled_ZHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] set;
        }

        bool TiltGesturesEnabled
        {
            [Register("isTiltGesturesEnabled", "()Z", "GetIsTiltGesturesEnabledHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get;
            [Register("setTiltGesturesEnabled", "(Z)V", "GetSetTiltGesturesEnabled_ZHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] set;
        }

        /// <summary>
        /// Reports the current region. InvokeVisibleRegion computes one for a given camera position
        /// instead.
        /// </summary>
        VisibleRegion VisibleRegion
        { [Register("getVisibleRegion", "()Lcom/yandex/mapkit/map/VisibleRegion;", "GetGetVisibleRegionHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get; }

        bool ZoomGesturesEnabled
        {
            [Register("isZoomGesturesEnabled", "()Z", "GetIsZoomGesturesEnabledHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] get;
            [Register("setZoomGesturesEnabled", "(Z)V", "GetSetZoomGesturesEnabled_ZHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")] set;
        }

        /// <summary>
        /// Each of the three Add*Listener methods has a Remove*Listener counterpart further down
        /// that takes the same listener type.
        /// </summary>
        [Register("addCameraListener", "(Lcom/yandex/mapkit/map/CameraListener;)V", "GetAddCameraListener_Lcom_yandex_mapkit_map_CameraListener_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void AddCameraListener(ICameraListener p0);

        [Register("addInputListener", "(Lcom/yandex/mapkit/map/InputListener;)V", "GetAddInputListener_Lcom_yandex_mapkit_map_InputListener_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void AddInputListener(IInputListener p0);

        [Register("addTapListener", "(Lcom/yandex/mapkit/layers/GeoObjectTapListener;)V", "GetAddTapListener_Lcom_yandex_mapkit_layers_GeoObjectTapListener_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void AddTapListener(IGeoObjectTapListener p0);

        /// <summary>
        /// The Java signature takes a String, LayerOptions and CreateTileDataSource and returns a
        /// Layer, which arrives here as ILayer.
        /// </summary>
        [Register("addTileLayer", "(Ljava/lang/String;Lcom/yandex/mapkit/layers/LayerOptions;Lcom/yandex/mapkit/map/CreateTileDataSource;)Lcom/yandex/mapkit/layers/Layer;", "GetAddTileLayer_Ljava_lang_String_Lcom_yandex_mapkit_layers_LayerOptions_Lcom_yandex_mapkit_map_CreateTileDataSource_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        ILayer AddTileLayer(string p0, LayerOptions p1, ICreateTileDataSource p2);

        /// <summary>
        /// All three overloads bind to the same Java method cameraPosition. C# forbids a method
        /// named like the CameraPosition property, so the managed name gets an Invoke prefix.
        /// </summary>
        [Register("cameraPosition", "(Lcom/yandex/mapkit/geometry/Geometry;)Lcom/yandex/mapkit/map/CameraPosition;", "GetInvokeCameraPosition_Lcom_yandex_mapkit_geometry_Geometry_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        CameraPosition InvokeCameraPosition(Geometry.Geometry p0);

        /// <summary>
        /// This overload differs from the previous one only by the ScreenRect argument, which shows
        /// up in the JNI signature as the extra Lcom/yandex/mapkit/ScreenRect; entry.
        /// </summary>
        [Register("cameraPosition", "(Lcom/yandex/mapkit/geometry/Geometry;Lcom/yandex/mapkit/ScreenRect;)Lcom/yandex/mapkit/map/CameraPosition;", "GetInvokeCameraPosition_Lcom_yandex_mapkit_geometry_Geometry_Lcom_yandex_mapkit_ScreenRect_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        CameraPosition InvokeCameraPosition(Geometry.Geometry p0, ScreenRect p1);

        /// <summary>
        /// "FF" in the signature is two Java floats placed between the Geometry and the ScreenRect,
        /// matching p1 and p2 here.
        /// </summary>
        [Register("cameraPosition", "(Lcom/yandex/mapkit/geometry/Geometry;FFLcom/yandex/mapkit/ScreenRect;)Lcom/yandex/mapkit/map/CameraPosition;", "GetInvokeCameraPosition_Lcom_yandex_mapkit_geometry_Geometry_FFLcom_yandex_mapkit_ScreenRect_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        CameraPosition InvokeCameraPosition(Geometry.Geometry p0, float p1, float p2, ScreenRect p3);

        [Register("deselectGeoObject", "()V", "GetDeselectGeoObjectHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void DeselectGeoObject();

        /// <summary>
        /// This overload has no animation and no callback. The next overload adds both.
        /// </summary>
        [Register("move", "(Lcom/yandex/mapkit/map/CameraPosition;)V", "GetMove_Lcom_yandex_mapkit_map_CameraPosition_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void Move(CameraPosition p0);

        /// <summary>
        /// The third parameter is the nested Map$CameraCallback interface declared at the end of
        /// this interface. ICameraCallbackInvoker implements it.
        /// </summary>
        [Register("move", "(Lcom/yandex/mapkit/map/CameraPosition;Lcom/yandex/mapkit/Animation;Lcom/yandex/mapkit/map/Map$CameraCallback;)V", "GetMove_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_Animation_Lcom_yandex_mapkit_map_Map_CameraCallback_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void Move(CameraPosition p0, Animation p1, ICameraCallback p2);

        /// <summary>
        /// Declared as a method, not a property. It maps to Java projection() and returns a
        /// Projection from the geometry.geo package.
        /// </summary>
        [Register("projection", "()Lcom/yandex/mapkit/geometry/geo/Projection;", "GetProjectionHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        IProjection Projection();

        [Register("removeCameraListener", "(Lcom/yandex/mapkit/map/CameraListener;)V", "GetRemoveCameraListener_Lcom_yandex_mapkit_map_CameraListener_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void RemoveCameraListener(ICameraListener p0);

        [Register("removeInputListener", "(Lcom/yandex/mapkit/map/InputListener;)V", "GetRemoveInputListener_Lcom_yandex_mapkit_map_InputListener_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void RemoveInputListener(IInputListener p0);

        [Register("removeTapListener", "(Lcom/yandex/mapkit/layers/GeoObjectTapListener;)V", "GetRemoveTapListener_Lcom_yandex_mapkit_layers_GeoObjectTapListener_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void RemoveTapListener(IGeoObjectTapListener p0);

        [Register("resetMapStyles", "()V", "GetResetMapStylesHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void ResetMapStyles();

        /// <summary>
        /// Takes a GeoObjectSelectionMetadata. DeselectGeoObject above takes no arguments.
        /// </summary>
        [Register("selectGeoObject", "(Lcom/yandex/mapkit/map/GeoObjectSelectionMetadata;)V", "GetSelectGeoObject_Lcom_yandex_mapkit_map_GeoObjectSelectionMetadata_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void SelectGeoObject(GeoObjectSelectionMetadata p0);

        [Register("set2DMode", "(Z)V", "GetSet2DMode_ZHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void Set2DMode(bool p0);

        /// <summary>
        /// Declared as a single setter method with no getter and no matching remove method.
        /// </summary>
        [Register("setMapLoadedListener", "(Lcom/yandex/mapkit/map/MapLoadedListener;)V", "GetSetMapLoadedListener_Lcom_yandex_mapkit_map_MapLoadedListener_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void SetMapLoadedListener(IMapLoadedListener p0);

        /// <summary>
        /// The Z return in (ILjava/lang/String;)Z is the Java boolean result, passed straight
        /// through as bool.
        /// </summary>
        [Register("setMapStyle", "(ILjava/lang/String;)Z", "GetSetMapStyle_ILjava_lang_String_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        bool SetMapStyle(int p0, string p1);

        /// <summary>
        /// Same Java name as the overload above, but without the int argument.
        /// </summary>
        [Register("setMapStyle", "(Ljava/lang/String;)Z", "GetSetMapStyle_Ljava_lang_String_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        bool SetMapStyle(string p0);

        /// <summary>
        /// Takes an explicit CameraPosition, unlike the VisibleRegion property. It is renamed with
        /// Invoke for the same reason as InvokeCameraPosition.
        /// </summary>
        [Register("visibleRegion", "(Lcom/yandex/mapkit/map/CameraPosition;)Lcom/yandex/mapkit/map/VisibleRegion;", "GetInvokeVisibleRegion_Lcom_yandex_mapkit_map_CameraPosition_Handler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        VisibleRegion InvokeVisibleRegion(CameraPosition p0);

        [Register("wipe", "()V", "GetWipeHandler:Com.Yandex.Mapkit.Map.IMapInvoker, YandexMaps.AndroidBinding")]
        void Wipe();

        /// <summary>
        /// DoNotGenerateAcw = true means no Java-side wrapper class is produced for this type. It
        /// only ever wraps Java objects that already exist.
        /// </summary>
        [Register("com/yandex/mapkit/map/Map$CameraCallback", DoNotGenerateAcw = true)]
        internal class ICameraCallbackInvoker : Object, ICameraCallback
        {
            /// <summary>
            /// Shared by all instances. It resolves the Java interface type and records
            /// ICameraCallbackInvoker as the managed peer type.
            /// </summary>
            private static readonly JniPeerMembers _members = new XAPeerMembers("com/yandex/mapkit/map/Map$CameraCallback", typeof(ICameraCallbackInvoker));

            /// <summary>
            /// A global reference to the runtime class of the wrapped Java object. It is created in
            /// the constructor and released in Dispose.
            /// </summary>
            private nint class_ref;

            /// <summary>
            /// Runs in the constructor initializer, before the Object base stores the handle. A
            /// handle that is not a CameraCallback therefore throws InvalidCastException without
            /// ever being wrapped.
            /// </summary>
            private static nint Validate(nint handle)
            {
                if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                {
                    throw new InvalidCastException($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance(handle)}' to type '{"com.yandex.mapkit.map.Map.CameraCallback"}'.");
                }
                return handle;
            }

            /// <summary>
            /// Static, so the delegate created by GetOnMoveFinished_ZHandler is built once and
            /// reused for every instance.
            /// </summary>
            private static Delegate cb_onMoveFinished_Z;

            /// <summary>
            /// Cached per instance because it is looked up against that instance's class_ref. It
            /// stays zero until the first OnMoveFinished call.
            /// </summary>
            private nint id_onMoveFinished_Z;

            /// <summary>
            /// The handle of the declared interface type from _members, not of the concrete class.
            /// Validate tests against it.
            /// </summary>
            private static nint java_class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            public override JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            /// <summary>
            /// Returns the concrete class held in class_ref.
            /// </summary>
            protected override nint ThresholdClass
            {
                get { return class_ref; }
            }

            protected override Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            public static ICameraCallback GetObject(nint handle, JniHandleOwnership transfer)
            {
                return Object.GetObject<ICameraCallback>(handle, transfer);
            }

            /// <summary>
            /// Deletes the global class reference once, then zeroes it. A second Dispose call
            /// therefore skips DeleteGlobalRef before the base cleanup runs.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef(class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose(disposing);
            }

            public ICameraCallbackInvoker(nint handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
            {
                // GetObjectClass returns a local reference, valid only in the current JNI frame.
                // It is promoted to a global reference so it survives for the object's lifetime,
                // and then the local reference is freed.
                var localClass = JNIEnv.GetObjectClass(base.Handle);
                class_ref = JNIEnv.NewGlobalRef(localClass);
                JNIEnv.DeleteLocalRef(localClass);
            }

            /// <summary>
            /// The handler named in ICameraCallback's Register connector. It builds the delegate
            /// around n_OnMoveFinished_Z on first request and caches it in cb_onMoveFinished_Z.
            /// </summary>
            private static Delegate GetOnMoveFinished_ZHandler()
            {
                if (cb_onMoveFinished_Z == null)
                    cb_onMoveFinished_Z = JNINativeWrapper.CreateDelegate((_JniMarshal_PPZ_V)n_OnMoveFinished_Z);
                return cb_onMoveFinished_Z;
            }

#pragma warning disable CS0169
            // This method is called by the JNI marshaler
            private static void n_OnMoveFinished_Z(nint jnienv, nint native__this, bool p0)
            {
                // DoNotTransfer leaves ownership of native__this with the Java caller. The managed
                // object is found or wrapped, and the bool is forwarded unchanged to its
                // OnMoveFinished.
                GetObject<ICameraCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnMoveFinished(p0);
            }
#pragma warning restore CS0169

            /// <summary>
            /// The managed-to-Java direction. The first call resolves onMoveFinished with signature
            /// (Z)V on class_ref, and later calls reuse the cached ID.
            /// </summary>
            public unsafe void OnMoveFinished(bool finished)
            {
                if (id_onMoveFinished_Z == IntPtr.Zero)
                    id_onMoveFinished_Z = JNIEnv.GetMethodID(class_ref, "onMoveFinished", "(Z)V");
                // One stack-allocated JValue holds the single boolean argument in the layout JNI
                // expects.
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(finished);
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onMoveFinished_Z, __args);
            }
        }

        /// <summary>
        /// Names ICameraCallbackInvoker as the wrapper used when a Java CameraCallback reaches
        /// managed code.
        /// </summary>
        [global::Android.Runtime.Register("com/yandex/mapkit/map/Map$CameraCallback", "", "Com.Yandex.Mapkit.Map.IMap/ICameraCallbackInvoker")]
        public interface ICameraCallback : global::Android.Runtime.IJavaObject
        {

            /// <summary>
            /// The connector points at GetOnMoveFinished_ZHandler in ICameraCallbackInvoker, which
            /// supplies the delegate Java calls.
            /// </summary>
            [global::Android.Runtime.Register("onMoveFinished", "(Z)V", "GetOnMoveFinished_ZHandler:Com.Yandex.Mapkit.Map.IMap/ICameraCallbackInvoker, YandexMaps.AndroidBinding")]
            void OnMoveFinished(bool p0);
        }
    }
}
