/*
 * Runs a countermark image through a native analysis library and turns its output into bitmaps, a
 * result string and statistics. The first instance calls LibraryDecrypter for both native
 * libraries, and after that analyse scales the job's luma plane to the FHT size and converts it to
 * monochrome. It then copies the image and three output buffers into unmanaged memory and calls
 * nativePreAnalyse. The send status that call returns decides whether the job gets an annotated
 * display bitmap and a validation bitmap, inverted or not, and createResult then pulls point sets
 * from the native library through size-then-fill calls. Results also stay in the public static
 * key_string, value_string and sharpness_string, which every instance shares.
 */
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

/// <summary>
/// Each instance keeps its own timing totals, but the native library's state, the static result
/// arrays and the Statistics singleton are shared by all instances.
/// </summary>
internal sealed class NativeAnalyser2
{
    private static readonly string TAG = "NativeAnalyser2";

    /// <summary>
    /// Static, so only the first constructed instance runs the decrypt calls. It is set only after
    /// both calls return, so if either throws it stays false, and then analyse and noAnalyse return
    /// false without touching the job.
    /// </summary>
    private static bool sLibraryLoaded = false;

    private readonly Handler mHandler;

    private readonly Statistics mStatistics;

    /// <summary>
    /// These totals feed the mean-time statistic, and each instance averages over its own calls
    /// only.
    /// </summary>
    private long mTotalTime;

    private int mTotalCalls;

    private readonly string mAnnotatePreference;

    public static nint key_unmanagedArray;

    public static nint value_unmanagedArray;

    /// <summary>
    /// These are bit flags tested with &amp; in decodeStatus, so a status of 65 (64 | 1) logs both
    /// names.
    /// </summary>
    private static readonly int FHT_STATUS_OK = 0;

    private static readonly int FHT_STATUS_INCORRECT_IMAGE = 1;

    private static readonly int FHT_STATUS_NOT_SET = 64;

    /// <summary>
    /// These are the send status codes nativePreAnalyse returns. analyse copies results, updates
    /// timing and builds the data string for any value other than NOT_OK_TO_SEND, but it returns
    /// true only for OK_TO_SEND and OK_TO_SEND_INVERTED.
    /// </summary>
    private const int OK_TO_SEND = 0;

    private const int NOT_OK_TO_SEND = 1;

    private const int OK_TO_SEND_INVERTED = 2;

    private static readonly double MAX_ROTATION = 0.05;

    /// <summary>
    /// Every analyse call that doesn't end in NOT_OK_TO_SEND overwrites these, and noAnalyse resets
    /// them to empty arrays. Because they are static, they hold the last result of whichever
    /// instance ran last.
    /// </summary>
    public static byte[] key_string = null;

    public static byte[] value_string = null;

    public static byte[] sharpness_string = null;

    private ISharedPreferences? mSharedPreferences;

    /// <summary>
    /// Every call in this class passes JNIEnv.Handle as env and IntPtr.Zero as thiz.
    /// </summary>
    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_nativeAnalyse")]
    private static extern int nativeAnalyse(IntPtr env, IntPtr thiz, int width, int height, IntPtr image);

    /// <summary>
    /// The maximum lengths tell the native side how much room the key, value and sharpness buffers
    /// have. The int it returns is the send status.
    /// </summary>
    [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_nativePreAnalyse")]
    private static extern int nativePreAnalyse(IntPtr env, IntPtr thiz, double sigma_value, int sharpness_value, int sharpness_blur_value, int sharpness_max_value, int maximum_background_value, int maximum_background_variation, double maximum_background_sum_ratio, int x_guard_band, bool decode_flag, bool background_adjust_flag, bool corr_flag, int width, int height, IntPtr image, int imageLen, IntPtr key, int maximumKeyLength, IntPtr value, int maximumValueLength, IntPtr sharpness, int maximumSharpnessLength);

    /// <summary>
    /// Each size getter is called before its matching fill call, and the arrays are sized from its
    /// result. The getters take no image, so they report what the native library kept from its
    /// latest analysis, and that is why createResult runs only after nativePreAnalyse has returned
    /// a send status.
    /// </summary>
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

    /// <summary>
    /// Creating and discarding a BitmapUtil makes any static initialization of BitmapUtil run
    /// before this class is used.
    /// </summary>
    static NativeAnalyser2()
    {
        new BitmapUtil();
    }

    /// <summary>
    /// The annotate preference is read once here, so changing it later does not affect this
    /// instance. If no shared preferences are returned, mAnnotatePreference is null, and the
    /// ANNOTATE_OFF checks in analyse are then false.
    /// </summary>
    public NativeAnalyser2(Context context, Handler handler)
    {
        if (!sLibraryLoaded)
        {
            LibraryDecrypter.decryptLibrary(context, "countermark_library");
            LibraryDecrypter.decryptLibrary(context, "analysis2");
            sLibraryLoaded = true;
        }

        mHandler = handler;

        mStatistics = Statistics.getInstance();

        mSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

        mAnnotatePreference = mSharedPreferences?.GetString(PreferencesActivity.KEY_ANNOTATE_ANALYSIS, context.GetString(Resource.String.pref_annotate_analysis_default));
    }

    /// <summary>
    /// Returns true only when the status is OK_TO_SEND or OK_TO_SEND_INVERTED and a validation
    /// bitmap is available. sharpnessDataString stays "0.0" only when the library isn't loaded,
    /// there is no image data, or the status is NOT_OK_TO_SEND, and on other false paths it holds
    /// the built string.
    /// </summary>
    public bool analyse(AnalysisJob job, string sharpness_mini_default, string sharpness_blur_default, string sharpness_max_default, string maximum_background_value_default, string maximum_background_variation_default, string maximum_background_sum_ratio_default, string x_guard_band_default, string decode_flag_default, string background_adjust_flag_default, string corr_flag_default, out string sharpnessDataString)
    {
        // These fallbacks apply when the matching argument is null or empty. Non-empty text is
        // parsed with int.Parse, double.Parse (current culture) or bool.Parse, and those throw on
        // bad text before any image work starts. sigma is not configurable and stays 1.0.
        int sharpnessMini = 20;
        int sharpnessBlur = 50;
        int sharpnessMax = 120;
        int maximumBackgroundValue = 192;
        int maximumBackgroundVariation = 64;
        double maximumBackgroundSumRatio = 0.9;
        int xGuardBand = 128;
        bool decodeFlag = true;
        bool backgroundAdjustFlag = true;
        bool corrFlag = true;
        double sigma = 1.0;
        if (!string.IsNullOrEmpty(sharpness_mini_default))
        {
            sharpnessMini = int.Parse(sharpness_mini_default);
        }
        if (!string.IsNullOrEmpty(sharpness_blur_default))
        {
            sharpnessBlur = int.Parse(sharpness_blur_default);
        }
        if (!string.IsNullOrEmpty(sharpness_max_default))
        {
            sharpnessMax = int.Parse(sharpness_max_default);
        }
        if (!string.IsNullOrEmpty(maximum_background_value_default))
        {
            maximumBackgroundValue = int.Parse(maximum_background_value_default);
        }
        if (!string.IsNullOrEmpty(maximum_background_variation_default))
        {
            maximumBackgroundVariation = int.Parse(maximum_background_variation_default);
        }
        if (!string.IsNullOrEmpty(maximum_background_sum_ratio_default))
        {
            maximumBackgroundSumRatio = double.Parse(maximum_background_sum_ratio_default);
        }
        if (!string.IsNullOrEmpty(x_guard_band_default))
        {
            xGuardBand = int.Parse(x_guard_band_default);
        }
        if (!string.IsNullOrEmpty(decode_flag_default))
        {
            decodeFlag = bool.Parse(decode_flag_default);
        }
        if (!string.IsNullOrEmpty(background_adjust_flag_default))
        {
            backgroundAdjustFlag = bool.Parse(background_adjust_flag_default);
        }
        if (!string.IsNullOrEmpty(corr_flag_default))
        {
            corrFlag = bool.Parse(corr_flag_default);
        }
        sharpnessDataString = "0.0";
        if (sLibraryLoaded)
        {
            // A null scaled bitmap leaves monochromeData null, which leads to the "null image
            // data" log and a false return.
            Bitmap bitmap = BitmapUtil.createScaledBitmapFromLuma(job.getCountermarkLuma(), job.getCountermarkWidth(), job.getCountermarkHeight(), Util.FHT_WIDTH, Util.FHT_HEIGHT);
            byte[]? monochromeData = null;
            // Both branches do the same thing, so monochrome data is taken only from a non-null
            // bitmap. A non-null monochromeData therefore also means bitmap.Width and
            // bitmap.Height are safe to pass to the native call.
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
                long startTime = SystemClock.ElapsedRealtime();
                // This unmanaged image copy and the three buffers below are freed on both the
                // success and NOT_OK_TO_SEND branches after the native call.
                nint imagePtr = Marshal.AllocHGlobal(monochromeData.Length);
                Marshal.Copy(monochromeData, 0, imagePtr, monochromeData.Length);
                // The buffer lengths (100, 1000, 1000) are passed as the maximum lengths.
                // Marshal.SizeOf of a byte is 1, so each allocation is exactly the buffer length
                // in bytes.
                byte[]? keyBuffer = new byte[100];
                byte[]? valueBuffer = new byte[1000];
                byte[]? sharpnessBuffer = new byte[1000];
                nint keyPtr = Marshal.AllocHGlobal(Marshal.SizeOf(keyBuffer[0]) * keyBuffer.Length);
                nint valuePtr = Marshal.AllocHGlobal(Marshal.SizeOf(valueBuffer[0]) * valueBuffer.Length);
                nint sharpnessPtr = Marshal.AllocHGlobal(Marshal.SizeOf(sharpnessBuffer[0]) * sharpnessBuffer.Length);
                // The stopwatch covers only the native call, and its milliseconds are appended to
                // the data string. The mean-time statistic uses startTime, which covers the whole
                // path.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                int sendStatus = nativePreAnalyse(JNIEnv.Handle, IntPtr.Zero, sigma, sharpnessMini, sharpnessBlur, sharpnessMax, maximumBackgroundValue, maximumBackgroundVariation, maximumBackgroundSumRatio, xGuardBand, decodeFlag, backgroundAdjustFlag, corrFlag, bitmap.Width, bitmap.Height, imagePtr, monochromeData.Length, keyPtr, keyBuffer.Length, valuePtr, valueBuffer.Length, sharpnessPtr, sharpnessBuffer.Length);
                stopwatch.Stop();
                long nativeMillis = stopwatch.ElapsedMilliseconds;
                // On NOT_OK_TO_SEND nothing is copied back, the job and the static arrays are left
                // untouched, the memory is freed and the method returns false.
                if (sendStatus != NOT_OK_TO_SEND)
                {
                    Marshal.Copy(keyPtr, keyBuffer, 0, keyBuffer.Length);
                    Marshal.Copy(valuePtr, valueBuffer, 0, valueBuffer.Length);
                    Marshal.Copy(sharpnessPtr, sharpnessBuffer, 0, sharpnessBuffer.Length);
                    // The image buffer is read back after the call, so the bitmap rebuilt below
                    // reflects whatever pixels the native call left there.
                    Marshal.Copy(imagePtr, monochromeData, 0, monochromeData.Length);
                    Marshal.FreeHGlobal(imagePtr);
                    Marshal.FreeHGlobal(keyPtr);
                    Marshal.FreeHGlobal(valuePtr);
                    Marshal.FreeHGlobal(sharpnessPtr);
                    imagePtr = IntPtr.Zero;
                    keyPtr = IntPtr.Zero;
                    valuePtr = IntPtr.Zero;
                    sharpnessPtr = IntPtr.Zero;
                    // The job receives this FHT-sized bitmap first, and the success paths later
                    // replace it with the validation bitmap.
                    bitmap = BitmapUtil.createBitmapFromLuma(monochromeData, Util.FHT_WIDTH, Util.FHT_HEIGHT);
                    job.setCountermarkBitmap(bitmap);
                    // Only trailing NUL characters are trimmed, and the trimmed length is used as
                    // the byte count to copy. For example, "12.5" followed by 996 zero bytes gives
                    // a length of 4, so sharpness_string holds those 4 bytes.
                    char[] trimChars = ['\0'];
                    sharpness_string = new byte[Encoding.UTF8.GetString(sharpnessBuffer).TrimEnd(trimChars).Length];
                    for (int index = 0; index < sharpness_string.Length; index++)
                    {
                        sharpness_string[index] = sharpnessBuffer[index];
                    }
                    sharpnessDataString = Encoding.ASCII.GetString(sharpness_string);
                    string decodeTail = "";
                    // The string is split at the first "@@" only. The head becomes the sharpness
                    // data, and the tail is kept in decodeTail for the decode section.
                    if (sharpnessDataString.Contains("@@"))
                    {
                        decodeTail = sharpnessDataString.Substring(sharpnessDataString.IndexOf("@@") + 2);
                        sharpnessDataString = sharpnessDataString.Substring(0, sharpnessDataString.IndexOf("@@"));
                    }
                    // Worked example with the default settings and nativeMillis 30: native text
                    // "abc@@xyz" becomes "V2@abc@20@50@120@1@30@xyz", because 1.0 formats as "1".
                    // When decodeFlag is false the tail is dropped, and when there is no "@@" and
                    // decodeFlag is true the string ends in a bare "@".
                    sharpnessDataString = "V2@" + sharpnessDataString;
                    sharpnessDataString = sharpnessDataString + "@" + sharpnessMini + "@" + sharpnessBlur + "@" + sharpnessMax + "@" + sigma + "@" + nativeMillis;
                    if (decodeFlag)
                    {
                        sharpnessDataString = sharpnessDataString + "@" + decodeTail;
                    }
                    // The key and value text are trimmed and copied in the same way as the
                    // sharpness text, from their 100-byte and 1000-byte buffers.
                    key_string = new byte[Encoding.UTF8.GetString(keyBuffer).TrimEnd(trimChars).Length];
                    for (int index = 0; index < key_string.Length; index++)
                    {
                        key_string[index] = keyBuffer[index];
                    }
                    value_string = new byte[Encoding.UTF8.GetString(valueBuffer).TrimEnd(trimChars).Length];
                    for (int index = 0; index < value_string.Length; index++)
                    {
                        value_string[index] = valueBuffer[index];
                    }
                    // This mean covers the whole path from before the copy into unmanaged memory
                    // up to here. nativeMillis times only the native call. For example, 30 ms then 50 ms
                    // gives 80 / 2 = 40.0. Calls that end in NOT_OK_TO_SEND are not counted.
                    mTotalTime += SystemClock.ElapsedRealtime() - startTime;
                    mTotalCalls++;
                    mStatistics.put(Statistics.KEY_ANALYSIS_MEAN_TIME, mTotalTime / (double)mTotalCalls);
                    // This only logs, and only in debug builds. A status other than 0, 1 or 2
                    // falls past both branches below to the final return false.
                    decodeSendStatus(sendStatus);
                    if (sendStatus == OK_TO_SEND)
                    {
                        AnalysisResult analysisResult = createResult();
                        feedback(analysisResult);
                        // The display image is the FHT bitmap annotated according to the
                        // preference, and it is also stored as the capture image statistic.
                        Bitmap displayBitmap = analysisResult.annotateBitmap(bitmap, mAnnotatePreference);
                        job.setDisplayCountermarkBitmap(displayBitmap);
                        mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, displayBitmap);
                        Bitmap validationBitmap = null;
                        // The FHT bitmap is reused when it already has the validation width.
                        // Otherwise a fresh bitmap is scaled from the original luma.
                        if (bitmap.Width == Util.VALIDATION_WIDTH)
                        {
                            validationBitmap = bitmap;
                        }
                        else
                        {
                            validationBitmap = BitmapUtil.createScaledBitmapFromLuma(job.getCountermarkLuma(), job.getCountermarkWidth(), job.getCountermarkHeight(), Util.VALIDATION_WIDTH, Util.VALIDATION_HEIGHT);
                            // Returning false here leaves the display bitmap and the capture
                            // statistic already set on the job.
                            if (validationBitmap == null)
                            {
                                Log.Error(TAG, "null bitmap");
                                return false;
                            }
                        }
                        job.setCountermarkBitmap(validationBitmap);
                        // When annotation is off, the capture statistic is replaced with the
                        // unannotated validation bitmap.
                        if (AnalysisResult.ANNOTATE_OFF.Equals(mAnnotatePreference))
                        {
                            mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, validationBitmap);
                        }
                        return true;
                    }
                    else
                    {
                        if (sendStatus == OK_TO_SEND_INVERTED)
                        {
                            AnalysisResult analysisResult = createResult();
                            feedback(analysisResult);
                            // This path matches the OK_TO_SEND path, except that the display image
                            // is annotated on an inverted copy of the FHT bitmap.
                            Bitmap invertedBitmap = BitmapUtil.InvertBitmap(bitmap);
                            Bitmap displayBitmap = analysisResult.annotateBitmap(invertedBitmap, mAnnotatePreference);
                            job.setDisplayCountermarkBitmap(displayBitmap);
                            mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, displayBitmap);
                            Bitmap validationBitmap = null;
                            if (bitmap.Width == Util.VALIDATION_WIDTH)
                            {
                                validationBitmap = bitmap;
                            }
                            else
                            {
                                validationBitmap = BitmapUtil.createScaledBitmapFromLuma(job.getCountermarkLuma(), job.getCountermarkWidth(), job.getCountermarkHeight(), Util.VALIDATION_WIDTH, Util.VALIDATION_HEIGHT);
                                if (validationBitmap == null)
                                {
                                    Log.Error(TAG, "null bitmap");
                                    return false;
                                }
                            }
                            // The validation image is inverted here as well. validationBitmap itself stays
                            // uninverted, and that uninverted copy is what the statistic stores
                            // below when annotation is off.
                            job.setCountermarkBitmap(BitmapUtil.InvertBitmap(validationBitmap));
                            if (AnalysisResult.ANNOTATE_OFF.Equals(mAnnotatePreference))
                            {
                                mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, validationBitmap);
                            }
                            return true;
                        }
                    }
                }
                else
                {
                    Marshal.FreeHGlobal(imagePtr);
                    Marshal.FreeHGlobal(keyPtr);
                    Marshal.FreeHGlobal(valuePtr);
                    Marshal.FreeHGlobal(sharpnessPtr);
                    imagePtr = IntPtr.Zero;
                    keyPtr = IntPtr.Zero;
                    valuePtr = IntPtr.Zero;
                    sharpnessPtr = IntPtr.Zero;
                }
            }
            else
            {
                Log.Error(TAG, "null image data");
            }
        }
        return false;
    }

    /// <summary>
    /// Produces the same FHT-sized monochrome bitmap as analyse, without any native analysis.
    /// Returns false when the library isn't loaded or no image data is available.
    /// </summary>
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
                // Empty arrays rather than null, so readers of the static fields see no result
                // instead of a stale one.
                key_string = new byte[0];
                value_string = new byte[0];
                sharpness_string = new byte[0];
                bitmap = BitmapUtil.createBitmapFromLuma(monochromeData, Util.FHT_WIDTH, Util.FHT_HEIGHT);
                job.setCountermarkBitmap(bitmap);
                // The same bitmap object serves as both the analysis bitmap and the display
                // bitmap.
                job.setDisplayCountermarkBitmap(bitmap);
                return true;
            }
            Log.Error(TAG, "null image data");
        }
        return false;
    }

    /// <summary>
    /// Logs each flag bit that is set, and only when CTC.DEBUG is on.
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
    /// Logs the name of a known send status in debug builds. Any other value logs nothing.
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
        double rotation = result.getHyphenRotation();
        if (Math.Abs(rotation) > MAX_ROTATION)
        {
        }
    }

    /// <summary>
    /// Builds an AnalysisResult from three anchor points and three point sets read from the native
    /// library's current state.
    /// </summary>
    private AnalysisResult createResult()
    {
        double[] coordinates = new double[6];
        nint coordinatesPtr = Marshal.AllocHGlobal(Marshal.SizeOf(coordinates[0]) * coordinates.Length);
        Marshal.Copy(coordinatesPtr, coordinates, 0, coordinates.Length);
        Marshal.FreeHGlobal(coordinatesPtr);
        coordinatesPtr = IntPtr.Zero;
        if (CTC.DEBUG)
        {
            Log.Debug(TAG, "Left hyphen x,y = " + coordinates[2] + "," + coordinates[3]);
            Log.Debug(TAG, "Origin x,y = " + coordinates[0] + "," + coordinates[1]);
            Log.Debug(TAG, "Right hyphen x,y = " + coordinates[4] + "," + coordinates[5]);
        }
        // Pairs are (x, y): indices 0–1 are the origin, 2–3 the left hyphen and 4–5 the right
        // hyphen. The cast truncates toward zero, so 12.7 becomes 12 and -0.5 becomes 0.
        Point leftHyphen = new Point((int)coordinates[2], (int)coordinates[3]);
        Point origin = new Point((int)coordinates[0], (int)coordinates[1]);
        Point rightHyphen = new Point((int)coordinates[4], (int)coordinates[5]);
        // The count is read first and the arrays are sized from it. A count of zero gives an empty
        // array and skips the fill call and the allocations.
        int yellowPointCount = getYellowPixelPointsSize(JNIEnv.Handle, IntPtr.Zero);
        Point[] yellowPoints = new Point[yellowPointCount];
        if (0 < yellowPointCount)
        {
            int[] pointsX = new int[yellowPointCount];
            int[] pointsY = new int[yellowPointCount];
            nint pointsXPtr = Marshal.AllocHGlobal(Marshal.SizeOf(pointsX[0]) * pointsX.Length);
            nint pointsYPtr = Marshal.AllocHGlobal(Marshal.SizeOf(pointsY[0]) * pointsY.Length);
            getYellowPixelPoints(JNIEnv.Handle, IntPtr.Zero, pointsXPtr, pointsYPtr, pointsX.Length, pointsY.Length);
            Marshal.Copy(pointsXPtr, pointsX, 0, pointsX.Length);
            Marshal.Copy(pointsYPtr, pointsY, 0, pointsY.Length);
            Marshal.FreeHGlobal(pointsXPtr);
            Marshal.FreeHGlobal(pointsYPtr);
            pointsXPtr = IntPtr.Zero;
            pointsYPtr = IntPtr.Zero;
            for (int index = 0; index < yellowPointCount; index++)
            {
                yellowPoints[index] = new Point(pointsX[index], pointsY[index]);
            }
        }
        // Red points follow the same size-then-fill pattern, passing the count as both array
        // lengths.
        int redPointCount = getRedPixelPointsSize(JNIEnv.Handle, IntPtr.Zero);
        Point[] redPoints = new Point[redPointCount];
        if (0 < redPointCount)
        {
            int[] pointsX = new int[redPointCount];
            int[] pointsY = new int[redPointCount];
            nint pointsXPtr = Marshal.AllocHGlobal(Marshal.SizeOf(pointsX[0]) * pointsX.Length);
            nint pointsYPtr = Marshal.AllocHGlobal(Marshal.SizeOf(pointsY[0]) * pointsY.Length);
            getRedPixelPoints(JNIEnv.Handle, IntPtr.Zero, pointsXPtr, pointsYPtr, redPointCount, redPointCount);
            Marshal.Copy(pointsXPtr, pointsX, 0, pointsX.Length);
            Marshal.Copy(pointsYPtr, pointsY, 0, pointsY.Length);
            Marshal.FreeHGlobal(pointsXPtr);
            Marshal.FreeHGlobal(pointsYPtr);
            pointsXPtr = IntPtr.Zero;
            pointsYPtr = IntPtr.Zero;
            for (int index = 0; index < redPointCount; index++)
            {
                redPoints[index] = new Point(pointsX[index], pointsY[index]);
            }
        }
        // Each line gets its own size query and fill call, which produces a jagged array. A
        // lineCount of zero gives an empty outer array.
        int lineCount = getYellowLinePointSize(JNIEnv.Handle, IntPtr.Zero);
        Point[][] yellowLinePoints = new Point[lineCount][];
        for (int index = 0; index < lineCount; index++)
        {
            int linePointCount = getYellowLinePointSizeByIndex(JNIEnv.Handle, IntPtr.Zero, index);
            int[] pointsX = new int[linePointCount];
            int[] pointsY = new int[linePointCount];
            // sizeof(int) is 4, the same as Marshal.SizeOf of an int used above, so these
            // allocations match the array byte sizes.
            nint pointsXPtr = Marshal.AllocHGlobal(sizeof(int) * pointsX.Length);
            nint pointsYPtr = Marshal.AllocHGlobal(sizeof(int) * pointsY.Length);
            getYellowLinePointsByIndex(JNIEnv.Handle, IntPtr.Zero, index, pointsXPtr, pointsYPtr, pointsX.Length, pointsY.Length);
            Marshal.Copy(pointsXPtr, pointsX, 0, pointsX.Length);
            Marshal.Copy(pointsYPtr, pointsY, 0, pointsY.Length);
            Marshal.FreeHGlobal(pointsXPtr);
            Marshal.FreeHGlobal(pointsYPtr);
            pointsXPtr = IntPtr.Zero;
            pointsYPtr = IntPtr.Zero;
            yellowLinePoints[index] = new Point[linePointCount];
            for (int pointIndex = 0; pointIndex < linePointCount; pointIndex++)
            {
                yellowLinePoints[index][pointIndex] = new Point(pointsX[pointIndex], pointsY[pointIndex]);
            }
        }
        // The argument order is left hyphen, origin, right hyphen, then yellow points, red points
        // and yellow lines.
        return new AnalysisResult(leftHyphen, origin, rightHyphen, yellowPoints, redPoints, yellowLinePoints);
    }
}
