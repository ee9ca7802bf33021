/*
 * Declares C# interfaces that mirror Java interfaces in the com.yandex.mapkit packages, so .NET
 * code on Android can call the Java map library and implement its listener callbacks. Each
 * interface has a Register attribute with the Java type path and the name of an Invoker type. Each
 * member has a Register with the Java method name, its JNI signature and a connector string that
 * names a static handler getter on that Invoker in the YandexMaps.AndroidBinding assembly. Calls
 * go from a C# member to the registered Java method, and Java calls into managed implementations
 * come back through those handlers. The using directive lets the short Register name resolve to
 * Android.Runtime.RegisterAttribute.
 */
using Android.Runtime;

namespace Com.Yandex.Mapkit {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']"
	[Register ("com/yandex/mapkit/MapKit", "", "Com.Yandex.Mapkit.IMapKitInvoker")]
	public partial interface IMapKit : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// Get-only property bound to the Java getter isValid. The JNI signature ()Z means no
		/// arguments and a Java boolean result, which surfaces here as a C# bool. Only a get
		/// accessor is registered, so C# callers can read it but not assign it. A managed class
		/// implementing IMapKit must supply the getter that Java reaches through the
		/// GetIsValidHandler connector. The same isValid pattern repeats on several interfaces
		/// below. Each copy points at its own Invoker type, so editing one does not change the
		/// others.
		/// </summary>
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
			get;
		}
		/// <summary>
		/// Maps the Java method getOfflineCacheManager to a C# property. The Java get prefix is
		/// dropped from the C# name, but the Register string keeps it, and that string is what the
		/// runtime looks up. The signature ()Lcom/yandex/mapkit/offline_cache/OfflineCacheManager;
		/// takes nothing and returns that Java type. The binding wraps the returned reference as
		/// IOfflineCacheManager. If the Java package or class path changes, this signature and the
		/// Register on the matching interface must change together, or the method lookup will fail.
		/// </summary>
		global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager OfflineCacheManager {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='getOfflineCacheManager' and count(parameter)=0]"
			[Register ("getOfflineCacheManager", "()Lcom/yandex/mapkit/offline_cache/OfflineCacheManager;", "GetGetOfflineCacheManagerHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
			get;
		}
		/// <summary>
		/// In JNI notation an object type is written as L, then the slash-separated class path,
		/// then a semicolon. So ()Lcom/yandex/mapkit/storage/StorageManager; reads as a method with
		/// no arguments that returns com.yandex.mapkit.storage.StorageManager. Here that return is
		/// typed as the managed IStorageManager. Only a getter is registered in this declaration,
		/// so C# code obtains the storage manager through this property but cannot assign one.
		/// </summary>
		global::Com.Yandex.Mapkit.Storage.IStorageManager StorageManager {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='getStorageManager' and count(parameter)=0]"
			[Register ("getStorageManager", "()Lcom/yandex/mapkit/storage/StorageManager;", "GetGetStorageManagerHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
			get;
		}
		/// <summary>
		/// Bound to getVersion with signature ()Ljava/lang/String;, a Java String return that the
		/// binding marshals to a C# string. This is the last property of IMapKit. The members after
		/// it are plain methods, each with its own Register. Overloads are told apart only by their
		/// JNI signatures. For example, the two createLocationManager forms differ by ()… versus
		/// (Lcom/yandex/runtime/sensors/LocationActivityType;)…, and the two createMapWindow forms
		/// differ by a trailing F, a Java float. Editing one overload's signature string without
		/// the other would bind it to the wrong Java method.
		/// </summary>
		string Version {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='getVersion' and count(parameter)=0]"
			[Register ("getVersion", "()Ljava/lang/String;", "GetGetVersionHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createDummyLocationManager' and count(parameter)=0]"
		[Register ("createDummyLocationManager", "()Lcom/yandex/mapkit/location/DummyLocationManager;", "GetCreateDummyLocationManagerHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Location.IDummyLocationManager CreateDummyLocationManager ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createLocationManager' and count(parameter)=0]"
		[Register ("createLocationManager", "()Lcom/yandex/mapkit/location/LocationManager;", "GetCreateLocationManagerHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Location.ILocationManager CreateLocationManager ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createLocationManager' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.sensors.LocationActivityType']]"
		[Register ("createLocationManager", "(Lcom/yandex/runtime/sensors/LocationActivityType;)Lcom/yandex/mapkit/location/LocationManager;", "GetCreateLocationManager_Lcom_yandex_runtime_sensors_LocationActivityType_Handler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Location.ILocationManager CreateLocationManager (global::Com.Yandex.Runtime.Sensors.LocationActivityType p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createLocationSimulator' and count(parameter)=0]"
		[Register ("createLocationSimulator", "()Lcom/yandex/mapkit/location/LocationSimulator;", "GetCreateLocationSimulatorHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Location.ILocationSimulator CreateLocationSimulator ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createLocationSimulator' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.Polyline']]"
		[Register ("createLocationSimulator", "(Lcom/yandex/mapkit/geometry/Polyline;)Lcom/yandex/mapkit/location/LocationSimulator;", "GetCreateLocationSimulator_Lcom_yandex_mapkit_geometry_Polyline_Handler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Location.ILocationSimulator CreateLocationSimulator (global::Com.Yandex.Mapkit.Geometry.Polyline p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createMapWindow' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.view.PlatformView']]"
		[Register ("createMapWindow", "(Lcom/yandex/runtime/view/PlatformView;)Lcom/yandex/mapkit/map/MapWindow;", "GetCreateMapWindow_Lcom_yandex_runtime_view_PlatformView_Handler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Map.IMapWindow CreateMapWindow (global::Com.Yandex.Runtime.View.IPlatformView p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createMapWindow' and count(parameter)=2 and parameter[1][@type='com.yandex.runtime.view.PlatformView'] and parameter[2][@type='float']]"
		[Register ("createMapWindow", "(Lcom/yandex/runtime/view/PlatformView;F)Lcom/yandex/mapkit/map/MapWindow;", "GetCreateMapWindow_Lcom_yandex_runtime_view_PlatformView_FHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Map.IMapWindow CreateMapWindow (global::Com.Yandex.Runtime.View.IPlatformView p0, float p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createTrafficLayer' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.map.MapWindow']]"
		[Register ("createTrafficLayer", "(Lcom/yandex/mapkit/map/MapWindow;)Lcom/yandex/mapkit/traffic/TrafficLayer;", "GetCreateTrafficLayer_Lcom_yandex_mapkit_map_MapWindow_Handler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Traffic.ITrafficLayer CreateTrafficLayer (global::Com.Yandex.Mapkit.Map.IMapWindow p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='createUserLocationLayer' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.map.MapWindow']]"
		[Register ("createUserLocationLayer", "(Lcom/yandex/mapkit/map/MapWindow;)Lcom/yandex/mapkit/user_location/UserLocationLayer;", "GetCreateUserLocationLayer_Lcom_yandex_mapkit_map_MapWindow_Handler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.User_location.IUserLocationLayer CreateUserLocationLayer (global::Com.Yandex.Mapkit.Map.IMapWindow p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='onStart' and count(parameter)=0]"
		[Register ("onStart", "()V", "GetOnStartHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		void OnStart ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='onStop' and count(parameter)=0]"
		[Register ("onStop", "()V", "GetOnStopHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		void OnStop ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='resetLocationManagerToDefault' and count(parameter)=0]"
		[Register ("resetLocationManagerToDefault", "()V", "GetResetLocationManagerToDefaultHandler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		void ResetLocationManagerToDefault ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='setApiKey' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setApiKey", "(Ljava/lang/String;)V", "GetSetApiKey_Ljava_lang_String_Handler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		void SetApiKey (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='setLocationManager' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.LocationManager']]"
		[Register ("setLocationManager", "(Lcom/yandex/mapkit/location/LocationManager;)V", "GetSetLocationManager_Lcom_yandex_mapkit_location_LocationManager_Handler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		void SetLocationManager (global::Com.Yandex.Mapkit.Location.ILocationManager p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit']/interface[@name='MapKit']/method[@name='setUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setUserId", "(Ljava/lang/String;)V", "GetSetUserId_Ljava_lang_String_Handler:Com.Yandex.Mapkit.IMapKitInvoker, YandexMaps.AndroidBinding")]
		void SetUserId (string p0);

	}
}

namespace Com.Yandex.Mapkit.Geometry.Geo {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/interface[@name='Projection']"
	[Register ("com/yandex/mapkit/geometry/geo/Projection", "", "Com.Yandex.Mapkit.Geometry.Geo.IProjectionInvoker")]
	public partial interface IProjection : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/interface[@name='Projection']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Geometry.Geo.IProjectionInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/interface[@name='Projection']/method[@name='worldToXY' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.geometry.Point'] and parameter[2][@type='int']]"
		[Register ("worldToXY", "(Lcom/yandex/mapkit/geometry/Point;I)Lcom/yandex/mapkit/geometry/geo/XYPoint;", "GetWorldToXY_Lcom_yandex_mapkit_geometry_Point_IHandler:Com.Yandex.Mapkit.Geometry.Geo.IProjectionInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint WorldToXY (global::Com.Yandex.Mapkit.Geometry.Point p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/interface[@name='Projection']/method[@name='xyToWorld' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.geometry.geo.XYPoint'] and parameter[2][@type='int']]"
		[Register ("xyToWorld", "(Lcom/yandex/mapkit/geometry/geo/XYPoint;I)Lcom/yandex/mapkit/geometry/Point;", "GetXyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_IHandler:Com.Yandex.Mapkit.Geometry.Geo.IProjectionInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Geometry.Point XyToWorld (global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint p0, int p1);

	}
}

namespace Com.Yandex.Mapkit.Images {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.images']/interface[@name='ImageUrlProvider']"
	[Register ("com/yandex/mapkit/images/ImageUrlProvider", "", "Com.Yandex.Mapkit.Images.IImageUrlProviderInvoker")]
	public partial interface IImageUrlProvider : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.images']/interface[@name='ImageUrlProvider']/method[@name='formatUrl' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.images.ImageDataDescriptor']]"
		[Register ("formatUrl", "(Lcom/yandex/mapkit/images/ImageDataDescriptor;)Ljava/lang/String;", "GetFormatUrl_Lcom_yandex_mapkit_images_ImageDataDescriptor_Handler:Com.Yandex.Mapkit.Images.IImageUrlProviderInvoker, YandexMaps.AndroidBinding")]
		string FormatUrl (global::Com.Yandex.Mapkit.Images.ImageDataDescriptor p0);

	}
}

namespace Com.Yandex.Mapkit.Layers {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSource']"
	[Register ("com/yandex/mapkit/layers/DataSource", "", "Com.Yandex.Mapkit.Layers.IDataSourceInvoker")]
	public partial interface IDataSource : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// Bound to getId with signature ()Ljava/lang/String;, so the Java String result arrives as
		/// a C# string. The invalidate method below takes a String and returns nothing. Its
		/// signature (Ljava/lang/String;)V ends in V, the JNI code for void. The shown code does
		/// not tie that string argument to this Id value, so treat them as separate inputs unless
		/// the Java library documents otherwise.
		/// </summary>
		string Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSource']/method[@name='getId' and count(parameter)=0]"
			[Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler:Com.Yandex.Mapkit.Layers.IDataSourceInvoker, YandexMaps.AndroidBinding")]
			get;
		}
		/// <summary>
		/// Get-only isValid binding whose connector points at IDataSourceInvoker. IDataSourceLayer
		/// below declares isValid and invalidate with identical JNI signatures, but its connectors
		/// name IDataSourceLayerInvoker instead. If a Register line is copied between these two
		/// interfaces without updating the Invoker name, the handler lookup would bind to the wrong
		/// type.
		/// </summary>
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSource']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Layers.IDataSourceInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSource']/method[@name='invalidate' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("invalidate", "(Ljava/lang/String;)V", "GetInvalidate_Ljava_lang_String_Handler:Com.Yandex.Mapkit.Layers.IDataSourceInvoker, YandexMaps.AndroidBinding")]
		void Invalidate (string p0);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']"
	[Register ("com/yandex/mapkit/layers/DataSourceLayer", "", "Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker")]
	public partial interface IDataSourceLayer : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// Read-write property built from two Java methods, each with its own Register. The getter
		/// is isActive with ()Z. The setter is setActive with (Z)V: it takes a Java boolean and
		/// returns void. Each accessor has its own connector, so a managed class implementing
		/// IDataSourceLayer must provide both and keep them consistent. A read and a write are
		/// separate calls into Java, and nothing in this binding caches the value between them.
		/// </summary>
		bool Active {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='isActive' and count(parameter)=0]"
			[Register ("isActive", "()Z", "GetIsActiveHandler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
			get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='setActive' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setActive", "(Z)V", "GetSetActive_ZHandler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
			set;
		}
		/// <summary>
		/// Get-only isValid with ()Z for the data-source layer. Most methods that follow (clear,
		/// remove and resetStyles) share the signature ()V: no arguments and no result. setStyle is
		/// the exception. Its signature (ILjava/lang/String;)Z takes a Java int and a String and
		/// returns a boolean, which the C# SetStyle passes back as bool. The listener setters take
		/// managed interface types. The object passed in is the one Java later calls through that
		/// listener's own connector.
		/// </summary>
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='clear' and count(parameter)=0]"
		[Register ("clear", "()V", "GetClearHandler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
		void Clear ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='invalidate' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("invalidate", "(Ljava/lang/String;)V", "GetInvalidate_Ljava_lang_String_Handler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
		void Invalidate (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='remove' and count(parameter)=0]"
		[Register ("remove", "()V", "GetRemoveHandler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
		void Remove ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='resetStyles' and count(parameter)=0]"
		[Register ("resetStyles", "()V", "GetResetStylesHandler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
		void ResetStyles ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='setDataSourceListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.layers.DataSourceListener']]"
		[Register ("setDataSourceListener", "(Lcom/yandex/mapkit/layers/DataSourceListener;)V", "GetSetDataSourceListener_Lcom_yandex_mapkit_layers_DataSourceListener_Handler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
		void SetDataSourceListener (global::Com.Yandex.Mapkit.Layers.IDataSourceListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='setLayerLoadedListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.layers.LayerLoadedListener']]"
		[Register ("setLayerLoadedListener", "(Lcom/yandex/mapkit/layers/LayerLoadedListener;)V", "GetSetLayerLoadedListener_Lcom_yandex_mapkit_layers_LayerLoadedListener_Handler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
		void SetLayerLoadedListener (global::Com.Yandex.Mapkit.Layers.ILayerLoadedListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceLayer']/method[@name='setStyle' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[Register ("setStyle", "(ILjava/lang/String;)Z", "GetSetStyle_ILjava_lang_String_Handler:Com.Yandex.Mapkit.Layers.IDataSourceLayerInvoker, YandexMaps.AndroidBinding")]
		bool SetStyle (int p0, string p1);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceListener']"
	[Register ("com/yandex/mapkit/layers/DataSourceListener", "", "Com.Yandex.Mapkit.Layers.IDataSourceListenerInvoker")]
	public partial interface IDataSourceListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='DataSourceListener']/method[@name='onDataSourceUpdated' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.layers.DataSource']]"
		[Register ("onDataSourceUpdated", "(Lcom/yandex/mapkit/layers/DataSource;)V", "GetOnDataSourceUpdated_Lcom_yandex_mapkit_layers_DataSource_Handler:Com.Yandex.Mapkit.Layers.IDataSourceListenerInvoker, YandexMaps.AndroidBinding")]
		void OnDataSourceUpdated (global::Com.Yandex.Mapkit.Layers.IDataSource p0);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='GeoObjectTapEvent']"
	[Register ("com/yandex/mapkit/layers/GeoObjectTapEvent", "", "Com.Yandex.Mapkit.Layers.IGeoObjectTapEventInvoker")]
	public partial interface IGeoObjectTapEvent : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		global::Com.Yandex.Mapkit.GeoObject GeoObject {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='GeoObjectTapEvent']/method[@name='getGeoObject' and count(parameter)=0]"
			[Register ("getGeoObject", "()Lcom/yandex/mapkit/GeoObject;", "GetGetGeoObjectHandler:Com.Yandex.Mapkit.Layers.IGeoObjectTapEventInvoker, YandexMaps.AndroidBinding")]
			get;
		}
		/// <summary>
		/// Get-only isValid on the tap event, with signature ()Z. The listener interface that
		/// follows receives this event through onObjectTap. Its signature
		/// (Lcom/yandex/mapkit/layers/GeoObjectTapEvent;)Z ends in Z, so OnObjectTap returns a
		/// bool. When a managed class implements that listener, the bool it returns is marshalled
		/// back to the Java code that made the call.
		/// </summary>
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='GeoObjectTapEvent']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Layers.IGeoObjectTapEventInvoker, YandexMaps.AndroidBinding")]
			get;
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='GeoObjectTapListener']"
	[Register ("com/yandex/mapkit/layers/GeoObjectTapListener", "", "Com.Yandex.Mapkit.Layers.IGeoObjectTapListenerInvoker")]
	public partial interface IGeoObjectTapListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='GeoObjectTapListener']/method[@name='onObjectTap' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.layers.GeoObjectTapEvent']]"
		[Register ("onObjectTap", "(Lcom/yandex/mapkit/layers/GeoObjectTapEvent;)Z", "GetOnObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_Handler:Com.Yandex.Mapkit.Layers.IGeoObjectTapListenerInvoker, YandexMaps.AndroidBinding")]
		bool OnObjectTap (global::Com.Yandex.Mapkit.Layers.IGeoObjectTapEvent p0);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='Layer']"
	[Register ("com/yandex/mapkit/layers/Layer", "", "Com.Yandex.Mapkit.Layers.ILayerInvoker")]
	public partial interface ILayer : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// Get-only isValid on ILayer with signature ()Z. The next member, DataSourceLayer(), is a
		/// method rather than a property. Its Java name dataSourceLayer has no get prefix, so it
		/// keeps the method form, even though it takes no arguments and returns an
		/// IDataSourceLayer. remove is ()V. ILayerLoadedListener's onLayerLoaded is also ()V, so a
		/// managed implementation receives no arguments and returns nothing to Java.
		/// </summary>
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='Layer']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Layers.ILayerInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='Layer']/method[@name='dataSourceLayer' and count(parameter)=0]"
		[Register ("dataSourceLayer", "()Lcom/yandex/mapkit/layers/DataSourceLayer;", "GetDataSourceLayerHandler:Com.Yandex.Mapkit.Layers.ILayerInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Layers.IDataSourceLayer DataSourceLayer ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='Layer']/method[@name='remove' and count(parameter)=0]"
		[Register ("remove", "()V", "GetRemoveHandler:Com.Yandex.Mapkit.Layers.ILayerInvoker, YandexMaps.AndroidBinding")]
		void Remove ();

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='LayerLoadedListener']"
	[Register ("com/yandex/mapkit/layers/LayerLoadedListener", "", "Com.Yandex.Mapkit.Layers.ILayerLoadedListenerInvoker")]
	public partial interface ILayerLoadedListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='LayerLoadedListener']/method[@name='onLayerLoaded' and count(parameter)=0]"
		[Register ("onLayerLoaded", "()V", "GetOnLayerLoadedHandler:Com.Yandex.Mapkit.Layers.ILayerLoadedListenerInvoker, YandexMaps.AndroidBinding")]
		void OnLayerLoaded ();

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='ObjectEvent']"
	[Register ("com/yandex/mapkit/layers/ObjectEvent", "", "Com.Yandex.Mapkit.Layers.IObjectEventInvoker")]
	public partial interface IObjectEvent : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// isValid, with signature ()Z, is the only member IObjectEvent declares here. A managed
		/// implementer therefore needs only this getter, which Java reaches through the
		/// GetIsValidHandler connector on IObjectEventInvoker.
		/// </summary>
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='ObjectEvent']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Layers.IObjectEventInvoker, YandexMaps.AndroidBinding")]
			get;
		}

	}
}

namespace Com.Yandex.Mapkit.Location {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='DummyLocationManager']"
	[Register ("com/yandex/mapkit/location/DummyLocationManager", "", "Com.Yandex.Mapkit.Location.IDummyLocationManagerInvoker")]
	public partial interface IDummyLocationManager : global::Com.Yandex.Mapkit.Location.ILocationManager, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='DummyLocationManager']/method[@name='setLocation' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.Location']]"
		[Register ("setLocation", "(Lcom/yandex/mapkit/location/Location;)V", "GetSetLocation_Lcom_yandex_mapkit_location_Location_Handler:Com.Yandex.Mapkit.Location.IDummyLocationManagerInvoker, YandexMaps.AndroidBinding")]
		void SetLocation (global::Com.Yandex.Mapkit.Location.Location p0);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationListener']"
	[Register ("com/yandex/mapkit/location/LocationListener", "", "Com.Yandex.Mapkit.Location.ILocationListenerInvoker")]
	public partial interface ILocationListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationListener']/method[@name='onLocationStatusUpdated' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.LocationStatus']]"
		[Register ("onLocationStatusUpdated", "(Lcom/yandex/mapkit/location/LocationStatus;)V", "GetOnLocationStatusUpdated_Lcom_yandex_mapkit_location_LocationStatus_Handler:Com.Yandex.Mapkit.Location.ILocationListenerInvoker, YandexMaps.AndroidBinding")]
		void OnLocationStatusUpdated (global::Com.Yandex.Mapkit.Location.LocationStatus p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationListener']/method[@name='onLocationUpdated' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.Location']]"
		[Register ("onLocationUpdated", "(Lcom/yandex/mapkit/location/Location;)V", "GetOnLocationUpdated_Lcom_yandex_mapkit_location_Location_Handler:Com.Yandex.Mapkit.Location.ILocationListenerInvoker, YandexMaps.AndroidBinding")]
		void OnLocationUpdated (global::Com.Yandex.Mapkit.Location.Location p0);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationManager']"
	[Register ("com/yandex/mapkit/location/LocationManager", "", "Com.Yandex.Mapkit.Location.ILocationManagerInvoker")]
	public partial interface ILocationManager : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationManager']/method[@name='requestSingleUpdate' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.LocationListener']]"
		[Register ("requestSingleUpdate", "(Lcom/yandex/mapkit/location/LocationListener;)V", "GetRequestSingleUpdate_Lcom_yandex_mapkit_location_LocationListener_Handler:Com.Yandex.Mapkit.Location.ILocationManagerInvoker, YandexMaps.AndroidBinding")]
		void RequestSingleUpdate (global::Com.Yandex.Mapkit.Location.ILocationListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationManager']/method[@name='resume' and count(parameter)=0]"
		[Register ("resume", "()V", "GetResumeHandler:Com.Yandex.Mapkit.Location.ILocationManagerInvoker, YandexMaps.AndroidBinding")]
		void Resume ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationManager']/method[@name='subscribeForLocationUpdates' and count(parameter)=6 and parameter[1][@type='double'] and parameter[2][@type='long'] and parameter[3][@type='double'] and parameter[4][@type='boolean'] and parameter[5][@type='com.yandex.mapkit.location.FilteringMode'] and parameter[6][@type='com.yandex.mapkit.location.LocationListener']]"
		[Register ("subscribeForLocationUpdates", "(DJDZLcom/yandex/mapkit/location/FilteringMode;Lcom/yandex/mapkit/location/LocationListener;)V", "GetSubscribeForLocationUpdates_DJDZLcom_yandex_mapkit_location_FilteringMode_Lcom_yandex_mapkit_location_LocationListener_Handler:Com.Yandex.Mapkit.Location.ILocationManagerInvoker, YandexMaps.AndroidBinding")]
		void SubscribeForLocationUpdates (double p0, long p1, double p2, bool p3, global::Com.Yandex.Mapkit.Location.FilteringMode p4, global::Com.Yandex.Mapkit.Location.ILocationListener p5);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationManager']/method[@name='suspend' and count(parameter)=0]"
		[Register ("suspend", "()V", "GetSuspendHandler:Com.Yandex.Mapkit.Location.ILocationManagerInvoker, YandexMaps.AndroidBinding")]
		void Suspend ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationManager']/method[@name='unsubscribe' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.LocationListener']]"
		[Register ("unsubscribe", "(Lcom/yandex/mapkit/location/LocationListener;)V", "GetUnsubscribe_Lcom_yandex_mapkit_location_LocationListener_Handler:Com.Yandex.Mapkit.Location.ILocationManagerInvoker, YandexMaps.AndroidBinding")]
		void Unsubscribe (global::Com.Yandex.Mapkit.Location.ILocationListener p0);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']"
	[Register ("com/yandex/mapkit/location/LocationSimulator", "", "Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker")]
	public partial interface ILocationSimulator : global::Com.Yandex.Mapkit.Location.ILocationManager, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// ILocationSimulator extends ILocationManager, as IDummyLocationManager does. A simulator
		/// or dummy can therefore be passed wherever ILocationManager is expected, such as
		/// IMapKit.SetLocationManager. It inherits SubscribeForLocationUpdates, whose signature
		/// (DJDZ…) reads as double, long, double, boolean, then a FilteringMode and a
		/// LocationListener. This Geometry property pairs getGeometry with ()…Polyline; and
		/// setGeometry with (…Polyline;)V. The same Polyline type is passed to the
		/// IMapKit.CreateLocationSimulator overload.
		/// </summary>
		global::Com.Yandex.Mapkit.Geometry.Polyline Geometry {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='getGeometry' and count(parameter)=0]"
			[Register ("getGeometry", "()Lcom/yandex/mapkit/geometry/Polyline;", "GetGetGeometryHandler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
			get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='setGeometry' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.Polyline']]"
			[Register ("setGeometry", "(Lcom/yandex/mapkit/geometry/Polyline;)V", "GetSetGeometry_Lcom_yandex_mapkit_geometry_Polyline_Handler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
			set;
		}
		/// <summary>
		/// Get-only binding of isActive with signature ()Z. Unlike DataSourceLayer.Active, no
		/// setter is registered, so C# code cannot assign it directly. The methods below that start
		/// and stop the simulation take a SimulationAccuracy and no arguments, respectively. The
		/// shown binding does not say how either one affects this value.
		/// </summary>
		bool IsActive {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='isActive' and count(parameter)=0]"
			[Register ("isActive", "()Z", "GetIsActiveHandler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
			get;
		}
		/// <summary>
		/// Read-write property bound to getSpeed with ()D and setSpeed with (D)V. D is a Java
		/// double, which maps straight to the C# double. polylinePosition has no get prefix, so it
		/// stays a method returning PolylinePosition. setLocationSpeedProviding takes a Java
		/// boolean (Z). Subscribing and unsubscribing each take an ILocationSimulatorListener,
		/// whose only callback, onSimulationFinished, is ()V. Pass the same listener instance to
		/// both calls so the unsubscribe refers to the object that was subscribed.
		/// </summary>
		double Speed {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='getSpeed' and count(parameter)=0]"
			[Register ("getSpeed", "()D", "GetGetSpeedHandler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
			get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='setSpeed' and count(parameter)=1 and parameter[1][@type='double']]"
			[Register ("setSpeed", "(D)V", "GetSetSpeed_DHandler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
			set;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='polylinePosition' and count(parameter)=0]"
		[Register ("polylinePosition", "()Lcom/yandex/mapkit/geometry/PolylinePosition;", "GetPolylinePositionHandler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Geometry.PolylinePosition PolylinePosition ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='setLocationSpeedProviding' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setLocationSpeedProviding", "(Z)V", "GetSetLocationSpeedProviding_ZHandler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
		void SetLocationSpeedProviding (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='startSimulation' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.SimulationAccuracy']]"
		[Register ("startSimulation", "(Lcom/yandex/mapkit/location/SimulationAccuracy;)V", "GetStartSimulation_Lcom_yandex_mapkit_location_SimulationAccuracy_Handler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
		void StartSimulation (global::Com.Yandex.Mapkit.Location.SimulationAccuracy p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='stopSimulation' and count(parameter)=0]"
		[Register ("stopSimulation", "()V", "GetStopSimulationHandler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
		void StopSimulation ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='subscribeForSimulatorEvents' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.LocationSimulatorListener']]"
		[Register ("subscribeForSimulatorEvents", "(Lcom/yandex/mapkit/location/LocationSimulatorListener;)V", "GetSubscribeForSimulatorEvents_Lcom_yandex_mapkit_location_LocationSimulatorListener_Handler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
		void SubscribeForSimulatorEvents (global::Com.Yandex.Mapkit.Location.ILocationSimulatorListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulator']/method[@name='unsubscribeFromSimulatorEvents' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.LocationSimulatorListener']]"
		[Register ("unsubscribeFromSimulatorEvents", "(Lcom/yandex/mapkit/location/LocationSimulatorListener;)V", "GetUnsubscribeFromSimulatorEvents_Lcom_yandex_mapkit_location_LocationSimulatorListener_Handler:Com.Yandex.Mapkit.Location.ILocationSimulatorInvoker, YandexMaps.AndroidBinding")]
		void UnsubscribeFromSimulatorEvents (global::Com.Yandex.Mapkit.Location.ILocationSimulatorListener p0);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulatorListener']"
	[Register ("com/yandex/mapkit/location/LocationSimulatorListener", "", "Com.Yandex.Mapkit.Location.ILocationSimulatorListenerInvoker")]
	public partial interface ILocationSimulatorListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.location']/interface[@name='LocationSimulatorListener']/method[@name='onSimulationFinished' and count(parameter)=0]"
		[Register ("onSimulationFinished", "()V", "GetOnSimulationFinishedHandler:Com.Yandex.Mapkit.Location.ILocationSimulatorListenerInvoker, YandexMaps.AndroidBinding")]
		void OnSimulationFinished ();

	}
}

namespace Com.Yandex.Mapkit.Logo {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.logo']/interface[@name='Logo']"
	[Register ("com/yandex/mapkit/logo/Logo", "", "Com.Yandex.Mapkit.Logo.ILogoInvoker")]
	public partial interface ILogo : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// Get-only isValid on ILogo with signature ()Z. The two setters after it are plain
		/// methods, not properties, because no matching getter is registered. setAlignment takes a
		/// com.yandex.mapkit.logo.Alignment and setPadding takes a com.yandex.mapkit.logo.Padding.
		/// Both signatures end in V, so neither returns a value to C#.
		/// </summary>
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.logo']/interface[@name='Logo']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Logo.ILogoInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.logo']/interface[@name='Logo']/method[@name='setAlignment' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.logo.Alignment']]"
		[Register ("setAlignment", "(Lcom/yandex/mapkit/logo/Alignment;)V", "GetSetAlignment_Lcom_yandex_mapkit_logo_Alignment_Handler:Com.Yandex.Mapkit.Logo.ILogoInvoker, YandexMaps.AndroidBinding")]
		void SetAlignment (global::Com.Yandex.Mapkit.Logo.Alignment p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.logo']/interface[@name='Logo']/method[@name='setPadding' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.logo.Padding']]"
		[Register ("setPadding", "(Lcom/yandex/mapkit/logo/Padding;)V", "GetSetPadding_Lcom_yandex_mapkit_logo_Padding_Handler:Com.Yandex.Mapkit.Logo.ILogoInvoker, YandexMaps.AndroidBinding")]
		void SetPadding (global::Com.Yandex.Mapkit.Logo.Padding p0);

	}
}
