using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Yandex.Runtime.Bindings;

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']"
[global::Android.Runtime.Register ("com/yandex/runtime/bindings/Archive", "", "Com.Yandex.Runtime.Bindings.IArchiveInvoker")]
public interface IArchive : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='android.graphics.PointF'] and parameter[2][@type='boolean']]"
	[Register ("add", "(Landroid/graphics/PointF;Z)Landroid/graphics/PointF;", "GetAdd_Landroid_graphics_PointF_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	global::Android.Graphics.PointF? Add (global::Android.Graphics.PointF? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=1 and parameter[1][@type='boolean']]"
	[Register ("add", "(Z)Z", "GetAdd_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	bool Add (bool p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=1 and parameter[1][@type='byte']]"
	[Register ("add", "(B)B", "GetAdd_BHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	sbyte Add (sbyte p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='boolean']]"
	[Register ("add", "([BZ)[B", "GetAdd_arrayBZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	byte[]? Add (byte[]? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=3 and parameter[1][@type='com.yandex.runtime.TypeDictionary<T>'] and parameter[2][@type='boolean'] and parameter[3][@type='com.yandex.runtime.bindings.ArchivingHandler&lt;T&gt;']]"
	[Register ("add", "(Lcom/yandex/runtime/TypeDictionary;ZLcom/yandex/runtime/bindings/ArchivingHandler;)Lcom/yandex/runtime/TypeDictionary;", "GetAdd_Lcom_yandex_runtime_TypeDictionary_ZLcom_yandex_runtime_bindings_ArchivingHandler_Handler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T"})]
	global::Com.Yandex.Runtime.ITypeDictionary? Add (global::Com.Yandex.Runtime.ITypeDictionary? p0, bool p1, global::Com.Yandex.Runtime.Bindings.IArchivingHandler? p2);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=1 and parameter[1][@type='double']]"
	[Register ("add", "(D)D", "GetAdd_DHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	double Add (double p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=1 and parameter[1][@type='float']]"
	[Register ("add", "(F)F", "GetAdd_FHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	float Add (float p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=1 and parameter[1][@type='int']]"
	[Register ("add", "(I)I", "GetAdd_IHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	int Add (int p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='java.lang.Boolean'] and parameter[2][@type='boolean']]"
	[Register ("add", "(Ljava/lang/Boolean;Z)Ljava/lang/Boolean;", "GetAdd_Ljava_lang_Boolean_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	global::Java.Lang.Boolean? Add (global::Java.Lang.Boolean? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='java.lang.Byte'] and parameter[2][@type='boolean']]"
	[Register ("add", "(Ljava/lang/Byte;Z)Ljava/lang/Byte;", "GetAdd_Ljava_lang_Byte_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	global::Java.Lang.Byte? Add (global::Java.Lang.Byte? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='java.lang.Double'] and parameter[2][@type='boolean']]"
	[Register ("add", "(Ljava/lang/Double;Z)Ljava/lang/Double;", "GetAdd_Ljava_lang_Double_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	global::Java.Lang.Double? Add (global::Java.Lang.Double? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='java.lang.Float'] and parameter[2][@type='boolean']]"
	[Register ("add", "(Ljava/lang/Float;Z)Ljava/lang/Float;", "GetAdd_Ljava_lang_Float_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	global::Java.Lang.Float? Add (global::Java.Lang.Float? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='java.lang.Integer'] and parameter[2][@type='boolean']]"
	[Register ("add", "(Ljava/lang/Integer;Z)Ljava/lang/Integer;", "GetAdd_Ljava_lang_Integer_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	global::Java.Lang.Integer? Add (global::Java.Lang.Integer? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='java.lang.Long'] and parameter[2][@type='boolean']]"
	[Register ("add", "(Ljava/lang/Long;Z)Ljava/lang/Long;", "GetAdd_Ljava_lang_Long_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	global::Java.Lang.Long? Add (global::Java.Lang.Long? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
	[Register ("add", "(Ljava/lang/String;Z)Ljava/lang/String;", "GetAdd_Ljava_lang_String_ZHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	string? Add (string? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=1 and parameter[1][@type='java.nio.ByteBuffer']]"
	[Register ("add", "(Ljava/nio/ByteBuffer;)Ljava/nio/ByteBuffer;", "GetAdd_Ljava_nio_ByteBuffer_Handler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	global::Java.Nio.ByteBuffer? Add (global::Java.Nio.ByteBuffer? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=3 and parameter[1][@type='java.util.List&lt;T&gt;'] and parameter[2][@type='boolean'] and parameter[3][@type='com.yandex.runtime.bindings.ArchivingHandler&lt;T&gt;']]"
	[Register ("add", "(Ljava/util/List;ZLcom/yandex/runtime/bindings/ArchivingHandler;)Ljava/util/List;", "GetAdd_Ljava_util_List_ZLcom_yandex_runtime_bindings_ArchivingHandler_Handler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T"})]
	global::System.Collections.IList? Add (global::System.Collections.IList? p0, bool p1, global::Com.Yandex.Runtime.Bindings.IArchivingHandler? p2);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=4 and parameter[1][@type='java.util.Map&lt;KeyT, ValueT&gt;'] and parameter[2][@type='boolean'] and parameter[3][@type='com.yandex.runtime.bindings.ArchivingHandler&lt;KeyT&gt;'] and parameter[4][@type='com.yandex.runtime.bindings.ArchivingHandler&lt;ValueT&gt;']]"
	[Register ("add", "(Ljava/util/Map;ZLcom/yandex/runtime/bindings/ArchivingHandler;Lcom/yandex/runtime/bindings/ArchivingHandler;)Ljava/util/Map;", "GetAdd_Ljava_util_Map_ZLcom_yandex_runtime_bindings_ArchivingHandler_Lcom_yandex_runtime_bindings_ArchivingHandler_Handler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "Key", "Value"})]
	global::System.Collections.IDictionary? Add (global::System.Collections.IDictionary? p0, bool p1, global::Com.Yandex.Runtime.Bindings.IArchivingHandler? p2, global::Com.Yandex.Runtime.Bindings.IArchivingHandler? p3);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=1 and parameter[1][@type='long']]"
	[Register ("add", "(J)J", "GetAdd_JHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	long Add (long p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=3 and parameter[1][@type='com.yandex.runtime.bindings.Serializable'] and parameter[2][@type='boolean'] and parameter[3][@type='java.lang.Class&lt;T&gt;']]"
	[Register ("add", "(Lcom/yandex/runtime/bindings/Serializable;ZLjava/lang/Class;)Lcom/yandex/runtime/bindings/Serializable;", "GetAdd_Lcom_yandex_runtime_bindings_Serializable_ZLjava_lang_Class_Handler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T extends com.yandex.runtime.bindings.Serializable"})]
	global::Java.Lang.Object? Add (global::Java.Lang.Object? p0, bool p1, global::Java.Lang.Class? p2);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=3 and parameter[1][@type='T'] and parameter[2][@type='boolean'] and parameter[3][@type='java.lang.Class&lt;T&gt;']]"
	[Register ("add", "(Ljava/lang/Enum;ZLjava/lang/Class;)Ljava/lang/Enum;", "GetAddEnum_Ljava_lang_Enum_ZLjava_lang_Class_Handler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T extends java.lang.Enum<T>"})]
	global::Java.Lang.Object? AddEnum (global::Java.Lang.Object? p0, bool p1, global::Java.Lang.Class? p2);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='add' and count(parameter)=2 and parameter[1][@type='T'] and parameter[2][@type='com.yandex.runtime.bindings.ArchivingHandler&lt;T&gt;']]"
	[Register ("add", "(Ljava/lang/Object;Lcom/yandex/runtime/bindings/ArchivingHandler;)Ljava/lang/Object;", "GetAdd_Ljava_lang_Object_Lcom_yandex_runtime_bindings_ArchivingHandler_Handler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T"})]
	global::Java.Lang.Object? Add (global::Java.Lang.Object? p0, global::Com.Yandex.Runtime.Bindings.IArchivingHandler? p1);

	/// <summary>
	/// This read-only flag shows which way the archive runs. Every Add overload returns a value, so
	/// the same call sequence can both write and read. When reading, callers should use the
	/// returned value rather than the argument they passed in. Reordering the Add calls on one side
	/// without the other would therefore misalign every field that follows.
	/// </summary>
	bool IsReader {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='Archive']/method[@name='isReader' and count(parameter)=0]"
		[Register ("isReader", "()Z", "GetIsReaderHandler:Com.Yandex.Runtime.Bindings.IArchiveInvoker, YandexMaps.AndroidBinding")]
		get;
	}

}

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='ArchivingHandler']"
[global::Android.Runtime.Register ("com/yandex/runtime/bindings/ArchivingHandler", "", "Com.Yandex.Runtime.Bindings.IArchivingHandlerInvoker")]
[global::Java.Interop.JavaTypeParameters (new string [] { "T"})]
public interface IArchivingHandler : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime.bindings']/interface[@name='ArchivingHandler']/method[@name='add' and count(parameter)=2 and parameter[1][@type='T'] and parameter[2][@type='com.yandex.runtime.bindings.Archive']]"
	[Register ("add", "(Ljava/lang/Object;Lcom/yandex/runtime/bindings/Archive;)Ljava/lang/Object;", "GetAdd_Ljava_lang_Object_Lcom_yandex_runtime_bindings_Archive_Handler:Com.Yandex.Runtime.Bindings.IArchivingHandlerInvoker, YandexMaps.AndroidBinding")]
	global::Java.Lang.Object? Add (global::Java.Lang.Object? p0, global::Com.Yandex.Runtime.Bindings.IArchive? p1);

}
