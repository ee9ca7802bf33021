/*
 * Binds two Java runtime interfaces: IError, which only reports IsValid, and ITypeDictionary,
 * which is generic over T in Java. C# sees ITypeDictionary without T. As a result, AllItems
 * returns a non-generic IDictionary, and GetItem takes a Java Class and returns Java.Lang.Object,
 * which callers must cast themselves.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Yandex.Runtime;

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.runtime']/interface[@name='Error']"
[global::Android.Runtime.Register ("com/yandex/runtime/Error", "", "Com.Yandex.Runtime.IErrorInvoker")]
public interface IError : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	/// <summary>
	/// Get-only mapping of Java isValid, with ()Z. The Java boolean arrives as a C# bool, and there
	/// is no setter.
	/// </summary>
	bool IsValid {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime']/interface[@name='Error']/method[@name='isValid' and count(parameter)=0]"
		[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Runtime.IErrorInvoker, YandexMaps.AndroidBinding")]
		get;
	}

}

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.runtime']/interface[@name='TypeDictionary']"
[global::Android.Runtime.Register ("com/yandex/runtime/TypeDictionary", "", "Com.Yandex.Runtime.ITypeDictionaryInvoker")]
[global::Java.Interop.JavaTypeParameters (new string [] { "T"})]
public interface ITypeDictionary : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Bound to getAllItems, with ()Ljava/util/Map;, and nullable. GetItem below records its Java
	// bound, U extends T, in JavaTypeParameters. C# does not enforce that bound, so passing a
	// Class outside T still compiles.
	global::System.Collections.IDictionary? AllItems {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime']/interface[@name='TypeDictionary']/method[@name='getAllItems' and count(parameter)=0]"
		[Register ("getAllItems", "()Ljava/util/Map;", "GetGetAllItemsHandler:Com.Yandex.Runtime.ITypeDictionaryInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.runtime']/interface[@name='TypeDictionary']/method[@name='getItem' and count(parameter)=1 and parameter[1][@type='java.lang.Class&lt;U&gt;']]"
	[Register ("getItem", "(Ljava/lang/Class;)Ljava/lang/Object;", "GetGetItem_Ljava_lang_Class_Handler:Com.Yandex.Runtime.ITypeDictionaryInvoker, YandexMaps.AndroidBinding")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "U extends T"})]
	global::Java.Lang.Object? GetItem (global::Java.Lang.Class? p0);

}
