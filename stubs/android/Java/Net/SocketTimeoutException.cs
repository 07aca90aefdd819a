// Stand-in for java.net.SocketTimeoutException of Mono.Android (thrown and caught by the app).
namespace Java.Net
{
	public class SocketTimeoutException : Java.IO.IOException
	{
		public SocketTimeoutException (string message) : base (message) { }
	}
}
