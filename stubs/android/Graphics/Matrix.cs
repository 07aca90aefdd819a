// Stand-in for Android.Graphics.Matrix of Mono.Android: a 3x3 transform (SkiaSharp SKMatrix) that
// Bitmap.CreateBitmap applies; post-operations apply after what the matrix already holds.
using System;
using SkiaSharp;

namespace Android.Graphics
{
	public class Matrix : Java.Lang.Object
	{
		internal SKMatrix Skia = SKMatrix.Identity;

		public bool PostRotate (float degrees)
		{
			double radians = degrees * Math.PI / 180;
			// Exact zeros for right angles, so a 90 degree turn moves whole pixels.
			float sin = Snap (Math.Sin (radians)), cos = Snap (Math.Cos (radians));
			Skia = Skia.PostConcat (new SKMatrix (cos, -sin, 0, sin, cos, 0, 0, 0, 1));
			return true;
		}

		public bool PostScale (float sx, float sy)
		{
			Skia = Skia.PostConcat (SKMatrix.CreateScale (sx, sy));
			return true;
		}

		static float Snap (double value) => Math.Abs (value) < 1.0 / 4096 ? 0f : (float) value;
	}
}
