// Stand-in for Android.Media.AudioManager and the RingerMode and Stream enums of Mono.Android: the
// phone's ringer mode, normal until the host changes it.
namespace Android.Media
{
	public enum RingerMode
	{
		Silent = 0,
		Vibrate = 1,
		Normal = 2,
	}

	public enum Stream
	{
		Music = 3,
	}

	public class AudioManager : Java.Lang.Object
	{
		/// <summary>Made by Context.GetSystemService ("audio").</summary>
		internal AudioManager () { }

		/// <summary>Read by the app; set by the host to silence the phone.</summary>
		public RingerMode RingerMode { get; set; } = RingerMode.Normal;
	}
}
