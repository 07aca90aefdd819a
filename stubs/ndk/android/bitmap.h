/*
 * Stand-in for the Android NDK's <android/bitmap.h>. A bitmap handed to native code is the
 * stand-in Bitmap's native handle, which points at a StubBitmap header; its pixels are one 32-bit
 * word per pixel holding 0xAARRGGBB (as Bitmap.GetPixel returns it).
 */
#ifndef STUB_ANDROID_BITMAP_H
#define STUB_ANDROID_BITMAP_H

#include <stdint.h>
#include <jni.h>

typedef struct {
	uint32_t width;
	uint32_t height;
	uint32_t stride;	/* bytes per row */
	int32_t format;
	void *pixels;
} StubBitmap;

enum {
	ANDROID_BITMAP_RESULT_SUCCESS = 0,
	ANDROID_BITMAP_RESULT_BAD_PARAMETER = -1
};

enum {
	ANDROID_BITMAP_FORMAT_RGBA_8888 = 1
};

typedef struct {
	uint32_t width;
	uint32_t height;
	uint32_t stride;
	int32_t format;
	uint32_t flags;
} AndroidBitmapInfo;

static inline int AndroidBitmap_getInfo(JNIEnv *env, jobject jbitmap, AndroidBitmapInfo *info)
{
	const StubBitmap *b = (const StubBitmap *)jbitmap;
	if (b == 0 || info == 0)
		return ANDROID_BITMAP_RESULT_BAD_PARAMETER;
	info->width = b->width;
	info->height = b->height;
	info->stride = b->stride;
	info->format = b->format;
	info->flags = 0;
	return ANDROID_BITMAP_RESULT_SUCCESS;
}

static inline int AndroidBitmap_lockPixels(JNIEnv *env, jobject jbitmap, void **addrPtr)
{
	const StubBitmap *b = (const StubBitmap *)jbitmap;
	if (b == 0 || b->pixels == 0)
		return ANDROID_BITMAP_RESULT_BAD_PARAMETER;
	if (addrPtr != 0)
		*addrPtr = b->pixels;
	return ANDROID_BITMAP_RESULT_SUCCESS;
}

static inline int AndroidBitmap_unlockPixels(JNIEnv *env, jobject jbitmap)
{
	return jbitmap != 0 ? ANDROID_BITMAP_RESULT_SUCCESS : ANDROID_BITMAP_RESULT_BAD_PARAMETER;
}

#endif
