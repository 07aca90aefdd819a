// Stand-in for android.net (Uri, ConnectivityManager, NetworkInfo) and android.text of
// Mono.Android. The network state is this machine's.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		readonly string mText;

		Uri (string text) { mText = text; }

		public static Uri Parse (string uriString) => new Uri (uriString);

		public override string ToString () => mText;
	}

	public enum ConnectivityType
	{
		Mobile = 0,
		Wifi = 1,
	}

	public sealed class NetworkInfo : Java.Lang.Object
	{
		internal NetworkInfo (ConnectivityType type, bool connected) { Type = type; IsConnected = connected; }

		public ConnectivityType Type { get; }
		public bool IsConnected { get; }
	}

	/// <summary>Wi-Fi is up when this machine has a working network interface (loopback counts).</summary>
	public sealed class ConnectivityManager : Java.Lang.Object
	{
		static bool Up => NetworkInterface.GetAllNetworkInterfaces ().Any (n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);

		public NetworkInfo ActiveNetworkInfo => Up ? new NetworkInfo (ConnectivityType.Wifi, true) : null;

		public NetworkInfo GetNetworkInfo (ConnectivityType type) => new NetworkInfo (type, type == ConnectivityType.Wifi && Up);
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		ClassText = 0x1,
		TextVariationVisiblePassword = 0x90,
		TextFlagNoSuggestions = 0x80000,
	}
}

namespace Android.Text.Util
{
	[Flags]
	public enum MatchOptions
	{
		WebUrls = 1,
	}

	public static class Linkify
	{
		/// <summary>Whether the view's text holds a web address; nothing is marked, as the text is shown plain.</summary>
		public static bool AddLinks (Android.Widget.TextView text, MatchOptions mask) =>
			text.Text != null && System.Text.RegularExpressions.Regex.IsMatch (text.Text, @"(https?://|www\.)\S+|\S+\.\S+");
	}
}
