/*
 * Checks the app's native bitmap routines against the managed versions in BitmapUtil, using the
 * same random 64 by 48 NV21 frame each time. Inputs are copied into unmanaged memory for the
 * native calls, and results are copied back into managed arrays so both can be compared element by
 * element. A reference rotation and contrast sum computed inside the test pins down what both
 * versions must produce over a whole frame. The last two tests check inversion and resampling on
 * Android Bitmaps.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Android.Graphics;
using uk.co.dalledor.android.countermark.util;
using Xunit;

namespace Countermark.Tests
{
	/// <summary>The app's native bitmap and resampler code computes what its managed twins compute.</summary>
	public class NativeRuleTests
	{
		/// <summary>
		/// Small frame sizes keep the tests fast.
		/// </summary>
		const int W = 64, H = 48;

		/// <summary>
		/// W * H * 3 / 2 = 4608 bytes, which is a 3072-byte Y plane followed by the half-resolution
		/// chroma bytes of NV21. The fixed seed gives the same frame on every run.
		/// </summary>
		static byte[] Nv21 ()
		{
			var data = new byte[W * H * 3 / 2];
			new Random (7).NextBytes (data);
			return data;
		}

		/// <summary>
		/// Returns unmanaged memory that the caller must release with Marshal.FreeHGlobal.
		/// </summary>
		static IntPtr Copy (byte[] data)
		{
			var p = Marshal.AllocHGlobal (data.Length);
			Marshal.Copy (data, 0, p, data.Length);
			return p;
		}

		/// <summary>
		/// The native call writes into a scratch buffer the size of luma, and that buffer is then
		/// copied back into luma. Both buffers are freed only after the copy.
		/// </summary>
		static long NativeContrastAndLuma (byte[] yuv, int orientation, byte[] luma, int start, int end)
		{
			IntPtr src = Copy (yuv), dst = Marshal.AllocHGlobal (luma.Length);
			long contrast = BitmapUtil.nativeGetContrastAndLuma (IntPtr.Zero, IntPtr.Zero, src, W, H, orientation, dst, start, end);
			Marshal.Copy (dst, luma, 0, luma.Length);
			Marshal.FreeHGlobal (src);
			Marshal.FreeHGlobal (dst);
			return contrast;
		}

		[Fact]
		public void Nv21ToArgbMatchesTheManagedConversion ()
		{
			var yuv = Nv21 ();
			var managed = new int[W * H];
			BitmapUtil.convertNV21ToARGB (managed, yuv, W, H);

			IntPtr src = Copy (yuv), dst = Marshal.AllocHGlobal (W * H * 4);
			// The output buffer holds W * H four-byte ARGB ints, and the last two arguments give
			// the pixel count and the input byte count.
			BitmapUtil.nativeConvertNV21ToARGB (IntPtr.Zero, IntPtr.Zero, dst, src, W, H, W * H, yuv.Length);
			var native = new int[W * H];
			Marshal.Copy (dst, native, 0, native.Length);
			Marshal.FreeHGlobal (src);
			Marshal.FreeHGlobal (dst);

			Assert.Equal (managed, native);
		}

		[Theory]
		[InlineData (0)]
		[InlineData (270)]
		public void ContrastAndLumaMatchTheManagedMeasureForEachScanDirection (int orientation)
		{
			var yuv = Nv21 ();
			int start = 8, end = orientation == 0 ? 40 : 56, lines = end - start, size = lines * (orientation == 0 ? W : H);
			var managedLuma = new byte[size];
			long managed = BitmapUtil.getContrastAndLuma (yuv, W, H, orientation, managedLuma, start, end);

			var nativeLuma = new byte[size];
			long native = NativeContrastAndLuma (yuv, orientation, nativeLuma, start, end);

			Assert.Equal (managed, native);
			Assert.Equal (managedLuma, nativeLuma);
		}

		/// <summary>Over the whole frame the luma is the picture turned clockwise by the orientation, and the contrast sums each line's neighbours.</summary>
		[Theory]
		[InlineData (90)]
		[InlineData (180)]
		[InlineData (270)]
		public void TheLumaOfAWholeFrameIsThePictureTurnedByTheOrientation (int orientation)
		{
			var yuv = Nv21 ();
			// At 180 there are H lines of W pixels each. At 90 and 270 there are W lines of 3072 /
			// 64 = 48 pixels each.
			int lines = orientation == 180 ? H : W, length = W * H / lines;
			var turned = new byte[W * H];
			long contrast = 0;
			for (int r = 0; r < lines; r++)
				for (int c = 0; c < length; c++) {
					// Only Y-plane bytes (index below W * H) are read. At 90, output row r is
					// input column r read from the bottom up, so the bottom-left pixel becomes the
					// top-left one. At 270, row 0 is the last column read from the top down.
					turned [r * length + c] = orientation switch {
						90 => yuv [(H - 1 - c) * W + r],
						180 => yuv [(H - 1 - r) * W + W - 1 - c],
						_ => yuv [c * W + W - 1 - r],
					};
					// Each neighbour pair adds the absolute difference of the two values after 16
					// is subtracted and the result is floored at 0. For example, 20 and 10 give 4
					// - 0 = 4.
					if (c > 0)
						contrast += Math.Abs (Math.Max (turned [r * length + c] - 16, 0) - Math.Max (turned [r * length + c - 1] - 16, 0));
				}

			var managed = new byte[W * H];
			Assert.Equal (contrast, BitmapUtil.getContrastAndLuma (yuv, W, H, orientation, managed, 0, lines));
			Assert.Equal (turned, managed);
			var native = new byte[W * H];
			Assert.Equal (contrast, NativeContrastAndLuma (yuv, orientation, native, 0, lines));
			Assert.Equal (turned, native);
		}

		[Fact]
		public void InvertingABitmapGivesTheInvertedGreyOfEachPixel ()
		{
			// Pixels are read back row by row, so index i maps to (i % 2, i / 2). The expected
			// values are 255 minus the channel average: (0x30 + 0x60 + 0x90) / 3 = 0x60, and 0xFF
			// / 3 = 0x55.
			var colors = new[] { unchecked ((int)0xFF000000), unchecked ((int)0xFFFFFFFF), unchecked ((int)0xFF306090), unchecked ((int)0xFFFF0000) };
			var inverted = BitmapUtil.InvertBitmap (Bitmap.CreateBitmap (colors, 2, 2, Bitmap.Config.Argb8888));

			Assert.Equal (new[] { 255, 0, 255 - 0x60, 255 - 0x55 }, new[] { 0, 1, 2, 3 }.Select (i => Color.GetRedComponent (inverted.GetPixel (i % 2, i / 2))));
		}

		[Fact]
		public void ALumaPlaneIsResampledToTheAnalysisSize ()
		{
			// Each row is the same horizontal ramp: column x holds x * 4, running from 0 to 252.
			var luma = new byte[W * H];
			for (int i = 0; i < luma.Length; i++)
				luma [i] = (byte)(i % W * 4);

			var scaled = BitmapUtil.createScaledBitmapFromLuma (luma, W, H, 2048, 512);

			Assert.Equal ((2048, 512), (scaled.Width, scaled.Height));
			// Column 10 of 2048 maps to about source column 0.3, so it stays near 0. Column 2037
			// maps to about column 63.7, so it stays near 252.
			Assert.True (Color.GetRedComponent (scaled.GetPixel (10, 256)) < 20 && Color.GetRedComponent (scaled.GetPixel (2037, 256)) > 230);
		}
	}
}
