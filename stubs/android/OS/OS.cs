// Stand-in for android.os (Bundle, Build, Environment, PowerManager, BatteryManager, AsyncTask) of
// Mono.Android: the values of this machine, and the work done for real.
using System;
using System.Collections.Generic;

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> mMap;

		public Bundle () { mMap = new Dictionary<string, object> (); }
		public Bundle (Bundle b) { mMap = new Dictionary<string, object> (b.mMap); }

		public void PutInt (string key, int value) => mMap [key] = value;
		public void PutString (string key, string value) => mMap [key] = value;
		public int GetInt (string key) => mMap.TryGetValue (key, out var v) && v is int i ? i : 0;
	}

	public enum BuildVersionCodes
	{
		Froyo = 8,
		Honeycomb = 11,
		HoneycombMr2 = 13,
		IceCreamSandwich = 14,
	}

	public static class Build
	{
		/// <summary>
		/// A fixed text here, not the device maker Android reports.
		/// </summary>
		public static readonly string Manufacturer = "Stand-in";
		public static readonly string Model = System.Environment.MachineName;

		public static class VERSION
		{
			/// <summary>The platform level the stand-in plays: current enough for every modern path.</summary>
			public static readonly BuildVersionCodes SdkInt = (BuildVersionCodes)33;
		}
	}

	public static class Environment
	{
		public static readonly string DirectoryPictures = "Pictures";
		public static readonly string DirectoryDownloads = "Download";

		/// <summary>The shared storage: a folder "sdcard" in the app's data folder.</summary>
		public static Java.IO.File ExternalStorageDirectory {
			get {
				var dir = System.IO.Path.Combine (Android.App.Application.DataDir, "sdcard");
				System.IO.Directory.CreateDirectory (dir);
				return new Java.IO.File (dir);
			}
		}

		/// <summary>A public folder of the shared storage, which the device has from the start.</summary>
		public static Java.IO.File GetExternalStoragePublicDirectory (string type)
		{
			var dir = new Java.IO.File (ExternalStorageDirectory, type);
			System.IO.Directory.CreateDirectory (dir.AbsolutePath);
			return dir;
		}
	}

	[Flags]
	public enum WakeLockFlags
	{
		ScreenBright = 10,
	}

	/// <summary>Plain stand-in of the power service: wake locks that time out.</summary>
	public sealed class PowerManager : Java.Lang.Object
	{
		/// <summary>
		/// The flags and tag are ignored here.
		/// </summary>
		public WakeLock NewWakeLock (WakeLockFlags levelAndFlags, string tag) => new WakeLock ();

		public sealed class WakeLock : Java.Lang.Object
		{
			long mHeldUntil;

			public bool IsHeld => SystemClock.UptimeMillis () < mHeldUntil;

			public void Acquire (long timeout) => mHeldUntil = SystemClock.UptimeMillis () + timeout;
			/// <summary>
			/// Ends the hold at once whatever the number of Acquire calls, while Android's wake
			/// locks are reference counted by default.
			/// </summary>
			public void Release (WakeLockFlags flags) => mHeldUntil = 0;
		}
	}

	public enum BatteryStatus
	{
		Unknown = 1,
		Charging = 2,
		Discharging = 3,
		NotCharging = 4,
		Full = 5,
	}

	public static class BatteryManager
	{
		public const string ExtraLevel = "level";
		public const string ExtraScale = "scale";
		public const string ExtraStatus = "status";
		public const string ExtraTemperature = "temperature";
	}

	/// <summary>
	/// Runs RunInBackground on an executor and OnPostExecute on the main looper, as the platform does.
	/// </summary>
	public abstract class AsyncTask : Java.Lang.Object
	{
		public enum Status { Pending, Running, Finished }

		static readonly Java.Util.Concurrent.IExecutorService sSerial = Java.Util.Concurrent.Executors.NewSingleThreadExecutor ();
		volatile Status mStatus = Status.Pending;
		volatile bool mCancelled;
		Java.Lang.Thread mWorker;

		public Status GetStatus () => mStatus;

		public bool Cancel (bool mayInterruptIfRunning)
		{
			mCancelled = true;
			if (mayInterruptIfRunning && mWorker != null)
				mWorker.Interrupt ();
			// Returns true again on a repeated cancel, and no OnCancelled is called, while
			// Android's cancel returns false once the task was already cancelled.
			return mStatus != Status.Finished;
		}

		internal abstract Java.Lang.Object Run ();
		internal abstract void Post (Java.Lang.Object result);

		protected void Start (Java.Util.Concurrent.IExecutor executor)
		{
			if (mStatus != Status.Pending)
				throw new Java.Lang.IllegalStateException ("Cannot execute task: the task is already running or has finished.");
			mStatus = Status.Running;
			var handler = new Handler (Looper.MainLooper);
			executor.Execute (new Java.Lang.Runnable (() => {
				mWorker = Java.Lang.Thread.CurrentThread ();
				Java.Lang.Object result = null;
				try {
					if (!mCancelled)
						result = Run ();
				} finally {
					mWorker = null;
					handler.Post (() => {
						mStatus = Status.Finished;
						if (!mCancelled)
							Post (result);
					});
				}
			}));
		}

		public AsyncTask Execute () { Start (sSerial); return this; }
		public AsyncTask ExecuteOnExecutor (Java.Util.Concurrent.IExecutor exec) { Start (exec); return this; }
	}

	public abstract class AsyncTask<TParams, TProgress, TResult> : AsyncTask
		where TParams : Java.Lang.Object where TResult : Java.Lang.Object
	{
		protected abstract TResult RunInBackground (params TParams[] @params);
		protected virtual void OnPostExecute (TResult result) { }

		/// <summary>
		/// RunInBackground always gets an empty array, as Execute here takes no parameters.
		/// </summary>
		internal override Java.Lang.Object Run () => RunInBackground ();
		internal override void Post (Java.Lang.Object result) => OnPostExecute ((TResult)result);
	}
}
