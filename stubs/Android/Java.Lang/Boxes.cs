// Stand-in of the Java.Lang boxed values and java.lang.String (no Android runs here): Integer, Long,
// Float, Double, Boolean, Byte and String hold their value and print it the way Java does.
using System;
using System.Globalization;
using Android.Runtime;

namespace Java.Lang
{
	[Register ("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Object, IConvertible
	{
		readonly int value;

		public Integer (int value)
		{
			this.value = value;
		}

		public Integer (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public static Integer ValueOf (int i) => new Integer (i);

		public int IntValue () => value;

		public override string ToString () => value.ToString (CultureInfo.InvariantCulture);

		public override bool Equals (object obj) => obj is Integer other && other.value == value;

		public override int GetHashCode () => value;

		// As in Mono.Android, a boxed Integer (e.g. a view's Tag holding a position) converts with Convert.ToX.
		IConvertible Value => value;
		public TypeCode GetTypeCode () => TypeCode.Int32;
		public bool ToBoolean (IFormatProvider provider) => Value.ToBoolean (provider);
		public byte ToByte (IFormatProvider provider) => Value.ToByte (provider);
		public char ToChar (IFormatProvider provider) => Value.ToChar (provider);
		public DateTime ToDateTime (IFormatProvider provider) => Value.ToDateTime (provider);
		public decimal ToDecimal (IFormatProvider provider) => Value.ToDecimal (provider);
		public double ToDouble (IFormatProvider provider) => Value.ToDouble (provider);
		public short ToInt16 (IFormatProvider provider) => Value.ToInt16 (provider);
		public int ToInt32 (IFormatProvider provider) => value;
		public long ToInt64 (IFormatProvider provider) => value;
		public sbyte ToSByte (IFormatProvider provider) => Value.ToSByte (provider);
		public float ToSingle (IFormatProvider provider) => value;
		public string ToString (IFormatProvider provider) => ToString ();
		public object ToType (Type conversionType, IFormatProvider provider) => Value.ToType (conversionType, provider);
		public ushort ToUInt16 (IFormatProvider provider) => Value.ToUInt16 (provider);
		public uint ToUInt32 (IFormatProvider provider) => Value.ToUInt32 (provider);
		public ulong ToUInt64 (IFormatProvider provider) => Value.ToUInt64 (provider);
	}

	[Register ("java/lang/Long", DoNotGenerateAcw = true)]
	public sealed class Long : Object
	{
		readonly long value;

		public Long (long value)
		{
			this.value = value;
		}

		public Long (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public long LongValue () => value;

		public override string ToString () => value.ToString (CultureInfo.InvariantCulture);
	}

	[Register ("java/lang/Float", DoNotGenerateAcw = true)]
	public sealed class Float : Object
	{
		readonly float value;

		public Float (float value)
		{
			this.value = value;
		}

		public Float (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public float FloatValue () => value;

		public override string ToString () => Double.Format (value.ToString ("R", CultureInfo.InvariantCulture));
	}

	[Register ("java/lang/Double", DoNotGenerateAcw = true)]
	public sealed class Double : Object
	{
		readonly double value;

		public Double (double value)
		{
			this.value = value;
		}

		public Double (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public double DoubleValue () => value;

		public override string ToString () => Format (value.ToString ("R", CultureInfo.InvariantCulture));

		// Java writes a whole number with ".0" (5.0), and NaN and Infinity by name.
		internal static string Format (string text)
		{
			if (text == "NaN")
				return text;
			if (text.Contains ("∞"))
				return text.StartsWith ("-", StringComparison.Ordinal) ? "-Infinity" : "Infinity";
			return text.IndexOfAny (new[] { '.', 'E' }) < 0 ? text + ".0" : text;
		}
	}

	[Register ("java/lang/Boolean", DoNotGenerateAcw = true)]
	public sealed class Boolean : Object
	{
		readonly bool value;

		public Boolean (bool value)
		{
			this.value = value;
		}

		public Boolean (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public bool BooleanValue () => value;

		public override string ToString () => value ? "true" : "false";
	}

	[Register ("java/lang/Byte", DoNotGenerateAcw = true)]
	public sealed class Byte : Object
	{
		public Byte (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
	}

	[Register ("java/lang/String", DoNotGenerateAcw = true)]
	public sealed class String : Object
	{
		readonly string value;

		public String (string value)
		{
			this.value = value ?? throw new ArgumentNullException (nameof (value));
		}

		public override string ToString () => value;
	}
}
