// Stand-in for WPF's System.Windows.Media.Color, which does not run on Linux: only the members
// that the settings use.
using System;

namespace System.Windows.Media
{
	/// <summary>
	/// An sRGB colour of four bytes. ToString gives "#AARRGGBB", which ParseColor reads back.
	/// </summary>
	public struct Color : IEquatable<Color>
	{
		public byte A { get; set; }
		public byte R { get; set; }
		public byte G { get; set; }
		public byte B { get; set; }

		public static Color FromArgb(byte a, byte r, byte g, byte b)
		{
			return new Color { A = a, R = r, G = g, B = b };
		}

		public static bool operator ==(Color left, Color right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(Color left, Color right)
		{
			return !left.Equals(right);
		}

		public bool Equals(Color other)
		{
			return A == other.A && R == other.R && G == other.G && B == other.B;
		}

		public override bool Equals(object obj)
		{
			return obj is Color other && Equals(other);
		}

		public override int GetHashCode()
		{
			return (A << 24) | (R << 16) | (G << 8) | B;
		}

		public override string ToString()
		{
			return "#" + A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2");
		}
	}
}
