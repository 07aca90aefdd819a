/*
 * Converts and measures camera preview frames and bitmaps. It turns NV21 into ARGB, extracts luma
 * with rotation plus a contrast sum, measures whole-bitmap contrast, makes greyscale bytes and
 * builds opaque grey bitmaps from luma buffers. The static constructor tries once to load the
 * native "bitmap" and "resampler" libraries and records each success in its own flag.
 * createScaledBitmapFromLuma checks the resampler flag before calling native code, while
 * InvertBitmap calls the native filter directly. Both native calls pass the current JNIEnv handle
 * and a zero object pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Android.OS;
using Android.Runtime;
using Android.Graphics;
using Android.Util;
using Java.Interop;
using Java.Lang;
using Java.Lang.Reflect;
using JniHandleOwnership = Android.Runtime.JniHandleOwnership;
using uk.co.dalledor.android.countermark.analysis;
using uk.co.dalledor.android.countermark.diag;

namespace uk.co.dalledor.android.countermark.util
{
	/**
 	* Utility methods for conversion of camera preview data into a valid Bitmap.
 	*/
	public sealed class BitmapUtil : Java.Lang.Object
	{
		static readonly string TAG = "BitmapUtil";
		/// <summary>
		/// Set only by the static constructor when the library loads; isNativeLibraryLoaded returns
		/// this flag.
		/// </summary>
		static bool sBitmapLibraryLoaded = false;
		/// <summary>
		/// Gates createScaledBitmapFromLuma: when false, that method skips native resampling and
		/// returns null.
		/// </summary>
		static bool sResamplerLibraryLoaded = false;

		/// <summary>
		/// Runs once before first use of the class; each library is loaded in its own try, so one
		/// failing to load leaves the other attempt unaffected and only its own flag false.
		/// </summary>
		static BitmapUtil ()
		{
			if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Froyo) {
				try {
					JavaSystem.LoadLibrary ("bitmap");
					sBitmapLibraryLoaded = true;
					if (CTC.DEBUG) {
						Log.Info ("libbitmap", "libbitmap.so successfully loaded");
					}
				} catch (UnsatisfiedLinkError e) {
					Log.Warn ("libbitmap", "libbitmap.so could not be loaded", e);
				}
				try {
					JavaSystem.LoadLibrary ("resampler");
					sResamplerLibraryLoaded = true;
					if (CTC.DEBUG) {
						Log.Info ("libresampler", "libresampler.so successfully loaded");
					}
				} catch (UnsatisfiedLinkError e) {
					Log.Warn ("libbitmap", "libresampler.so could not be loaded", e);
				}
			} else {
				Log.Warn ("libbitmap", "libbitmap.so is not supported on API level " + Android.OS.Build.VERSION.SdkInt);
				Log.Warn ("libresampler", "libresampler.so is not supported on API level " + Android.OS.Build.VERSION.SdkInt);
			}
		}

		/// <summary>
		/// Reports only the bitmap library; the resampler state is checked separately inside
		/// createScaledBitmapFromLuma.
		/// </summary>
		public static bool isNativeLibraryLoaded ()
		{
			return sBitmapLibraryLoaded;
		}

//		/**
//	 * Converts YUV420_NV21 or YUV420_YV12 to RGB32. It's only a promise based on the fact that the
//	 * preview frame formats are YCbCr_420_SP (NV21) and YCrCb_420_SP (NV12) on all known devices. A
//	 * better approach is to check the preview frame format in the PreviewCallback.onPreviewFrame
//	 * and do a color space conversion only if the preview frame format is YV12.
//	 */
		public static void convertNV21ToARGB (int[] rgb, byte[] yuv420sp, int width, int height)
		{
			// Pixels in the luma plane; the NV21 buffer holds this many Y bytes followed by half
			// as many interleaved chroma bytes, so 640x480 needs 307200 + 153600 = 460800 bytes.
			var frameSize = width * height;

			if (rgb == null) {
				throw new System.NullReferenceException ("buffer out is null");
			}
			if (rgb.Length < frameSize) {
				throw new System.ArgumentException ("buffer out size " + rgb.Length + " < minimum " + frameSize);
			}
			if (yuv420sp == null) {
				throw new System.NullReferenceException ("buffer 'yuv420sp' is null");
			}
			if (yuv420sp.Length < frameSize * 3 / 2) {
				throw new System.ArgumentException ("buffer yuv420sp size " + yuv420sp.Length + " < minimum " + frameSize * 3 / 2);
			}

			int u = 0, v = 0;
			for (int j = 0, yp = 0; j < height; j++) {
				// Start of the chroma row for this luma row: each chroma row of width bytes serves
				// two luma rows, so rows 0 and 1 both read from offset frameSize.
				int uvp = frameSize + (j >> 1) * width;
				for (int i = 0; i < width; i++, yp++) {
					// Luma is offset by 16, and values below 16 clamp to 0 before conversion.
					int y = (0xff & yuv420sp[yp]) - 16;
					if (y < 0)
						y = 0;
					// The V byte is read before the U byte, and each pair covers two horizontal
					// pixels, so a new pair is read on even columns and reused on the following
					// odd one.
					if ((i & 1) == 0) {		// If pixel count is even we get a new U and V value
						v = (0xff & yuv420sp[uvp++]) - 128;
						u = (0xff & yuv420sp[uvp++]) - 128;
					}
					// The formulae we used to go from YUV to RGB can result in > 255 - so to save us needing to saturate (or check) the result we do it inline
					var y1192 = 1192 * y;
					// Coefficients are fixed-point values scaled by 1024 (1192/1024 is about
					// 1.164), so each channel ends up as 8 bits shifted left by 10.
					var r = y1192 + 1634 * v;
					var g = y1192 - 833 * v - 400 * u;
					var b = y1192 + 2066 * u;
					// Clamps to 0..262143, the largest value whose top 8 bits after a 10-bit shift
					// fit one byte; Y byte 235 with neutral chroma gives y=219 and r=g=b=261048,
					// which maps to channel value 254.
					if (r < 0)
						r = 0;
					else if (r > 262143) {
						r = 262143;
					}
					if (g < 0)
						g = 0;
					else if (g > 262143) {
						g = 262143;
					}
					if (b < 0)
						b = 0;
					else if (b > 262143) {
						b = 262143;
					}

					// Moves bits 10-17 of each channel into place (r<<6 to bits 16-23, g>>2 to
					// bits 8-15, b>>10 to bits 0-7) and forces alpha to 0xff.
					rgb [yp] = (int)(0xff000000 | ((r << 6) & 0xff0000) | ((g >> 2) & 0xff00) | ((b >> 10) & 0xff));
				}
			}
		}


		/**
	 * Return contrast measurement and the luma channel of the image taking orientation into
	 * account.
	 */
		public static long getContrastAndLuma (byte[] yuv420sp, int width, int height, int orientation, byte[] luma, int start, int end)
		{
			long sum = 0l;
			int j = 0;
			// Turns the camera orientation into the rotation used while reading; orientation 90
			// gives 270, and any result other than 0, 90, 180 or 270 (for example orientation 45)
			// reaches the logging branch, returning 0 with luma untouched.
			int rotation = (360 - orientation) % 360;
			if (rotation == 0) {
				// Rows start..end-1 are read left to right; each row adds width-1 neighbour
				// differences and writes width luma bytes, the last pixel being copied when x
				// reaches width-2.
				for (int y = start; y < end; y++) {
					int pixel = y * width;
					for (int x = 0; x < width - 1; x++) {
						int R1 = (0xff & yuv420sp [pixel + x]) - 16;
						if (R1 < 0)
							R1 = 0;
						// The raw byte is copied, not the offset-corrected value used for
						// contrast.
						luma [j++] = yuv420sp [pixel + x];
						int R2 = (0xff & yuv420sp [pixel + x + 1]) - 16;
						if (R2 < 0)
							R2 = 0;
						// Contrast is the sum of absolute differences between neighbouring clamped
						// luma values along the output row.
						sum += System.Math.Abs (R1 - R2);
						if (x == width - 2) {
							luma [j++] = yuv420sp [pixel + x + 1];
						}
					}
				}
			} else if (rotation == 180) {
				// Rows are read bottom to top and right to left, so the output is the region
				// turned by 180 degrees.
				for (int y = end - 1; y >= start; y--) {
					int pixel = y * width;
					for (int x = width - 1; x > 0; x--) {
						int R1 = (0xff & yuv420sp [pixel + x]) - 16;
						if (R1 < 0)
							R1 = 0;
						luma [j++] = yuv420sp [pixel + x];
						int R2 = (0xff & yuv420sp [pixel + x - 1]) - 16;
						if (R2 < 0)
							R2 = 0;
						sum += System.Math.Abs (R1 - R2);
						if (x == 1) {
							luma [j++] = yuv420sp [pixel + x - 1];
						}
					}
				}

			} else if (rotation == 90) {
				// Here start and end index columns: each column from end-1 down to start becomes
				// one output row read top to bottom, giving height bytes per column, so luma needs
				// (end-start)*height bytes.
				for (int x = end - 1; x >= start; x--) {
					for (int y = 0; y < height - 1; y++) {
						int pixel = y * width;
						int R1 = (0xff & yuv420sp [pixel + x]) - 16;
						if (R1 < 0)
							R1 = 0;
						luma [j++] = yuv420sp [pixel + x];
						// The difference is taken vertically, between this pixel and the one below
						// it.
						pixel = (y + 1) * width;
						int R2 = (0xff & yuv420sp [pixel + x]) - 16;
						if (R2 < 0)
							R2 = 0;
						sum += System.Math.Abs (R1 - R2);
						if (y == height - 2) {
							luma [j++] = yuv420sp [pixel + x];
						}
					}
				}
			} else if (rotation == 270) {
				// Columns start..end-1 in order, each read bottom to top, the opposite turn from
				// the rotation-90 branch.
				for (int x = start; x < end; x++) {
					for (int y = height - 1; y > 0; y--) {
						int pixel = y * width;
						int R1 = (0xff & yuv420sp [pixel + x]) - 16;
						if (R1 < 0)
							R1 = 0;
						luma [j++] = yuv420sp [pixel + x];
						pixel = (y - 1) * width;
						int R2 = (0xff & yuv420sp [pixel + x]) - 16;
						if (R2 < 0)
							R2 = 0;
						sum += System.Math.Abs (R1 - R2);
						if (y == 1) {
							luma [j++] = yuv420sp [pixel + x];
						}
					}
				}
			} else {
				Log.Error (TAG, "Unsupported orientation (rotation): " + orientation + "(" + rotation + ")");
			}
			return sum;
		}


		/**
	 * Analyse bitmap and return contrast measurement. The bitmap is assumed to be upright.
	 */
		public static long getContrastMeasurement (Bitmap bitmap)
		{
			// Sums absolute weighted-luminance differences between horizontal neighbours over the
			// whole bitmap, fetching each pixel through GetPixel; a 1-pixel-wide bitmap returns 0.
			int width = bitmap.Width;
			int height = bitmap.Height;
			long sum = 0l;
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width - 1; x++) {
					sum += System.Math.Abs (getLuminance (bitmap.GetPixel (x, y)) - getLuminance (bitmap.GetPixel (x + 1, y)));
				}
			}
			return sum;
		}

		private static int getLuminance (int pixel)
		{
			var R = Android.Graphics.Color.GetRedComponent (pixel);
			var G = Android.Graphics.Color.GetGreenComponent (pixel);
			var B = Android.Graphics.Color.GetBlueComponent (pixel);
			// Rec. 709 luma weights, truncated to an int; pure green (0, 255, 0) gives 182.
			return (int)(0.2126f * R + 0.7152f * G + 0.0722f * B);
		}

		public static byte[] getMonochromeData (Bitmap bitmap)
		{
			int w = bitmap.Width;
			int h = bitmap.Height;
			int size = w * h;
			byte[] image_buf = new byte[size];
			int[] pixels = new int[size];
			// Fetches all pixels in one call with row stride w, instead of one GetPixel per pixel.
			bitmap.GetPixels (pixels, 0, w, 0, 0, w, h);
			for (int i = 0; i < pixels.Length; i++) {
				int pixel = pixels [i];
				// Plain mean of the red, green and blue bytes with alpha ignored; 0xFF102030 gives
				// (16+32+48)/3 = 32.
				image_buf [i] = (byte)(((pixel >> 16 & 0xff) + (pixel >> 8 & 0xff) + (pixel & 0xff)) / 3);
			}
			return image_buf;

		}

		/// <summary>
		/// JNI-style exported symbols; the calls made in this class pass JNIEnv.Handle and
		/// IntPtr.Zero as the first two arguments.
		/// </summary>
		[DllImport ("bitmap", EntryPoint = "Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeGetContrastAndLuma")]
		public static extern long nativeGetContrastAndLuma (IntPtr env, IntPtr thiz, IntPtr yuv420sp, int width, int height, int orientation,
			IntPtr luma, int start, int end);

		[DllImport ("bitmap", EntryPoint = "Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeGetContrastMeasurement")]
		public static extern long nativeGetContrastMeasurement (IntPtr env, IntPtr thiz, Android.Graphics.Bitmap bitmap);

		[DllImport ("bitmap", EntryPoint = "Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeConvertNV21ToARGB")]
		public static extern void nativeConvertNV21ToARGB (IntPtr env, IntPtr thiz, IntPtr argb, IntPtr yuv420sp, int width, int height, int argbLen, int yuvLen);

		[DllImport ("bitmap", EntryPoint = "Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeGetMonochromeData")]
		public static extern void nativeGetMonochromeData (IntPtr env, IntPtr thiz, IntPtr bitmap, IntPtr image_buf, int image_buf_len);

		[DllImport ("bitmap", EntryPoint = "Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeFilterMonochromeData")]
		public static extern void nativeFilterMonochromeData (IntPtr env, IntPtr thiz, IntPtr bitmap, string filter, IntPtr image_buf, int image_buf_len);


		/// <summary>
		/// Private and called only from createScaledBitmapFromLuma, which supplies unmanaged copies
		/// of the source and target buffers.
		/// </summary>
		[DllImport ("resampler", EntryPoint="Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeResample")]
		private static extern bool nativeResample (IntPtr env, IntPtr thiz, 
			IntPtr src, int srcWidth, int srcHeight, IntPtr tgt, int tgtWidth, int tgtHeight);
		
		/**
	    * Tweaked version of {@link Bitmap#createBitmap(Bitmap, int, int, int, int, Matrix, boolean)}
	    * to convert the luma channel into a UI thread friendly Bitmap.
	    */
		public static Bitmap createBitmapFromLuma (byte[] luma, int width, int height)
		{
			// A luma buffer longer than width*height is accepted; only its first width*height
			// bytes are used, row by row.
			int size = width * height;
			if (luma.Length < size) {
				throw new Java.Lang.RuntimeException ("luma buffer too small");
			}
			return Bitmap.CreateBitmap (convertLumaToARGB (luma, size), width, height, Bitmap.Config.Argb8888);
		}

		private static int[] convertLumaToARGB (byte[] luma, int size)
		{
			int[] argb = new int[size];
			for (int i = 0; i < size; i++) {
				int Y = luma [i] & 0xff;
				// Each byte is repeated into red, green and blue with opaque alpha, so 0x80
				// becomes 0xFF808080.
				argb [i] = (0xff << 24) | (Y << 16) | (Y << 8) | Y;
			}
			return argb;
		}

		/** Rotates a bitmap by an angle
		 * 
		 * @param source The source bitmap
		 * @param angle The angle in degree
		 * 
		 * @return The rotated bitmap
		 */
		public static Bitmap rotateBitmap (Bitmap source, float angle)
		{
			// CreateBitmap with the rotation matrix sizes the result to the rotated bounds, so a
			// 90-degree turn swaps width and height; the last argument enables filtering.
			Matrix matrix = new Matrix ();
			matrix.PostRotate (angle);
			return Bitmap.CreateBitmap (source, 0, 0, source.Width, source.Height, matrix, true);
		}

		/** Resize a bitmap
		 * 
		 * @param bitmap The source bitmap
		 * @param newWidth The desired width
		 * @param newHeight The desired height
		 * 
		 * @return The resized bitmap
		 */
		public static Bitmap getResizedBitmap (Bitmap bitmap, int newWidth, int newHeight)
		{

			int oldWidth = bitmap.Width;
			int oldHeight = bitmap.Height;

			// The same instance is returned when no scaling is needed, so callers must not treat
			// the result as a separate copy.
			if (oldWidth == newWidth && oldHeight == newHeight) {
				return bitmap;
			}

			// Separate scales allow an aspect change: 640x480 to 320x120 gives 0.5 horizontally
			// and 0.25 vertically.
			float scaleWidth = ((float)newWidth) / oldWidth;
			float scaleHeight = ((float)newHeight) / oldHeight;
			Matrix matrix = new Matrix ();
			matrix.PostScale (scaleWidth, scaleHeight);

			return Bitmap.CreateBitmap (bitmap, 0, 0, oldWidth, oldHeight, matrix, true);
		}

		/**
		    * Tweaked version of {@link Bitmap#createBitmap(Bitmap, int, int, int, int, Matrix, boolean)}
		    * to convert the luma channel into a UI thread friendly Bitmap.
		    */
		public static Bitmap createScaledBitmapFromLuma (byte[] src, int? srcWidth, int? srcHeight, int tgtWidth, int tgtHeight)
		{
			// One byte per output pixel; it stays zeroed if native resampling is skipped, but null
			// is returned in that case.
			byte[] tgt = new byte[tgtWidth * tgtHeight];
			bool scaled = false;
			if (sResamplerLibraryLoaded) {

				// Native code works on unmanaged copies: the source is copied in, the target is
				// copied back out after the call, and both blocks are then freed.
				IntPtr pSrc = Marshal.AllocHGlobal (src.Length);
				Marshal.Copy (src, 0, pSrc, src.Length);

				IntPtr pTgt = Marshal.AllocHGlobal (tgt.Length);

				// Casting the nullable sizes throws InvalidOperationException when either is null,
				// so both must be supplied.
				scaled = nativeResample (Android.Runtime.JNIEnv.Handle, IntPtr.Zero, pSrc, (int)srcWidth, (int)srcHeight, pTgt, tgtWidth, tgtHeight);

				Marshal.Copy (pTgt, tgt, 0, tgt.Length);

				Marshal.FreeHGlobal (pSrc);
				Marshal.FreeHGlobal (pTgt);

				pSrc = IntPtr.Zero;
				pTgt = IntPtr.Zero;
			}
			// Null means either the resampler library did not load or nativeResample returned
			// false.
			if (scaled) {
				return createBitmapFromLuma (tgt, tgtWidth, tgtHeight);
			} else {
				return null;
			}
		}

		public static Bitmap InvertBitmap (Bitmap bitmap)
		{
			// One byte per pixel; the native filter receives this length and writes into an
			// unmanaged block of the same size.
			byte[] image_buf = new byte[bitmap.Width * bitmap.Height];
			IntPtr unmanagedPointer = Marshal.AllocHGlobal (image_buf.Length);
			nativeFilterMonochromeData (Android.Runtime.JNIEnv.Handle, IntPtr.Zero, bitmap.Handle
				, ImageFilter.IMAGE_FILTER_INVERTED_GREYSCALE
				, unmanagedPointer
				, image_buf.Length);

			// The filtered bytes are copied back before the block is freed, then expanded into an
			// opaque grey bitmap the size of the source.
			Marshal.Copy (unmanagedPointer, image_buf, 0, image_buf.Length);
			Marshal.FreeHGlobal (unmanagedPointer);
			unmanagedPointer = IntPtr.Zero;

			return createBitmapFromLuma (image_buf, bitmap.Width, bitmap.Height);

		}

	}
}
