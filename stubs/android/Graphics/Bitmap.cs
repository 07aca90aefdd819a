// Stand-in for Android.Graphics.Bitmap of Mono.Android (with Bitmap.Config and Bitmap.CompressFormat):
// ARGB_8888 bitmaps held in SkiaSharp, created from colours, cropped, transformed by a Matrix,
// read pixel by pixel and compressed to real PNG or JPEG. Handle points at a StubBitmap header
// (width, height, stride, format, pixels) that the native code reads through stubs/ndk.
using System;
using System.IO;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace Android.Graphics
{
	public sealed class Bitmap : Java.Lang.Object
	{
		/// <summary>The header Handle points at; see the shared StubBitmap layout.</summary>
		[StructLayout (LayoutKind.Sequential)]
		struct StubBitmap
		{
			public uint Width, Height, Stride;
			public int Format;
			public IntPtr Pixels;
		}

		const int ANDROID_BITMAP_FORMAT_RGBA_8888 = 1;

		/// <summary>The pixels: premultiplied Bgra8888, i.e. one 0xAARRGGBB word per pixel.</summary>
		internal SKBitmap Skia { get; private set; }

		/// <summary>A new bitmap, all pixels transparent black, as Android creates one.</summary>
		Bitmap (int width, int height)
		{
			Skia = new SKBitmap (new SKImageInfo (width, height, SKColorType.Bgra8888, SKAlphaType.Premul));
			Skia.Erase (SKColors.Transparent);
			var header = new StubBitmap {
				Width = (uint) width, Height = (uint) height, Stride = (uint) Skia.RowBytes,
				Format = ANDROID_BITMAP_FORMAT_RGBA_8888, Pixels = Skia.GetPixels ()
			};
			Handle = Marshal.AllocHGlobal (Marshal.SizeOf<StubBitmap> ());
			Marshal.StructureToPtr (header, Handle, false);
		}

		~Bitmap ()
		{
			FreeHeader ();
		}

		public int Width => Skia.Width;
		public int Height => Skia.Height;

		public static Bitmap CreateBitmap (int width, int height, Config config)
		{
			return new Bitmap (width, height);
		}

		public static Bitmap CreateBitmap (int[] colors, int width, int height, Config config)
		{
			var bitmap = new Bitmap (width, height);
			bitmap.SetRows (colors, 0, width, 0, 0, width, height);
			return bitmap;
		}

		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height)
		{
			return CreateBitmap (source, x, y, width, height, null, false);
		}

		/// <summary>
		/// The (x, y, width, height) part of source drawn through m: the result is as large as the
		/// mapped rectangle, so a 90 degree rotation swaps width and height.
		/// </summary>
		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			if (x < 0)
				throw new Java.Lang.IllegalArgumentException ("x must be >= 0");
			if (y < 0)
				throw new Java.Lang.IllegalArgumentException ("y must be >= 0");
			if (width <= 0)
				throw new Java.Lang.IllegalArgumentException ("width must be > 0");
			if (height <= 0)
				throw new Java.Lang.IllegalArgumentException ("height must be > 0");
			if (x + width > source.Width)
				throw new Java.Lang.IllegalArgumentException ("x + width must be <= bitmap.width()");
			if (y + height > source.Height)
				throw new Java.Lang.IllegalArgumentException ("y + height must be <= bitmap.height()");

			SKMatrix matrix = m?.Skia ?? SKMatrix.Identity;
			var dst = new SKRect (0, 0, width, height);
			SKRect mapped = matrix.MapRect (dst);
			var result = new Bitmap (Round (mapped.Width), Round (mapped.Height));
			using (var canvas = new SKCanvas (result.Skia))
			using (var image = SKImage.FromPixels (source.Skia.PeekPixels ())) {
				canvas.Translate (-mapped.Left, -mapped.Top);
				canvas.Concat (matrix);
				var sampling = new SKSamplingOptions (filter ? SKFilterMode.Linear : SKFilterMode.Nearest);
				canvas.DrawImage (image, new SKRect (x, y, x + width, y + height), dst, sampling, null);
			}
			return result;
		}

		static int Round (float value) => (int) MathF.Floor (value + 0.5f);

		public int GetPixel (int x, int y)
		{
			return Unpremultiply (Row (y) [x]);
		}

		public void GetPixels (int[] pixels, int offset, int stride, int x, int y, int width, int height)
		{
			for (int j = 0; j < height; j++) {
				Span<uint> row = Row (y + j);
				for (int i = 0; i < width; i++)
					pixels [offset + j * stride + i] = Unpremultiply (row [x + i]);
			}
		}

		void SetRows (int[] pixels, int offset, int stride, int x, int y, int width, int height)
		{
			for (int j = 0; j < height; j++) {
				Span<uint> row = Row (y + j);
				for (int i = 0; i < width; i++)
					row [x + i] = Premultiply ((uint) pixels [offset + j * stride + i]);
			}
		}

		unsafe Span<uint> Row (int y)
		{
			return new Span<uint> ((byte*) Skia.GetPixels () + (long) y * Skia.RowBytes, Skia.Width);
		}

		static uint Premultiply (uint argb)
		{
			uint a = argb >> 24;
			if (a == 255)
				return argb;
			uint r = ((argb >> 16) & 0xff) * a / 255, g = ((argb >> 8) & 0xff) * a / 255, b = (argb & 0xff) * a / 255;
			return (a << 24) | (r << 16) | (g << 8) | b;
		}

		static int Unpremultiply (uint pixel)
		{
			uint a = pixel >> 24;
			if (a == 255 || a == 0)
				return (int) pixel;
			uint r = ((pixel >> 16) & 0xff) * 255 / a, g = ((pixel >> 8) & 0xff) * 255 / a, b = (pixel & 0xff) * 255 / a;
			return (int) ((a << 24) | (r << 16) | (g << 8) | b);
		}

		/// <summary>Writes the bitmap to stream as a PNG (quality ignored) or a JPEG of the given quality.</summary>
		public bool Compress (CompressFormat format, int quality, Stream stream)
		{
			return Skia.Encode (stream, format.Skia, quality);
		}

		/// <summary>Frees the pixels and the native header; Handle becomes zero.</summary>
		public override void Dispose ()
		{
			FreeHeader ();
			Skia?.Dispose ();
			Skia = null;
			GC.SuppressFinalize (this);
		}

		void FreeHeader ()
		{
			if (Handle != IntPtr.Zero) {
				Marshal.FreeHGlobal (Handle);
				Handle = IntPtr.Zero;
			}
		}

		public sealed class Config : Java.Lang.Object
		{
			Config () { }

			public static Config Argb8888 { get; } = new Config ();
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			internal readonly SKEncodedImageFormat Skia;

			CompressFormat (SKEncodedImageFormat skia) { Skia = skia; }

			public static CompressFormat Jpeg { get; } = new CompressFormat (SKEncodedImageFormat.Jpeg);
			public static CompressFormat Png { get; } = new CompressFormat (SKEncodedImageFormat.Png);
		}
	}
}
