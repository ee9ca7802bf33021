// Stand-in of the Java.Lang boxed values and java.lang.String (no Android runs here): Integer, Long,
// Float, Double, Boolean, Byte and String hold their value and print it the way Java does.
using System;
using System.Globalization;
using Android.Runtime;

namespace Java.Lang
{
	[Register ("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Object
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
