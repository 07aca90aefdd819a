// Stand-in for java.io.File, FileDescriptor, ICloseable and the java.io exceptions of
// Mono.Android: paths on this machine's file system.
using System.IO;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string mPath;

		public File (string pathname) { mPath = Normalize (pathname); }

		/// <summary>As in Java, the child is appended to the parent's path even when it starts with '/'.</summary>
		public File (File parent, string child)
		{
			mPath = Normalize (parent.mPath + "/" + child);
		}

		// Java's form of a path: no repeated and no trailing separators.
		static string Normalize (string path)
		{
			while (path.Contains ("//"))
				path = path.Replace ("//", "/");
			return path.Length > 1 && path.EndsWith ('/') ? path [..^1] : path;
		}

		public string AbsolutePath => Path.IsPathRooted (mPath) ? mPath : Normalize (Directory.GetCurrentDirectory () + "/" + mPath);

		public override string ToString () => mPath;
	}

	/// <summary>An open file's descriptor: here, the path of the file it is open on.</summary>
	public sealed class FileDescriptor : Java.Lang.Object
	{
		internal FileDescriptor (string path) { Path = path; }

		internal string Path { get; }
	}

	public interface ICloseable
	{
		void Close ();
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException (string message) : base (message) { }
		public IOException (string message, Java.Lang.Throwable cause) : base (message, cause) { }
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException (string message) : base (message) { }
	}

	public class UnsupportedEncodingException : IOException
	{
		public UnsupportedEncodingException (string message) : base (message) { }
	}
}
