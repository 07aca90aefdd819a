// Part of the Android stand-in: what the system server and the app's main thread do for a real
// app: the activity back stack and lifecycle, surfaces, broadcasts, permissions, and what the
// user sees (dialogs, toasts, intents handed to other apps). The host (the phone) drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public sealed class ActivityThread
	{
		public static readonly ActivityThread Current = new ActivityThread ();

		readonly List<Activity> mStack = new ();
		readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> mReceivers = new ();
		readonly Dictionary<string, Intent> mSticky = new ();
		Handler mHandler;

		/// <summary>Dialogs on screen, the newest last.</summary>
		public readonly List<Dialog> Dialogs = new ();
		/// <summary>Toasts and intents for other apps, in the order they came (the host prints them).</summary>
		public readonly List<string> Events = new ();
		/// <summary>The permission request the user has not answered yet.</summary>
		public (Activity Activity, string[] Permissions, int RequestCode)? PendingPermissions;

		Handler Main => mHandler ??= new Handler (Looper.MainLooper);

		public Activity Top => mStack.LastOrDefault (a => !a.mFinishing) ?? mStack.LastOrDefault ();

		internal void Post (Action action) => Main.Post (action);

		internal void Note (string text)
		{
			lock (Events)
				Events.Add (text);
		}

		public void StartActivity (Intent intent) => Post (() => Start (intent));

		void Start (Intent intent)
		{
			if (intent.Component == null) {
				Note ("intent: " + intent);
				return;
			}
			var previous = Top;
			if (previous != null && previous.mResumed)
				previous.PerformPause ();
			var activity = (Activity)Activator.CreateInstance (intent.Component);
			mStack.Add (activity);
			activity.PerformCreate ();
			if (activity.mFinishing)
				return;
			activity.PerformResume ();
			OptionsMenu (activity);
			Show (activity);
			if (previous != null)
				Hide (previous);
		}

		public void Finish (Activity activity)
		{
			activity.mFinishing = true;
			Post (() => {
				if (!mStack.Contains (activity))
					return;
				bool wasTop = mStack.LastOrDefault () == activity;
				if (activity.mResumed)
					activity.PerformPause ();
				mStack.Remove (activity);
				Dialogs.RemoveAll (d => d.Context == activity);
				if (wasTop && Top is Activity below && !below.mResumed) {
					below.PerformResume ();
					Show (below);
				}
				Hide (activity);
				activity.PerformDestroy ();
			});
		}

		internal void ToBack ()
		{
			var top = Top;
			if (top != null && top.mResumed) {
				top.PerformPause ();
				Hide (top);
			}
		}

		/// <summary>The surfaces of a shown activity become available, as the compositor gives them.</summary>
		static void Show (Activity activity)
		{
			foreach (var view in activity.Window.DecorView.Descendants ())
				if (view is TextureView tv)
					tv.Attach ();
		}

		static void Hide (Activity activity)
		{
			foreach (var view in activity.Window.DecorView.Descendants ())
				if (view is TextureView tv)
					tv.Detach ();
		}

		/// <summary>The user pressed back: a dialog is cancelled, else the top activity is told.</summary>
		public void Back ()
		{
			var dialog = Dialogs.LastOrDefault ();
			if (dialog != null) {
				if (dialog.Cancelable)
					dialog.Dismiss ();
				return;
			}
			Top?.OnBackPressed ();
		}

		/// <summary>The options menu of an activity, created when it is first shown, as the action bar does.</summary>
		internal Menu OptionsMenu (Activity activity)
		{
			if (activity.mMenu == null) {
				activity.mMenu = new Menu ();
				activity.OnCreateOptionsMenu (activity.mMenu);
			}
			return activity.mMenu;
		}

		// Permissions the user granted, kept in the data folder as the system keeps them.
		static string PermissionsFile => Path.Combine (Application.DataDir, "permissions");

		HashSet<string> Granted => File.Exists (PermissionsFile) ? new HashSet<string> (File.ReadAllLines (PermissionsFile)) : new HashSet<string> ();

		public Permission Check (string permission) => Granted.Contains (permission) ? Permission.Granted : Permission.Denied;

		internal void RequestPermissions (Activity activity, string[] permissions, int requestCode)
		{
			if (permissions.All (p => Check (p) == Permission.Granted))
				Post (() => activity.OnRequestPermissionsResult (requestCode, permissions, permissions.Select (p => Permission.Granted).ToArray ()));
			else
				PendingPermissions = (activity, permissions, requestCode);
		}

		/// <summary>The user's answer to the pending permission request.</summary>
		public void AnswerPermissions (bool grant)
		{
			if (PendingPermissions is not var (activity, permissions, code))
				return;
			PendingPermissions = null;
			if (grant) {
				var granted = Granted;
				granted.UnionWith (permissions);
				Directory.CreateDirectory (Application.DataDir);
				File.WriteAllLines (PermissionsFile, granted);
			}
			activity.OnRequestPermissionsResult (code, permissions, permissions.Select (p => Check (p)).ToArray ());
		}

		internal Intent Register (Context context, BroadcastReceiver receiver, IntentFilter filter)
		{
			mReceivers.Add ((context, receiver, filter));
			if (mSticky.TryGetValue (filter.Action, out var sticky)) {
				Post (() => receiver.OnReceive (context, sticky));
				return sticky;
			}
			return null;
		}

		/// <summary>Sends a sticky broadcast (as the battery service does) on the main thread.</summary>
		public void SendStickyBroadcast (Intent intent)
		{
			mSticky [intent.Action] = intent;
			foreach (var r in mReceivers.Where (r => r.Filter.Action == intent.Action).ToList ())
				r.Receiver.OnReceive (r.Context, intent);
		}
	}
}
