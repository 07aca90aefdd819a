/*
 * Chooses a blur threshold for focus checks, either fixed from the focus-filter preference or,
 * when that preference is 0, driven by ambient light. In automatic mode it starts from the last
 * stored threshold and, if a light sensor exists, registers for readings. Each reading recomputes
 * threshold = offset + lux / 300 * 0.5, capped at offset + 0.5. reduceBlurThreshold lowers the
 * static offset by 0.1 per call, down to 0.4. Every new threshold is published to Statistics, and
 * close unregisters the sensor listener.
 */
using Android.Content;
using Android.Hardware;
using Android.Preferences;
using Android.Runtime;
using Android.Util;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.preferences;
using uk.co.dalledor.android.countermark.statistics;
using uk.co.dalledor.android.countermark.util;

namespace uk.co.dalledor.android.countermark.analysis.analysis;

internal sealed class FocusBuffer : Java.Lang.Object, ISensorEventListener, Java.IO.ICloseable
{
    private static readonly string TAG = nameof(FocusBuffer);

    private static readonly double AUTO_THRESHOLD = 0.0;
    private static readonly double BLUR_THRESHOLD_START = 1.5;
    private static readonly double BLUR_THRESHOLD_LOWER = 0.4;
    private static readonly double BLUR_THRESHOLD_RANGE = 0.5;
    private static readonly double BLUR_THRESHOLD_DELTA = 0.1; // per unsuccessful iteration
    private static readonly double OFFICE_LIGHTING_LUX = 300.0;

    /// <summary>
    /// Static, so the offset and any reductions persist across FocusBuffer instances for the life
    /// of the process.
    /// </summary>
    private static double sBlurOffset = BLUR_THRESHOLD_START;

    private readonly Statistics mStatistics;
    private readonly ISharedPreferences mSharedPreferences;

    private double mBlurThreshold;

    private SensorManager? mSensorManager;
    private Sensor? mLightSensor;
    private float mLux;

    public FocusBuffer(Context context)
    {
        mSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);
        mBlurThreshold = Util.parseAsDouble(mSharedPreferences.GetString(PreferencesActivity.KEY_CAMERA_FOCUS_FILTER, context.GetString(Resource.String.pref_camera_focus_filter_default)));

        // Exact comparison with 0.0; only a stored value parsing to exactly zero selects automatic
        // mode.
        if (mBlurThreshold == AUTO_THRESHOLD)
        {
            // Until the first sensor reading arrives, this stored value remains the threshold.
            mBlurThreshold = mSharedPreferences.GetFloat(PreferencesActivity.KEY_LAST_BLUR_THRESHOLD, (float)Util.parseAsDouble(context.GetString(Resource.String.pref_last_blur_threshold_default)));
            if (CTC.DEBUG)
            {
                Log.Debug(TAG, "Last blur threshold: " + mBlurThreshold);
            }

            // Automatic filter mode is enabled when setting value is zero
            mSensorManager = context.GetSystemService(global::Android.Content.Context.SensorService) as SensorManager;
            mLightSensor = mSensorManager?.GetDefaultSensor(SensorType.Light);
            if (mLightSensor != null)
            {
                if (CTC.DEBUG)
                {
                    Log.Debug(TAG, "Automatic focus filter mode enabled");
                }
                mSensorManager?.RegisterListener(this, mLightSensor, SensorDelay.Normal);
            }
            else
            { // No light sensor is available but automatic mode still enabled
                // Without a sensor, the threshold stays at the last stored value until
                // reduceBlurThreshold recomputes it from the offset with lux 0.
                Log.Warn(TAG, "Automatic focus filter mode is unavailable (no light sensor)");
            }

        }
        else
        {
            // Fixed mode copies the threshold into the shared offset, so later reductions start
            // from it. With no sensor, mLux stays 0 and the threshold equals the offset.
            sBlurOffset = mBlurThreshold;
        }

        mStatistics = Statistics.getInstance();
        mStatistics.put(Statistics.KEY_BLUR_THRESHOLD, mBlurThreshold);
    }

    // ISensorEventListener
    public void OnSensorChanged(SensorEvent? e)
    {
        if (e?.Values != null)
        {
            // A missing value array keeps the previous lux, but the threshold is still
            // recalculated.
            mLux = e.Values[0];
        }

        mStatistics.put(Statistics.KEY_CAMERA_LUX, mLux);

        updateBlurThreshold();
    }

    public void OnAccuracyChanged(Sensor? sensor, [GeneratedEnum] SensorStatus accuracy)
    {
        // Ignored
    }

    public void close()
    {
        if (mLightSensor != null)
        {
            // Unregisters this listener from every sensor and clears the field, so a second call
            // does nothing.
            mSensorManager?.UnregisterListener(this);
            mLightSensor = null;
        }
    }


    private void updateBlurThreshold()
    {
        // Example: offset 1.5 and 150 lux give 1.5 + 0.5 * 0.5 = 1.75. At 600 lux the sum would be
        // 2.5, but the cap at 1.5 + 0.5 gives 2.0.
        mBlurThreshold = Math.Min(sBlurOffset + (mLux / OFFICE_LIGHTING_LUX) * BLUR_THRESHOLD_RANGE, sBlurOffset + BLUR_THRESHOLD_RANGE);
        mStatistics.put(Statistics.KEY_BLUR_THRESHOLD, mBlurThreshold);

        if (CTC.DEBUG_VERBOSE)
        {
            Log.Debug(TAG, "Blur threshold: " + mBlurThreshold);
        }
    }

    public void reduceBlurThreshold()
    {
        // Example: from 1.5 each call subtracts 0.1, so after 11 calls the offset is held at 0.4.
        sBlurOffset = Math.Max(sBlurOffset - BLUR_THRESHOLD_DELTA, BLUR_THRESHOLD_LOWER);

        updateBlurThreshold();

        if (CTC.DEBUG)
        {
            Log.Debug(TAG, "Reduced blur offset: " + sBlurOffset);
        }
    }

    /// <summary>
    /// The interface method performs no work; sensor cleanup happens only through close, which
    /// AnalysisThread.shutdown calls.
    /// </summary>
    public void Close()
    {
    }
}
