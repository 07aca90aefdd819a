// Stand-in for Android.Media.AudioManager and the RingerMode and Stream enums of Mono.Android: the
// phone's ringer mode, which is normal.
namespace Android.Media
{
	public enum RingerMode
	{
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

		/// <summary>Read by the app: the phone's ringer is on.</summary>
		public RingerMode RingerMode { get; } = RingerMode.Normal;
	}
}
