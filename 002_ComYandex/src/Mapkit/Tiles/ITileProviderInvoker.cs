using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Yandex.Mapkit.Tiles;

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.tiles']/interface[@name='TileProvider']"
[global::Android.Runtime.Register ("com/yandex/mapkit/tiles/TileProvider", "", "Com.Yandex.Mapkit.Tiles.ITileProviderInvoker")]
public interface ITileProvider : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.tiles']/interface[@name='TileProvider']/method[@name='load' and count(parameter)=4 and parameter[1][@type='com.yandex.mapkit.TileId'] and parameter[2][@type='com.yandex.mapkit.Version'] and parameter[3][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;'] and parameter[4][@type='java.lang.String']]"
	[Register ("load", "(Lcom/yandex/mapkit/TileId;Lcom/yandex/mapkit/Version;Ljava/util/Map;Ljava/lang/String;)Lcom/yandex/mapkit/RawTile;", "GetLoad_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_Handler:Com.Yandex.Mapkit.Tiles.ITileProviderInvoker, YandexMaps.AndroidBinding")]
	RawTile? Load (TileId? p0, Version? p1, System.Collections.Generic.IDictionary<string, string>? p2, string? p3);

}

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.tiles']/interface[@name='UrlProvider']"
[global::Android.Runtime.Register ("com/yandex/mapkit/tiles/UrlProvider", "", "Com.Yandex.Mapkit.Tiles.IUrlProviderInvoker")]
public interface IUrlProvider : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.tiles']/interface[@name='UrlProvider']/method[@name='formatUrl' and count(parameter)=3 and parameter[1][@type='com.yandex.mapkit.TileId'] and parameter[2][@type='com.yandex.mapkit.Version'] and parameter[3][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
	[Register ("formatUrl", "(Lcom/yandex/mapkit/TileId;Lcom/yandex/mapkit/Version;Ljava/util/Map;)Ljava/lang/String;", "GetFormatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Handler:Com.Yandex.Mapkit.Tiles.IUrlProviderInvoker, YandexMaps.AndroidBinding")]
	string? FormatUrl (TileId? p0, Version? p1, System.Collections.Generic.IDictionary<string, string>? p2);

}
