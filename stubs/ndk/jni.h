/*
 * Stand-in for the Android NDK's <jni.h>, for building jni/ and stubs/analysis off Android: only the
 * types and macros that code uses. The app passes its buffers as raw pointers (IntPtr), so no array
 * or string types are needed, and env is never used beyond handing it to the bitmap functions.
 */
#ifndef STUB_JNI_H
#define STUB_JNI_H

#include <stdint.h>

typedef int32_t jint;
typedef int64_t jlong;
typedef void *jobject;
typedef jobject jclass;
typedef const struct JNINativeInterface *JNIEnv;

#define JNIEXPORT __attribute__((visibility("default")))
#define JNICALL

#endif
