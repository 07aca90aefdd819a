// Stand-in for android.content.pm and android.content.res of Mono.Android: the package's manifest
// and resources as packaged in the app's output folder.
using System;
using System.IO;
using Android.Runtime;

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	public enum ScreenOrientation
	{
		SensorLandscape = 6,
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		ScreenSize = 0x400,
	}

	public sealed class PackageInfo : Java.Lang.Object
	{
		public string VersionName { get; internal set; }
	}

	public sealed class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager ();

		/// <summary>
		/// Only the app's own package is found here, and flags are ignored; any other package name
		/// throws NameNotFoundException, unlike Android, which finds any installed package.
		/// </summary>
		public PackageInfo GetPackageInfo (string packageName, int flags)
		{
			if (Android.App.Application.Context.PackageName != packageName)
				throw new NameNotFoundException (packageName);
			return new PackageInfo { VersionName = (string)ResourceTable.Manifest.Attribute (ResourceTable.AndroidNs + "versionName") };
		}

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException (string name) : base (name) { }
		}
	}
}

namespace Android.Content.Res
{
	public sealed class Resources : Java.Lang.Object
	{
		public string GetString (int id) => ResourceTable.GetString (id);

		public string[] GetStringArray (int id) => ResourceTable.GetStringArray (id);

		public Android.Graphics.Drawables.Drawable GetDrawable (int id) => new Android.Graphics.Drawables.Drawable (id);

		public Android.Util.DisplayMetrics DisplayMetrics => Android.Util.DisplayMetrics.Screen;

		public AssetFileDescriptor OpenRawResourceFd (int id)
		{
			var path = ResourceTable.FilePath (id);
			return new AssetFileDescriptor (new Java.IO.FileDescriptor (path), 0, new FileInfo (path).Length);
		}

		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException (string name) : base (name) { }
		}
	}

	public sealed class AssetFileDescriptor : Java.Lang.Object
	{
		internal AssetFileDescriptor (Java.IO.FileDescriptor fd, long start, long length)
		{
			FileDescriptor = fd;
			StartOffset = start;
			Length = length;
		}

		public Java.IO.FileDescriptor FileDescriptor { get; }
		public long StartOffset { get; }
		public long Length { get; }

		public void Close () { }
	}
}
