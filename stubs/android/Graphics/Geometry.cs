// Stand-in for Android.Graphics.Point and Android.Graphics.Rect of Mono.Android: integer points
// and rectangles (left and top inclusive, right and bottom exclusive).
namespace Android.Graphics
{
	public class Point : Java.Lang.Object
	{
		public int X { get; set; }
		public int Y { get; set; }

		public Point () { }

		public Point (int x, int y)
		{
			X = x;
			Y = y;
		}

		public override string ToString () => "Point(" + X + ", " + Y + ")";
	}

	public class Rect : Java.Lang.Object
	{
		public int Left { get; }
		public int Top { get; }
		public int Right { get; }
		public int Bottom { get; }

		public Rect (int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Width () => Right - Left;
		public int Height () => Bottom - Top;
	}
}
