using Android.App;
using Android.OS;
using Android.Widget;

namespace uk.co.dalledor.android.countermark
{
	/// <summary>
	/// Introduction shown on the first launch only (MainFirst decides); its button leads on to the
	/// main screen and closes this one, so back does not return here.
	/// </summary>
	[Activity (Label = "Countermark",
		Theme = "@style/CountermarkTheme",
		ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorLandscape)]

	public class IntroActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.intro);

			Button next = FindViewById<Button> (Resource.Id.intro_continue);
			next.Click += (s, e) => {
				StartActivity (typeof (MainActivity));
				Finish ();
			};
		}
	}
}
