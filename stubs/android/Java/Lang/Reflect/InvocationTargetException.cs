// Stand-in for java.lang.reflect.InvocationTargetException of Mono.Android (caught by the app).
namespace Java.Lang.Reflect
{
	public class InvocationTargetException : Java.Lang.Exception
	{
	}
}
