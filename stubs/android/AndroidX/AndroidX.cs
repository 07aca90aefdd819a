// Stand-in for AndroidX.Core (ContextCompat, ActivityCompat, FileProvider, WindowCompat) and
// Play services' ConnectionResult, plus android.Manifest and android.R ids, of Mono.Android.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission (Context context, string permission) => ActivityThread.Current.Check (permission);
	}

	public static class FileProvider
	{
		/// <summary>A content URI for a file, for a provider declared in the manifest with that authority.</summary>
		public static Android.Net.Uri GetUriForFile (Context context, string authority, Java.IO.File file)
		{
			var declared = ResourceTable.Manifest.Descendants ("provider").Any (p => (string)p.Attribute (ResourceTable.AndroidNs + "authorities") == authority);
			if (!declared)
				throw new Java.Lang.IllegalArgumentException ("Couldn't find meta-data for provider with authority " + authority);
			return Android.Net.Uri.Parse ("content://" + authority + "/" + Path.GetFileName (file.AbsolutePath));
		}
	}
}

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		public static void RequestPermissions (Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions (permissions, requestCode);

		public interface IOnRequestPermissionsResultCallback
		{
			void OnRequestPermissionsResult (int requestCode, string[] permissions, Permission[] grantResults);
		}
	}
}

namespace AndroidX.Core.View
{
	public static class WindowCompat
	{
		public static WindowInsetsControllerCompat GetInsetsController (Window window, Android.Views.View view) => new WindowInsetsControllerCompat ();
	}

	/// <summary>The system bars: the stand-in's screen has none to hide.</summary>
	public sealed class WindowInsetsControllerCompat : Java.Lang.Object
	{
		public const int BehaviorShowTransientBarsBySwipe = 2;

		// With no bars there is no behaviour to keep.
		public int SystemBarsBehavior { set { } }

		public void Hide (int types) { }
	}

	public static class WindowInsetsCompat
	{
		public static class Type
		{
			public static int StatusBars () => 1;
			public static int NavigationBars () => 2;
		}
	}
}

namespace Android.Gms.Common
{
	public sealed class ConnectionResult : Java.Lang.Object
	{
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string Camera = "android.permission.CAMERA";
		}
	}

	public static class Resource
	{
		public static class Id
		{
			public const int Home = 0x0102002c;
			public const int Message = 0x0102000b;
		}
	}
}
