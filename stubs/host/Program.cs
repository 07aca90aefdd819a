// The phone: boots the Android stand-in with the app's data folder, starts the activity marked
// MainLauncher, runs the main looper and turns typed commands into the user's touches and the
// device's events. The platform's own logic lives in stubs/android.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;

/// <summary>
/// Main sets up the data folder, the flash flag and the location service, starts the activity
/// marked MainLauncher, and then runs the main looper on its own thread while a background thread
/// reads commands. Commands other than quit, help and wait are posted to the main looper through
/// sMain, and the reader blocks until each one has run, so all work on views happens on the main
/// thread. After any command but help, the reader waits for the looper to go idle, then prints the
/// events added since sEventsShown, the newest dialog and any pending permission request.
/// </summary>
static class Program
{
	const string Help = @"commands:
  show                      what is on the screen
  tap ID                    tap a view (by its id name); touch: touch the screen
  back                      the back key
  menu [ID]                 open the options menu, or pick an item
  button positive|negative|neutral   press a button of the dialog
  type TEXT                 type into the dialog's text field
  grant | deny              answer the permission request
  pref [KEY]                list the settings, or tap one
  camera FILE               point the camera at a picture (front: camera front FILE)
  battery LEVEL STATUS TEMP battery percent, status (2 charging, 3 discharging, 5 full), temperature in C
  location LAT LON          the device's location
  rotate 0|90|180|270       turn the phone (quarter turns from portrait; it starts at 90, landscape); the camera sees the picture turned with it
  wait SECONDS              let time pass
  quit";

	static readonly ActivityThread Phone = ActivityThread.Current;
	static readonly Places Places = new Places ();
	static Handler sMain;
	static int sEventsShown;

	static int Main (string[] args)
	{
		int data = Array.IndexOf (args, "--data");
		Application.DataDir = Path.GetFullPath (data >= 0 && data + 1 < args.Length ? args [data + 1] : Path.Combine (AppContext.BaseDirectory, "data"));
		// --no-flash: a phone model whose camera has no flash-light.
		Android.Hardware.Camera.HasFlash = Array.IndexOf (args, "--no-flash") < 0;
		Directory.CreateDirectory (Application.DataDir);
		Places.Install ();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Console.WriteLine ("(the app's process has ended: the phone shows its home screen)");
		Android.Media.MediaPlayer.Played += sound => Phone.Note ("sound: " + sound);

		var launcher = typeof (uk.co.dalledor.android.countermark.Resource).Assembly.GetTypes ()
			.First (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
		Looper.PrepareMainLooper ();
		sMain = new Handler (Looper.MainLooper);
		Console.WriteLine ("phone on, data in " + Application.DataDir + "; type help for the commands");
		Phone.StartActivity (new Intent (Application.Context, launcher));
		new Thread (ReadCommands) { IsBackground = true }.Start ();
		Looper.Loop ();
		return 0;
	}

	static void ReadCommands ()
	{
		Looper.MainLooper.WaitIdle (5000);
		Show ();
		while (true) {
			Prompt ();
			var line = Console.ReadLine ();
			if (line == null)
				break;
			var words = line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			var arg = words.Length > 1 ? words [1].Trim () : "";
			switch (words [0]) {
			case "quit":
				System.Environment.Exit (0);
				break;
			case "help":
				Console.WriteLine (Help);
				continue;
			case "wait":
				Thread.Sleep ((int)(double.Parse (arg.Length > 0 ? arg : "1") * 1000));
				break;
			default:
				var done = new ManualResetEventSlim ();
				sMain.Post (() => {
					try {
						Command (words [0], arg);
					} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
						Console.WriteLine ("? " + e.Message);
					} finally {
						done.Set ();
					}
				});
				done.Wait ();
				break;
			}
			Looper.MainLooper.WaitIdle (3000);
			if (words [0] == "show")
				Show ();
			else
				ShowChanges ();
		}
	}

	static void Prompt ()
	{
		Console.Write ("phone> ");
		Console.Out.Flush ();
	}

	static void Command (string command, string arg)
	{
		var top = Phone.Top;
		var dialog = Phone.Dialogs.LastOrDefault () as AlertDialog;
		switch (command) {
		case "show":
			break;
		case "tap":
			var view = top?.FindViewById (Id (arg)) ?? throw new ArgumentException ("no view " + arg);
			if (!view.IsShown)
				throw new ArgumentException (arg + " is not on the screen");
			view.PerformClick ();
			break;
		case "touch":
			top?.OnTouchEvent (new MotionEvent (MotionEventActions.Down));
			break;
		case "back":
			Phone.Back ();
			break;
		case "menu":
			var menu = Phone.OptionsMenu (top);
			if (arg == "")
				foreach (var item in menu.Items.Where (i => i.Visible))
					Console.WriteLine ("  menu " + Name (item.ItemId) + ": " + item.TitleFormatted);
			else
				top.OnOptionsItemSelected (menu.FindItem (Id (arg)) is MenuItem { Visible: true } picked ? picked : throw new ArgumentException ("no menu item " + arg));
			break;
		case "button":
			if (dialog == null)
				throw new ArgumentException ("no dialog");
			dialog.Press (arg switch { "positive" => AlertDialog.ButtonPositive, "negative" => AlertDialog.ButtonNegative, "neutral" => AlertDialog.ButtonNeutral, _ => throw new ArgumentException (arg) });
			break;
		case "type":
			((dialog?.View as EditText) ?? throw new ArgumentException ("no text field")).Text = arg;
			break;
		case "grant":
		case "deny":
			Phone.AnswerPermissions (command == "grant");
			break;
		case "pref":
			var screen = top as PreferenceActivity ?? throw new ArgumentException ("not on the settings screen");
			if (arg == "")
				foreach (var p in screen.Preferences)
					Console.WriteLine ("  pref " + (p.Key ?? "-") + ": " + p.Title + " = " + screen.Value (p));
			else
				screen.Click (screen.Preferences.FirstOrDefault (p => p.Key == arg || p.Title == arg) ?? throw new ArgumentException ("no setting " + arg));
			break;
		case "camera":
			var front = arg.StartsWith ("front ");
			var file = Path.GetFullPath (front ? arg.Substring (6).Trim () : arg);
			if (!File.Exists (file))
				throw new ArgumentException ("no file " + file);
			if (front)
				Android.Hardware.Camera.PointedAtFront = file;
			else
				Android.Hardware.Camera.PointedAt = file;
			break;
		case "battery":
			var b = arg.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (int.Parse).ToArray ();
			Phone.SendStickyBroadcast (new Intent (Intent.ActionBatteryChanged)
				.PutExtra (BatteryManager.ExtraLevel, b [0]).PutExtra (BatteryManager.ExtraScale, 100)
				.PutExtra (BatteryManager.ExtraStatus, b [1]).PutExtra (BatteryManager.ExtraTemperature, b [2] * 10));
			break;
		case "location":
			var l = arg.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (s => double.Parse (s, System.Globalization.CultureInfo.InvariantCulture)).ToArray ();
			Places.Current = new Microsoft.Maui.Devices.Sensors.Location (l [0], l [1]);
			break;
		case "rotate":
			Android.Hardware.SensorManager.Turn (int.Parse (arg) / 90);
			break;
		default:
			throw new ArgumentException ("unknown command " + command + " (help lists them)");
		}
	}

	static int Id (string name) => Android.Runtime.ResourceTable.Id ("id", name) is var id && id != 0 ? id : throw new ArgumentException ("no id " + name);

	static string Name (int id)
	{
		try {
			return Android.Runtime.ResourceTable.Name (id).Name;
		} catch (Android.Content.Res.Resources.NotFoundException) {
			return null;
		}
	}

	static void Show ()
	{
		var top = Phone.Top;
		Console.WriteLine (top == null ? "(home screen: the app is closed)" : "[" + top.GetType ().Name + "]");
		if (top != null)
			foreach (var v in top.Window.DecorView.Descendants ().Where (v => v.IsShown)) {
				var name = Name (v.Id);
				var text = (v as TextView)?.Text;
				var image = (v as ImageView)?.Image;
				if (name == null && string.IsNullOrEmpty (text))
					continue;
				Console.WriteLine ("  " + (name ?? "-") + " " + v.GetType ().Name
					+ (string.IsNullOrEmpty (text) ? "" : ": \"" + text.Replace ("\n", "\\n") + "\"")
					+ (image == null ? "" : " <" + image + ">") + (v.ContentDescription == null ? "" : " {" + v.ContentDescription + "}"));
			}
		if (top is PreferenceActivity)
			Command ("pref", "");
		ShowChanges ();
	}

	static void ShowChanges ()
	{
		lock (Phone.Events) {
			foreach (var e in Phone.Events.Skip (sEventsShown))
				Console.WriteLine ("  * " + e);
			sEventsShown = Phone.Events.Count;
		}
		if (Phone.Dialogs.LastOrDefault () is AlertDialog d) {
			Console.WriteLine ("  dialog: " + d.Title + (d.Message == null ? "" : " | " + d.Message.Replace ("\n", "\\n")));
			if (d.View is EditText edit)
				Console.WriteLine ("    text field: \"" + edit.Text + "\"");
			Console.WriteLine ("    buttons: " + string.Join (", ", new[] { "positive", "negative", "neutral" }.Zip (d.Buttons).Where (x => x.Second.Text != null).Select (x => x.First + " [" + x.Second.Text + "]")));
		}
		if (Phone.PendingPermissions is var (_, permissions, _))
			Console.WriteLine ("  permission request: " + string.Join (", ", permissions) + " (grant / deny)");
	}
}
