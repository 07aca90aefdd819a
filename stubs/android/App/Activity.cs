// Stand-in for android.app (Application, Activity, ActivityAttribute, Result) of Mono.Android:
// activities created by the stand-in's ActivityThread, with their window of views from the
// layout XML, options menu, permissions and lifecycle.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public enum Result
	{
		FirstUser = 1,
	}

	public class Application : Context
	{
		static readonly Application sApplication = new Application ();

		/// <summary>The application context.</summary>
		public static Context Context => sApplication;

		/// <summary>The app's private data folder (set by whoever boots the platform).</summary>
		public static string DataDir { get; set; } = System.IO.Path.Combine (AppContext.BaseDirectory, "data");
	}

	public class Activity : Context
	{
		internal Window mWindow;
		internal Menu mMenu;
		internal bool mFinishing, mResumed;
		MenuInflater mMenuInflater;

		public ActionBar ActionBar { get; } = new ActionBar ();

		public Window Window => mWindow ??= new Window (this);

		public IWindowManager WindowManager => (IWindowManager)GetSystemService (WindowService);

		public MenuInflater MenuInflater => mMenuInflater ??= new MenuInflater (this);

		public Android.Media.Stream VolumeControlStream { get; set; }

		public ScreenOrientation RequestedOrientation { get; set; }

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnDestroy () { }

		internal void PerformCreate () => OnCreate (null);
		internal void PerformResume () { OnResume (); mResumed = true; }
		internal void PerformPause () { mResumed = false; OnPause (); }
		internal void PerformDestroy () => OnDestroy ();

		public void SetContentView (int layoutResID) => Window.SetContentView (LayoutInflater.From (this).Inflate (layoutResID, null));

		public View FindViewById (int id) => Window.DecorView.FindViewById (id);

		public T FindViewById<T> (int id) where T : View => (T)FindViewById (id);

		public virtual void Finish () => ActivityThread.Current.Finish (this);

		public virtual void OnBackPressed () => Finish ();

		public virtual bool OnCreateOptionsMenu (IMenu menu) => true;

		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;

		public virtual bool OnTouchEvent (MotionEvent e) => false;

		public void RunOnUiThread (Action action)
		{
			if (Looper.MainLooper.IsCurrentThread)
				action ();
			else
				ActivityThread.Current.Post (action);
		}

		public void RequestPermissions (string[] permissions, int requestCode) => ActivityThread.Current.RequestPermissions (this, permissions, requestCode);

		public virtual void OnRequestPermissionsResult (int requestCode, string[] permissions, Permission[] grantResults) { }

		public void SetResult (Result resultCode, Intent data) { }

		/// <summary>The task goes behind others: the home screen shows and the top activity pauses.</summary>
		public bool MoveTaskToBack (bool nonRoot)
		{
			ActivityThread.Current.Post (() => ActivityThread.Current.ToBack ());
			return true;
		}
	}

	/// <summary>The screen's title bar; the stand-in shows no Up button, and the host has no way to press one.</summary>
	public sealed class ActionBar : Java.Lang.Object
	{
		public void SetDisplayHomeAsUpEnabled (bool showHomeAsUp) { }
	}
}
