// Stand-in for Java.Lang.Object of Mono.Android: the root of the platform's classes, with the
// conversions from .NET values that the app relies on.
using System;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public Object () { }

		/// <summary>The native handle; the stand-in's bitmaps point it at their pixel header.</summary>
		public virtual IntPtr Handle { get; protected set; }

		public virtual void Dispose () { }

		// As on the platform, strings become java.lang.String; arrays are carried as they are.
		public static implicit operator Object (string value) => value == null ? null : new String (value);
		public static implicit operator Object (byte[] value) => value == null ? null : new Boxed (value);

		public static explicit operator string (Object value) => value?.ToString ();

		/// <summary>A .NET value carried as a Java object.</summary>
		public sealed class Boxed : Object
		{
			public readonly object Value;
			public Boxed (object value) { Value = value; }
		}
	}
}
