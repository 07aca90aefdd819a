using System.Collections.Concurrent;

namespace uk.co.dalledor.android.countermark.camera
{
    using Android.Content;
    using Android.Graphics;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Java.Lang;
    using Java.Lang.Reflect;
    using Java.Util;
    using Java.Util.Concurrent.Locks;
    using Java.Util.Concurrent;

    using Camera = Android.Hardware.Camera;
    using CTC = uk.co.dalledor.android.countermark.diag.CTC;
	using Math = Java.Lang.Math;
    using Object = Java.Lang.Object;

    /// <summary>
    /// CameraController is used to control the camera for the camera fragment preview
    /// </summary>
    public sealed class CameraController : Java.Lang.Object
    {
        private static readonly string TAG = nameof(CameraController);

        /// <summary>
        /// Each method has its own static lock. Concurrent calls to the same method are serialised,
        /// but different methods, such as close and startPreview, are not serialised against each
        /// other. Because the locks are static, every instance shares them.
        /// </summary>
        private static object isOpen_lock = new object();
        private static object openWithHolder_lock = new object();
        private static object openWithTexture_lock = new object();
        private static object close_lock = new object();
        private static object startPreview_lock = new object();
        private static object setZoom_Landerix_lock = new object();
        private static object AutoFocus_lock = new object();
        private static object cancelAutoFocus_lock = new object();
        private static object stopPreview_lock = new object();
        private static object isFlashLightSupported_lock = new object();
        private static object setFlashLight_lock = new object();
        private static object resetFocusMode_lock = new object();
        private static object setOrientation_lock = new object();
        private static object isExposureCompensationSupported_lock = new object();
        private static object isContinuousFocusSupported_lock = new object();
        private static object getFocusMode_lock = new object();
        private static object requestPreviewFrame_lock = new object();
        private static object getPreviewOrientation_lock = new object();

        /// <summary>
        /// Any other value matches no camera, and findCamera falls back to camera 0.
        /// </summary>
        public int orderOfCameras; // 0 selects the first back-facing camera, 1 the first front-facing camera

		private readonly CameraConfigurator
        mCameraConfigurator;  // configures camera params

        private readonly PreviewCallback
        mPreviewCallback;  // callback when draw a new image from hardware to software

        private Camera
        mCamera;             // the camera the preview is running on top of
        private int mCameraId = -1; // -1 means that no camera is open at the moment

        private FocusController mFocusController;

        /// <summary>
        /// Cleared by close, so the next open recomputes the screen and preview resolutions.
        /// </summary>
        private bool mInitialised; // have we initialised the values this session?
        /// <summary>
        /// Set only by startPreview and cleared only by stopPreview. AutoFocus and
        /// requestPreviewFrame do nothing while it is false.
        /// </summary>
        private bool mPreviewing; // is the preview currently running?

        /// <summary>
        /// Kept even while no camera is open, so getPreviewOrientation can use the last value.
        /// </summary>
        private int mScreenOrientation; // screen orientation in degrees

        public CameraController(Context context)
        {
            mCameraConfigurator = new CameraConfigurator(context);
            mPreviewCallback    = new PreviewCallback(this);
        }

        public bool isOpen()
        {
            lock (isOpen_lock)
            {
                return this.mCamera != null;
            }
        }

        /// <param name="holder"> The surface holder to show the camera preview on </param>
        public void openWithHolder(ISurfaceHolder holder)
        {
            lock (openWithHolder_lock)
            {
                if(!findCamera())
                {
                    return;
                }
                // The display surface is attached before openCamera, which starts the preview.
                mCamera.SetPreviewDisplay(holder);
                openCamera();
            }
        }

        public void openWithTexture(object texture)
        {
            lock (openWithTexture_lock)
            {
                if(!findCamera())
                {
                    return;
                }

                try
                {
                    // openCamera already starts the preview, so the texture is attached afterwards
                    // and the preview is started again to render into it. The texture must be a
                    // SurfaceTexture; anything else throws InvalidCastException, which these
                    // handlers do not catch.
                    openCamera();
                    mCamera.SetPreviewTexture((SurfaceTexture) texture);
                    mCamera.StartPreview();
                }
                catch(ClassNotFoundException e)
                {
                    if(CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
                catch(IllegalAccessException e)
                {
                    if(CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
                catch(IllegalArgumentException e)
                {
                    if(CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
                catch(InvocationTargetException e)
                {
                    if(CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
                catch(NoSuchMethodException e)
                {
                    if(CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
            }
        }

        private bool findCamera()
        {
            // An open camera is reused, so a change to orderOfCameras takes effect only after
            // close.
            if(mCamera == null)
            {
                // Find the total number of available cameras
                int numberOfCameras = Camera.NumberOfCameras;
                if(numberOfCameras == 0)
                {
                    Log.Warn(TAG, "No available cameras");
                    return false;
                }

                // Find the ID of the requested camera
                int requestedCamera = 0;
                // Stops at the first camera whose facing matches orderOfCameras. The loop runs to
                // the end when none does.
                for( ; requestedCamera < numberOfCameras; requestedCamera++)
                {
                    //stores camera info in CameraInfo.class
                    Camera.CameraInfo cameraInfo = new Camera.CameraInfo();
                    //returns camera info from camera.id
                    Camera.GetCameraInfo(requestedCamera, cameraInfo);

                    if(orderOfCameras == 0 && cameraInfo.Facing == Android.Hardware.CameraFacing.Back)
                    {
                        if(CTC.DEBUG)
                        {
                            Log.Debug(TAG, "Using first CAMERA_FACING_BACK");
                        }
                        break;
                    }
                    else if(1 == orderOfCameras && cameraInfo.Facing == Android.Hardware.CameraFacing.Front)
                    {
                        if(CTC.DEBUG)
                        {
                            Log.Debug(TAG, "Using first CAMERA_FACING_FRONT");
                        }
                        break;
                    }
                }
                // No match, whichever facing was asked for, so camera 0 is used instead.
                if(requestedCamera == numberOfCameras)
                {
                    Log.Warn(TAG, "No rear facing cameras");
                    requestedCamera = 0;
                }

                // Open the corresponding camera
                mCamera   = Camera.Open(requestedCamera);
                mCameraId = requestedCamera;
            }
            return true;
        }

        /// <summary>
        /// Set camera parameters and start preview.
        /// </summary>
        private void openCamera()
        {
            if(mCamera == null)
            {
                throw new RuntimeException("No camera to open");
            }

            // Resolutions are measured once per open session.
            if(!this.mInitialised)
            {
                mCameraConfigurator.initialise(mCamera);
                mInitialised = true;
            }

            // The current parameters are saved in flattened form before any change, so a failed
            // configuration can be rolled back.
            Camera.Parameters parameters = mCamera.GetParameters();
            string flattenedParams = (parameters == null) ? null : parameters.Flatten();
            try
            {
                mCameraConfigurator.setCameraParameters(mCamera, false);
            }
            catch(RuntimeException e)
            {
                Log.Error(TAG, "setCameraParameters failed", new object[] { e });

                // Revert to old camera parameters
                if(flattenedParams != null)
                {
                    // Rollback restores the saved parameters, then configures again in fail-safe
                    // mode. If no snapshot was taken, the camera is left as the failed attempt
                    // left it.
                    parameters = mCamera.GetParameters();
                    parameters.Unflatten(flattenedParams);
                    try
                    {
                        mCamera.SetParameters(parameters);
                        mCameraConfigurator.setCameraParameters(mCamera, true);
                    }
                    catch(RuntimeException re)
                    {
                        Log.Error(TAG, "setCameraParameters in fail-safe failed", new object[] { re });
                    }
                }
            }
        }

        /// <summary>
        /// Release the open camera, if any
        /// </summary>
        public void close()
        {
            lock (close_lock)
            {
                if(mCamera != null)
                {
                    // After Release the camera object must not be used again, so the field is
                    // cleared at once. Clearing mInitialised makes the next open re-run
                    // initialise.
                    mCamera.Release();
                    mCamera     = null;
                    mCameraId   = -1;
                    mInitialised = false;
                }
            }
        }

        /// <summary>
        /// Start the preview-frame. Must do this after opening the camera.
        /// If called more than once without calling <seealso cref="stopPreview()"/> when a camera is open, subsequent calls will no-op.
        /// </summary>
        public void startPreview()
        {
            lock (startPreview_lock)
            {
                if(mCamera != null && !mPreviewing)
                {
                    mCamera.StartPreview();
                    mPreviewing       = true;
                    // A new focus controller is created for each preview start; stopPreview stops
                    // and drops it.
                    mFocusController = new FocusController(this);
                }
            }
        }

        /// <summary>
        /// Clamps the requested zoom to 0..MaxZoom: 50 with a maximum of 30 gives 30, and -5 gives
        /// 0. Has no effect if no camera is open or zoom is unsupported.
        /// </summary>
        public void setZoom_Landerix(int new_zoom)
        {
            lock (setZoom_Landerix_lock)
            {
                if(mCamera != null)
                {
                    if(!mPreviewing)
                    {
                        // get Camera parameters and set the zoom level
                        Camera.Parameters parameters = mCamera.GetParameters();
                        if(parameters.IsZoomSupported)
                        {
                            // Records the maximum in the static max_zoom.
                            max_zoom = parameters.MaxZoom;
                            int limited_zoom = Math.Min(new_zoom, max_zoom);

                            parameters.Zoom = limited_zoom;

                            if(limited_zoom < 0)
                            {
                                limited_zoom = 0;
                                parameters.Zoom = limited_zoom;

                                mCamera.SetParameters(parameters);
                            }
                            else
                            {
                                mCamera.SetParameters(parameters);
                            }
                        }
                    }
                    else
                    {
                        // While previewing, the preview is stopped before the zoom is applied.
                        mCamera.StopPreview();

                        Camera.Parameters parameters = mCamera.GetParameters();
                        if(parameters.IsZoomSupported)
                        {
                            max_zoom = parameters.MaxZoom;
                            int limited_zoom = Math.Min(new_zoom, max_zoom);

                            parameters.Zoom = limited_zoom;

                            if(limited_zoom < 0)
                            {
                                limited_zoom = 0;
                                parameters.Zoom = limited_zoom;

                                mCamera.SetParameters(parameters);
                            }
                            else
                            {
                                mCamera.SetParameters(parameters);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Request the camera to auto focus.
        /// </summary>
        /// <param name="callback"> Called when the camera auto focus is complete </param>
        public void AutoFocus(Camera.IAutoFocusCallback callback)
        {
            lock (AutoFocus_lock)
            {
                // Auto focus is requested only while the preview runs.
                if(mCamera != null && mPreviewing)
                {
                    mCamera.AutoFocus(callback);
                }
            }
        }

        /// <summary>
        /// Cancels the autofocus
        /// </summary>
        public void cancelAutoFocus()
        {
            lock (cancelAutoFocus_lock)
            {
                if(mCamera != null)
                {
                    mCamera.CancelAutoFocus();
                }
            }
        }
        /// <summary>
        /// Stop preview if it is running.
        /// </summary>
        public void stopPreview()
        {
            lock (stopPreview_lock)
            {
                // The focus controller is stopped first, whether or not the preview is running.
                if(mFocusController != null)
                {
                    mFocusController.stop();
                    mFocusController = null;
                }

                if(mCamera != null && mPreviewing)
                {
                    mCamera.StopPreview();
                    // Drops the handler given to the last requestPreviewFrame call.
                    mPreviewCallback.setHandler(null, 0);
                    mPreviewing = false;
                }
            }
        }

        public void restartPreview()
        {
            // Does not change mPreviewing or create a focus controller.
            mCamera.StartPreview();
        }

        /// <returns> true if the flash-light can be enabled/disabled on the opened camera </returns>
        public bool isFlashLightSupported()
        {
            lock (isFlashLightSupported_lock)
            {
                return this.mCameraConfigurator.isFlashLightSupported(mCamera);
            }
        }

        /// <summary>
        /// Sets the flash-light on the opened camera.
        /// Has no effect if flash is not supported or no camera is open.
        /// </summary>
        /// <param name="lightOn"> true to switch the flash-light on </param>
        public void setFlashLight(bool lightOn)
        {
            lock (setFlashLight_lock)
            {
                // Acts only when the requested state differs from the current one. isFlashLightOn
                // returns false for a null camera, so the null check is still needed when lightOn
                // is true.
                if(lightOn != mCameraConfigurator.isFlashLightOn(mCamera) && mCamera != null)
                {
                    // The focus controller is paused while the parameters change and started again
                    // afterwards.
                    if(mFocusController != null)
                    {
                        mFocusController.stop();
                    }
                    mCameraConfigurator.setFlashLight(mCamera, lightOn);
                    if(mFocusController != null)
                    {
                        mFocusController.start();
                    }
                }
            }
        }

        /// <summary>
        /// Attempt to reset the focus mode of the open camera to a normal state.
        /// </summary>
        public void resetFocusMode()
        {
            lock (resetFocusMode_lock)
            {
                // Runs only off the main thread, because the configurator waits two seconds while
                // refocusing. On the main thread the call does nothing.
                if(Looper.MainLooper.Thread != Java.Lang.Thread.CurrentThread())
                {
                    if(mCamera != null)
                    {
                        if(mFocusController != null)
                        {
                            mFocusController.stop();
                        }
                        this.mCameraConfigurator.resetFocusMode(mCamera);
                        if(mFocusController != null)
                        {
                            mFocusController.start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compensate for the screen orientation when it is landscape, causing the camera could be upside down.
        /// </summary>
        /// <param name="degrees"> the screen orientation in degrees </param>
        public void setOrientation(int degrees)
        {
            lock (setOrientation_lock)
            {
                // Stored before the camera check, so getPreviewOrientation can use it even if no
                // camera is open yet.
                mScreenOrientation = degrees;
                if(mCamera != null)
                {
                    Camera.CameraInfo info = new Camera.CameraInfo();
                    Camera.GetCameraInfo(mCameraId, info);

                    if (CTC.DEBUG)
                    {
                        Log.Debug(TAG, "Camera rotation: " + info.Orientation);
                    }

                    int rotation;
                    if(info.Facing == Android.Hardware.CameraFacing.Back)
                    {
                        // Back camera: sensor angle minus screen angle, kept in 0..359. A sensor
                        // at 90 with the screen at 270 gives (90 - 270 + 360) % 360 = 180.
                        rotation = ((info.Orientation - degrees) + 360) % 360;
                    }
                    else
                    { // Camera is -CAMERA_FACING_FRONT
                        // Front camera: the angles are added, then the result is mirrored. A
                        // sensor at 270 with the screen at 0 gives 270, mirrored to (360 - 270) %
                        // 360 = 90.
                        rotation = ((info.Orientation + degrees)) % 360;
                        // compensate the mirror
                        rotation = (360 - rotation) % 360;
                    }

                    bool android_prior_to_ics = Build.VERSION.SdkInt < BuildVersionCodes.IceCreamSandwich;
                    if(android_prior_to_ics)
                    {
                        // Before API-14 the preview must be stopped to change the orientation
                        mCamera.StopPreview();
                    }

                    // Update the camera orientation, rather than the surfaceview
                    mCamera.SetDisplayOrientation(rotation);

                    if(android_prior_to_ics)
                    {
                        try
                        {
                            // A failure to restart is logged and not rethrown.
                            mCamera.StartPreview();
                        }
                        catch(RuntimeException e)
                        {
                            Log.Warn(TAG, e);
                        }
                    }
                }
            }
        }

        /// <returns> true if the exposure-compensation can be adjusted on the opened camera </returns>
        public bool isExposureCompensationSupported()
        {
            lock (isExposureCompensationSupported_lock)
            {
                return this.mCameraConfigurator.isExposureCompensationSupported(mCamera);
            }
        }

        /// <returns> true if the camera supports continuous focus mode </returns>
        public bool isContinuousFocusSupported()
        {
            lock (isContinuousFocusSupported_lock)
            {
                return this.mCameraConfigurator.isContinuousFocusSupported(mCamera);
            }
        }

        public string getFocusMode()
        {
            lock (getFocusMode_lock)
            {
                Camera camera = mCamera;
                if(camera != null)
                {
                    return camera.GetParameters().FocusMode;
                }
                // An empty string, not null, is returned when no camera is open.
                return "";
            }
        }

        /// <summary>
        /// Asynchronously request that the camera fetch the next frame as a YUV image
        /// </summary>
        /// <param name="handler"> the handler to receive the frame </param>
        /// <param name="messageId"> the message id to send the frame with </param>
        /// <returns> {@code true} if the request was successful, or {@code false} if the preview
        ///         frame could not be requested. </returns>
        public bool requestPreviewFrame(Handler handler, int messageId)
        {
            lock (requestPreviewFrame_lock)
            {
                // Local copy, so the null check and the call use the same reference.
                Camera theCamera = mCamera;
                if(theCamera != null && mPreviewing)
                {
                    mPreviewCallback.setHandler(handler, messageId);
                    // One-shot: only the next frame is delivered, so each frame needs a new
                    // request. The handler and message id are replaced on every call.
                    theCamera.SetOneShotPreviewCallback(mPreviewCallback);
                    return true;
                }
                return false;
            }
        }

        /// <returns> the orientation of the preview </returns>
        public int getPreviewOrientation()
        {
            lock (getPreviewOrientation_lock)
            {
                if(mCamera != null)
                {
                    Camera.CameraInfo info = new Camera.CameraInfo();
                    Camera.GetCameraInfo(mCameraId, info);

                    int screenOrientation = mScreenOrientation;

                    int rotation;
                    if(info.Facing == Android.Hardware.CameraFacing.Back)
                    {
                        // Unlike setOrientation, no 360 is added and the front result is not
                        // mirrored. A back camera can therefore give a negative value: a sensor at
                        // 90 with the screen at 270 gives -180.
                        rotation = (info.Orientation - screenOrientation) % 360;
                    }
                    else
                    { // Camera is -CAMERA_FACING_FRONT
                        rotation = (info.Orientation + screenOrientation) % 360;
                    }
                    if(CTC.DEBUG_VERBOSE)
                    {
                        Log.Debug(TAG, "(info.orientation, orientation, rotation) = (" + info.Orientation + ", " + screenOrientation + ", " + rotation + ")");
                    }
                    return rotation;
                }
                return 0;
            }
        }

        /// <summary>
        /// Return the size of the display the camera is running on
        /// </summary>
        public Point getScreenResolution()
        {
            // Null until the first open has run initialise; after close the last values remain.
            return mCameraConfigurator.getScreenResolution();
        }

		/// <summary>
		/// Return the resolution at which the camera preview hardware is currently running
		/// </summary>
		public Point getCameraResolution()
        {
            return mCameraConfigurator.getCameraResolution();
        }

        /// <summary>
        /// Static, so shared by all instances. It stays 0 until setZoom_Landerix runs on a camera
        /// that supports zoom.
        /// </summary>
        public static int max_zoom = 0;
    }

}
