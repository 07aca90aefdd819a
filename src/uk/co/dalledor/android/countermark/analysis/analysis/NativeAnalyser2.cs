using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Util;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.preferences;
using uk.co.dalledor.android.countermark.security;
using uk.co.dalledor.android.countermark.statistics;
using uk.co.dalledor.android.countermark.util;

namespace uk.co.dalledor.android.countermark.analysis.analysis;

internal sealed class NativeAnalyser2
{
    private static readonly string TAG = "NativeAnalyser2";

    private static bool sLibraryLoaded = false;

    private readonly Handler mHandler;

    private readonly Statistics mStatistics;

    private long mTotalTime;

    private int mTotalCalls;

    private readonly string mAnnotatePreference;

    /// <summary>
    /// These static fields are shared by every instance. The most recent analyse or noAnalyse call
    /// overwrites them.
    /// </summary>
    public static nint key_unmanagedArray;

    public static nint value_unmanagedArray;

    private static readonly int FHT_STATUS_OK = 0;

    private static readonly int FHT_STATUS_INCORRECT_IMAGE = 1;

    private static readonly int FHT_STATUS_NOT_SET = 64;

    private const int OK_TO_SEND = 0;

    private const int NOT_OK_TO_SEND = 1;

    private const int OK_TO_SEND_INVERTED = 2;

    private static readonly double MAX_ROTATION = 0.05;

    public static byte[] key_string = null;

    public static byte[] value_string = null;

    public static byte[] sharpness_string = null;

    private ISharedPreferences? mSharedPreferences;

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_nativeAnalyse")]
    private static extern int nativeAnalyse(IntPtr env, IntPtr thiz, int width, int height, IntPtr image);

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_nativePreAnalyse")]
    private static extern int nativePreAnalyse(IntPtr env, IntPtr thiz, double sigma_value, int sharpness_value, int sharpness_blur_value, int sharpness_max_value, int maximum_background_value, int maximum_background_variation, double maximum_background_sum_ratio, int x_guard_band, bool decode_flag, bool background_adjust_flag, bool corr_flag, int width, int height, IntPtr image, int imageLen, IntPtr key, int maximumKeyLength, IntPtr value, int maximumValueLength, IntPtr sharpness, int maximumSharpnessLength);

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowPixelPointsSize")]
    private static extern int getYellowPixelPointsSize(IntPtr env, IntPtr thiz);

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowPixelPoints")]
    private static extern int getYellowPixelPoints(IntPtr env, IntPtr thiz, IntPtr yellow_points_x, IntPtr yellow_points_y, int x_array_len, int y_array_len);

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getRedPixelPointsSize")]
    private static extern int getRedPixelPointsSize(IntPtr env, IntPtr thiz);

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getRedPixelPoints")]
    private static extern int getRedPixelPoints(IntPtr env, IntPtr thiz, IntPtr red_points_x, IntPtr red_points_y, int x_array_len, int y_array_len);

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowLinePointSize")]
    private static extern int getYellowLinePointSize(IntPtr env, IntPtr thiz);

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowLinePointSizeByIndex")]
    private static extern int getYellowLinePointSizeByIndex(IntPtr env, IntPtr thiz, int index);

    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_getYellowLinePointsByIndex")]
    private static extern int getYellowLinePointsByIndex(IntPtr env, IntPtr thiz, int index, IntPtr yellow_points_x, IntPtr yellow_points_y, int x_array_len, int y_array_len);

    static NativeAnalyser2()
    {
        // Creating an instance here makes BitmapUtil's static initialisation run before any member
        // of this class is used.
        new BitmapUtil();
    }

    public NativeAnalyser2(Context context, Handler handler)
    {
        // The flag is static, so both libraries are decrypted once per process, on the first
        // construction. Later instances skip this step even when given a different context. The
        // flag is set only after both calls return, so an exception leaves it false.
        if (!sLibraryLoaded)
        {
            LibraryDecrypter.decryptLibrary(context, "countermark_library");
            LibraryDecrypter.decryptLibrary(context, "analysis2");
            sLibraryLoaded = true;
        }

        mHandler = handler;

        mStatistics = Statistics.getInstance();

        mSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

        // If no default preferences are available, this stays null. A null value never equals
        // ANNOTATE_OFF below, so annotation is treated as on.
        mAnnotatePreference = mSharedPreferences?.GetString(PreferencesActivity.KEY_ANNOTATE_ANALYSIS, context.GetString(Resource.String.pref_annotate_analysis_default));
    }

    public bool analyse(AnalysisJob job, string sharpness_mini_default, string sharpness_blur_default, string sharpness_max_default, string maximum_background_value_default, string maximum_background_variation_default, string maximum_background_sum_ratio_default, string x_guard_band_default, string decode_flag_default, string background_adjust_flag_default, string corr_flag_default, out string sharpnessDataString)
    {
        // These are the defaults used when an argument is null or empty. A non-empty argument must
        // parse: int.Parse, double.Parse and bool.Parse throw on malformed text, and the exception
        // leaves this method before any native work. double.Parse uses the current culture.
        int num1 = 20;
        int num2 = 50;
        int num3 = 120;
        int num4 = 192;
        int num5 = 64;
        double num6 = 0.9;
        int num7 = 128;
        bool flag1 = true;
        bool flag2 = true;
        bool flag3 = true;
        // Sigma is always 1.0 here and is never read from an argument.
        double num8 = 1.0;
        if (!string.IsNullOrEmpty(sharpness_mini_default))
        {
            num1 = int.Parse(sharpness_mini_default);
        }
        if (!string.IsNullOrEmpty(sharpness_blur_default))
        {
            num2 = int.Parse(sharpness_blur_default);
        }
        if (!string.IsNullOrEmpty(sharpness_max_default))
        {
            num3 = int.Parse(sharpness_max_default);
        }
        if (!string.IsNullOrEmpty(maximum_background_value_default))
        {
            num4 = int.Parse(maximum_background_value_default);
        }
        if (!string.IsNullOrEmpty(maximum_background_variation_default))
        {
            num5 = int.Parse(maximum_background_variation_default);
        }
        if (!string.IsNullOrEmpty(maximum_background_sum_ratio_default))
        {
            num6 = double.Parse(maximum_background_sum_ratio_default);
        }
        if (!string.IsNullOrEmpty(x_guard_band_default))
        {
            num7 = int.Parse(x_guard_band_default);
        }
        if (!string.IsNullOrEmpty(decode_flag_default))
        {
            flag1 = bool.Parse(decode_flag_default);
        }
        if (!string.IsNullOrEmpty(background_adjust_flag_default))
        {
            flag2 = bool.Parse(background_adjust_flag_default);
        }
        if (!string.IsNullOrEmpty(corr_flag_default))
        {
            flag3 = bool.Parse(corr_flag_default);
        }
        // Set before any early exit, so every path that returns false without reaching the native
        // result reports "0.0".
        sharpnessDataString = "0.0";
        if (sLibraryLoaded)
        {
            Bitmap bitmap = BitmapUtil.createScaledBitmapFromLuma(job.getCountermarkLuma(), job.getCountermarkWidth(), job.getCountermarkHeight(), Util.FHT_WIDTH, Util.FHT_HEIGHT);
            byte[]? monochromeData = null;
            // Both branches do the same thing: monochrome data is taken only when scaling produced
            // a bitmap.
            if (BitmapUtil.isNativeLibraryLoaded())
            {
                if (bitmap != null)
                {
                    monochromeData = BitmapUtil.getMonochromeData(bitmap);
                }
            }
            else if (bitmap != null)
            {
                monochromeData = BitmapUtil.getMonochromeData(bitmap);
            }
            if (monochromeData != null)
            {
                long num9 = SystemClock.ElapsedRealtime();
                nint ptr1 = Marshal.AllocHGlobal(monochromeData.Length);
                Marshal.Copy(monochromeData, 0, ptr1, monochromeData.Length);
                // These sizes, 100, 1000 and 1000 bytes, are passed to the native call as the
                // maximum lengths of the key, value and sharpness outputs. Changing one array
                // changes the limit the native side sees.
                byte[]? array1 = new byte[100];
                byte[]? array2 = new byte[1000];
                byte[]? array3 = new byte[1000];
                nint ptr2 = Marshal.AllocHGlobal(Marshal.SizeOf(array1[0]) * array1.Length);
                nint ptr3 = Marshal.AllocHGlobal(Marshal.SizeOf(array2[0]) * array2.Length);
                nint ptr4 = Marshal.AllocHGlobal(Marshal.SizeOf(array3[0]) * array3.Length);
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // The bitmap's own width and height are passed, while the buffer length comes from
                // the monochrome data. Both describe the same scaled image.
                int num10 = nativePreAnalyse(JNIEnv.Handle, IntPtr.Zero, num8, num1, num2, num3, num4, num5, num6, num7, flag1, flag2, flag3, bitmap.Width, bitmap.Height, ptr1, monochromeData.Length, ptr2, array1.Length, ptr3, array2.Length, ptr4, array3.Length);
                stopwatch.Stop();
                long num11 = stopwatch.ElapsedMilliseconds;
                // Only status 1 (NOT_OK_TO_SEND) takes the else branch, which just frees the
                // unmanaged buffers. Statuses 0 and 2 return true once bitmaps are set. Any other
                // value still copies out the buffers and updates timing, then falls through to
                // return false.
                if (num10 != NOT_OK_TO_SEND)
                {
                    Marshal.Copy(ptr2, array1, 0, array1.Length);
                    Marshal.Copy(ptr3, array2, 0, array2.Length);
                    Marshal.Copy(ptr4, array3, 0, array3.Length);
                    // The image buffer is copied back before freeing because the native pass may
                    // change the pixels in place. The display and job bitmaps below are rebuilt
                    // from this processed copy, not from the original luma.
                    Marshal.Copy(ptr1, monochromeData, 0, monochromeData.Length);
                    Marshal.FreeHGlobal(ptr1);
                    Marshal.FreeHGlobal(ptr2);
                    Marshal.FreeHGlobal(ptr3);
                    Marshal.FreeHGlobal(ptr4);
                    ptr1 = IntPtr.Zero;
                    ptr2 = IntPtr.Zero;
                    ptr3 = IntPtr.Zero;
                    ptr4 = IntPtr.Zero;
                    // The job bitmap is rebuilt at FHT size from the processed data. Later steps
                    // in this method use this bitmap, not the one scaled earlier.
                    bitmap = BitmapUtil.createBitmapFromLuma(monochromeData, Util.FHT_WIDTH, Util.FHT_HEIGHT);
                    job.setCountermarkBitmap(bitmap);
                    char[] trimChars = ['\0'];
                    // The length is taken from the decoded text with its trailing NUL padding
                    // removed, and the raw bytes are then copied up to that length. For
                    // single-byte text this count equals the byte count. An all-NUL buffer gives
                    // an empty array.
                    sharpness_string = new byte[Encoding.UTF8.GetString(array3).TrimEnd(trimChars).Length];
                    for (int index = 0; index < sharpness_string.Length; index++)
                    {
                        sharpness_string[index] = array3[index];
                    }
                    sharpnessDataString = Encoding.ASCII.GetString(sharpness_string);
                    string s = "";
                    // The string is split at the first "@@" only. The head becomes the sharpness
                    // data, and the tail is kept in s for the decode section.
                    if (sharpnessDataString.Contains("@@"))
                    {
                        s = sharpnessDataString.Substring(sharpnessDataString.IndexOf("@@") + 2);
                        sharpnessDataString = sharpnessDataString.Substring(0, sharpnessDataString.IndexOf("@@"));
                    }
                    sharpnessDataString = "V2@" + sharpnessDataString;
                    sharpnessDataString = sharpnessDataString + "@" + num1 + "@" + num2 + "@" + num3 + "@" + num8 + "@" + num11;
                    // The decoded tail is appended only when the decode flag is on. With the flag
                    // on and no "@@" in the text, this adds a trailing "@" with nothing after it.
                    if (flag1)
                    {
                        sharpnessDataString = sharpnessDataString + "@" + s;
                    }
                    key_string = new byte[Encoding.UTF8.GetString(array1).TrimEnd(trimChars).Length];
                    for (int index = 0; index < key_string.Length; index++)
                    {
                        key_string[index] = array1[index];
                    }
                    value_string = new byte[Encoding.UTF8.GetString(array2).TrimEnd(trimChars).Length];
                    for (int index = 0; index < value_string.Length; index++)
                    {
                        value_string[index] = array2[index];
                    }
                    // This mean covers the whole path from before the copy into unmanaged memory
                    // up to here. num11 times only the native call. For example, 30 ms then 50 ms
                    // gives 80 / 2 = 40.0. Calls that end in NOT_OK_TO_SEND are not counted.
                    mTotalTime += SystemClock.ElapsedRealtime() - num9;
                    mTotalCalls++;
                    mStatistics.put(Statistics.KEY_ANALYSIS_MEAN_TIME, mTotalTime / (double)mTotalCalls);
                    decodeSendStatus(num10);
                    if (num10 == OK_TO_SEND)
                    {
                        AnalysisResult analysisResult1 = createResult();
                        feedback(analysisResult1);
                        Bitmap bitmap2 = analysisResult1.annotateBitmap(bitmap, mAnnotatePreference);
                        job.setDisplayCountermarkBitmap(bitmap2);
                        mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, bitmap2);
                        Bitmap bitmap3 = null;
                        // A bitmap that already has the validation width is reused as is.
                        // Otherwise the validation image is rescaled from the job's original luma,
                        // so it does not carry the native processing.
                        if (bitmap.Width == Util.VALIDATION_WIDTH)
                        {
                            bitmap3 = bitmap;
                        }
                        else
                        {
                            // If rescaling fails, the method returns false even though the display
                            // bitmap and capture statistic were already set above.
                            bitmap3 = BitmapUtil.createScaledBitmapFromLuma(job.getCountermarkLuma(), job.getCountermarkWidth(), job.getCountermarkHeight(), Util.VALIDATION_WIDTH, Util.VALIDATION_HEIGHT);
                            if (bitmap3 == null)
                            {
                                Log.Error(TAG, "null bitmap");
                                return false;
                            }
                        }
                        job.setCountermarkBitmap(bitmap3);
                        // With annotation off, the captured-image statistic is replaced by the
                        // plain validation bitmap instead of the annotated copy.
                        if (AnalysisResult.ANNOTATE_OFF.Equals(mAnnotatePreference))
                        {
                            mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, bitmap3);
                        }
                        return true;
                    }
                    else
                    {
                        if (num10 == OK_TO_SEND_INVERTED)
                        {
                            AnalysisResult analysisResult2 = createResult();
                            feedback(analysisResult2);
                            // For the inverted outcome, the display copy is inverted before
                            // annotation, so the marks are drawn on the inverted image.
                            Bitmap bitmap4 = BitmapUtil.InvertBitmap(bitmap);
                            Bitmap bitmap5 = analysisResult2.annotateBitmap(bitmap4, mAnnotatePreference);
                            job.setDisplayCountermarkBitmap(bitmap5);
                            mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, bitmap5);
                            Bitmap bitmap6 = null;
                            if (bitmap.Width == Util.VALIDATION_WIDTH)
                            {
                                bitmap6 = bitmap;
                            }
                            else
                            {
                                bitmap6 = BitmapUtil.createScaledBitmapFromLuma(job.getCountermarkLuma(), job.getCountermarkWidth(), job.getCountermarkHeight(), Util.VALIDATION_WIDTH, Util.VALIDATION_HEIGHT);
                                if (bitmap6 == null)
                                {
                                    Log.Error(TAG, "null bitmap");
                                    return false;
                                }
                            }
                            // The validation image is inverted here as well. bitmap6 itself stays
                            // uninverted, and that uninverted copy is what the statistic stores
                            // below when annotation is off.
                            job.setCountermarkBitmap(BitmapUtil.InvertBitmap(bitmap6));
                            if (AnalysisResult.ANNOTATE_OFF.Equals(mAnnotatePreference))
                            {
                                mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, bitmap6);
                            }
                            return true;
                        }
                    }
                }
                else
                {
                    Marshal.FreeHGlobal(ptr1);
                    Marshal.FreeHGlobal(ptr2);
                    Marshal.FreeHGlobal(ptr3);
                    Marshal.FreeHGlobal(ptr4);
                    ptr1 = IntPtr.Zero;
                    ptr2 = IntPtr.Zero;
                    ptr3 = IntPtr.Zero;
                    ptr4 = IntPtr.Zero;
                }
            }
            else
            {
                Log.Error(TAG, "null image data");
            }
        }
        return false;
    }

    public bool noAnalyse(AnalysisJob job)
    {
        if (sLibraryLoaded)
        {
            Bitmap bitmap = BitmapUtil.createScaledBitmapFromLuma(job.getCountermarkLuma(), job.getCountermarkWidth(), job.getCountermarkHeight(), Util.FHT_WIDTH, Util.FHT_HEIGHT);
            byte[]? monochromeData = null;
            if (BitmapUtil.isNativeLibraryLoaded())
            {
                if (bitmap != null)
                {
                    monochromeData = BitmapUtil.getMonochromeData(bitmap);
                }
            }
            else if (bitmap != null)
            {
                monochromeData = BitmapUtil.getMonochromeData(bitmap);
            }
            if (monochromeData != null)
            {
                // The static outputs are reset to empty arrays so that results from an earlier
                // analyse call are not read for this frame.
                key_string = new byte[0];
                value_string = new byte[0];
                sharpness_string = new byte[0];
                // Display and job share one bitmap instance here. No annotation, inversion or
                // validation rescale is applied.
                bitmap = BitmapUtil.createBitmapFromLuma(monochromeData, Util.FHT_WIDTH, Util.FHT_HEIGHT);
                job.setCountermarkBitmap(bitmap);
                job.setDisplayCountermarkBitmap(bitmap);
                return true;
            }
            Log.Error(TAG, "null image data");
        }
        return false;
    }

    /// <summary>
    /// The status is a bit set. INCORRECT_IMAGE is bit value 1 and NOT_SET is 64, so both can be
    /// reported for one value, for example 65.
    /// </summary>
    private void decodeStatus(int status)
    {
        if (CTC.DEBUG)
        {
            if ((status & FHT_STATUS_INCORRECT_IMAGE) == FHT_STATUS_INCORRECT_IMAGE)
            {
                Log.Debug(TAG, "FHT_STATUS_INCORRECT_IMAGE");
            }
            if ((status & FHT_STATUS_NOT_SET) == FHT_STATUS_NOT_SET)
            {
                Log.Debug(TAG, "FHT_STATUS_NOT_SET");
            }
        }
    }

    /// <summary>
    /// Values other than 0, 1 and 2 log nothing. Logging happens only when debug is on.
    /// </summary>
    private void decodeSendStatus(int send_status)
    {
        if (CTC.DEBUG)
        {
            switch (send_status)
            {
                case OK_TO_SEND:
                    Log.Debug(TAG, "OK_TO_SEND");
                    break;
                case NOT_OK_TO_SEND:
                    Log.Debug(TAG, "NOT_OK_TO_SEND");
                    break;
                case OK_TO_SEND_INVERTED:
                    Log.Debug(TAG, "OK_TO_SEND_INVERTED");
                    break;
            }
        }
    }

    private void feedback(AnalysisResult result)
    {
        double num = result.getHyphenRotation();
        if (Math.Abs(num) > MAX_ROTATION)
        {
        }
    }

    private AnalysisResult createResult()
    {
        // Six doubles are read as origin, left hyphen and right hyphen x,y pairs, in that order of
        // index pairs: 0-1, 2-3, 4-5.
        double[] array = new double[6];
        nint ptr1 = Marshal.AllocHGlobal(Marshal.SizeOf(array[0]) * array.Length);
        Marshal.Copy(ptr1, array, 0, array.Length);
        Marshal.FreeHGlobal(ptr1);
        ptr1 = IntPtr.Zero;
        if (CTC.DEBUG)
        {
            Log.Debug(TAG, "Left hyphen x,y = " + array[2] + "," + array[3]);
            Log.Debug(TAG, "Origin x,y = " + array[0] + "," + array[1]);
            Log.Debug(TAG, "Right hyphen x,y = " + array[4] + "," + array[5]);
        }
        // The casts to int truncate toward zero, so 12.9 becomes 12 and -0.5 becomes 0.
        Point point1 = new Point((int)array[2], (int)array[3]);
        Point point2 = new Point((int)array[0], (int)array[1]);
        Point point3 = new Point((int)array[4], (int)array[5]);
        // Every array here is sized from a count returned by the native side. A count of zero
        // gives an empty array and skips the native copy.
        int num1 = getYellowPixelPointsSize(JNIEnv.Handle, IntPtr.Zero);
        Point[] array1 = new Point[num1];
        if (0 < num1)
        {
            int[] array2 = new int[num1];
            int[] array3 = new int[num1];
            nint ptr2 = Marshal.AllocHGlobal(Marshal.SizeOf(array2[0]) * array2.Length);
            nint ptr3 = Marshal.AllocHGlobal(Marshal.SizeOf(array3[0]) * array3.Length);
            getYellowPixelPoints(JNIEnv.Handle, IntPtr.Zero, ptr2, ptr3, array2.Length, array3.Length);
            Marshal.Copy(ptr2, array2, 0, array2.Length);
            Marshal.Copy(ptr3, array3, 0, array3.Length);
            Marshal.FreeHGlobal(ptr2);
            Marshal.FreeHGlobal(ptr3);
            ptr2 = IntPtr.Zero;
            ptr3 = IntPtr.Zero;
            for (int index = 0; index < num1; index++)
            {
                array1[index] = new Point(array2[index], array3[index]);
            }
        }
        int num2 = getRedPixelPointsSize(JNIEnv.Handle, IntPtr.Zero);
        Point[] array4 = new Point[num2];
        if (0 < num2)
        {
            int[] array2 = new int[num2];
            int[] array3 = new int[num2];
            nint ptr2 = Marshal.AllocHGlobal(Marshal.SizeOf(array2[0]) * array2.Length);
            nint ptr3 = Marshal.AllocHGlobal(Marshal.SizeOf(array3[0]) * array3.Length);
            // The point count is passed as both length limits, which matches the two arrays
            // allocated just above.
            getRedPixelPoints(JNIEnv.Handle, IntPtr.Zero, ptr2, ptr3, num2, num2);
            Marshal.Copy(ptr2, array2, 0, array2.Length);
            Marshal.Copy(ptr3, array3, 0, array3.Length);
            Marshal.FreeHGlobal(ptr2);
            Marshal.FreeHGlobal(ptr3);
            ptr2 = IntPtr.Zero;
            ptr3 = IntPtr.Zero;
            for (int index = 0; index < num2; index++)
            {
                array4[index] = new Point(array2[index], array3[index]);
            }
        }
        int num3 = getYellowLinePointSize(JNIEnv.Handle, IntPtr.Zero);
        // Each line gets its own point count. A line with count zero ends up as an empty inner
        // array.
        Point[][] array5 = new Point[num3][];
        for (int index = 0; index < num3; index++)
        {
            int num4 = getYellowLinePointSizeByIndex(JNIEnv.Handle, IntPtr.Zero, index);
            int[] array2 = new int[num4];
            int[] array3 = new int[num4];
            nint ptr2 = Marshal.AllocHGlobal(sizeof(int) * array2.Length);
            nint ptr3 = Marshal.AllocHGlobal(sizeof(int) * array3.Length);
            getYellowLinePointsByIndex(JNIEnv.Handle, IntPtr.Zero, index, ptr2, ptr3, array2.Length, array3.Length);
            Marshal.Copy(ptr2, array2, 0, array2.Length);
            Marshal.Copy(ptr3, array3, 0, array3.Length);
            Marshal.FreeHGlobal(ptr2);
            Marshal.FreeHGlobal(ptr3);
            ptr2 = IntPtr.Zero;
            ptr3 = IntPtr.Zero;
            array5[index] = new Point[num4];
            for (int index2 = 0; index2 < num4; index2++)
            {
                array5[index][index2] = new Point(array2[index2], array3[index2]);
            }
        }
        return new AnalysisResult(point1, point2, point3, array1, array4, array5);
    }
}
