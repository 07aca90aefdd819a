// Stand-in for Android.Graphics.Canvas, Paint, Paint.Style and PaintFlags of Mono.Android:
// drawing into a Bitmap's pixels with SkiaSharp.
using System;
using SkiaSharp;

namespace Android.Graphics
{
	public class Canvas : Java.Lang.Object
	{
		readonly SKCanvas mCanvas;

		public Canvas (Bitmap bitmap)
		{
			// Any bitmap can be drawn into here; Android throws IllegalStateException for an
			// immutable bitmap, such as one made by CreateBitmap from a colour array.
			mCanvas = new SKCanvas (bitmap.Skia);
		}

		/// <summary>Clears to transparent, as a view's surface is before it is drawn.</summary>
		internal void Clear () => mCanvas.Clear (SKColors.Transparent);

		public void DrawBitmap (Bitmap bitmap, float left, float top, Paint paint)
		{
			mCanvas.DrawBitmap (bitmap.Skia, left, top, paint?.Skia);
		}

		public void DrawCircle (float cx, float cy, float radius, Paint paint)
		{
			mCanvas.DrawCircle (cx, cy, radius, paint.Skia);
		}

		public void DrawLine (float startX, float startY, float stopX, float stopY, Paint paint)
		{
			mCanvas.DrawLine (startX, startY, stopX, stopY, paint.Skia);
		}

		public void DrawRect (float left, float top, float right, float bottom, Paint paint)
		{
			mCanvas.DrawRect (new SKRect (left, top, right, bottom), paint.Skia);
		}

		public void DrawText (string text, float x, float y, Paint paint)
		{
			using var font = new SKFont { Size = paint.TextSize };
			mCanvas.DrawText (text, x, y, font, paint.Skia);
		}
	}

	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1,
	}

	public class Paint : Java.Lang.Object
	{
		/// <summary>Android's default paint: opaque black, filled, hairline.</summary>
		internal readonly SKPaint Skia = new SKPaint ();

		public Paint (PaintFlags flags)
		{
			Skia.IsAntialias = (flags & PaintFlags.AntiAlias) != 0;
		}

		/// <summary>Android's default text size is 12 pixels.</summary>
		public float TextSize { get; set; } = 12;

		public float StrokeWidth {
			get => Skia.StrokeWidth;
			set => Skia.StrokeWidth = value;
		}

		public Color Color {
			get => new Color ((int) (uint) Skia.Color);
			set => Skia.Color = new SKColor ((uint) value.ToArgb ());
		}

		public void SetStyle (Style style)
		{
			Skia.Style = style.Skia;
		}

		public sealed class Style : Java.Lang.Object
		{
			internal readonly SKPaintStyle Skia;

			Style (SKPaintStyle skia) { Skia = skia; }

			public static Style Fill { get; } = new Style (SKPaintStyle.Fill);
			public static Style Stroke { get; } = new Style (SKPaintStyle.Stroke);
		}
	}
}
