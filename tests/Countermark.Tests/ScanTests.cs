using Xunit;

namespace Countermark.Tests
{
	/// <summary>Jobs 4, 5, 6, 11 and 12: scanning, the face picture, send-now, location and the beep.</summary>
	public class ScanTests
	{
		[Fact]
		public void ARegisteredCountermarkIsAnalysedUploadedAndVerifiedWithABeep ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			phone.Do ("camera " + Phone.Registered);
			var screen = phone.WaitFor ("dialog: Countermark verified");
			Assert.Contains ("* sound: [beep]", screen);
			Assert.Contains ("matches 'countermark-1'", phone.ServerLog.ToString ());
			// The address typed during the first start must not reach the app's logcat file.
			Assert.DoesNotContain ("me@example.com", phone.Log);
		}

		[Fact]
		public void ABlurredCountermarkIsRejectedOnThePhone ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			// The blurred copy of the registered picture gets as far as the checking stage. No
			// beep follows in five more seconds and the server logs no validation message, so the
			// rejection happens before any upload.
			phone.Do ("camera " + phone.MakePicture ("--blur-picture"));
			Assert.Contains ("{Checking the picture}", phone.WaitFor ("{Checking the picture}"));
			Assert.DoesNotContain ("[beep]", phone.Do ("wait 5"));
			Assert.DoesNotContain ("validation message", phone.ServerLog.ToString ());
		}

		[Fact]
		public void AnUnlistedCountermarkShowsTheServersLinesAndTheLine4ButtonOpensTheLink ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			phone.Do ("camera " + phone.MakePicture ("--make-picture"));
			var screen = phone.WaitFor ("line_2 TextView: \"Unlisted countermark\"");
			Assert.Contains ("line_4_btn Button: \"About registering\"", screen);
			Assert.Contains ("dialog: Unlisted countermark", phone.Do ("tap line_4_btn"));
			// The positive button of the unlisted dialog is expected to fire a VIEW intent for the
			// registering link.
			Assert.Contains ("intent: Intent { act=android.intent.action.VIEW dat=http://www.example.com/register }", phone.Do ("button positive"));
		}

		[Fact]
		public void AfterASuccessTheFrontCameraSendsTheFacePictureWithTheLinkKey ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			phone.Do ("camera " + Phone.Registered);
			phone.WaitFor ("dialog: Countermark verified");
			// The face-picture upload is only expected after the verified dialog is dismissed with
			// its positive button.
			phone.Do ("button positive");
			Assert.Contains ("line_2 TextView: \"Face linked to the countermark\"", phone.WaitFor ("Face linked"));
			// Each \d+ stands for a number the test does not fix, but the link key must be tied to
			// countermark-1.
			Assert.Matches ("face message \\d+ \\(JPEG\\): \\d+x\\d+ for link key \\d+ \\(countermark-1\\) -> face linked", phone.ServerLog.ToString ());
		}

		[Fact]
		public void InRawImageModeTheFacePictureGoesUpAsPng ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			// With this code typed into the soak-test preference, the face picture is expected as
			// PNG rather than the JPEG seen in the test above.
			phone.Set ("preferences_soak_test", "RAW_IMAGE_PASSWORD");
			phone.Do ("camera " + Phone.Registered);
			phone.WaitFor ("dialog: Countermark verified");
			phone.Do ("button positive");
			phone.WaitFor ("Face linked");
			Assert.Contains ("(PNG)", phone.ServerLog.ToString ());
		}

		[Fact]
		public void InSendNowModeTheLinkButtonSendsAFrameWithoutLocalAnalysis ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			// A preference with no value is only tapped. The wait for the connected icon makes
			// sure the main screen is back before the frame is given.
			phone.Set ("preferences_send_now");
			phone.WaitFor ("<icon42test02>");
			// A blurred picture is used so that local analysis alone would never upload it.
			// Nothing reaches the server until conlink is tapped.
			phone.Do ("camera " + phone.MakePicture ("--blur-picture"));
			phone.Do ("wait 3");
			Assert.DoesNotContain ("validation message", phone.ServerLog.ToString ());
			phone.Do ("tap conlink");
			phone.WaitFor ("res_img");
			Assert.Contains ("validation message", phone.ServerLog.ToString ());
		}

		[Fact]
		public void TheCityPostCodeAndCountryGoWithTheValidation ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			phone.Do ("location 51.5007 -0.1246");
			phone.Do ("camera " + Phone.Registered);
			phone.WaitFor ("dialog: Countermark verified");
			Assert.Contains ("validation message 3 from London SW1A 0AA, United Kingdom", phone.ServerLog.ToString ());
		}

		[Fact]
		public void WithTheSoundOffAPassedAnalysisDoesNotBeep ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Ready ();
			// Tapping the audio preference turns off the beep that a default session makes on
			// success.
			phone.Set ("preferences_interface_enable_audio");
			phone.Do ("camera " + Phone.Registered);
			Assert.DoesNotContain ("[beep]", phone.WaitFor ("dialog: Countermark verified"));
		}
	}
}
