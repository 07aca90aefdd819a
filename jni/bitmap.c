/*
 * Native twins of BitmapUtil's image routines: contrast and luma of a camera frame, NV21 to ARGB,
 * and the grey data of a bitmap, plain or through an ink-colour filter.
 */
#include <string.h>
#include <jni.h>
#include <android/bitmap.h>

/* Same scan as BitmapUtil.getContrastAndLuma: sum of absolute neighbour differences of the luma
 * (offset 16 removed) along the rotated scan direction, the luma copied out in rotated order. */
JNIEXPORT jlong JNICALL Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeGetContrastAndLuma(JNIEnv *env,
	jobject thiz, const void *yuv420sp, jint width, jint height, jint orientation, void *luma_out, jint start, jint end)
{
	const unsigned char *yuv = yuv420sp;
	unsigned char *luma = luma_out;
	jlong sum = 0;
	int j = 0;
	int rotation = (360 - orientation) % 360;
	int x, y, r1, r2, pixel;

	if (rotation == 0) {
		for (y = start; y < end; y++) {
			pixel = y * width;
			for (x = 0; x < width - 1; x++) {
				r1 = yuv[pixel + x] - 16;
				if (r1 < 0)
					r1 = 0;
				luma[j++] = yuv[pixel + x];
				r2 = yuv[pixel + x + 1] - 16;
				if (r2 < 0)
					r2 = 0;
				sum += r1 > r2 ? r1 - r2 : r2 - r1;
				if (x == width - 2)
					luma[j++] = yuv[pixel + x + 1];
			}
		}
	} else if (rotation == 180) {
		for (y = end - 1; y >= start; y--) {
			pixel = y * width;
			for (x = width - 1; x > 0; x--) {
				r1 = yuv[pixel + x] - 16;
				if (r1 < 0)
					r1 = 0;
				luma[j++] = yuv[pixel + x];
				r2 = yuv[pixel + x - 1] - 16;
				if (r2 < 0)
					r2 = 0;
				sum += r1 > r2 ? r1 - r2 : r2 - r1;
				if (x == 1)
					luma[j++] = yuv[pixel + x - 1];
			}
		}
	} else if (rotation == 90) {
		for (x = end - 1; x >= start; x--) {
			for (y = 0; y < height - 1; y++) {
				pixel = y * width;
				r1 = yuv[pixel + x] - 16;
				if (r1 < 0)
					r1 = 0;
				luma[j++] = yuv[pixel + x];
				pixel = (y + 1) * width;
				r2 = yuv[pixel + x] - 16;
				if (r2 < 0)
					r2 = 0;
				sum += r1 > r2 ? r1 - r2 : r2 - r1;
				if (y == height - 2)
					luma[j++] = yuv[pixel + x];
			}
		}
	} else if (rotation == 270) {
		for (x = start; x < end; x++) {
			for (y = height - 1; y > 0; y--) {
				pixel = y * width;
				r1 = yuv[pixel + x] - 16;
				if (r1 < 0)
					r1 = 0;
				luma[j++] = yuv[pixel + x];
				pixel = (y - 1) * width;
				r2 = yuv[pixel + x] - 16;
				if (r2 < 0)
					r2 = 0;
				sum += r1 > r2 ? r1 - r2 : r2 - r1;
				if (y == 1)
					luma[j++] = yuv[pixel + x];
			}
		}
	}
	return sum;
}

/* Same formula as BitmapUtil.convertNV21ToARGB; buffers that are too small are left untouched. */
JNIEXPORT void JNICALL Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeConvertNV21ToARGB(JNIEnv *env,
	jobject thiz, void *argb, const void *yuv420sp, jint width, jint height, jint argbLen, jint yuvLen)
{
	const unsigned char *yuv = yuv420sp;
	uint32_t *rgb = argb;
	int frameSize = width * height;
	int i, j, yp, uvp, y, r, g, b, y1192, u = 0, v = 0;

	if (rgb == 0 || yuv == 0 || argbLen < frameSize || yuvLen < frameSize * 3 / 2)
		return;
	for (j = 0, yp = 0; j < height; j++) {
		uvp = frameSize + (j >> 1) * width;
		for (i = 0; i < width; i++, yp++) {
			y = yuv[yp] - 16;
			if (y < 0)
				y = 0;
			if ((i & 1) == 0) {
				v = yuv[uvp++] - 128;
				u = yuv[uvp++] - 128;
			}
			y1192 = 1192 * y;
			r = y1192 + 1634 * v;
			g = y1192 - 833 * v - 400 * u;
			b = y1192 + 2066 * u;
			r = r < 0 ? 0 : r > 262143 ? 262143 : r;
			g = g < 0 ? 0 : g > 262143 ? 262143 : g;
			b = b < 0 ? 0 : b > 262143 ? 262143 : b;
			rgb[yp] = 0xff000000u | ((r << 6) & 0xff0000) | ((g >> 2) & 0xff00) | ((b >> 10) & 0xff);
		}
	}
}

enum { GREY_AVERAGE, GREY_INVERTED, GREY_BLACK, GREY_RED, GREY_GREEN, GREY_BLUE, GREY_RED_GREEN, GREY_MONOCHROME };

/* One grey byte per pixel of an RGBA_8888 bitmap, at most len bytes. A negated ink colour is seen
 * through its complementary colour, so marks in that ink come out dark on a light ground: yellow
 * ink through blue, cyan through red, magenta through green, blue ink through yellow (red and green).
 * Black keeps the brightest channel, so only marks dark in every channel stay dark; monochrome is
 * the plain average cut at its own mean into black and white. */
static void greyData(JNIEnv *env, jobject bitmap, int mode, unsigned char *out, int len)
{
	AndroidBitmapInfo info;
	void *pixels;
	uint32_t x, y;
	int n = 0;
	long long total = 0;

	if (out == 0 || AndroidBitmap_getInfo(env, bitmap, &info) != ANDROID_BITMAP_RESULT_SUCCESS
		|| info.format != ANDROID_BITMAP_FORMAT_RGBA_8888
		|| AndroidBitmap_lockPixels(env, bitmap, &pixels) != ANDROID_BITMAP_RESULT_SUCCESS)
		return;
	for (y = 0; y < info.height && n < len; y++) {
		const uint32_t *row = (const uint32_t *)((const unsigned char *)pixels + (size_t)y * info.stride);
		for (x = 0; x < info.width && n < len; x++) {
			uint32_t p = row[x];
			int r = (p >> 16) & 0xff, g = (p >> 8) & 0xff, b = p & 0xff, grey;
			switch (mode) {
			case GREY_INVERTED:
				grey = 255 - (r + g + b) / 3;
				break;
			case GREY_BLACK:
				grey = r > g ? (r > b ? r : b) : (g > b ? g : b);
				break;
			case GREY_RED:
				grey = r;
				break;
			case GREY_GREEN:
				grey = g;
				break;
			case GREY_BLUE:
				grey = b;
				break;
			case GREY_RED_GREEN:
				grey = (r + g) / 2;
				break;
			default:
				grey = (r + g + b) / 3;
				break;
			}
			out[n++] = (unsigned char)grey;
			total += grey;
		}
	}
	AndroidBitmap_unlockPixels(env, bitmap);
	if (mode == GREY_MONOCHROME && n > 0) {
		int mean = (int)(total / n), i;
		for (i = 0; i < n; i++)
			out[i] = out[i] > mean ? 255 : 0;
	}
}

/* Same values as BitmapUtil.getMonochromeData: the plain average of R, G and B. */
JNIEXPORT void JNICALL Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeGetMonochromeData(JNIEnv *env,
	jobject thiz, jobject bitmap, void *image_buf, jint image_buf_len)
{
	greyData(env, bitmap, GREY_AVERAGE, image_buf, image_buf_len);
}

/* The filter is an ImageFilter name; an unknown name gives the plain greyscale. */
JNIEXPORT void JNICALL Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeFilterMonochromeData(JNIEnv *env,
	jobject thiz, jobject bitmap, const char *filter, void *image_buf, jint image_buf_len)
{
	static const struct { const char *name; int mode; } filters[] = {
		{ "inverted_greyscale", GREY_INVERTED },
		{ "black", GREY_BLACK },
		{ "negated_yellow", GREY_BLUE },
		{ "negated_cyan", GREY_RED },
		{ "negated_magenta", GREY_GREEN },
		{ "negated_blue", GREY_RED_GREEN },
		{ "monochrome", GREY_MONOCHROME },
	};
	int mode = GREY_AVERAGE;
	size_t i;

	for (i = 0; filter != 0 && i < sizeof(filters) / sizeof(filters[0]); i++) {
		if (strcmp(filter, filters[i].name) == 0)
			mode = filters[i].mode;
	}
	greyData(env, bitmap, mode, image_buf, image_buf_len);
}
