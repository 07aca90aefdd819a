using System.Text.RegularExpressions;
using Xunit;

namespace Countermark.Tests
{
	/// <summary>Job 3: the connection to the validation server.</summary>
	public class ConnectionTests
	{
		[Fact]
		public void ConnectsSendsTheVersionAndEmailAndShowsTheServersStatusText ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			var screen = phone.Ready ();
			Assert.Contains ("indicationtext TextView: \"Ready: hold the countermark inside the guides\"", screen);
			// The server logs one line per request; the e-mail reaches the server but must never
			// appear in the app's own log.
			Assert.Contains ("connection request 1 version '3.4.0' e-mail 'me@example.com' -> VersionSupported", phone.ServerLog.ToString ());
			Assert.Contains ("configuration request 2 -> 8 texts, 10 values", phone.ServerLog.ToString ());
			Assert.DoesNotContain ("me@example.com", phone.Log);
		}

		[Fact]
		public void WithoutAServerTheNetworkErrorShowsAndOneRetryFollows ()
		{
			using var phone = new Phone ();
			phone.FirstStart ();
			var screen = phone.WaitFor ("No connection to the server");
			Assert.Contains ("conlink ImageButton <link_fail>", screen);
			phone.Do ("wait 8");
			// Two failures in the log: the first attempt and the single retry inside the eight
			// seconds waited.
			Assert.Equal (2, Regex.Matches (phone.Log, "Cannot connect to localhost").Count);
		}

		[Fact]
		public void AnUnsupportedVersionRaisesTheUpdateAlert ()
		{
			using var phone = new Phone ();
			// 9.0 is above the app's version, so CompareVersions is negative and the reply carries
			// VERSION_NOT_SUPPORTED with the update pop-up.
			phone.StartServer ("--min-version 9.0");
			phone.FirstStart ();
			Assert.Contains ("buttons: positive [Update], negative [Close]", phone.WaitFor ("dialog: Please update the app"));
			Assert.Contains ("intent: Intent { act=android.intent.action.VIEW dat=https://play.google.com/", phone.Do ("button positive"));
		}

		[Fact]
		public void AnEmailRequiredReplyBringsUpTheEmailPrompt ()
		{
			using var phone = new Phone ();
			phone.StartServer ();
			phone.Launch ();
			phone.Do ("tap intro_continue");
			phone.Do ("button negative");
			phone.Do ("grant");
			Assert.Contains ("dialog: E-mail address", phone.WaitFor ("dialog: E-mail address"));
			// With no e-mail sent and none known for this device, this result needs email_required
			// = true in the server's settings.
			Assert.Contains ("EmailNotProvidedDoesNotUpdateExistingEmailRequired", phone.ServerLog.ToString ());
		}
	}
}
