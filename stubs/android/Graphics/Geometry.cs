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
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }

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
