/*
 * Covers the first start's prompts and later starts without a server. Quit keeps the data folder,
 * so a second Launch of the same Phone is seen as a later start.
 */
using Xunit;

namespace Countermark.Tests
{
	/// <summary>Jobs 1 and 2: the first start, its prompts, and later starts.</summary>
	public class StartTests
	{
		[Fact]
		public void FirstLaunchShowsTheIntroAndLaterLaunchesGoStraightToTheMainScreen ()
		{
			using var phone = new Phone ();
			Assert.Contains ("[IntroActivity]", phone.Launch ());
			Assert.Contains ("[MainActivity]", phone.Do ("tap intro_continue") + phone.Do ("show"));
			phone.Quit ();
			Assert.Contains ("[MainActivity]", phone.Launch ());
		}

		[Fact]
		public void FirstStartAsksForLocationAndEmailAndRefusesAnIllegalEmail ()
		{
			using var phone = new Phone ();
			phone.Launch ();
			var screen = phone.Do ("tap intro_continue");
			// Both the location permission request and the e-mail dialog come up after the intro.
			Assert.Contains ("permission request: android.permission.ACCESS_FINE_LOCATION", screen);
			Assert.Contains ("dialog: E-mail address", screen);
			phone.Do ("type not-an-address");
			Assert.Contains ("Email address is illegal.", phone.Do ("button positive"));
		}

		[Fact]
		public void AHostThatIsNotKnownRaisesTheHostAlert ()
		{
			using var phone = new Phone ();
			phone.FirstStart ();
			// Saving a host that cannot be known ends the app. Relaunching shows an alert naming
			// the host, and its positive button opens the preferences.
			Assert.Contains ("the app's process has ended", phone.Set ("preferences_comms_host", "elsewhere.invalid"));
			var screen = phone.Launch ();
			Assert.Contains ("elsewhere.invalid", screen);
			Assert.Contains ("[PreferencesActivity]", phone.Do ("button positive") + phone.Do ("show"));
		}
	}
}
