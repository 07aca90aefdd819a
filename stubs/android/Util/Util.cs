// Stand-in for android.util (Log, DisplayMetrics, TypedValue, IAttributeSet) of Mono.Android.
// Log lines go to <data folder>/logcat.txt, as adb logcat would show them.
using System;
using System.IO;

namespace Android.Util
{
	/// <summary>
	/// Every Log call returns 0 here, unlike Android, which returns the number of bytes written;
	/// each line is appended to logcat.txt, and a write that fails with an IOException is dropped
	/// without notice.
	/// </summary>
	public static class Log
	{
		static readonly object sLock = new object ();

		static int Write (char level, string tag, string msg)
		{
			lock (sLock) {
				try {
					Directory.CreateDirectory (Android.App.Application.DataDir);
					File.AppendAllText (Path.Combine (Android.App.Application.DataDir, "logcat.txt"),
						DateTime.Now.ToString ("HH:mm:ss.fff") + " " + level + "/" + tag + ": " + msg + "\n");
				} catch (IOException) {
				}
			}
			return 0;
		}

		public static int Debug (string tag, string msg) => Write ('D', tag, msg);
		public static int Debug (string tag, string format, params object[] args) => Write ('D', tag, string.Format (format, args));
		public static int Info (string tag, string msg) => Write ('I', tag, msg);
		public static int Warn (string tag, string msg) => Write ('W', tag, msg);
		public static int Warn (string tag, Java.Lang.Throwable tr) => Write ('W', tag, tr?.ToString ());
		public static int Warn (string tag, string msg, Java.Lang.Throwable tr) => Write ('W', tag, msg + "\n" + tr);
		public static int Warn (string tag, string format, params object[] args) => Write ('W', tag, string.Format (format, args));
		public static int Error (string tag, string msg) => Write ('E', tag, msg);
		public static int Error (string tag, string msg, Java.Lang.Throwable tr) => Write ('E', tag, msg + "\n" + tr);
		public static int Error (string tag, string format, params object[] args) => Write ('E', tag, string.Format (format, args));
	}

	public interface IAttributeSet
	{
	}

	/// <summary>The phone's screen: 1920x1080 at 160 dpi.</summary>
	public sealed class DisplayMetrics : Java.Lang.Object
	{
		internal static readonly DisplayMetrics Screen = new DisplayMetrics ();

		public int WidthPixels { get; } = 1920;
		public int HeightPixels { get; } = 1080;
		public float Density { get; } = 1f;
		public float ScaledDensity { get; } = 1f;
	}

	public enum ComplexUnitType
	{
		Dip = 1,
		Sp = 2,
	}

	public static class TypedValue
	{
		public static float ApplyDimension (ComplexUnitType unit, float value, DisplayMetrics metrics) =>
			unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value * metrics.Density;
	}
}
