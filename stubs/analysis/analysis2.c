/*
 * Stand-in for the protected analysis library analysis2 (it cannot be had), computed from the grey
 * image it is given. nativePreAnalyse measures how sharp the edges of the marks are and where the
 * ground lies, and keeps the points it found for the getters; nativePngCreate writes a grey image
 * as a PNG carrying the key/value as a tEXt chunk (stored deflate blocks, no zlib needed).
 *
 * Sharpness scale: after a Gaussian smoothing of the given sigma, each edge pixel (a peak of the
 * grey gradient across the edge) scores 255 * gradient / grey range of the edge over +-SPAN pixels,
 * i.e. about 255 divided by the width in pixels over which the edge rises; with sigma 1 a perfect
 * step scores about 82 and an edge spread over five pixels about 50. sharpness_min is the least
 * grey range that makes an edge, sharpness_max caps each edge's score, and the figure (the mean
 * over the edges, weighted by their grey range) must reach sharpness_blur.
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <jni.h>

#define OK_TO_SEND 0
#define NOT_OK_TO_SEND 1
#define OK_TO_SEND_INVERTED 2

#define SPAN 4
#define CELL 64
#define MAX_POINTS 1024
#define MAX_BANDS 64

static int sYellowX[MAX_POINTS], sYellowY[MAX_POINTS], sYellowCount;
static int sRedX[MAX_POINTS], sRedY[MAX_POINTS], sRedCount;
static int sLineStart[MAX_BANDS], sLineCount[MAX_BANDS], sLines;

static void gaussian(const unsigned char *image, float *out, float *tmp, int w, int h, double sigma)
{
	float kernel[65];
	int r = sigma > 0.0 ? (int)ceil(3.0 * sigma) : 0, x, y, k;
	double total = 0.0;

	if (r > 32)
		r = 32;
	for (k = -r; k <= r; k++)
		total += kernel[k + r] = r == 0 ? 1.0f : (float)exp(-(k * k) / (2.0 * sigma * sigma));
	for (k = 0; k <= 2 * r; k++)
		kernel[k] /= (float)total;
	for (y = 0; y < h; y++) {
		for (x = 0; x < w; x++) {
			float acc = 0.0f;
			for (k = -r; k <= r; k++) {
				int xx = x + k < 0 ? 0 : x + k >= w ? w - 1 : x + k;
				acc += kernel[k + r] * image[y * w + xx];
			}
			tmp[y * w + x] = acc;
		}
	}
	for (y = 0; y < h; y++) {
		for (x = 0; x < w; x++) {
			float acc = 0.0f;
			for (k = -r; k <= r; k++) {
				int yy = y + k < 0 ? 0 : y + k >= h ? h - 1 : y + k;
				acc += kernel[k + r] * tmp[yy * w + x];
			}
			out[y * w + x] = acc;
		}
	}
}

/* Mean grey of tw x th cells over columns x0..x1 and all rows. */
static void thumbnail(const unsigned char *image, int w, int h, int x0, int x1, int tw, int th, int *out)
{
	int cx, cy, x, y;

	for (cy = 0; cy < th; cy++) {
		for (cx = 0; cx < tw; cx++) {
			int ax = x0 + (x1 - x0) * cx / tw, bx = x0 + (x1 - x0) * (cx + 1) / tw;
			int ay = h * cy / th, by = h * (cy + 1) / th;
			long sum = 0, n = 0;
			for (y = ay; y < by; y++)
				for (x = ax; x < bx; x++, n++)
					sum += image[y * w + x];
			out[cy * tw + cx] = n > 0 ? (int)(sum / n) : 0;
		}
	}
}

JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_nativePreAnalyse(JNIEnv *env,
	jobject thiz, double sigma_value, jint sharpness_value, jint sharpness_blur_value, jint sharpness_max_value,
	jint maximum_background_value, jint maximum_background_variation, double maximum_background_sum_ratio,
	jint x_guard_band, jint decode_flag, jint background_adjust_flag, jint corr_flag, jint width, jint height,
	void *image_buf, jint imageLen, char *key, jint maximumKeyLength, char *value, jint maximumValueLength,
	char *sharpness, jint maximumSharpnessLength)
{
	const unsigned char *image = image_buf;
	int w = width, h = height, x0, x1, x, y, k, i, ground, inverted, count = 0, cells_x, cells_y, c;
	long hist[256] = { 0 }, half, seen;
	double acc = 0.0, weight = 0.0, figure;
	float *smooth, *tmp, *grad;
	float best[MAX_POINTS];
	int bestAt[MAX_POINTS], thumb[256];
	unsigned long long signature = 0, hash = 1469598103934665603ull;
	char *p;

	if (key != 0 && maximumKeyLength > 0)
		memset(key, 0, maximumKeyLength);
	if (value != 0 && maximumValueLength > 0)
		memset(value, 0, maximumValueLength);
	if (sharpness != 0 && maximumSharpnessLength > 0)
		memset(sharpness, 0, maximumSharpnessLength);
	sYellowCount = sRedCount = sLines = 0;
	if (image == 0 || w < 4 * SPAN || h < 4 * SPAN || imageLen < w * h)
		return NOT_OK_TO_SEND;

	/* Columns inside the guard band at each side are left out, unless that leaves too little. */
	x0 = x_guard_band;
	x1 = w - x_guard_band;
	if (x_guard_band < 0 || x1 - x0 < 4 * SPAN) {
		x0 = 0;
		x1 = w;
	}

	/* The ground is the median grey; a dark ground means light marks on it. */
	for (y = 0; y < h; y++)
		for (x = x0; x < x1; x++)
			hist[image[y * w + x]]++;
	half = (long)(x1 - x0) * h / 2;
	for (ground = 0, seen = 0; ground < 255 && (seen += hist[ground]) <= half; ground++)
		;
	inverted = ground < 128;

	smooth = malloc(sizeof(float) * w * h);
	tmp = malloc(sizeof(float) * w * h);
	grad = tmp;
	if (smooth == 0 || tmp == 0) {
		free(smooth);
		free(tmp);
		return NOT_OK_TO_SEND;
	}
	gaussian(image, smooth, tmp, w, h, sigma_value);
	for (i = 0; i < w * h; i++)
		grad[i] = 0.0f;
	for (y = 1; y < h - 1; y++) {
		for (x = 1; x < w - 1; x++) {
			i = y * w + x;
			float gx = fabsf(smooth[i + 1] - smooth[i - 1]) / 2, gy = fabsf(smooth[i + w] - smooth[i - w]) / 2;
			grad[i] = gx > gy ? gx : gy;
		}
	}

	cells_x = (w + CELL - 1) / CELL;
	cells_y = (h + CELL - 1) / CELL;
	if (cells_y > MAX_BANDS)
		cells_y = MAX_BANDS;
	if (cells_x * cells_y > MAX_POINTS)
		cells_x = MAX_POINTS / cells_y;
	for (c = 0; c < cells_x * cells_y; c++) {
		best[c] = 0.0f;
		bestAt[c] = -1;
	}

	for (y = SPAN + 1; y < h - SPAN - 1; y++) {
		for (x = (x0 > SPAN + 1 ? x0 : SPAN + 1); x < (x1 < w - SPAN - 1 ? x1 : w - SPAN - 1); x++) {
			i = y * w + x;
			float g = grad[i], lo, hi, range, score;
			int step = fabsf(smooth[i + 1] - smooth[i - 1]) >= fabsf(smooth[i + w] - smooth[i - w]) ? 1 : w;
			if (g <= 0.0f || g < grad[i - step] || g <= grad[i + step])
				continue;
			lo = hi = smooth[i];
			for (k = -SPAN; k <= SPAN; k++) {
				float s = smooth[i + k * step];
				lo = s < lo ? s : lo;
				hi = s > hi ? s : hi;
			}
			range = hi - lo;
			if (range < sharpness_value || range <= 0.0f)
				continue;
			score = 255.0f * g / range;
			if (sharpness_max_value > 0 && score > sharpness_max_value)
				score = (float)sharpness_max_value;
			acc += (double)range * score;
			weight += range;
			count++;
			c = (y / CELL) * cells_x + x / CELL;
			if (y / CELL < cells_y && x / CELL < cells_x && g > best[c]) {
				best[c] = g;
				bestAt[c] = i;
			}
		}
	}
	figure = weight > 0.0 ? acc / weight : 0.0;

	/* Points: per cell its strongest edge (yellow) and its most ink-like pixel (red); the yellow
	 * points of each band of cells, left to right, make one line. */
	for (sLines = 0; sLines < cells_y; sLines++) {
		sLineStart[sLines] = sYellowCount;
		for (c = sLines * cells_x; c < (sLines + 1) * cells_x; c++) {
			int cx = (c % cells_x) * CELL, cy = sLines * CELL, at;
			if (bestAt[c] < 0)
				continue;
			sYellowX[sYellowCount] = bestAt[c] % w;
			sYellowY[sYellowCount++] = bestAt[c] / w;
			at = bestAt[c];
			for (y = cy; y < cy + CELL && y < h; y++) {
				for (x = (cx > x0 ? cx : x0); x < cx + CELL && x < x1; x++) {
					int v = image[y * w + x];
					if (inverted ? v > image[at] : v < image[at])
						at = y * w + x;
				}
			}
			sRedX[sRedCount] = at % w;
			sRedY[sRedCount++] = at / w;
		}
		sLineCount[sLines] = sYellowCount - sLineStart[sLines];
	}
	free(smooth);
	free(tmp);

	/* Figures, then the decoded text: the ink pattern of a 16x4 thumbnail, one bit a cell. */
	if (sharpness != 0 && maximumSharpnessLength > 0) {
		snprintf(sharpness, maximumSharpnessLength, "%.1f@%d@%d", figure, count, ground);
		if (decode_flag) {
			int mean = 0;
			thumbnail(image, w, h, x0, x1, 16, 4, thumb);
			for (c = 0; c < 64; c++)
				mean += thumb[c];
			mean /= 64;
			for (c = 0; c < 64; c++)
				signature = signature << 1 | (inverted ? thumb[c] > mean : thumb[c] < mean);
			p = sharpness + strlen(sharpness);
			snprintf(p, maximumSharpnessLength - (p - sharpness), "@@%016llx", signature);
		}
	}
	/* Key/value: a hash of a coarse 32x8 thumbnail at 16 grey levels. */
	thumbnail(image, w, h, x0, x1, 32, 8, thumb);
	for (c = 0; c < 256; c++)
		hash = (hash ^ (unsigned)(thumb[c] >> 4)) * 1099511628211ull;
	if (key != 0 && maximumKeyLength > 0)
		snprintf(key, maximumKeyLength, "cm_sig");
	if (value != 0 && maximumValueLength > 0)
		snprintf(value, maximumValueLength, "%016llx", hash);

	if (count < h || figure < sharpness_blur_value)
		return NOT_OK_TO_SEND;
	return inverted ? OK_TO_SEND_INVERTED : OK_TO_SEND;
}

static jint copyPoints(const int *xs, const int *ys, int n, jint *x_out, jint *y_out, jint x_len, jint y_len)
{
	int i;

	if (n > x_len)
		n = x_len;
	if (n > y_len)
		n = y_len;
	for (i = 0; i < n && x_out != 0 && y_out != 0; i++) {
		x_out[i] = xs[i];
		y_out[i] = ys[i];
	}
	return i;
}

JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowPixelPointsSize(JNIEnv *env,
	jobject thiz)
{
	return sYellowCount;
}

JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowPixelPoints(JNIEnv *env,
	jobject thiz, jint *yellow_points_x, jint *yellow_points_y, jint x_array_len, jint y_array_len)
{
	return copyPoints(sYellowX, sYellowY, sYellowCount, yellow_points_x, yellow_points_y, x_array_len, y_array_len);
}

JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getRedPixelPointsSize(JNIEnv *env,
	jobject thiz)
{
	return sRedCount;
}

JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getRedPixelPoints(JNIEnv *env,
	jobject thiz, jint *red_points_x, jint *red_points_y, jint x_array_len, jint y_array_len)
{
	return copyPoints(sRedX, sRedY, sRedCount, red_points_x, red_points_y, x_array_len, y_array_len);
}

JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowLinePointSize(JNIEnv *env,
	jobject thiz)
{
	return sLines;
}

JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowLinePointSizeByIndex(JNIEnv *env,
	jobject thiz, jint index)
{
	return index >= 0 && index < sLines ? sLineCount[index] : 0;
}

JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowLinePointsByIndex(JNIEnv *env,
	jobject thiz, jint index, jint *yellow_points_x, jint *yellow_points_y, jint x_array_len, jint y_array_len)
{
	if (index < 0 || index >= sLines)
		return 0;
	return copyPoints(sYellowX + sLineStart[index], sYellowY + sLineStart[index], sLineCount[index],
		yellow_points_x, yellow_points_y, x_array_len, y_array_len);
}

static uint32_t crc32(uint32_t crc, const unsigned char *data, size_t n)
{
	size_t i;
	int k;

	crc = ~crc;
	for (i = 0; i < n; i++) {
		crc ^= data[i];
		for (k = 0; k < 8; k++)
			crc = crc & 1 ? (crc >> 1) ^ 0xedb88320u : crc >> 1;
	}
	return ~crc;
}

static unsigned char *put32(unsigned char *p, uint32_t v)
{
	p[0] = v >> 24;
	p[1] = v >> 16;
	p[2] = v >> 8;
	p[3] = v;
	return p + 4;
}

/* Chunk data must already stand at p + 8; writes length, type and crc around it. */
static unsigned char *chunk(unsigned char *p, const char *type, size_t len)
{
	put32(p, (uint32_t)len);
	memcpy(p + 4, type, 4);
	return put32(p + 8 + len, crc32(0, p + 4, len + 4));
}

/* Returns the PNG's length in bytes, or 0 when the arguments are wrong or it would not fit. */
JNIEXPORT jint JNICALL Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_nativePngCreate(JNIEnv *env,
	jclass clazz, jint width, jint height, const void *imageArray, jint imageLen, const char *key, jint maximumKeyLength,
	const char *value, jint maximumValueLength, void *pngData, jint maximumPngDataLength)
{
	static const unsigned char signature[8] = { 0x89, 'P', 'N', 'G', '\r', '\n', 0x1a, '\n' };
	const unsigned char *image = imageArray;
	unsigned char *png = pngData, *p, *d;
	size_t raw, blocks, zlen, klen = 0, vlen = 0, total, done, i;
	uint32_t a = 1, b = 0;
	int x, y;

	if (image == 0 || png == 0 || width <= 0 || height <= 0 || imageLen < width * height)
		return 0;
	while (key != 0 && klen < (size_t)maximumKeyLength && klen < 79 && key[klen] != 0)
		klen++;
	while (value != 0 && vlen < (size_t)maximumValueLength && value[vlen] != 0)
		vlen++;
	raw = (size_t)height * (width + 1);
	blocks = (raw + 65534) / 65535;
	zlen = 2 + raw + 5 * blocks + 4;
	total = 8 + 12 + 13 + (klen > 0 ? 12 + klen + 1 + vlen : 0) + 12 + zlen + 12;
	if (total > (size_t)maximumPngDataLength)
		return 0;

	memcpy(png, signature, 8);
	p = png + 8;
	put32(p + 8, width);
	put32(p + 12, height);
	p[16] = 8;	/* bit depth */
	p[17] = 0;	/* greyscale */
	p[18] = p[19] = p[20] = 0;
	p = chunk(p, "IHDR", 13);
	if (klen > 0) {
		memcpy(p + 8, key, klen);
		p[8 + klen] = 0;
		memcpy(p + 9 + klen, value, vlen);
		p = chunk(p, "tEXt", klen + 1 + vlen);
	}
	d = p + 8;
	*d++ = 0x78;
	*d++ = 0x01;
	for (done = 0, y = 0, x = -1; done < raw;) {
		size_t n = raw - done > 65535 ? 65535 : raw - done;
		*d++ = done + n == raw;
		*d++ = n & 0xff;
		*d++ = n >> 8;
		*d++ = ~n & 0xff;
		*d++ = (~n >> 8) & 0xff;
		for (i = 0; i < n; i++) {
			unsigned char v = x < 0 ? 0 : image[(size_t)y * width + x];	/* each row: filter 0, then pixels */
			*d++ = v;
			a = (a + v) % 65521;
			b = (b + a) % 65521;
			if (++x == width) {
				x = -1;
				y++;
			}
		}
		done += n;
	}
	d = put32(d, b << 16 | a);
	p = chunk(p, "IDAT", zlen);
	p = chunk(p, "IEND", 0);
	return (jint)(p - png);
}
