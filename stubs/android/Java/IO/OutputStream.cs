// Stand-in for java.io.OutputStream, FileOutputStream and InputStreamReader of Mono.Android: Java
// output streams over .NET streams, failing with Java's IOException.
using System;

namespace Java.IO
{
	public abstract class OutputStream : Java.Lang.Object, ICloseable
	{
		private protected readonly System.IO.Stream mOut;

		private protected OutputStream (System.IO.Stream output) { mOut = output; }

		public virtual void Write (byte[] buffer) => Io (() => mOut.Write (buffer));

		public virtual void Flush () => Io (mOut.Flush);

		public virtual void Close () => Io (mOut.Dispose);

		private protected static void Io (Action action)
		{
			try {
				action ();
			} catch (System.IO.IOException e) {
				throw new IOException (e.Message);
			} catch (ObjectDisposedException) {
				throw new IOException ("Stream Closed");
			}
		}
	}

	public class FileOutputStream : OutputStream
	{
		public FileOutputStream (File file) : base (Open (file)) { }

		static System.IO.Stream Open (File file)
		{
			try {
				return new System.IO.FileStream (file.AbsolutePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
			} catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException) {
				throw new FileNotFoundException (file + ": open failed: " + e.Message);
			}
		}
	}

	/// <summary>The app only takes a reader as a parameter and makes none, so the stand-in has no constructor.</summary>
	public abstract class InputStreamReader : Java.Lang.Object
	{
		/// <summary>The next character, or -1 at the end.</summary>
		public abstract int Read ();
	}
}
