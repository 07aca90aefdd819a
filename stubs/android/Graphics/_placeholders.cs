// PLACEHOLDERS for types of the coordinator's part of the Android stand-in, so that Graphics,
// Hardware and Media compile on their own. Delete this file at merge: the real ones (same names
// and signatures as Mono.Android) replace them.
namespace Java.Lang
{
	public class RuntimeException : System.Exception
	{
		public RuntimeException (string detailMessage) : base (detailMessage) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException (string s) : base (s) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException (string s) : base (s) { }
	}
}

namespace Java.IO
{
	public sealed class FileDescriptor : Java.Lang.Object { }
}

namespace Android.Views
{
	public interface ISurfaceHolder { }
}
