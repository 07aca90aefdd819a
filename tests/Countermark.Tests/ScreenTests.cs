using Xunit;

namespace Countermark.Tests
{
	/// <summary>Jobs 7 to 10: the buttons of the main screen, back, the menu's screens and the test setting.</summary>
	public class ScreenTests
	{
		[Fact]
		public void FlashLightAndZoomButtonsActAndTheZoomIsKept ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			Assert.Contains ("flashlight ImageButton <flashlightbtn>", phone.Do ("tap flashlight") + phone.Do ("show"));
			// Two steps up and one down must read Zoom = 3. After quitting, the data folder is
			// kept, so the next launch must show the same zoom.
			phone.Do ("tap zoom_plus");
			phone.Do ("tap zoom_plus");
			Assert.Contains ("zoom_level TextView: \"Zoom = 3\"", phone.Do ("tap zoom_minus") + phone.Do ("show"));
			phone.Quit ();
			Assert.Contains ("zoom_level TextView: \"Zoom = 3\"", phone.Launch ());
		}

		[Fact]
		public void OnAPhoneWithoutFlashTheInkColourButtonCyclesTheFiltersWithAToast ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			// The host's --no-flash option makes the colour-filter button appear where the
			// flashlight would be.
			Assert.Contains ("stockcol ImageButton <image_filter>", phone.Ready ("--no-flash"));
			Assert.Contains ("* toast: Black filter", phone.Do ("tap stockcol"));
			Assert.Contains ("stockcol ImageButton <image_filter_black>", phone.Do ("show"));
		}

		[Theory]
		[InlineData (270)]
		[InlineData (0)]
		public void TurningThePhoneKeepsTheScanWorking (int degrees)
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			phone.Do ("rotate " + degrees);
			phone.Do ("camera " + Phone.Registered);
			phone.WaitFor ("dialog: Countermark verified");
			Assert.Contains ("matches 'countermark-1'", phone.ServerLog.ToString ());
		}

		[Fact]
		public void BackLeavesAResultForTheCameraAndTwiceLeavesTheApp ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			phone.Do ("camera " + phone.MakePicture ("--make-picture"));
			phone.WaitFor ("Unlisted countermark");
			// The first back leaves the result for the camera screen. The wait is joined with it
			// because the indication may show up later.
			Assert.Contains ("indicationtext", phone.Do ("back") + phone.WaitFor ("indicationtext"));
			// From the camera screen, one back only shows the toast and a second one ends the
			// process.
			Assert.Contains ("toast: Press back again to exit", phone.Do ("back"));
			Assert.Contains ("the app's process has ended", phone.Do ("back"));
		}

		[Fact]
		public void TheMenuOpensHelpAndSettingsWhoseStatisticsEntryShowsTheFigures ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			Assert.Contains ("[HelpActivity]", phone.Do ("menu menu_help") + phone.Do ("show"));
			phone.Do ("back");
			Assert.Contains ("pref preferences_comms_host: Validation server = localhost", phone.Do ("menu menu_setting") + phone.Do ("show"));
			// The entry is chosen by its title rather than a key.
			var statistics = phone.Do ("pref Statistics") + phone.Do ("show");
			Assert.Contains ("[StatisticsActivity]", statistics);
			Assert.Contains ("Connect success: ", statistics);
		}

		[Fact]
		public void ChangingTheEmailInTheSettingsConnectsAgainWithIt ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			phone.Set ("preferences_user_email", "you@example.org");
			phone.WaitFor ("<icon42test02>");
			Assert.Contains ("e-mail 'you@example.org' -> VersionSupported", phone.ServerLog.ToString ());
		}

		[Fact]
		public void TheSoakTestCodeShowsTheBatteryAndTemperature ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			// The battery command's values reappear in the expected lines: level 45, temperature
			// 37, and status 2 shown as Charging.
			phone.Set ("preferences_soak_test", "SOAK_TEST_PASSWORD:5,Y");
			var screen = phone.Do ("battery 45 2 37") + phone.Do ("show");
			Assert.Contains ("debug_activated TextView: \"Soak test\"", screen);
			Assert.Contains ("filter_colour TextView: \"Yellow Filter\"", screen);
			Assert.Contains ("txtmsg TextView: \"Battery Temperature : 37 C\"", screen);
			Assert.Contains ("txtmsg1 TextView: \"Battery Level : 45 %\"", screen);
			Assert.Contains ("txtmsg2 TextView: \"Battery Status : Charging\"", screen);
		}
	}
}
