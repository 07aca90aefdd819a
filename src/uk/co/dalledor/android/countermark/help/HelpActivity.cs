using Android.App;
using Android.OS;

namespace uk.co.dalledor.android.countermark.help
{
	/// <summary>
	/// Shows the help text; back returns to the screen that opened it.
	/// </summary>
	[Activity (Label = "Help")]
	public sealed class HelpActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.help);
		}
	}
}
