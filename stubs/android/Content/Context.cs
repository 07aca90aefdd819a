// Stand-in for android.content (Context, Intent, IntentFilter, BroadcastReceiver)
// of Mono.Android. Contexts share the one application state of this process.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
	public enum FileCreationMode
	{
		Private = 0,
	}

	[Flags]
	public enum ActivityFlags
	{
		NewDocument = 0x80000,
		NewTask = 0x10000000,
	}

	public class Context : Java.Lang.Object
	{
		public const string AudioService = "audio";
		public const string ConnectivityService = "connectivity";
		public const string PowerService = "power";
		public const string SensorService = "sensor";
		public const string WindowService = "window";

		static readonly Dictionary<string, Java.Lang.Object> sServices = new ();
		static readonly Resources sResources = new Resources ();

		public virtual Context ApplicationContext => Application.Context;

		public virtual Resources Resources => sResources;

		public string PackageName => (string)Android.Runtime.ResourceTable.Manifest.Attribute ("package");

		public PackageManager PackageManager => PackageManager.Instance;

		public string GetString (int resId) => Resources.GetString (resId);

		/// <summary>The app's own folder in the shared storage, or its sub-folder type.</summary>
		public Java.IO.File GetExternalFilesDir (string type)
		{
			var dir = new Java.IO.File (Android.OS.Environment.ExternalStorageDirectory, "Android/data/" + PackageName + "/files/" + type);
			System.IO.Directory.CreateDirectory (dir.AbsolutePath);
			return dir;
		}

		public Java.Lang.Object GetSystemService (string name)
		{
			lock (sServices) {
				if (!sServices.TryGetValue (name, out var service)) {
					service = name switch {
						AudioService => new Android.Media.AudioManager (),
						ConnectivityService => new Android.Net.ConnectivityManager (),
						PowerService => new Android.OS.PowerManager (),
						SensorService => new Android.Hardware.SensorManager (),
						WindowService => new Android.Views.WindowManager (),
						_ => null,
					};
					sServices [name] = service;
				}
				return service;
			}
		}

		public ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode) => SharedPreferences.Open (name);

		public void StartActivity (Type type) => StartActivity (new Intent (this, type));

		public virtual void StartActivity (Intent intent) => ActivityThread.Current.StartActivity (intent);

		/// <summary>Registers for broadcasts; a sticky broadcast (the battery's) is delivered at once.</summary>
		public Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter) => ActivityThread.Current.Register (this, receiver, filter);
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ExtraBcc = "android.intent.extra.BCC";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		internal readonly Dictionary<string, object> Extras = new ();

		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent (Context context, Type type) { Component = type; }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; private set; }
		internal Type Component { get; set; }

		/// <summary>
		/// Only the type is set here; Android's setType also clears any data Uri set before, and
		/// that Uri is kept in this stub.
		/// </summary>
		public Intent SetType (string type) { Type = type; return this; }
		/// <summary>
		/// The flags are dropped in this stub, unlike Android, where AddFlags ORs them into the
		/// intent's flags and SetFlags replaces them.
		/// </summary>
		public Intent AddFlags (ActivityFlags flags) => this;
		public Intent SetFlags (ActivityFlags flags) => this;

		public Intent PutExtra (string name, string value) { Extras [name] = value; return this; }
		public Intent PutExtra (string name, string[] value) { Extras [name] = value; return this; }
		public Intent PutExtra (string name, int value) { Extras [name] = value; return this; }
		public Intent PutExtra (string name, Android.Net.Uri value) { Extras [name] = value; return this; }
		public Intent PutExtra (string name, Intent value) { Extras [name] = value; return this; }

		public int GetIntExtra (string name, int defaultValue) => Extras.TryGetValue (name, out var v) && v is int i ? i : defaultValue;

		public static Intent CreateChooser (Intent target, string title) => new Intent (ActionChooser).PutExtra (ExtraIntent, target).PutExtra (ExtraTitle, title);

		public override string ToString ()
		{
			var sb = new System.Text.StringBuilder ("Intent { ");
			if (Action != null) sb.Append ("act=").Append (Action).Append (' ');
			if (Data != null) sb.Append ("dat=").Append (Data).Append (' ');
			if (Type != null) sb.Append ("typ=").Append (Type).Append (' ');
			if (Component != null) sb.Append ("cmp=").Append (Component.FullName).Append (' ');
			foreach (var e in Extras)
				sb.Append (e.Key.Replace ("android.intent.extra.", "")).Append ('=').Append (e.Value is string[] a ? "[" + string.Join (",", a) : e.Value).Append (e.Value is string[] ? "] " : " ");
			return sb.Append ('}').ToString ();
		}
	}

	public sealed class IntentFilter : Java.Lang.Object
	{
		public IntentFilter (string action) { Action = action; }
		internal string Action { get; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
	}
}
