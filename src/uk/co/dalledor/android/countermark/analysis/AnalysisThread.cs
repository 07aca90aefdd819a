/*
 * Runs the capture-analyse-upload loop for camera frames on a dedicated Java thread and reports
 * each stage to the UI handler as state messages. Run asks the camera controller for a preview
 * frame, waits for the job that arrives through enqueue on a bounded queue, and updates frame-rate
 * statistics. Front-camera jobs are uploaded as a ValidationCommand straight away. Rear-camera
 * jobs are filtered, checked by the native analyser (or by the one-shot send-now path), then
 * uploaded with retries. After each outcome, reset posts the focusing state, drains the queue and
 * pauses. StartTest runs the same rear pipeline once on supplied bytes, and shutdown stops the
 * loop and closes the focus buffer.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Util;
using Java.Lang;
using System.Collections.Concurrent;
using System.Linq;
using uk.co.dalledor.android.countermark.analysis.analysis;
using uk.co.dalledor.android.countermark.camera;
using uk.co.dalledor.android.countermark.comms;
using uk.co.dalledor.android.countermark.comms.commands;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.preferences;
using uk.co.dalledor.android.countermark.statistics;

namespace uk.co.dalledor.android.countermark.analysis;

public sealed class AnalysisThread : Java.Lang.Thread
{
    /// <summary>
    /// Used both as the thread name and as the log tag.
    /// </summary>
    private static readonly string TAG = nameof(AnalysisThread);

    // Pause processing for 3s after each barcode is scanned to allow the user to withdraw the
    // camera to a more comfortable working distance
    private static readonly long USER_SETTLE_TIME = 3000L;
    /// <summary>
    /// With 200 attempts, the derived values below work out to 200 / 10 = 20 and (int)(1.25 * 200)
    /// = 250.
    /// </summary>
    private static readonly int FOCUS_ATTEMPTS = 200;
    private static readonly int BLUR_THRESHOLD_FOCUS_ATTEMPTS = FOCUS_ATTEMPTS / 10;
    private static readonly int RESET_FOCUS_ATTEMPTS = (int)(1.25f * FOCUS_ATTEMPTS);
    /// <summary>
    /// This is the total number of send calls per job, not the number of retries after the first
    /// send.
    /// </summary>
    private static readonly int UPLOAD_ATTEMPTS = 3;


    private readonly MainActivity mActivity;
    private readonly Context mContext;
    private readonly Handler mHandler;
    /// <summary>
    /// Its capacity is fixed at 5 in the constructor, so enqueue blocks its caller while five jobs
    /// are waiting.
    /// </summary>
    private readonly BlockingCollection<AnalysisJob> mAnalysisQueue;
    private readonly NativeAnalyser2 mNativeAnalyser;
    private readonly FocusBuffer mFocusBuffer;
    private readonly Statistics mStatistics;
    /// <summary>
    /// Read once in the constructor, so changing the preference afterwards has no effect on this
    /// thread.
    /// </summary>
    private readonly bool mAnalysisEnabled;

    private bool mStopped;

    /// <summary>
    /// Elapsed-realtime timestamp of the previous frame, in milliseconds; 0 means no frame has been
    /// seen yet.
    /// </summary>
    private long mLastFrameTime;
    private long mTotalTime;
    private long mTotalFrames;
    private long mTotalCaptures;

    /// <summary>
    /// Holds the most recent job taken while the activity is in raw-image mode.
    /// </summary>
    private AnalysisJob job_raw;
    /// <summary>
    /// Static, so it is shared by every AnalysisThread instance and outlives this one. It is set
    /// only after a successful rear upload in raw mode, and it replaces the front-camera job in raw
    /// mode.
    /// </summary>
    private static AnalysisJob job_keep;
    /// <summary>
    /// Assigned only when the application context is non-null; the null-forgiving initialiser just
    /// satisfies nullability checks.
    /// </summary>
    private readonly ISharedPreferences mSharedPreferences = null!;
    public CameraController mCameraController = null!;

    public AnalysisThread(MainActivity activity, Handler handler)
    {
        Name = TAG;

        mActivity = activity;
        mContext = activity.ApplicationContext;
        mHandler = handler;

        // Bounded at 5 jobs; the producer blocks in enqueue rather than letting frames pile up.
        mAnalysisQueue = new BlockingCollection<AnalysisJob>(5);

        // When ApplicationContext is null, the analyser, focus buffer, statistics and preferences
        // all keep their default values.
        if (mContext is not null)
        {
            mNativeAnalyser = new NativeAnalyser2(mContext, handler);
            mFocusBuffer = new FocusBuffer(mContext);

            mStatistics = Statistics.getInstance();

            mSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(mContext);
            // The == true comparison turns a null preferences object into false. A missing key
            // defaults to enabled.
            mAnalysisEnabled = mSharedPreferences?.GetBoolean(PreferencesActivity.KEY_INTERFACE_ENABLE_LOCAL_ANALYSIS, true) == true;
        }
    }


    public override void Run()
    {
        // Starts in the focusing state with an empty queue and the 3 s settle pause, before the
        // first frame is requested.
        reset();

        // Fallback filter name, used each time the filter preference is read.
        string cFilterValue = mContext.GetString(Resource.String.pref_camera_image_filter_default);

        // Initialize channel and camera controllers
        ChannelController? channelController = ChannelController.getInstance();
        // Either controller may be null at start-up; the else branch below fetches both again
        // every 500 ms until both exist.
        CameraController? cameraController = mActivity.getCameraController();

        while (!mStopped)
        {
            // prepare for next frame
            mHandler.ObtainMessage(Resource.Integer.msg_state_focusing).SendToTarget();

            // A frame is waited for only when both controllers exist and the frame request returns
            // true. Otherwise the controllers are fetched again after a pause.
            if ((channelController is not null) && (cameraController is not null) && cameraController.requestPreviewFrame(mHandler, Resource.Id.reanalyse))
            {
                try
                {
                    // wait for incoming frame
                    while (mAnalysisQueue.Count() == 0)
                    {
                        // Polls the queue every 10 ms. Interrupting this sleep (as shutdown does)
                        // lands in the InterruptedException handler, and the loop then rechecks
                        // mStopped.
                        Sleep(10L);
                    }
                    // The count was non-zero just before, so Take returns at once unless another
                    // consumer emptied the queue in between.
                    AnalysisJob job = mAnalysisQueue.Take();

                    if (job == null)
                    {
                        // Skips reset as well, so a null job causes no settle pause before the
                        // next frame request.
                        continue;
                    }

                    if (mActivity.is_RawImage)
                    {
                        // Records the same job reference; it is copied into job_keep only if the
                        // later rear upload succeeds.
                        job_raw = job;
                    }

                    // calculate frame and capture rates
                    long elapsed = SystemClock.ElapsedRealtime();
                    // Frames and captures are incremented together, so both rates below always
                    // equal each other. Example: first frame at t=0 adds no time (mLastFrameTime
                    // is 0). A second frame at 3100 ms gives mTotalTime 3100 and a rate of 2 *
                    // 1000 / 3100 ≈ 0.65 per second. Counters then clear because 3100 > 2000.
                    mTotalFrames++;
                    if (mLastFrameTime > 0)
                    {
                        // The gap between frames includes the 3 s sleep in reset, so after any
                        // completed job the measured rate reflects the pause as well as camera
                        // speed.
                        mTotalTime += (elapsed - mLastFrameTime);
                    }
                    // Not cleared with the counters below, so the next window measures from the
                    // last frame rather than from zero.
                    mLastFrameTime = elapsed;

                    mTotalCaptures++;
                    if (mTotalTime > 0)
                    {
                        // Guarded by mTotalTime > 0 to avoid dividing by zero on the first frame
                        // of a window.
                        mStatistics.put(Statistics.KEY_FRAME_RATE, mTotalFrames * 1000.0 / mTotalTime);
                        mStatistics.put(Statistics.KEY_CAPTURE_RATE, mTotalCaptures * 1000.0 / mTotalTime);
                    }

                    if (mTotalTime > 2000L)
                    { // Only update the frame rates every 2s
                        mTotalFrames = 0;
                        mTotalCaptures = 0;
                        mTotalTime = 0;
                    }



                    // The front camera skips filtering and local analysis entirely; the job, or
                    // its raw-mode substitute, goes directly to upload.
                    if (mActivity.is_FrontCamera)
                    {
                        if (mActivity.is_RawImage)
                        {
                            // In raw mode this replaces the new frame with the job kept from the
                            // last successful rear upload, which may be null if none has succeeded
                            // yet.
                            job = job_keep;
                        }

                        mHandler.ObtainMessage(Resource.Integer.msg_state_front_processing, job).SendToTarget();
                        mActivity.updateCurrentLocation();
                        Command? fcommand = null;

                        if (job != null)
                        {
                            // A command is built only when there is a job; without one, fcommand
                            // stays null.
                            fcommand = new ValidationCommand(mContext, mHandler, mActivity, job, mActivity.GetLocationLongitude(), mActivity.GetLocationLatitude(), mActivity.GetLocationCity(), mActivity.GetLocationPostalCode(), mActivity.GetLocationCountry());

                        }
                        CommandResult? fresult = null;

                        int fattempt = 0;
                        // fattempt++ is post-increment, so the body runs with fattempt 1, 2 and 3,
                        // and the fourth check (3 < 3) ends the loop. Retry messages therefore
                        // show attempts 2/3 and 3/3. With fcommand null the loop still runs three
                        // times, fresult stays null, and the failure branch follows.
                        while (((fresult == null) || (fresult.isFatal())) && (fattempt++ < UPLOAD_ATTEMPTS))
                        { // Try to upload up to UPLOAD_ATTEMPTS times
                            if (fattempt > 1)
                            {
                                // add retry message
                                mHandler.ObtainMessage(Resource.Integer.msg_state_uploading, fattempt, UPLOAD_ATTEMPTS).SendToTarget();
                            }
                            if (fcommand != null)
                            {
                                fresult = channelController.send(fcommand);
                            }
                        }

                        if ((job != null) && (fresult != null))
                        {
                            // The result is attached to the job before the success message below
                            // carries the job to the handler.
                            job.setResult(fresult);
                        }

                        if ((fresult == null) || fresult.isFatal())
                        { // analysis failed
                            if (CTC.DEBUG)
                            {
                                Log.Error(TAG, "Command failed!");
                            }
                            // A failure after all attempts only returns the UI to the focusing
                            // state; no dedicated failure message is sent.
                            mHandler.ObtainMessage(Resource.Integer.msg_state_focusing).SendToTarget();
                        }
                        else
                        { // analysis passed
                            if (CTC.DEBUG)
                            {
                                Log.Info(TAG, "Command success");
                            }
                            // A non-fatal result can still report an unregistered device, which
                            // takes priority over the success message.
                            if (fresult.isUnregisteredDevice())
                            {
                                mHandler.ObtainMessage(Resource.Integer.msg_state_unreg).SendToTarget();
                            }
                            else
                            {
                                mHandler.ObtainMessage(Resource.Integer.msg_state_front_success, job).SendToTarget();
                            }
                        }
                        // Every front-camera outcome, success or failure, ends with the 3 s settle
                        // pause and a drained queue.
                        reset();
                        continue;
                    }

                    // Otherwise if I am the rear camera
                    string cFilter = mSharedPreferences.GetString(
                      PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, cFilterValue);

                    // The name must be a key of ImageFilter.ImageFilterConvert, or the ImageFilter
                    // constructor's dictionary lookup throws. The preference is reread on every
                    // frame, so a change applies to the next one.
                    job.applyFilter(new ImageFilter(cFilter));
                    // Publishes the bitmap after the filter has been applied.
                    mStatistics.put(Statistics.KEY_CAPTURE_IMAGE, job.getCountermarkBitmap());


                    // When local analysis is disabled, the rear frame is filtered and recorded but
                    // never uploaded, and reset is not called. The loop goes straight on to the
                    // next frame request with no pause.
                    if (mAnalysisEnabled)
                    { // Do the analysis locally
                        mHandler.ObtainMessage(Resource.Integer.msg_state_processing).SendToTarget();

                        // Stays "0.0" on the send-now path, because only analyse writes it through
                        // its out parameter.
                        string sharpness_data_single_val = "0.0";
                        // Local analysis normal mode
                        if (!mSharedPreferences.GetBoolean(PreferencesActivity.KEY_SEND_NOW, false))
                        {
                            // LOCAL ANALYSIS
                            if (!mNativeAnalyser.analyse(job, ConfigurationRequestCommand.sharpness_mini_str, ConfigurationRequestCommand.sharpness_blur_str, ConfigurationRequestCommand.sharpness_max_str, ConfigurationRequestCommand.maximum_background_value_str,
                              ConfigurationRequestCommand.maximum_background_variation_str, ConfigurationRequestCommand.maximum_background_sum_ratio_str, ConfigurationRequestCommand.x_guard_band_str, ConfigurationRequestCommand.decode_flag_str,
                              ConfigurationRequestCommand.background_adjust_flag_str, ConfigurationRequestCommand.corr_flag_str, out sharpness_data_single_val))
                            {
                                // A rejected frame is counted and followed by the settle pause
                                // before another frame is requested.
                                mStatistics.inc(Statistics.KEY_ANALYSIS_REJECTED);
                                if (CTC.DEBUG)
                                {
                                    Log.Error(TAG, "Image rejected");
                                }
                                reset();
                                continue;
                            }
                        }
                        else
                        {  // Do not do local analysis
                            // MainActivity.mLinkIsPressed is a static flag. In send-now mode,
                            // frames are discarded, each with a 3 s pause, until it is set.
                            if (!MainActivity.mLinkIsPressed)
                            { // Local analysis not done and link not set. Keep looping
                                reset();
                                continue;
                            }
                            else
                            { // Local analysis not done but link is set. Do basic validation in the camera locally but send image to CM01 for full analysis

                                // noAnalyse is the reduced check used in send-now mode; a failure
                                // is counted as a rejection just like a failed analyse.
                                if (!mNativeAnalyser.noAnalyse(job))
                                {
                                    mStatistics.inc(Statistics.KEY_ANALYSIS_REJECTED);
                                    if (CTC.DEBUG)
                                    {
                                        Log.Error(TAG, "Image send now rejected");
                                    }
                                    reset();
                                    continue;
                                }
                                else
                                {
                                    // Send image to CM01 for analysis. This code only gets triggered once
                                    MainActivity.mLinkIsPressed = false;
                                }
                            }



                        }


                        if (CTC.DEBUG)
                        {
                            Log.Info(TAG, "Image OK");
                        }

                        // Counted only once the image has passed the check for the current mode.
                        mStatistics.inc(Statistics.KEY_ANALYSIS_PASSED);
                        mHandler.ObtainMessage(Resource.Integer.msg_state_uploading).SendToTarget();

                        // Refreshed before the location getters are read into the command below.
                        mActivity.updateCurrentLocation();



                        // Stored on the activity before the ValidationCommand is constructed with
                        // that activity.
                        mActivity.sharpness_data_multiple = sharpness_data_single_val;

                        // Built once and resent unchanged on each retry.
                        Command command = new ValidationCommand(mContext, mHandler, mActivity, job, mActivity.GetLocationLongitude(), mActivity.GetLocationLatitude(), mActivity.GetLocationCity(), mActivity.GetLocationPostalCode(), mActivity.GetLocationCountry());
                        CommandResult? result = null;

                        int attempt = 0;
                        // Same up-to-three-sends rule as the front-camera loop; result stays null
                        // only if every send returned null.
                        while (((result == null) || (result.isFatal())) && (attempt++ < UPLOAD_ATTEMPTS))
                        { // Try to upload up to UPLOAD_ATTEMPTS times
                            if (attempt > 1)
                            {
                                // add retry message
                                mHandler.ObtainMessage(Resource.Integer.msg_state_uploading, attempt, UPLOAD_ATTEMPTS).SendToTarget();
                            }
                            result = channelController.send(command);
                        }

                        // Attached unconditionally, so the job can receive a null result.
                        job.setResult(result);

                        // If I'm a developer.
                        if (mSharedPreferences.GetString(PreferencesActivity.KEY_USER_EMAIL, string.Empty) == "@@@@@Dalledor")
                        {
                            // When the stored user email equals the fixed developer value, this
                            // message is sent whatever the upload outcome, and job_keep is not
                            // updated.
                            mHandler.ObtainMessage(Resource.Integer.msg_state_success_dev, job).SendToTarget();
                            reset();
                            continue;

                        }

                        if ((result == null) || result.isFatal())
                        { // analysis failed
                            if (CTC.DEBUG)
                            {
                                Log.Error(TAG, "Command failed!");
                            }
                            // After three fatal or null results the UI returns to focusing; the
                            // job keeps the failed result.
                            mHandler.ObtainMessage(Resource.Integer.msg_state_focusing).SendToTarget();
                        }
                        else
                        { // analysis passed
                            if (CTC.DEBUG)
                            {
                                Log.Info(TAG, "Command success");
                            }
                            if (mActivity.is_RawImage)
                            {
                                // This is the only place job_keep is written, so the front camera
                                // in raw mode reuses the last rear job that uploaded successfully.
                                job_keep = job_raw;
                            }
                            if (result.isUnregisteredDevice())
                            {
                                mHandler.ObtainMessage(Resource.Integer.msg_state_unreg).SendToTarget();
                            }
                            else
                            {
                                mHandler.ObtainMessage(Resource.Integer.msg_state_success, job).SendToTarget();
                            }
                        }
                        // Every completed rear outcome ends with the settle pause and a drained
                        // queue before the next frame request.
                        reset();
                        continue;

                    }
                }
                catch (InterruptedException e)
                {
                    // An interrupt, such as the one from shutdown, abandons the current job
                    // without reset; the outer loop then checks mStopped.
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
            }
            else
            {
                // Polls for controllers that were not available yet, at 500 ms intervals.
                channelController = ChannelController.getInstance();
                cameraController = mActivity.getCameraController();

                try
                {
                    Sleep(500L);
                }
                catch (InterruptedException e)
                {
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Blocks the calling thread while the queue already holds five jobs.
    /// </summary>
    public void enqueue(AnalysisJob job)
    {
        mAnalysisQueue.Add(job);
    }

    /// <summary>
    /// Clears the queue before the pause. Jobs added during the 3 s sleep stay queued and are taken
    /// by the next wait in Run.
    /// </summary>
    private void reset()
    {
        mHandler.ObtainMessage(Resource.Integer.msg_state_focusing).SendToTarget();

        while (mAnalysisQueue.Count > 0)
        {
            // Each Take here returns at once because Count was just seen to be positive.
            mAnalysisQueue.Take();
        }

        try
        {
            // An interrupt cuts the pause short; the exception is logged and the method returns
            // normally.
            Sleep(USER_SETTLE_TIME);
        }
        catch (InterruptedException e)
        {
            if (CTC.DEBUG)
            {
                Log.Warn(TAG, e);
            }
        }
    }

    /// <summary>
    /// Sets the flag, then interrupts so that a thread sleeping in Run or reset wakes promptly and
    /// sees it.
    /// </summary>
    public void shutdown()
    {
        mStopped = true;
        Interrupt();
        try
        {
            // Waits at most 2 s for Run to finish; after that the focus buffer is closed even if
            // the thread is still running.
            this.Join(2000L);
        }
        catch (InterruptedException e)
        {
            if (CTC.DEBUG)
            {
                Log.Warn(TAG, e);
            }
        }
        // Unregisters the light-sensor listener that the focus buffer may have registered.
        mFocusBuffer.close();
    }

    /// <summary>
    /// Runs the rear-camera pipeline once on supplied data on the caller's thread; returns false on
    /// rejection, failed upload or with local analysis off, and true when the loop breaks after
    /// success, or when mStopped is already set.
    /// </summary>
    public bool StartTest(byte[] testCmData)
    {
        // Same filter fallback as Run, but read on the calling thread.
        string cFilterValue = mContext.GetString(Resource.String.pref_camera_image_filter_default);

        ChannelController? channelController = ChannelController.getInstance();
        CameraController? cameraController = mActivity.getCameraController();

        while (!mStopped)
        {
            // prepare for next test
            mHandler.ObtainMessage(Resource.Integer.msg_state_focusing).SendToTarget();

            // Unlike Run, no preview frame is requested; only the two controllers must exist.
            if ((channelController is not null) && (cameraController is not null))
            {
                try
                {
                    // The bytes are parsed again on every pass of the loop, including after an
                    // InterruptedException.
                    AnalysisJob job = getTestJob(testCmData);

                    string cFilter = mSharedPreferences.GetString(PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, cFilterValue);
                    // A null filter preference leaves the job unfiltered here, whereas Run applies
                    // the filter without this check.
                    if (cFilter is not null)
                    {
                        job.applyFilter(new ImageFilter(cFilter));
                    }

                    if (mAnalysisEnabled)
                    { // Do the analysis locally
                        mHandler.ObtainMessage(Resource.Integer.msg_state_processing).SendToTarget();

                        string sharpness_data_single_val = "0.0";
                        // Local analysis normal mode
                        if (!mSharedPreferences.GetBoolean(PreferencesActivity.KEY_SEND_NOW, false))
                        {
                            // LOCAL ANALYSIS
                            if (!mNativeAnalyser.analyse(job, ConfigurationRequestCommand.sharpness_mini_str, ConfigurationRequestCommand.sharpness_blur_str, ConfigurationRequestCommand.sharpness_max_str, ConfigurationRequestCommand.maximum_background_value_str,
                              ConfigurationRequestCommand.maximum_background_variation_str, ConfigurationRequestCommand.maximum_background_sum_ratio_str, ConfigurationRequestCommand.x_guard_band_str, ConfigurationRequestCommand.decode_flag_str,
                              ConfigurationRequestCommand.background_adjust_flag_str, ConfigurationRequestCommand.corr_flag_str, out sharpness_data_single_val))
                            {
                                if (CTC.DEBUG)
                                {
                                    Log.Error(TAG, "Image rejected");
                                }
                                // Returns without reset, rejection statistics or a state message
                                // beyond processing.
                                return false;
                            }
                        }
                        else
                        {  // Do not do local analysis
                            if (!MainActivity.mLinkIsPressed)
                            { // Local analysis not done and link not set
                                // Without the link flag the test ends immediately instead of
                                // waiting as Run does.
                                return false;
                            }
                            else
                            { // Local analysis not done but link is set. Do basic validation in the camera locally but send image to CM01 for full analysis

                                if (!mNativeAnalyser.noAnalyse(job))
                                {
                                    // The link flag stays set when the basic check fails, so a
                                    // later call can try again.
                                    return false;
                                }
                                else
                                {
                                    // Send image to CM01 for analysis. This code only gets triggered once
                                    MainActivity.mLinkIsPressed = false;
                                }
                            }



                        }


                        if (CTC.DEBUG)
                        {
                            Log.Info(TAG, "Image OK");
                        }

                        // From here the flow matches Run, except that it ends the method instead
                        // of pausing and looping.
                        mHandler.ObtainMessage(Resource.Integer.msg_state_uploading).SendToTarget();

                        mActivity.updateCurrentLocation();



                        mActivity.sharpness_data_multiple = sharpness_data_single_val;

                        // Built once and resent on retries, at most three sends in total.
                        Command command = new ValidationCommand(mContext, mHandler, mActivity, job, mActivity.GetLocationLongitude(), mActivity.GetLocationLatitude(), mActivity.GetLocationCity(), mActivity.GetLocationPostalCode(), mActivity.GetLocationCountry());
                        CommandResult? result = null;

                        int attempt = 0;
                        while (((result == null) || (result.isFatal())) && (attempt++ < UPLOAD_ATTEMPTS))
                        { // Try to upload up to UPLOAD_ATTEMPTS times
                            if (attempt > 1)
                            {
                                // add retry message
                                mHandler.ObtainMessage(Resource.Integer.msg_state_uploading, attempt, UPLOAD_ATTEMPTS).SendToTarget();
                            }
                            result = channelController.send(command);
                        }

                        // If I'm a developer.
                        if (mSharedPreferences.GetString(PreferencesActivity.KEY_USER_EMAIL, string.Empty) == "@@@@@Dalledor")
                        {
                            // This break leads to the final return true whatever the upload
                            // result, and it runs before setResult, so the job gets no result on
                            // this path.
                            mHandler.ObtainMessage(Resource.Integer.msg_state_success_dev, job).SendToTarget();
                            break;

                        }

                        // Unlike Run, a null result is not attached to the job.
                        if (result != null) { job.setResult(result); }

                        if ((result == null) || result.isFatal())
                        { // analysis failed
                            if (CTC.DEBUG)
                            {
                                Log.Error(TAG, "Command failed!");
                            }
                            // Reports failure to the caller without sending the focusing message
                            // that Run sends.
                            return false;

                        }

                        // analysis passed
                        if (CTC.DEBUG)
                        {
                            Log.Info(TAG, "Command success");
                        }
                        // An unregistered-device result still counts as success and leads to
                        // return true.
                        if (result.isUnregisteredDevice())
                        {
                            mHandler.ObtainMessage(Resource.Integer.msg_state_unreg).SendToTarget();
                        }
                        else
                        {
                            mHandler.ObtainMessage(Resource.Integer.msg_state_success, job).SendToTarget();
                        }


                        // On success, break out of the loop
                        break;

                    }
                    // With local analysis off the test data is not sent.
                    return false;

                }
                catch (InterruptedException e)
                {
                    // Logged, after which the while loop repeats the whole test unless mStopped is
                    // set.
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
            }
            else
            {
                // Keeps polling every 500 ms on the caller's thread until both controllers exist
                // or the thread is stopped.
                channelController = ChannelController.getInstance();
                cameraController = mActivity.getCameraController();

                try
                {
                    Sleep(500L);
                }
                catch (InterruptedException e)
                {
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
            }
        }

        // Reached after a successful or developer-path break, or at once if mStopped was already
        // set.
        return true;
    }

    private AnalysisJob getTestJob(byte[] testData)
    {

        // Layout: bytes 0-1 width, 2-3 height, 4-5 orientation, each a 16-bit integer in the platform
        // byte order, then JPEG data from byte 6; fewer than 6 bytes throws.
        int width = System.BitConverter.ToInt16(testData, 0);
        // ToInt16 reads signed values, so a field above 32767 comes back negative after widening
        // to int.
        int height = System.BitConverter.ToInt16(testData, 2);
        int orientation = System.BitConverter.ToInt16(testData, 4);


        // Example: a 100-byte input gives a 94-byte JPEG array starting at input byte 6. Exactly 6
        // bytes gives an empty array.
        byte[] jpegByteArray = new byte[testData.Length - 6];
        System.Array.Copy(testData, 6, jpegByteArray, 0, testData.Length - 6);


        return new AnalysisJob(jpegByteArray, width, height, orientation);
    }

}
