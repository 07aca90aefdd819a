using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Preferences;
using uk.co.dalledor.android.countermark;
using uk.co.dalledor.android.countermark.analysis;
using uk.co.dalledor.android.countermark.comms;
using uk.co.dalledor.android.countermark.preferences;
using uk.co.dalledor.android.countermark.util;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Countermark.Tests
{
	/// <summary>
	/// The app's main screen running in this process on the stand-in platform, set up as after a
	/// first start (privacy acknowledged, location granted, e-mail given) and connected to the
	/// server stand-in. It is never closed: the app ends its process when the main screen goes.
	/// </summary>
	public sealed class RunningApp : IDisposable
	{
		internal readonly Phone Server = new Phone ();
		internal MainActivity Main;

		public RunningApp ()
		{
			new Places ().Install ();
			Application.DataDir = Server.Data;
			Directory.CreateDirectory (Server.Data);
			// Both permissions are listed as granted, so the start goes ahead without asking for
			// them.
			File.WriteAllLines (Path.Combine (Server.Data, "permissions"), new[] { Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.Camera });
			// Commit writes at once, so the values are stored before the activity starts and reads
			// them.
			PreferenceManager.GetDefaultSharedPreferences (Application.Context).Edit ()
				.PutBoolean (PreferencesActivity.KEY_PRIVACY_ACKNOWLEDGED, true).PutBoolean (PreferencesActivity.KEY_PRIVACY_LOCATION, true)
				.PutString (PreferencesActivity.KEY_USER_EMAIL, "me@example.com").Commit ();
			Server.StartServer ();
			var ready = new ManualResetEventSlim ();
			// The event makes sure the main looper is prepared before StartActivity needs it.
			new Thread (() => { Looper.PrepareMainLooper (); ready.Set (); Looper.Loop (); }) { IsBackground = true }.Start ();
			ready.Wait ();
			ActivityThread.Current.StartActivity (new Intent (Application.Context, typeof (MainActivity)));
			// Up to 100 polls of 100 ms, about ten seconds, for the channel to connect.
			for (int i = 0; i < 100 && ChannelController.getInstance ()?.is_connected () != true; i++)
				Thread.Sleep (100);
			Main = (MainActivity)ActivityThread.Current.Top;
		}

		public void Dispose () => Server.Dispose ();
	}

	[CollectionDefinition ("running app")]
	public class RunningAppCollection : ICollectionFixture<RunningApp> { }

	/// <summary>MainHandler in its test form, noting each message it handles.</summary>
	sealed class NotingHandler : MainHandler
	{
		/// <summary>
		/// A concurrent queue, since the looper thread adds entries while the test thread reads
		/// them.
		/// </summary>
		public readonly System.Collections.Concurrent.ConcurrentQueue<(int What, int Arg1)> Handled = new ();

		public NotingHandler (MainActivity activity, byte[] testCmData) : base (activity, testCmData) { }

		public override void HandleMessage (Message message)
		{
			// Noted before the base handles it, so the queue keeps arrival order even when
			// handling sends more messages.
			Handled.Enqueue ((message.What, message.Arg1));
			base.HandleMessage (message);
		}
	}

	/// <summary>Jobs 13 and 14: the public calls that no screen reaches.</summary>
	[Collection ("running app")]
	public class InProcessTests
	{
		readonly RunningApp mApp;

		public InProcessTests (RunningApp app) { mApp = app; }

		/// <summary>A frame of the registered picture as the front camera delivers it.</summary>
		static AnalysisJob Frame ()
		{
			// Camera 1 is pointed at the registered picture, so an uploaded frame should match it
			// on the server.
			Camera.PointedAtFront = Phone.Registered;
			var camera = Camera.Open (1);
			var frame = new FrameCatcher ();
			camera.SetOneShotPreviewCallback (frame);
			camera.StartPreview ();
			// Waits up to ten seconds for the one-shot callback; PreviewSize then gives the
			// frame's width and height for the job.
			frame.Done.Wait (10000);
			var size = camera.GetParameters ().PreviewSize;
			camera.Release ();
			return new AnalysisJob (frame.Data, size.Width, size.Height, 0);
		}

		sealed class FrameCatcher : Java.Lang.Object, Camera.IPreviewCallback
		{
			public readonly ManualResetEventSlim Done = new ();
			public byte[] Data;

			public void OnPreviewFrame (byte[] data, Camera camera)
			{
				Data = data;
				Done.Set ();
			}
		}

		[Fact]
		public void SavedFrameDataRunsThroughTheAnalysisPipelineWithUploadProgress ()
		{
			Assert.True (Frame ().saveTestData ("cm_test.dat"));
			var data = File.ReadAllBytes (Path.Combine (Application.DataDir, "sdcard", "Download", "cm_test.dat"));

			// Given test data, the handler runs that frame through analysis and upload; WaitIdle
			// lets the main looper finish the work.
			var handler = new NotingHandler (mApp.Main, data);
			Looper.MainLooper.WaitIdle (5000);

			var progress = handler.Handled.Where (m => m.What == Resource.Id.update_comms_progress_bar).Select (m => m.Arg1).ToList ();
			// Progress must arrive more than once, end at 100 and never go down.
			Assert.True (progress.Count > 1 && progress.Last () == 100 && progress.SequenceEqual (progress.OrderBy (p => p)));
			Assert.Contains (handler.Handled, m => m.What == Resource.Integer.msg_state_success);
			Assert.Contains ("matches 'countermark-1'", mApp.Server.ServerSaid ("matches"));
		}

		[Fact]
		public void WithLocalAnalysisOffTheSavedFrameTestEndsWithoutSending ()
		{
			Assert.True (Frame ().saveTestData ("cm_test.dat"));
			var data = File.ReadAllBytes (Path.Combine (Application.DataDir, "sdcard", "Download", "cm_test.dat"));
			var preferences = PreferenceManager.GetDefaultSharedPreferences (Application.Context);
			preferences.Edit ().PutBoolean (PreferencesActivity.KEY_INTERFACE_ENABLE_LOCAL_ANALYSIS, false).Commit ();
			try {
				// Built on another thread with a ten-second limit, so a hang fails the test rather
				// than blocking the run.
				var test = Task.Run (() => new NotingHandler (mApp.Main, data));
				Assert.True (test.Wait (10000));
				Looper.MainLooper.WaitIdle (5000);
				Assert.DoesNotContain (test.Result.Handled, m => m.What == Resource.Integer.msg_state_uploading);
			} finally {
				// Restored in finally, because every test of the collection shares these
				// preferences.
				preferences.Edit ().PutBoolean (PreferencesActivity.KEY_INTERFACE_ENABLE_LOCAL_ANALYSIS, true).Commit ();
			}
		}

		[Fact]
		public void GrantingTheCameraDoesNotRecordLocationConsent ()
		{
			var preferences = PreferenceManager.GetDefaultSharedPreferences (Application.Context);
			// Location consent is set false first, so a grant that wrongly recorded it would show
			// as true.
			preferences.Edit ().PutBoolean (PreferencesActivity.KEY_PRIVACY_LOCATION, false).Commit ();
			try {
				mApp.Main.RequestPermissions (new[] { Android.Manifest.Permission.Camera }, 2);
				Looper.MainLooper.WaitIdle (5000);
				// The default of true means a missing key would fail too.
				Assert.False (preferences.GetBoolean (PreferencesActivity.KEY_PRIVACY_LOCATION, true));
			} finally {
				preferences.Edit ().PutBoolean (PreferencesActivity.KEY_PRIVACY_LOCATION, true).Commit ();
			}
		}

		[Fact]
		public void EmailHandsAZippedReportToAMailChooser ()
		{
			// The body holds non-ASCII characters, which must come back unchanged in the UTF-8
			// encoding asked for.
			Util.GetInstance (mApp.Main).email ("support@example.com", null, "Report", "See the attachment.", "figures 1 2 3 – £5", "UTF-8", "report", Resource.String.alert_email_title);
			Looper.MainLooper.WaitIdle (5000);

			string chooser;
			// Locked because the app's threads may add events while the test reads them.
			lock (ActivityThread.Current.Events)
				chooser = ActivityThread.Current.Events.Last (e => e.Contains ("android.intent.action.CHOOSER"));
			Assert.Contains ("act=android.intent.action.SEND", chooser);
			Assert.Contains ("STREAM=content://uk.co.dalledor.android.countermark.provider/report.zip", chooser);
			// The app's own folder in the shared storage, in the encoding asked for.
			using var zip = ZipFile.OpenRead (Path.Combine (Application.DataDir, "sdcard", "Android", "data", "uk.co.dalledor.android.countermark", "files", "report.zip"));
			using var entry = new StreamReader (zip.GetEntry ("report").Open ());
			Assert.Equal ("figures 1 2 3 – £5", entry.ReadToEnd ());
		}
	}
}
