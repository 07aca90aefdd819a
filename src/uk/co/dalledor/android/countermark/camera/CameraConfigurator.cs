using Android.Content;
using Android.Annotation;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Preferences;
using Android.Util;

using System.Collections.Generic;

using Camera = Android.Hardware.Camera;
using CTC = uk.co.dalledor.android.countermark.diag.CTC;
using Preferences = uk.co.dalledor.android.countermark.preferences.PreferencesActivity;
using Statistics = uk.co.dalledor.android.countermark.statistics.Statistics;

namespace uk.co.dalledor.android.countermark.camera
{
	/// <summary>
	/// Initialise the camera according to our set-up, saving data about it as statistics.
	/// </summary>
	sealed class CameraConfigurator
	{

		private static readonly string TAG = typeof(CameraConfigurator).Name;
		/// <summary>
		/// Device model compared against Build.Model. Only this model gets the recording hint, and
		/// only this model has continuous focus forced on.
		/// </summary>
		private static readonly string NEXUS_4 = "Nexus 4";

		/* Minimum preview size */
		private static readonly int NORMAL_SCREEN_PIXELS = uk.co.dalledor.android.countermark.util.Util.NORMAL_SCREEN_WIDTH * uk.co.dalledor.android.countermark.util.Util.NORMAL_SCREEN_HEIGHT;

		/* Difference between largest and smallest aspect ratios */
		private const double ASPECT_TOLERANCE = 0.1;

		/* Exposure compensation settings */
		private static readonly string EXPOSURE_COMPENSATION_MINIMUM = "minimum";
		/// <summary>
		/// Internal codes that are used only as values in setExposureCompensationConvert and as
		/// switch labels in setExposureCompensation. The paired strings are the saved preference
		/// values.
		/// </summary>
		private const int EXPOSURE_COMPENSATION_MINIMUM_VAL = 0;
		private static readonly string EXPOSURE_COMPENSATION_OFF = "off";
		private const int EXPOSURE_COMPENSATION_OFF_VAL = 1;
		private static readonly string EXPOSURE_COMPENSATION_MAXIMUM = "maximum";
		private const int EXPOSURE_COMPENSATION_MAXIMUM_VAL = 2;

		/* Store the various context associated with use of the camera */
		private readonly Context mContext;
		private readonly uk.co.dalledor.android.countermark.util.Util mUtil;

		/* Store the resolution of the screen, and the current camera image */
		private Point mScreenResolution;
		private Point mCameraResolution;

		/// <summary>
		/// Access is provided to this internal table; in this case, its job is to convert the
		/// saved exposure level string into a value that is used to set it.
		/// </summary>
		public static Dictionary<string, int> setExposureCompensationConvert { get; private set; } = new Dictionary<string, int>
		{
			{ EXPOSURE_COMPENSATION_MINIMUM, EXPOSURE_COMPENSATION_MINIMUM_VAL },
			{ EXPOSURE_COMPENSATION_MAXIMUM, EXPOSURE_COMPENSATION_MAXIMUM_VAL },
			{ EXPOSURE_COMPENSATION_OFF, EXPOSURE_COMPENSATION_OFF_VAL }
		};

		public CameraConfigurator(Context context)
		{
			mContext = context;
			this.mUtil = uk.co.dalledor.android.countermark.util.Util.GetInstance(mContext);
		}

		/// <summary>
		/// Reads, saving as statistics, the display and camera resolutions.
		/// Call this prior to opening the camera.
		/// </summary>
		/// <param name="camera"> the camera to configure </param>
		public void initialise(Camera camera)
		{
			Camera.Parameters parameters = camera.GetParameters();
			mScreenResolution = mUtil.getScreenResolution();
			Log.Info(TAG, "Screen resolution: " + mScreenResolution);
			// The preview size is chosen once here and reused by every later setCameraParameters
			// call, which passes it to SetPreviewSize. It stays null until this method has run.
			mCameraResolution = findOptimalSize(parameters, mScreenResolution);
			Log.Info(TAG, "Camera resolution: " + mCameraResolution);
			// Stored as width, a spaced x, then height. For example, a 1280 by 720 preview is
			// recorded as "1280 x 720".
			Statistics.getInstance().put(Statistics.KEY_CAMERA_RESOLUTION, mCameraResolution.X + " x " + mCameraResolution.Y);
		}

		/// <summary>
		/// set up the given camera object with the desired camera settings
		/// </summary>
		/// <param name="camera"> </param>
		/// <param name="failSafe">Skip as many parameter-settings as possible so that it can restore back to
		///            the state prior to attempting to set them, causing exceptions </param>
		public void setCameraParameters(Camera camera, bool failSafe)
		{
			Camera.Parameters parameters = camera.GetParameters();
			// With no parameters, nothing is applied and the preview is not started here.
			if (parameters == null)
			{
				Log.Warn(TAG, "Null camera parameters");
				return;
			}

			// In fail-safe mode the recording hint, exposure compensation and any non-auto focus
			// mode are skipped. Flash and preview size are still applied.
			logParameters("Parameters before:", parameters);

			ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences(mContext);

			/*
			 * Hint to CameraService that only video is being recorded using camera.
			 * This should allow it to select optimum parameters, preferring performance over quality.
			 */
			setRecordingHint(parameters, true, failSafe);

			/* Specify that we do not want to use the flash */
			setFlashMode(parameters, false);

			/* Set the focus mode for the camera */
			setFocusMode(parameters, preferences.GetBoolean(Preferences.KEY_CAMERA_ENABLE_CONTINUOUS_FOCUS, false), failSafe);

			/* Set the exposure level given by the setting */
			setExposureCompensation(parameters, preferences.GetString(Preferences.KEY_CAMERA_EXPOSURE_COMPENSATION, mContext.GetString(Resource.String.pref_camera_exposure_compensation_default)), failSafe);

			/* Set the preview size */
			parameters.SetPreviewSize(mCameraResolution.X, mCameraResolution.Y);

			// All changes are applied in a single call. If the driver rejects any of them, a
			// RuntimeException reaches the caller, which restores the earlier parameters and
			// retries with failSafe set.
			camera.SetParameters(parameters);
			// The preview is started as part of configuration, so opening a camera already shows
			// frames.
			camera.StartPreview();

			logParameters("Parameters after:", parameters);
		}

		/// <returns> The resolution of the camera (preview) to use </returns>
		public Point getCameraResolution()
		{
			// Null until initialise has run.
			return mCameraResolution;
		}

		/// <returns> The resolution of the screen </returns>
		public Point getScreenResolution()
		{
			return mScreenResolution;
		}

		/// <param name="camera"> the (open) camera to check
		/// </param>
		/// <returns> true if the flash-light can be enabled/disabled on the specified camera </returns>
		public bool isFlashLightSupported(Camera camera)
		{
			if (camera != null)
			{
				Camera.Parameters parameters = camera.GetParameters();
				if (parameters != null)
				{
					// Counts as supported when either torch or on is offered, which are the same
					// modes setFlashMode can pick.
					return (findDesiredMode(parameters.SupportedFlashModes, Camera.Parameters.FlashModeTorch, Camera.Parameters.FlashModeOn) != null);
				}
			}
			return false;
		}

		/// <param name="camera"> the (open) camera to check
		/// </param>
		/// <returns> true if the flash-light is on for the specified camera </returns>
		public bool isFlashLightOn(Camera camera)
		{
			if (camera != null)
			{
				Camera.Parameters parameters = camera.GetParameters();
				if (parameters != null)
				{
					string flashMode = parameters.FlashMode;
					// Both modes that setFlashMode may choose for lightOn count as on. Every other
					// mode counts as off.
					return flashMode != null && ("on".Equals(flashMode) || "torch".Equals(flashMode));
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the flash-light on the specified camera.
		/// Has no effect if flash is not supported or no camera is open.
		/// </summary>
		/// <param name="camera"> the open camera to adjust </param>
		/// <param name="lightOn"> true to switch the flash-light on </param>
		public void setFlashLight(Camera camera, bool lightOn)
		{
			// The parameters are read, changed and written back even when setFlashMode found no
			// usable mode or the mode was already set. In that case they are written back
			// unchanged.
			Camera.Parameters parameters = camera.GetParameters();
			setFlashMode(parameters, lightOn);
			camera.SetParameters(parameters);
		}

		/// <param name="camera"> the (open) camera to check
		/// </param>
		/// <returns> true if the exposure-compensation can be adjusted on the specified camera </returns>
		public bool isExposureCompensationSupported(Camera camera)
		{
			Camera.Parameters parameters = camera.GetParameters();
			// The camera API reports 0 for both limits when exposure compensation is not
			// supported.
			return (parameters.MaxExposureCompensation != 0) || (parameters.MinExposureCompensation != 0);
		}

		/// <summary>
		/// Set the exposure level
		/// </summary>
		/// <param name="parameters"> the camera parameters </param>
		/// <param name="exposureMode"> the mode of exposure (off, minimum, or maximum) </param>
		/// <param name="failSafe"> </param>
		private void setExposureCompensation(Camera.Parameters parameters, string exposureMode, bool failSafe)
		{
			// Fail-safe mode leaves exposure untouched.
			if (!failSafe)
			{
				if ((parameters.MaxExposureCompensation != 0) || (parameters.MinExposureCompensation != 0))
				{
					// A preference string that is missing from the table throws
					// KeyNotFoundException here. With the three entries in the table, the default
					// branch is not reached.
					switch (setExposureCompensationConvert[exposureMode])
					{
						// Off keeps whatever compensation the camera already has; it does not
						// write 0.
						case EXPOSURE_COMPENSATION_OFF_VAL:
						{
							break;
						}
						case EXPOSURE_COMPENSATION_MINIMUM_VAL:
						{
							parameters.ExposureCompensation = parameters.MinExposureCompensation;
							break;
						}
						case EXPOSURE_COMPENSATION_MAXIMUM_VAL:
						{
							parameters.ExposureCompensation = parameters.MaxExposureCompensation;
							break;
						}
						default:
						{
							parameters.ExposureCompensation = 0;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Hint to the camera that we intend to use it for recording video
		/// </summary>
		/// <param name="parameters"> the camera parameters </param>
		/// <param name="hint"> true to indicate we are using it for recording video </param>
		/// <param name="failSafe"> flag indicating a "fail-safe"  </param>
		private void setRecordingHint(Camera.Parameters parameters, bool hint, bool failSafe)
		{
			// The hint is set only on API 14 or later, and only on the model named by NEXUS_4.
			// Elsewhere the parameters are left as they are.
			if (!failSafe && Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
			{
				if(NEXUS_4.Equals(Build.Model))
				{
					if(CTC.DEBUG)
					{
						Log.Debug(TAG, "setRecordingHint("+hint+")");
					}
					parameters.SetRecordingHint(hint);
				}
			}
		}

		/// <summary>
		/// Log the given message followed by the flattened text of the given parameters.
		/// </summary>
		/// <param name="message"> the message to log </param>
		/// <param name="parameters"> the parameters to log </param>
		private void logParameters(string message, Camera.Parameters parameters)
		{
			Log.Info(TAG, message + " " + parameters.Flatten());
		}

		/// <summary>
		/// Finds the "optimal" pixel size for the preview image based on the pixel-count, and
		/// <seealso cref="ASPECT_TOLERANCE"/>.
		/// </summary>
		/// <param name="parameters"> the camera parameters for the available preview sizes </param>
		/// <param name="screenResolution"> the resolution of the screen </param>
		/// <returns> Point </returns>
		private static Point findOptimalSize(Camera.Parameters parameters, Point screenResolution)
		{
			List<Android.Hardware.Camera.Size> supportedSizes = new List<Android.Hardware.Camera.Size>(parameters.SupportedPreviewSizes);
			List<Android.Hardware.Camera.Size> sizes = new List<Camera.Size>();

			if (supportedSizes != null)
			{
				// Working copy. Entries are removed from it while the loop below walks
				// supportedSizes, so the list being enumerated is never modified.
				sizes = new List<Camera.Size>(supportedSizes);

				// Sorted by descending pixel area, so after filtering the first entry is the
				// largest size left. Removals keep that order.
				sizes.Sort(new LargestAreaFirstComparer());

				// The screen ratio is taken as long side over short side, so it is at least 1
				// whatever the orientation. A 1080 x 1920 screen gives 1920 / 1080 ≈ 1.78.
				double screenAspectRatio = screenResolution.X / (double)screenResolution.Y;
				if (screenResolution.X < screenResolution.Y)
				{
					screenAspectRatio = screenResolution.Y / (double)screenResolution.X;
				}
				if (CTC.DEBUG)
				{
					Log.Debug(TAG, "Screen resolution: " + screenResolution);
				}

				foreach (Camera.Size size in supportedSizes)
				{
					int width = size.Width;
					int height = size.Height;

					// Sizes below the normal screen pixel count are dropped whatever their shape.
					if (width * height < NORMAL_SCREEN_PIXELS)
					{
						if (CTC.DEBUG)
						{
							Log.Debug(TAG, "Too small: " + new Point(size.Width, size.Height));
						}
						sizes.Remove(size);
						continue;
					}

					// Candidates are normalised the same way as the screen, long side over short
					// side.
					bool isCandidatePortrait = width < height;
					int maybeFlippedWidth = isCandidatePortrait ? height : width;
					int maybeFlippedHeight = isCandidatePortrait ? width : height;

					double aspectRatio = maybeFlippedWidth / (double) maybeFlippedHeight;
					// A size is kept only if its ratio is within 0.1 of the screen ratio. Against
					// 1.78, 1280 x 720 (1.78) passes and 640 x 480 (1.33) is dropped.
					if(Java.Lang.Math.Abs(aspectRatio - screenAspectRatio) > ASPECT_TOLERANCE)
					{
						if(CTC.DEBUG)
						{
							Log.Debug(TAG, "Too distorted: " + new Point(size.Width, size.Height));
						}
						sizes.Remove(size);
						continue;
					}
				}
			}

			Camera.Size optimalSize;
			if (sizes.Count > 0)
			{
				if(CTC.DEBUG)
				{
					Log.Debug(TAG, "Using largest remaining size");
				}
				// Largest remaining size, given the sort above.
				optimalSize                    = sizes[0];
			}
			else
			{
				Log.Warn(TAG, "No suitable preview size found, using current size :(");
				// If every size was filtered out, the size the camera is already using is kept.
				optimalSize = parameters.PreviewSize;
			}
			if(optimalSize == null)
			{
				// Reached when there is no candidate and the camera reports no current size.
				throw new Java.Lang.IllegalStateException("previewSize is null");
			}
			Point result = new Point(optimalSize.Width, optimalSize.Height);
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "Using preview size: " + result);
			}
			return result;
		}
		/// <summary>
		/// Orders sizes by pixel area, largest first. Sizes with equal area compare as 0, and
		/// List.Sort is unstable, so their relative order is not fixed.
		/// </summary>
		private class LargestAreaFirstComparer : IComparer<Camera.Size>
		{

			public LargestAreaFirstComparer()
			{
			}

			public virtual int Compare(Camera.Size first, Camera.Size second)
			{
				// Larger is better
				return Java.Lang.Integer.Signum((second.Height * second.Width) - (first.Height * first.Width));
			}
		}

		/// <summary>
		/// Find the first of the desired modes supported by the camera modes.
		/// </summary>
		/// <param name="supportedModes"> the supported scene-modes, or supported flash-modes, or supported focus-modes, i.e. an array of one of these, returned by getSupported*Modes </param>
		/// <param name="desiredModes"> Modes of interest </param>
		/// <returns> the first of the desired modes that is supported </returns>
		private static string findDesiredMode(ICollection<string> supportedModes, params string[] desiredModes)
		{
			// desiredModes is in priority order: the first one the camera lists wins. Returns null
			// when the camera gives no list or none of the modes match.
			if (supportedModes != null)
			{
				foreach(string mode in desiredModes)
				{
					if(supportedModes.Contains(mode))
					{
						return mode;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Set the flash mode only to that supported (prefers torch and fallsback to on)
		/// </summary>
		/// <param name="parameters"> the camera to adjust </param>
		/// <param name="lightOn"> true sets to torch-on, if supported, or on if torch is not supported; false sets to off, if supported. </param>
		private static void setFlashMode(Camera.Parameters parameters, bool lightOn)
		{
			IList<string> flashModes = parameters.SupportedFlashModes;
			string flashMode;
			if(lightOn)
			{
				// Torch is preferred, with on as the fallback.
				flashMode = findDesiredMode(flashModes, Camera.Parameters.FlashModeTorch, Camera.Parameters.FlashModeOn);
			}
			else
			{
				// If off is not listed, the flash mode is left as it is.
				flashMode = findDesiredMode(flashModes, Camera.Parameters.FlashModeOff);
			}

			if(flashMode != null)
			{
				// The mode is written only when it differs from the current one.
				if(!flashMode.Equals(parameters.FlashMode))
				{
					parameters.FlashMode = flashMode;
				}
			}
			else
			{
				Log.Info(TAG, "Flash mode not supported");
			}
		}

		/// <summary>
		/// Sets a scene mode
		/// </summary>
		/// <param name="parameters"> the camera </param>
		/// <param name="sceneMode"> desired scene mode </param>
		/// <param name="failSafe"> flag indicating a "fail-safe" </param>
		private static void setSceneMode(Camera.Parameters parameters, string sceneMode, bool failSafe)
		{
			// Does nothing in fail-safe mode, when the scene mode is already set, or when the
			// camera does not list it. sceneMode must not be null, since Equals is called on it.
			if (!failSafe)
			{
				if (sceneMode.Equals(parameters.SceneMode))
				{
					return;
				}

				if (findDesiredMode(parameters.SupportedSceneModes, sceneMode) != null)
				{
					Log.Info(TAG, "Set scene mode: " + sceneMode);
					parameters.SceneMode = sceneMode;
				}
			}
		}

		public bool isContinuousFocusSupported(Camera camera)
		{
			if(camera != null)
			{
				Camera.Parameters parameters = camera.GetParameters();
				if(parameters != null)
				{
					IList<string> focusModes = parameters.SupportedFocusModes;
					string mode;

					// Continuous picture focus needs API 14, so older versions check only for
					// continuous video.
					if(Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
					{
						mode = findDesiredMode(focusModes, Camera.Parameters.FocusModeContinuousPicture, Camera.Parameters.FocusModeContinuousVideo);
					}
					else
					{
						mode = findDesiredMode(focusModes, Camera.Parameters.FocusModeContinuousVideo);
					}
					return mode != null;
				}
			}
			return false;
		}

		/// <summary>
		/// Set focus mode on the given parameters. If failSafe is true the focus mode is set to FOCUS_MODE_AUTO
		/// if supported.
		/// </summary>
		/// <param name="parameters"> the camera to set the focus mode on. </param>
		/// <param name="continuousFocus"> if focus mode should be a continuous focus mode </param>
		/// <param name="failSafe"> if the method should not throw exceptions but fail silently </param>
		private void setFocusMode(Camera.Parameters parameters, bool continuousFocus, bool failSafe)
		{
			IList<string> focusModes = parameters.SupportedFocusModes;
			// On this model continuous focus is used whatever the preference says.
			if(NEXUS_4.Equals(Build.Model))
			{
				if(CTC.DEBUG)
				{
					Log.Debug(TAG, "Nexus 4: Continuous focus set to true");
				}
				continuousFocus = true;
			}

			string mode;
			// Fail-safe mode and a disabled preference both ask for auto focus only.
			if(failSafe || !continuousFocus)
			{
				mode = findDesiredMode(focusModes, Camera.Parameters.FocusModeAuto);
			}
			else
			{
				if(Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
				{
					// Tries continuous picture, then continuous video, then auto, as far as the
					// camera lists them.
					mode = findDesiredMode(focusModes, Camera.Parameters.FocusModeContinuousPicture, Camera.Parameters.FocusModeContinuousVideo, Camera.Parameters.FocusModeAuto);
				}
				else
				{
					mode = findDesiredMode(focusModes, Camera.Parameters.FocusModeContinuousVideo, Camera.Parameters.FocusModeAuto);
				}
			}

			// When no requested mode is listed, macro or EDOF are tried, but not in fail-safe
			// mode. With no match at all, the focus mode is left unchanged.
			if(!failSafe && mode == null)
			{
				Log.Info(TAG, "FocusModeAuto not supported");
				mode = findDesiredMode(focusModes, Camera.Parameters.FocusModeMacro, Camera.Parameters.FocusModeEdof);
			}

			if(mode != null)
			{
				if(!mode.Equals(parameters.FocusMode))
				{
					parameters.FocusMode = mode;
				}
			}
			else
			{
				Log.Info(TAG, "No suitable focus mode found");
			}
		}

		/// <summary>
		/// Attempt to reset the focus mode of the given open camera to a normal state.
		/// </summary>
		/// <param name="camera"> the open camera. </param>
		public void resetFocusMode(Camera camera)
		{
			Camera.Parameters parameters = camera.GetParameters();
			// The current mode is saved so it can be put back after the two-second wait below,
			// which blocks the calling thread. Infinity is preferred over auto for the interim
			// mode.
			string focusMode = parameters.FocusMode;
			string mode = findDesiredMode(parameters.SupportedFocusModes, Camera.Parameters.FocusModeInfinity, Camera.Parameters.FocusModeAuto);
			if (mode != null)
			{
				if (!mode.Equals(focusMode))
				{
					parameters.FocusMode = mode;
					camera.SetParameters(parameters);
				}
			}

			//try to automatically refocus first
			try
			{
				//wait two seconds for it to focus
				Java.Lang.Thread.Sleep(2000);
			}
			catch (Java.Lang.InterruptedException e)
			{
				//silently fail...
				if (CTC.DEBUG)
				{
					Log.Warn(TAG, e);
				}
			}

			//then set the focus mode back to what it was...
			parameters = camera.GetParameters();
			// Fresh parameters are read after the wait. Only the focus mode is restored, and it is
			// restored even when no switch was made.
			parameters.FocusMode = focusMode;
			camera.SetParameters(parameters);
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "Reset focus mode");
			}
		}
	}

}
