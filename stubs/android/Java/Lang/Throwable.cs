// Stand-in for java.lang.Throwable and the java.lang exceptions and errors of Mono.Android that
// the app throws or catches: .NET exceptions with the platform's class tree.
namespace Java.Lang
{
	public class Throwable : System.Exception
	{
		public Throwable () { }
		public Throwable (string message) : base (message) { }
		public Throwable (string message, Throwable cause) : base (message, cause) { }
	}

	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
		public Exception (string message, Throwable cause) : base (message, cause) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException (string message) : base (message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException (string message) : base (message) { }
	}

	public class NumberFormatException : IllegalArgumentException
	{
		public NumberFormatException (string message) : base (message) { }
	}

	public class InterruptedException : Exception
	{
		public InterruptedException () { }
	}

	/// <summary>
	/// In this stub ClassNotFoundException, IllegalAccessException and NoSuchMethodException have
	/// only a parameterless constructor, while the platform classes also take a message.
	/// </summary>
	public class ClassNotFoundException : Exception
	{
	}

	public class IllegalAccessException : Exception
	{
	}

	public class NoSuchMethodException : Exception
	{
	}

	public class UnsatisfiedLinkError : Throwable
	{
		public UnsatisfiedLinkError (string message) : base (message) { }
	}
}
