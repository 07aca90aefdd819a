/*
 * Holds the positions found by the frequency-domain analysis and draws them over a countermark
 * image. On construction the hyphen and origin points are mirrored vertically, while the yellow,
 * red and line points are kept exactly as passed. getHyphenRotation derives a tilt angle from the
 * two hyphens, and annotateBitmap uses a preference string to choose how much to draw.
 */
using System;
using Android.Graphics;
using Android.Util;
using uk.co.dalledor.android.countermark.camera;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.util;

namespace uk.co.dalledor.android.countermark.analysis {
	internal class AnalysisResult {

		public static readonly string ANNOTATE_OFF = "off";
		public static readonly string ANNOTATE_HYPHENS = "hyphens";
		public static readonly string ANNOTATE_ALL = "all";

		private static readonly string TAG = "AnalysisResult";
		private readonly Point mLeftHyphen;
		private readonly Point mOrigin;
		private readonly Point mRightHyphen;
		private readonly Point[] mYellowPoints;
		private readonly Point[] mRedPoints;
		private readonly Point[][] mYellowLinePoints;

		public AnalysisResult(Point leftHyphen, Point origin, Point rightHyphen, Point[] yellowPoints, Point[] redPoints, Point[][] yellowLinePoints)
		{
			mLeftHyphen = flip( leftHyphen );
			mOrigin = flip( origin );
			mRightHyphen = flip( rightHyphen );
			mYellowPoints = yellowPoints;
			mRedPoints = redPoints;
			mYellowLinePoints = yellowLinePoints;
		}

		// the points from FFT are negatively biased y - need to convert
		private Point flip(Point p) {
			// Mirrors y within the FHT height, e.g. with a height of 256, y 0 becomes 255 and y
			// 255 becomes 0; x is unchanged.
			return new Point( p.X, Util.FHT_HEIGHT - p.Y - 1 );
		}

		public Point getLeftHyphen()
		{
			return mLeftHyphen;
		}

		public Point getOrigin()
		{
			return mOrigin;
		}

		public Point getRightHyphen()
		{
			return mRightHyphen;
		}

		/// <summary>
		/// Returns the slope angle of the left-to-right hyphen line in radians, between -pi/2 and
		/// pi/2; e.g. left (10,20) and right (30,30) give atan(0.5), about 0.464. Vertically
		/// aligned hyphens return 0 instead of dividing by zero.
		/// </summary>
		public double getHyphenRotation()
		{
			double dx = mRightHyphen.X - mLeftHyphen.X;
			double dy = mRightHyphen.Y - mLeftHyphen.Y;

			// avoid divide by zero case
			if (dx != 0)
			{
				double angle = Math.Atan(dy / dx);

				if (CTC.DEBUG)
					Log.Debug(TAG, "Hyphen rotation: " + angle);

				return angle;
			}
			else
			{
				return 0;
			}
		}

		public Bitmap annotateBitmap(Bitmap countermark, string annotatePreference)
		{
			// Off returns the input itself, not a copy. Comparing from the constant keeps a null
			// preference from throwing, and null or any unrecognised value falls through to
			// drawing everything.
			if (ANNOTATE_OFF.Equals(annotatePreference))
			{
				return countermark;
			}

			// The output is always FHT_WIDTH by FHT_HEIGHT, and the countermark is drawn at the
			// top-left, so any part beyond those bounds is cut off.
			Bitmap annotatedBitmap = Bitmap.CreateBitmap(Util.FHT_WIDTH, Util.FHT_HEIGHT, Bitmap.Config.Argb8888);

			Canvas canvas = new Canvas(annotatedBitmap);
			canvas.DrawBitmap(countermark, 0, 0, null);

			Paint paint = new Paint(PaintFlags.AntiAlias);
			// Stroke width only matters for the line pass below; the circles are filled with
			// radius 3.
			paint.StrokeWidth = 5;
			paint.SetStyle(Paint.Style.Fill);

			paint.Color = Color.Yellow;
			// Hyphens only: the left hyphen, the origin and the right hyphen.
			if (ANNOTATE_HYPHENS.Equals(annotatePreference))
			{
				canvas.DrawCircle(mLeftHyphen.X, mLeftHyphen.Y, 3, paint);
				canvas.DrawCircle(mOrigin.X, mOrigin.Y, 3, paint);
				canvas.DrawCircle(mRightHyphen.X, mRightHyphen.Y, 3, paint);
				return annotatedBitmap;
			}

			for (int i = 0; i < mYellowPoints.Length; i++)
			{
				canvas.DrawCircle(mYellowPoints[i].X, mYellowPoints[i].Y, 3, paint);
			}

			paint.Color = Color.Red;
			for (int i = 0; i < mRedPoints.Length; i++)
			{
				canvas.DrawCircle(mRedPoints[i].X, mRedPoints[i].Y, 3, paint);
			}

			// Each line series is drawn as an open polyline in yellow. A series with fewer than two
			// points draws nothing.
			paint.Color = Color.Yellow;
			paint.SetStyle(Paint.Style.Stroke);
			for (int i = 0; i < mYellowLinePoints.Length; i++)
			{
				for (int j = 0; j < mYellowLinePoints[i].Length - 1; j++)
				{
					canvas.DrawLine(
						mYellowLinePoints[i][j].X,
						mYellowLinePoints[i][j].Y,
						mYellowLinePoints[i][j + 1].X,
						mYellowLinePoints[i][j + 1].Y,
						paint);
				}
			}

			return annotatedBitmap;
		}
	}
}
