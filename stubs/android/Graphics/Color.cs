// Stand-in for the Android.Graphics.Color struct of Mono.Android: an ARGB colour word with the
// named colours the app uses and the component helpers of android.graphics.Color.
namespace Android.Graphics
{
	public struct Color
	{
		readonly int mArgb;

		public Color (int argb)
		{
			mArgb = argb;
		}

		public static Color Black => new Color (unchecked ((int) 0xFF000000));
		public static Color Red => new Color (unchecked ((int) 0xFFFF0000));
		public static Color Transparent => new Color (0);
		public static Color White => new Color (unchecked ((int) 0xFFFFFFFF));
		public static Color Yellow => new Color (unchecked ((int) 0xFFFFFF00));

		public static int GetRedComponent (int color) => (color >> 16) & 0xFF;
		public static int GetGreenComponent (int color) => (color >> 8) & 0xFF;
		public static int GetBlueComponent (int color) => color & 0xFF;

		public int ToArgb () => mArgb;
	}
}
