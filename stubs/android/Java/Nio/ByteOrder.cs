// Stand-in for java.nio.ByteOrder of Mono.Android.
namespace Java.Nio
{
	public sealed class ByteOrder : Java.Lang.Object
	{
		ByteOrder () { }

		public static ByteOrder LittleEndian { get; } = new ByteOrder ();
	}
}
