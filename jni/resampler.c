/*
 * Resamples an 8-bit luma plane to another size: bilinear along an axis that grows, area average
 * along an axis that shrinks, one axis after the other.
 */
#include <stdlib.h>
#include <jni.h>

/* n samples (stride in) to m samples (stride out). */
static void resampleLine(const float *in, int n, int in_stride, float *out, int m, int out_stride)
{
	double scale = (double)n / m;
	int x, i, k;

	for (x = 0; x < m; x++) {
		double acc = 0.0;
		if (scale <= 1.0) {
			double f = (x + 0.5) * scale - 0.5, w;
			if (f < 0.0)
				f = 0.0;
			i = (int)f;
			k = i + 1 < n ? i + 1 : i;
			w = f - i;
			acc = in[i * in_stride] * (1.0 - w) + in[k * in_stride] * w;
		} else {
			double a = x * scale, b = a + scale;
			for (i = (int)a; i < b && i < n; i++) {
				double lo = i > a ? i : a, hi = i + 1 < b ? i + 1 : b;
				acc += in[i * in_stride] * (hi - lo);
			}
			acc /= scale;
		}
		out[x * out_stride] = (float)acc;
	}
}

/* Returns 1 (true) when tgt holds the resampled image, 0 when the arguments or memory fail. */
JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeResample(JNIEnv *env,
	jobject thiz, const void *src, jint srcWidth, jint srcHeight, void *tgt, jint tgtWidth, jint tgtHeight)
{
	const unsigned char *s = src;
	unsigned char *t = tgt;
	float *in, *rows, *out;
	int i, x, y;

	if (s == 0 || t == 0 || srcWidth <= 0 || srcHeight <= 0 || tgtWidth <= 0 || tgtHeight <= 0)
		return 0;
	in = malloc(sizeof(float) * srcWidth * srcHeight);
	rows = malloc(sizeof(float) * tgtWidth * srcHeight);
	out = malloc(sizeof(float) * tgtWidth * tgtHeight);
	if (in == 0 || rows == 0 || out == 0) {
		free(in);
		free(rows);
		free(out);
		return 0;
	}
	for (i = 0; i < srcWidth * srcHeight; i++)
		in[i] = s[i];
	for (y = 0; y < srcHeight; y++)
		resampleLine(in + y * srcWidth, srcWidth, 1, rows + y * tgtWidth, tgtWidth, 1);
	for (x = 0; x < tgtWidth; x++)
		resampleLine(rows + x, srcHeight, tgtWidth, out + x, tgtHeight, tgtWidth);
	for (i = 0; i < tgtWidth * tgtHeight; i++) {
		int v = (int)(out[i] + 0.5f);
		t[i] = (unsigned char)(v < 0 ? 0 : v > 255 ? 255 : v);
	}
	free(in);
	free(rows);
	free(out);
	return 1;
}
