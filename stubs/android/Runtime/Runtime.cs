// Stand-in for Android.Runtime and Java.Interop of Mono.Android: the GeneratedEnum attribute, the JNI
// environment handle (there is no JVM here, so it is zero) and JavaCast.
using System;

namespace Android.Runtime
{
	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public enum JniHandleOwnership
	{
	}

	public static class JNIEnv
	{
		public static IntPtr Handle => IntPtr.Zero;
	}

	public static class Extensions
	{
		public static T JavaCast<T> (this Java.Lang.Object instance) where T : class => (T)(object)instance;
	}
}

// The namespaces below are imported by the app, which uses no member of them; each holds one
// internal marker so that the imports resolve (Java.Security and Javax.Crypto resolve through
// their .Spec children).
namespace Java.Interop { internal static class Marker { } }
namespace Java.Security.Spec { internal static class Marker { } }
namespace Java.Util.Concurrent.Locks { internal static class Marker { } }
namespace Javax.Crypto.Spec { internal static class Marker { } }
namespace Android.Annotation { internal static class Marker { } }
