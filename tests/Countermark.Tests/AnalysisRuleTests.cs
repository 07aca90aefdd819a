/*
 * Checks two rules of the analysis code: each ink-colour filter name survives a round trip through
 * its protocol byte, and annotating with ANNOTATE_HYPHENS paints the hyphen points and nothing
 * else.
 */
using Android.Graphics;
using uk.co.dalledor.android.countermark.analysis;
using uk.co.dalledor.android.countermark.util;
using Xunit;

namespace Countermark.Tests
{
	/// <summary>The ink-colour filters' protocol bytes and the annotation of an analysis result.</summary>
	public class AnalysisRuleTests
	{
		[Fact]
		public void EachFiltersProtocolByteNamesTheSameFilter ()
		{
			// The chain is name, then filter, then byte, then a new filter from that byte, then
			// name, so two names sharing one byte would fail for one of them.
			foreach (var name in ImageFilter.ImageFilterConvert.Keys)
				Assert.Equal (name, new ImageFilter (new ImageFilter (name).getProtocolByte ()).getFilterName ());
		}

		[Fact]
		public void TheHyphensSettingDrawsTheHyphensAlone ()
		{
			var result = new AnalysisResult (new Point (100, 100), new Point (200, 100), new Point (300, 100),
				new[] { new Point (500, 50) }, new[] { new Point (600, 50) }, new[] { new[] { new Point (700, 20), new Point (800, 20) } });

			var annotated = result.annotateBitmap (Bitmap.CreateBitmap (Util.FHT_WIDTH, Util.FHT_HEIGHT, Bitmap.Config.Argb8888), AnalysisResult.ANNOTATE_HYPHENS);

			// The hyphens' y counts from the bottom of the analysis image.
			foreach (var x in new[] { 100, 200, 300 })
				Assert.Equal (Color.Yellow.ToArgb (), annotated.GetPixel (x, Util.FHT_HEIGHT - 101));
			// (750, 20) lies midway between the last pair of points, so a line drawn between them
			// would show there; 0 means the pixel is still as created.
			foreach (var (x, y) in new[] { (500, 50), (600, 50), (750, 20) })
				Assert.Equal (0, annotated.GetPixel (x, y));
		}
	}
}
