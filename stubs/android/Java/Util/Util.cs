// Stand-in for java.util.HashMap, Random, UUID and Locale of Mono.Android.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Java.Util
{
	public class HashMap : Java.Lang.Object
	{
		readonly Dictionary<Java.Lang.Object, Java.Lang.Object> mMap = new Dictionary<Java.Lang.Object, Java.Lang.Object> ();

		/// <summary>Stores value under key and returns the value it replaces, or null.</summary>
		public virtual Java.Lang.Object Put (Java.Lang.Object key, Java.Lang.Object value)
		{
			lock (mMap) {
				mMap.TryGetValue (key, out var old);
				mMap [key] = value;
				return old;
			}
		}

		public virtual Java.Lang.Object Get (Java.Lang.Object key)
		{
			lock (mMap)
				return mMap.TryGetValue (key, out var value) ? value : null;
		}

		/// <summary>The keys at the time of the call.</summary>
		public virtual ICollection KeySet ()
		{
			lock (mMap)
				return mMap.Keys.ToArray ();
		}
	}

	public class Random : Java.Lang.Object
	{
		/// <summary>A uniformly distributed value from 0 (inclusive) to bound (exclusive).</summary>
		public virtual int NextInt (int bound)
		{
			if (bound <= 0)
				throw new Java.Lang.IllegalArgumentException ("bound must be positive");
			return System.Random.Shared.Next (bound);
		}
	}

	public sealed class UUID : Java.Lang.Object
	{
		readonly System.Guid mValue;

		UUID (System.Guid value) { mValue = value; }

		/// <summary>A random (version 4) UUID.</summary>
		public static UUID RandomUUID () => new UUID (System.Guid.NewGuid ());

		/// <summary>Java's form: lower-case hex digits in groups 8-4-4-4-12.</summary>
		public override string ToString () => mValue.ToString ("D");
	}

	public sealed class Locale : Java.Lang.Object
	{
		readonly string mLanguage, mCountry;

		Locale (string language, string country) { mLanguage = language; mCountry = country; }

		/// <summary>The user's locale, from the current culture (for example en-GB).</summary>
		public static Locale Default {
			get {
				var parts = CultureInfo.CurrentCulture.Name.Split ('-');
				// A script subtag (four letters, as in zh-Hans-CN) is not the country.
				string country = parts.Length > 1 && parts [^1].Length != 4 ? parts [^1] : "";
				return new Locale (parts [0], country);
			}
		}

		/// <summary>Java's form: language, then an underscore and the country when there is one (en_GB).</summary>
		public override string ToString () => mCountry == "" ? mLanguage : mLanguage + "_" + mCountry;
	}
}
