/*
 * Decides where the app starts. It reads the private "Cm" preferences, sets beginning_run to true,
 * and shows main_first with the status and navigation bars hidden. It then starts IntroActivity
 * when the stored first_run flag is false, storing true so later launches start MainActivity
 * instead, and finishes itself straight after.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.View;

namespace uk.co.dalledor.android.countermark
{
	[Activity (Label = "Countermark",
		MainLauncher = true,
		Icon = "@drawable/Ic_launcher",
		Theme = "@style/CountermarkTheme",
		ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorLandscape)]

	public class MainFirst : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{	
			base.OnCreate (savedInstanceState);

			MainFirstActivity ();
		}

		private void MainFirstActivity ()
		{
			// Set up our start screen
			ISharedPreferences prefs = Application.Context.GetSharedPreferences ("Cm", FileCreationMode.Private);
			// Stays false when the preferences object is null, which sends the user to the intro
			// screen.
			bool firstRun = false;
			if (prefs != null)
				firstRun = prefs.GetBoolean ("first_run", false);

			// Always set the beginningRun value to true
			ISharedPreferencesEditor editPrefs = prefs?.Edit ();
			editPrefs?.PutBoolean ("beginning_run", true);
			editPrefs?.Commit ();

			// Immersive/Fullscreen - minimised nav and status bars
			SetContentView (Resource.Layout.main_first);
			WindowInsetsControllerCompat windowInsetsController = WindowCompat.GetInsetsController (Window, Window.DecorView);
			windowInsetsController.SystemBarsBehavior = WindowInsetsControllerCompat.BehaviorShowTransientBarsBySwipe;
			windowInsetsController.Hide (WindowInsetsCompat.Type.NavigationBars () | WindowInsetsCompat.Type.StatusBars ());
	

			// Decide which Activity to intent to, and start the Activity
			Intent intent;
			if (!firstRun) {
				intent = new Intent (this, typeof(IntroActivity));
				// Commit writes synchronously, so the flag is stored before this activity
				// finishes.
				editPrefs?.PutBoolean ("first_run", true);
				editPrefs?.Commit ();
			} else {
				intent = new Intent (this, typeof(MainActivity));
			}
			if (intent != null)
				StartActivity (intent);
			Finish ();
		}
	}
}
