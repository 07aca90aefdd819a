// Stand-in for java.lang.Number, Integer, Long, Double, String, StringBuilder and Math of
// Mono.Android: Java's boxed values (convertible like the platform's, so System.Convert takes
// them), its parsing rules and text building.
using System;
using System.Globalization;

namespace Java.Lang
{
	public abstract class Number : Object, IConvertible
	{
		public abstract int IntValue ();
		public abstract long LongValue ();
		public abstract double DoubleValue ();

		private protected abstract IConvertible Value { get; }

		/// <summary>
		/// A Double prints in .NET's form, so 1.0 gives "1" where Java gives "1.0".
		/// </summary>
		public override string ToString () => Value.ToString (CultureInfo.InvariantCulture);

		TypeCode IConvertible.GetTypeCode () => Value.GetTypeCode ();
		bool IConvertible.ToBoolean (IFormatProvider p) => Value.ToBoolean (p);
		byte IConvertible.ToByte (IFormatProvider p) => Value.ToByte (p);
		char IConvertible.ToChar (IFormatProvider p) => Value.ToChar (p);
		DateTime IConvertible.ToDateTime (IFormatProvider p) => Value.ToDateTime (p);
		decimal IConvertible.ToDecimal (IFormatProvider p) => Value.ToDecimal (p);
		double IConvertible.ToDouble (IFormatProvider p) => Value.ToDouble (p);
		short IConvertible.ToInt16 (IFormatProvider p) => Value.ToInt16 (p);
		int IConvertible.ToInt32 (IFormatProvider p) => Value.ToInt32 (p);
		long IConvertible.ToInt64 (IFormatProvider p) => Value.ToInt64 (p);
		sbyte IConvertible.ToSByte (IFormatProvider p) => Value.ToSByte (p);
		float IConvertible.ToSingle (IFormatProvider p) => Value.ToSingle (p);
		string IConvertible.ToString (IFormatProvider p) => Value.ToString (p);
		object IConvertible.ToType (System.Type t, IFormatProvider p) => Value.ToType (t, p);
		ushort IConvertible.ToUInt16 (IFormatProvider p) => Value.ToUInt16 (p);
		uint IConvertible.ToUInt32 (IFormatProvider p) => Value.ToUInt32 (p);
		ulong IConvertible.ToUInt64 (IFormatProvider p) => Value.ToUInt64 (p);
	}

	public sealed class Integer : Number
	{
		readonly int mValue;

		public Integer (int value) { mValue = value; }

		public static Integer ValueOf (int i) => new Integer (i);

		public static int Signum (int i) => System.Math.Sign (i);

		/// <summary>Java's rule: an optional sign and decimal digits, nothing else, within int range.</summary>
		public static int ParseInt (string s)
		{
			if (s != null && int.TryParse (s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int value))
				return value;
			throw new NumberFormatException (s == null ? "Cannot parse null string: null" : "For input string: \"" + s + "\"");
		}

		public override int IntValue () => mValue;
		public override long LongValue () => mValue;
		public override double DoubleValue () => mValue;
		private protected override IConvertible Value => mValue;
	}

	public sealed class Long : Number
	{
		readonly long mValue;

		public Long (long value) { mValue = value; }

		public static Long ValueOf (long l) => new Long (l);

		public static int Signum (long i) => System.Math.Sign (i);

		public override int IntValue () => unchecked ((int)mValue);
		public override long LongValue () => mValue;
		public override double DoubleValue () => mValue;
		private protected override IConvertible Value => mValue;
	}

	public sealed class Double : Number
	{
		readonly double mValue;

		public Double (double value) { mValue = value; }

		public static Double ValueOf (double d) => new Double (d);

		/// <summary>
		/// Java's rule: characters up to the space are trimmed; then an optional sign and NaN,
		/// Infinity or a decimal number with an optional f/F/d/D type suffix.
		/// </summary>
		public static double ParseDouble (string s)
		{
			int start = 0, end = s.Length;
			while (start < end && s [start] <= ' ')
				start++;
			while (end > start && s [end - 1] <= ' ')
				end--;
			string t = s [start..end];
			string body = t.Length > 0 && (t [0] == '+' || t [0] == '-') ? t [1..] : t;
			if (body == "NaN")
				return double.NaN;
			if (body == "Infinity")
				return t [0] == '-' ? double.NegativeInfinity : double.PositiveInfinity;
			if (body.Length > 1 && "fFdD".IndexOf (t [^1]) >= 0)
				t = t [..^1];
			// Java also parses hexadecimal forms such as "0x1p3"; here they throw.
			if (double.TryParse (t, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
					CultureInfo.InvariantCulture, out double value))
				return value;
			throw new NumberFormatException ("For input string: \"" + s + "\"");
		}

		/// <summary>
		/// Java gives 0 for NaN and clamps out-of-range values to the int limits; this C# cast is
		/// only specified for values in range.
		/// </summary>
		public override int IntValue () => (int)mValue;
		public override long LongValue () => (long)mValue;
		public override double DoubleValue () => mValue;
		private protected override IConvertible Value => mValue;
	}

	public sealed class String : Object
	{
		readonly string mValue;

		public String (string value) { mValue = value; }

		public override string ToString () => mValue;
		public override bool Equals (object o) => o is String s && s.mValue == mValue;
		/// <summary>
		/// Java's String.hashCode is a fixed formula over the characters; .NET's string hash can
		/// differ from run to run.
		/// </summary>
		public override int GetHashCode () => mValue.GetHashCode ();
	}

	public sealed class StringBuilder : Object
	{
		readonly System.Text.StringBuilder mText = new System.Text.StringBuilder ();

		public StringBuilder Append (string s) { mText.Append (s ?? "null"); return this; }
		public StringBuilder Append (char c) { mText.Append (c); return this; }

		public override string ToString () => mText.ToString ();
	}

	public static class Math
	{
		public static int Min (int a, int b) => System.Math.Min (a, b);
		public static double Abs (double a) => System.Math.Abs (a);
	}
}
