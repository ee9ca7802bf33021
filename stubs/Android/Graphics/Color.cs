// Stand-in of Android.Graphics.Color (no Android runs here): a 32-bit ARGB value with real arithmetic.
using System;
using System.Globalization;

namespace Android.Graphics
{
	public struct Color : IEquatable<Color>
	{
		public byte A { get; set; }
		public byte R { get; set; }
		public byte G { get; set; }
		public byte B { get; set; }

		public Color(int argb) { A = (byte)(argb >> 24); R = (byte)(argb >> 16); G = (byte)(argb >> 8); B = (byte)argb; }
		public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
		public Color(byte r, byte g, byte b, byte a) { A = a; R = r; G = g; B = b; }

		public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

		public static Color Argb(int alpha, int red, int green, int blue) => new Color((byte)red, (byte)green, (byte)blue, (byte)alpha);
		public static Color Rgb(int red, int green, int blue) => Argb(255, red, green, blue);
		public static int GetAlphaComponent(int color) => (color >> 24) & 0xff;
		public static int GetRedComponent(int color) => (color >> 16) & 0xff;
		public static int GetGreenComponent(int color) => (color >> 8) & 0xff;
		public static int GetBlueComponent(int color) => color & 0xff;

		// "#rrggbb" or "#aarrggbb", as Android reads it; anything else is an argument error.
		public static Color ParseColor(string colorString)
		{
			if (colorString == null || colorString.Length < 1 || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
				throw new ArgumentException("Unknown color: " + colorString);
			uint v = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber);
			if (colorString.Length == 7) v |= 0xff000000;
			return new Color(unchecked((int)v));
		}

		public static Color Transparent => new Color(0);
		public static Color Black => new Color(unchecked((int)0xff000000));
		public static Color White => new Color(unchecked((int)0xffffffff));

		public static implicit operator int(Color c) => c.ToArgb();
		public static explicit operator Color(int argb) => new Color(argb);
		public static bool operator ==(Color a, Color b) => a.ToArgb() == b.ToArgb();
		public static bool operator !=(Color a, Color b) => !(a == b);
		public bool Equals(Color other) => this == other;
		public override bool Equals(object obj) => obj is Color c && this == c;
		public override int GetHashCode() => ToArgb();
		public override string ToString() => "#" + ToArgb().ToString("x8");
	}
}
