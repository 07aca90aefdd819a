using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Countermark.Tests
{
	/// <summary>
	/// The app started as the README starts it: the phone (stubs/host) with a data folder of its
	/// own, and, when asked for, the validation server (stubs/server) on the app's port 7070.
	/// </summary>
	sealed class Phone : IDisposable
	{
		internal static readonly string Root = FindRoot ();
		internal static string Configuration => Path.GetFileName (Path.GetDirectoryName (AppContext.BaseDirectory.TrimEnd ('/')));

		public readonly string Data = Path.Combine (Path.GetTempPath (), "phone-" + Guid.NewGuid ().ToString ("N"));
		Process mPhone, mServer;
		public readonly StringBuilder ServerLog = new StringBuilder ();

		static string FindRoot ()
		{
			var dir = AppContext.BaseDirectory;
			while (!File.Exists (Path.Combine (dir, "Countermark.csproj")))
				dir = Path.GetDirectoryName (dir);
			return dir;
		}

		static Process Start (string project, string dll, string args)
		{
			var info = new ProcessStartInfo ("dotnet", Path.Combine (Root, "stubs", project, "bin", Configuration, "net10.0", dll) + " " + args) {
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			return Process.Start (info);
		}

		/// <summary>Starts the server stand-in; it must be started before the phone connects.</summary>
		public void StartServer (string options = "")
		{
			mServer = Start ("server", "Server.dll", options);
			mServer.OutputDataReceived += (s, e) => { lock (ServerLog) ServerLog.AppendLine (e.Data); };
			mServer.BeginOutputReadLine ();
			for (int i = 0; i < 100 && !ServerLog.ToString ().Contains ("validation server"); i++)
				Thread.Sleep (100);
			if (mServer.HasExited)
				throw new InvalidOperationException ("the server did not start: " + mServer.StandardError.ReadToEnd ());
		}

		/// <summary>What the server has logged, once it holds the text (or after a few seconds).</summary>
		public string ServerSaid (string text)
		{
			for (int i = 0; i < 50 && !ServerLog.ToString ().Contains (text); i++)
				Thread.Sleep (100);
			return ServerLog.ToString ();
		}

		public void StopServer ()
		{
			mServer?.Kill ();
			mServer?.WaitForExit ();
		}

		/// <summary>Launches the app; the output up to the first prompt is returned.</summary>
		public string Launch (string options = "")
		{
			mPhone = Start ("host", "Host.dll", "--data " + Data + " " + options);
			return ReadToPrompt ();
		}

		/// <summary>The first launch as a user makes it: intro, e-mail, location granted; then connected.</summary>
		public string Ready (string options = "")
		{
			FirstStart (options);
			return WaitFor ("<icon42test02>");
		}

		/// <summary>The first launch's intro, e-mail and location prompts answered.</summary>
		public string FirstStart (string options = "")
		{
			Launch (options);
			Do ("tap intro_continue");
			Do ("type me@example.com");
			Do ("button positive");
			return Do ("grant");
		}

		/// <summary>Settings from the menu: each preference tapped, and typed into when a value is given; then back.</summary>
		public string Set (string key, string value = null)
		{
			Do ("menu menu_setting");
			Do ("pref " + key);
			if (value != null) {
				Do ("type " + value);
				Do ("button positive");
			}
			return Do ("back");
		}

		public string Log => File.ReadAllText (Path.Combine (Data, "logcat.txt"));

		public static string Registered => Path.Combine (Root, "stubs", "server", "registered", "countermark-1.png");

		/// <summary>A picture made by the server stand-in: "--make-picture" (unlisted) or "--blur-picture" of the registered one.</summary>
		public string MakePicture (string how)
		{
			Directory.CreateDirectory (Data);
			var file = Path.Combine (Data, how.Trim ('-') + ".png");
			var maker = Start ("server", "Server.dll", how + (how == "--blur-picture" ? " " + Registered : "") + " " + file);
			maker.WaitForExit ();
			return file;
		}

		/// <summary>Types a command at the phone's prompt and returns what the phone shows.</summary>
		public string Do (string command)
		{
			mPhone.StandardInput.WriteLine (command);
			return ReadToPrompt ();
		}

		/// <summary>Waits, showing the screen, until it shows the text; all that was shown meanwhile is returned.</summary>
		public string WaitFor (string text, int seconds = 30)
		{
			var end = DateTime.UtcNow.AddSeconds (seconds);
			var seen = new StringBuilder ();
			do
				seen.Append (Do ("wait 0.5")).Append (Do ("show"));
			while (!seen.ToString ().Contains (text) && DateTime.UtcNow < end);
			return seen.ToString ();
		}

		string ReadToPrompt ()
		{
			var sb = new StringBuilder ();
			var task = System.Threading.Tasks.Task.Run (() => {
				int c;
				while ((c = mPhone.StandardOutput.Read ()) >= 0) {
					sb.Append ((char)c);
					if (sb.Length >= 7 && sb.ToString (sb.Length - 7, 7) == "phone> ")
						return;
				}
			});
			if (!task.Wait (60000))
				throw new TimeoutException ("the phone did not answer: " + sb);
			if (mPhone.HasExited)
				sb.Append (mPhone.StandardError.ReadToEnd ());
			return sb.ToString ();
		}

		/// <summary>Ends the app as the user does ("quit"), keeping its data for a second launch.</summary>
		public void Quit ()
		{
			if (!mPhone.HasExited)
				mPhone.StandardInput.WriteLine ("quit");
			mPhone.WaitForExit (10000);
		}

		public void Dispose ()
		{
			if (mPhone != null && !mPhone.HasExited)
				mPhone.Kill ();
			StopServer ();
			if (Directory.Exists (Data))
				Directory.Delete (Data, true);
		}
	}
}
