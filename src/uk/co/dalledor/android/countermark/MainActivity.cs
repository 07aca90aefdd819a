/*
 * Runs the main capture screen. It shows a live camera preview with zoom, flash and ink-colour
 * filter controls, keeps the device location and the user email current, and drives the
 * communications channel and the handler that report progress and results back to this screen.
 * OnCreate finds the views and raises the privacy, email and host prompts. OnResume reacquires the
 * wake lock, rebuilds the camera controller, waits for a valid preview surface and starts the
 * handler and channel, and OnPause tears these down again. Status updates arrive through
 * handleIndication, network trouble through handleNetworkError, and finished jobs through
 * handleResult, which swaps the preview for a result panel. A success result moves to a
 * front-camera capture whose outcome returns through closeFrontCamera and handleFaceResult, with
 * much state shared through fields, shared preferences and the static main_activity reference.
 */
namespace uk.co.dalledor.android.countermark

{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Content.Res;
	using Android.Gms.Common;
	using AndroidX.Core.App;
	using AndroidX.Core.Content;
	using AndroidX.Core.View;
	using Android.Graphics;
	using Android.Hardware;
	using Android.Media;
	using Android.OS;
	using Android.Preferences;
	using Android.Runtime;
	using Android.Text.Util;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using Java.Interop;
	using Java.IO;
	using Java.Lang;
	using Java.Lang.Reflect;
	using Java.Net;
	using System.Threading.Tasks;		// For Task.Delay()
	using System.Threading;

	using uk.co.dalledor.android.countermark.camera;
	using uk.co.dalledor.android.countermark.analysis;
	using uk.co.dalledor.android.countermark.comms;
	using uk.co.dalledor.android.countermark.comms.commands;
	using uk.co.dalledor.android.countermark.diag;
	using uk.co.dalledor.android.countermark.help;
	using uk.co.dalledor.android.countermark.preferences;
	using uk.co.dalledor.android.countermark.util;

	using Microsoft.Maui.Devices.Sensors;

	[Activity(Label = "Countermark", Theme = "@style/CountermarkTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.SensorLandscape)]
	public sealed class MainActivity : Activity, TextureView.ISurfaceTextureListener, Android.Hardware.ISensorEventListener, ISurfaceHolderCallback, ActivityCompat.IOnRequestPermissionsResultCallback

	{

		/// <summary>
		/// Set on each OnResume from KEY_USER_PERMISSIONS. That preference is reset to false later
		/// in the same OnResume, so this flag is true only for the resume that directly follows the
		/// preference being set.
		/// </summary>
		public static bool permissions_enabled = false;

		// Constants
		private static readonly string TAG = "MainActivity";
		/// <summary>
		/// Request code for the location prompt. OnRequestPermissionsResult treats a result with
		/// any other code, including code 2 used by the camera prompt, as a location refusal.
		/// </summary>
		private static readonly int REQUEST_LOCATION_PERMISSION = 1;
		public static readonly int GEO_SUCCESS_RESULT = 0;
		public static readonly int GEO_FAILURE_RESULT = 1;

		// Public Booleans
		public bool is_FrontCamera = false;
		public bool is_RawImage = false;
		/// <summary>
		/// Filled from the param_1 text of a success response by int.Parse in handleResult and
		/// handleFaceResult.
		/// </summary>
		public int link_key {get; set;}
		/// <summary>
		/// Mirrors new_zoom after each zoom button press and at the end of OnResume.
		/// </summary>
		public double zoom_data {get; set;}
		/// <summary>
		/// 1 while the flashlight toggle is on, 0 otherwise. It is updated on each flash click and
		/// again at the end of OnResume.
		/// </summary>
		public int flash_data {get; set;}
		public string sharpness_data_multiple { get; set; }
		/// <summary>
		/// Static flag raised by a touch-down on the link icon, and only while KEY_SEND_NOW is set.
		/// Nothing in this class clears it.
		/// </summary>
		public static bool mLinkIsPressed = false;

		/// <summary>
		/// Set in OnResume from KEY_SOAK_TEST after the colour, face and interval suffixes have
		/// been stripped. It is then compared with SoakPwd and RawImagePwd.
		/// </summary>
		public static string soak { get; private set; }
		/// <summary>
		/// Movement threshold in degrees of latitude or longitude. Only a move larger than this on
		/// either axis triggers a new reverse-geocoding lookup; smaller moves reuse the cached
		/// placemark.
		/// </summary>
		private double geo_precission = 0.00005;
		/// <summary>
		/// Cleared when the user accepts the incorrect-host dialog, which makes the next OnResume
		/// finish the activity.
		/// </summary>
		private bool is_host_name = true;
		/// <summary>
		/// Captured once in OnCreate. OnResume compares it with the current host and finishes if
		/// the host has been edited meanwhile.
		/// </summary>
		private string host_old = "";
		private string host_new = "";
		/// <summary>
		/// The old and new email values are compared in OnResume to decide whether the server must
		/// be told about a changed address.
		/// </summary>
		private string email_old = "";
		private string email_new = "";
		private bool mLockOrientation = CTC.ENABLE_ROTATION;
		/// <summary>
		/// True until the first OnResume of this instance, which uses it to clear KEY_SEND_NOW
		/// exactly once.
		/// </summary>
		private bool start_flag = true;
		/// <summary>
		/// Set by a success result with msg_id 30. OnBackPressed consumes it to switch to the front
		/// camera.
		/// </summary>
		private bool is_Success = false;
		private readonly string googlePlayAppLink = "https://play.google.com/store/apps/details?id=uk.co.dalledor.android.countermark&hl=en_GB";
		private readonly string SoakPwd = "SOAK_TEST_PASSWORD";
		private readonly string RawImagePwd = "RAW_IMAGE_PASSWORD";

		/// <summary>
		/// Screen-bright wake lock. It is created in OnCreate, acquired with a timeout in OnResume
		/// and on touch, and released in OnPause.
		/// </summary>
		private Android.OS.PowerManager.WakeLock wl;

		// Private Booleans
		private AnalysisJob success_job = null;

		/// <summary>
		/// Seconds SoakTest waits before its automatic back press. It is 0 when the interval is
		/// absent, not numeric or below 1.
		/// </summary>
		private int debug_time_interval = 0;
		/// <summary>
		/// Coordinates of the last fix that was reverse-geocoded. Starting at 0 means the first
		/// real fix normally differs by more than geo_precission and is looked up.
		/// </summary>
		private double mLastLatitude = 0, mLastLongitude = 0;
		/// <summary>
		/// Placemark from the last lookup, reused while the device stays within geo_precission of
		/// mLastLatitude and mLastLongitude.
		/// </summary>
		private Placemark mLastPlacemark;

		// Utils
		private Util mUtil = null;

		// Shared Preferences Application use
		private ISharedPreferences mSharedPreferences;

		// Handler
		private MainHandler mHandler = null;

		// Camera
		public CameraController mCameraController = null;

		// Communications
		private ChannelController mChannelController = null;

		// Video & Audio
		private MediaController mMediaController = null;

		// Orientation sensors
		private SensorManager mSensorManager = null;
		/// <summary>
		/// Accelerometer whose events only prompt a re-read of the display rotation. When it is
		/// null, OnResume forces the orientation lock if CTC.ENABLE_ROTATION is set.
		/// </summary>
		private Sensor mOrientationSensor = null;
		/// <summary>
		/// Last display rotation applied to the camera. It is nullable because the WindowManager
		/// lookups may yield null.
		/// </summary>
		private SurfaceOrientation? mCurrentRotation = null;

		// Texture & Holder
		private bool mIsValidSurface = false;
		/// <summary>
		/// A non-null wrapper selects the TextureView path in OnResume; null selects the
		/// SurfaceView holder path.
		/// </summary>
		private TextureViewListenerWrapper mTextureViewListener = null;
		private TextureView _textureView;
		/// <summary>
		/// Surface texture handed over by OnSurfaceTextureAvailable and cleared when it is
		/// destroyed. The argument-free initCamera uses it.
		/// </summary>
		private SurfaceTexture mSurface = null;

		// Misc
		private bool mExitOnBackPressed = false;
		/// <summary>
		/// True while the result panel replaces the preview. Only toggleResultView flips it, and
		/// while it is true new results are ignored and startBackgroundThreads does nothing.
		/// </summary>
		private bool mShowingResult = false;
		private bool mFlashLightOn = false;
		/// <summary>
		/// Makes sure the focus-failure hint is shown at most once per activity instance.
		/// </summary>
		private bool mFocusHasFailed = false;
		/// <summary>
		/// Counter for saved face images. It is incremented before each save, so the first saved
		/// index is 1.
		/// </summary>
		private int index_face = 0;
		/// <summary>
		/// Current zoom step, from 0 up to CameraController.max_zoom. It is persisted under
		/// KEY_ZOOM as an integer string, so any fractional part is lost on reload.
		/// </summary>
		private double new_zoom = 0.0;

		// Colour Filter currently in use
		private ImageFilter mCurrentFilter = null;

		// UI elements
		private CameraOverlayView mOverlayView = null;
		private LinearLayout mResultView = null;
		private TextView mLine1Type = null;
		private TextView mLine2Type = null;
		private TextView mLine3Type = null;
		private TextView mLine4Type = null;
		private Button mLine4TypeBtn = null;
		private TextView zoom_level = null;
		private TextView mdebug_activated = null;
		private TextView mStatusText = null;
		private ImageButton mFlashLightButton = null;
		private ImageButton linkView = null;
		private ImageButton mInkColourButton = null;
		private ImageButton mbackBtn1 = null;
		private ImageButton mbackBtn2 = null;
		private Button zoom_plus = null;
		private Button zoom_minus = null;
		private TextView filter_colour = null;
		private ImageView faceView = null;
		private IMenu menu_ = null;
		private IMenuItem menu_setting_ = null;
		private IMenuItem menu_help_ = null;
		private LinearLayout left_guide_bar = null;
		private LinearLayout left_guide_bar_in = null;
		private LinearLayout right_guide_bar = null;
		private LinearLayout right_guide_bar_in = null;
		/// <summary>
		/// Message texts loaded in OnCreate. Their count is checked against the number of values in
		/// the line-4 type enum.
		/// </summary>
		public static string[] phone_server_messages;
		private IntentFilter intentFilter;
		private TextView mtemperature = null;
		private TextView mtxtBatteryStatus = null;
		private TextView mtxtBatteryLevel = null;
		/// <summary>
		/// Battery temperature in whole degrees Celsius, written by the battery receiver.
		/// </summary>
		public static int PhoneTemperature = 0;

		/* Reference to the latest status message. */
		private Message mLastStatusMessage = null;

		/* The application is currently displaying a volatile status message. */
		private bool mDisplayingVolatileMessage = false;

		private double mCurrentLatitude = 0;
		private double mCurrentLongitude = 0;
		/// <summary>
		/// Static reference to the first constructed instance. Dialog builders, setInkColourButton
		/// and the surface-texture path reach the activity through it.
		/// </summary>
		public static MainActivity main_activity = null;
		private Location mLastLocation;
		private string mCity = "";
		private string mPostal_Code = "";
		private string mCountry = "";
		/// <summary>
		/// Last link-down text shown. handleIndication reuses it when the server configuration
		/// supplies none.
		/// </summary>
		private string str_link_off = null;
		/// <summary>
		/// Counts network errors since the last connected indication. Only the first error of a run
		/// schedules a retry.
		/// </summary>
		private int time_counter = 0;

        public MainActivity()
        {
            // Only the first instance registers itself. A later instance leaves the existing
            // reference in place until the registered instance's finalizer clears it.
            if (main_activity == null)
            {
                main_activity = this;
            }
        }

        //destructor
        ~MainActivity()
        {
            // Clears the static reference only if it still points at this object, so collecting
            // some other instance does not drop the live one.
            if (this == main_activity)
            {
                main_activity = null;
            }
        }

        /// <summary>
        /// Builds the screen once per instance: it hides the system bars, loads preferences, raises
        /// the first-run dialogs, wires the controls, creates the camera and media controllers, and
        /// registers the sensor and battery listeners. Opening the camera and starting the handler
        /// and channel are left to OnResume.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)

        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.content_main);
            // Status and navigation bars are hidden and reappear only briefly on a swipe. OnResume
            // repeats this on every return to the screen.
            var windowcontroller = WindowCompat.GetInsetsController(Window, Window.DecorView);
            windowcontroller.SystemBarsBehavior = WindowInsetsControllerCompat.BehaviorShowTransientBarsBySwipe;
            windowcontroller.Hide(WindowInsetsCompat.Type.NavigationBars() | WindowInsetsCompat.Type.StatusBars());

            // Initializing utilities
            mUtil = Util.GetInstance(this);

            /* Define the default shared preferences values */
            PreferenceManager.SetDefaultValues(this, Resource.Xml.preferences, false);

            /* Initialize the shared preferences values */
            mSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(this);
            // get_HostName also strips spaces, migrates old hosts and writes the result back, so
            // later comparisons are between normalised values.
            host_old = get_HostName();
            // getEmail likewise strips spaces, lowercases and writes back the stored address.
            email_old = getEmail();

            /* Ask for the privacy / location acknowledgement or the user email if still missing */
            if (!mSharedPreferences.GetBoolean(PreferencesActivity.KEY_PRIVACY_ACKNOWLEDGED, false) || !mSharedPreferences.GetBoolean(PreferencesActivity.KEY_PRIVACY_LOCATION, false) || ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                // Shown when the acknowledgement is missing, the location flag is false, or
                // fine-location permission is not granted. alertPrivacy asks for the email itself
                // when none is stored, so the else-if below avoids a second email prompt.
                alertPrivacy();
            }
            else if (mSharedPreferences.GetString(PreferencesActivity.KEY_USER_EMAIL, string.Empty) == string.Empty)
            {
                // The email prompt alone is used when privacy and location are already settled but
                // no email is stored.
                alertUserEmail();
            }

            /* Check the configured host */
            if (!is_HostName())
            {
                // A host outside the known set raises a dialog whose OK opens preferences and
                // marks is_host_name false.
                alertHostMessage();
            }
            else
            {
                is_host_name = true;
            }

            /* Volume keys control the media stream */
            VolumeControlStream = Android.Media.Stream.Music;

            /* Initialize the Media Controller */
            mMediaController = new MediaController(this);
            // The Activity attribute fixes the same orientation, and OnResume sets it again.
            RequestedOrientation = ScreenOrientation.SensorLandscape;

            // Initialize the orientation sensors
            mSensorManager = GetSystemService(Context.SensorService) as SensorManager;
            // The listener is registered here even when the orientation is locked. OnPause
            // unregisters it, and OnResume registers it again only when unlocked.
            mOrientationSensor = mSensorManager?.GetDefaultSensor(SensorType.Accelerometer);
            mCurrentRotation = WindowManager?.DefaultDisplay?.Rotation;
            mSensorManager?.RegisterListener(this, mOrientationSensor, SensorDelay.Normal);

            mOverlayView = (CameraOverlayView) FindViewById(Resource.Id.resview);
            // Gives the overlay a back-reference to this activity.
            mOverlayView?.SetMainActivity(this);

            /* Camera Guide Lines */
            left_guide_bar = base.FindViewById<LinearLayout>(Resource.Id.left_guide_bar);
            left_guide_bar_in = base.FindViewById<LinearLayout>(Resource.Id.left_guide_bar_in);
            right_guide_bar = base.FindViewById<LinearLayout>(Resource.Id.right_guide_bar);
            right_guide_bar_in = base.FindViewById<LinearLayout>(Resource.Id.right_guide_bar_in);

            /* Initialize UI Items */
            faceView = (ImageView) FindViewById(Resource.Id.face_view);
            mResultView = (LinearLayout) FindViewById(Resource.Id.res_cont);
            mLine1Type = (TextView) FindViewById(Resource.Id.line_1);
            mLine2Type = (TextView) FindViewById(Resource.Id.line_2);
            mLine3Type = (TextView) FindViewById(Resource.Id.line_3);
            mLine4Type = (TextView) FindViewById(Resource.Id.line_4);
            mLine4TypeBtn = (Button) FindViewById(Resource.Id.line_4_btn);
            zoom_plus = (Button) FindViewById(Resource.Id.zoom_plus);
            zoom_minus = (Button) FindViewById(Resource.Id.zoom_minus);
            zoom_level = (TextView) FindViewById(Resource.Id.zoom_level);
            filter_colour = (TextView) FindViewById(Resource.Id.filter_colour);
            mStatusText = (TextView) FindViewById(Resource.Id.indicationtext);
            mdebug_activated = (TextView) FindViewById(Resource.Id.debug_activated);
            mtemperature = (TextView) FindViewById(Resource.Id.txtmsg);
            mtxtBatteryStatus = (TextView) FindViewById(Resource.Id.txtmsg2);
            mtxtBatteryLevel = (TextView) FindViewById(Resource.Id.txtmsg1);

            linkView = (ImageButton) FindViewById(Resource.Id.conlink);
            linkView.Visibility = ViewStates.Visible;
            linkView.SetBackgroundColor(Color.Transparent);
            // Only the press (Down) is recorded, and only when sending-now is enabled in
            // preferences. The flag stays set for other code to read.
            linkView.Touch += (s, e) => {
                if (mSharedPreferences.GetBoolean(PreferencesActivity.KEY_SEND_NOW, false))
                {
                    if (e.Event.Action == MotionEventActions.Down)
                    {
                        mLinkIsPressed = true;
                    }
                }
            };

            mFlashLightButton = (ImageButton) FindViewById(Resource.Id.flashlight);
            // Flips the flag and pushes it to the camera through setFlashLightButton, which does
            // nothing while no controller exists. The state is then mirrored into flash_data.
            mFlashLightButton.Click += (s, e) =>
            {
                mFlashLightOn = !mFlashLightOn;
                setFlashLightButton(mFlashLightOn);
                if (mFlashLightOn == true)
                {
                    flash_data = 1;
                }
                else
                {
                    flash_data = 0;
                }
            };

            // Each zoom step is copied into zoom_data once the button handler has updated
            // new_zoom.
            zoom_plus.Click += (s, e) =>
            {
                zoomBtnPlus();
                zoom_data = new_zoom;
            };

            zoom_minus.Click += (s, e) =>
            {
                zoomBtnMinus();
                zoom_data = new_zoom;
            };

            // backBtn1 is shown over the preview and backBtn2 over the result panel. handleResult
            // and OnBackPressed swap their visibility.
            mbackBtn1 = (ImageButton) FindViewById(Resource.Id.backBtn1);
            mbackBtn1.Click += (s, e) =>
            {
                OnBackPressed();
            };
            mbackBtn1.Visibility = ViewStates.Visible;
            mbackBtn1.SetBackgroundColor(Color.Transparent);

            mbackBtn2 = (ImageButton) FindViewById(Resource.Id.backBtn2);
            mbackBtn2.Click += (s, e) =>
            {
                OnBackPressed();
            };
            mbackBtn2.Visibility = ViewStates.Gone;
            mbackBtn2.SetBackgroundColor(Color.Transparent);

            /* Initialize the location data */
            mCurrentLongitude = 0;
            mCurrentLatitude = 0;
            mCity = "";
            mPostal_Code = "";
            mCountry = "";

            // OnPause closes and nulls this controller, and OnResume then builds a new one.
            mCameraController = new CameraController(this.ApplicationContext);
            mIsValidSurface = false;
            // On Ice Cream Sandwich and later the activity listens to the TextureView and creates
            // the wrapper. If that throws, or on older versions, the wrapper stays null and
            // OnResume uses the SurfaceView holder callback instead.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
            {
                _textureView = base.FindViewById<TextureView>(Resource.Id.preview_view);
                try
                {
                    _textureView.SurfaceTextureListener = this;

                    /* Create a wrapper to access methods I'd expect to be part of TextureView but which Android doesn't provide */
                    mTextureViewListener = new TextureViewListenerWrapper();
                }
                catch (ClassNotFoundException e)
                {
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
                catch (NoSuchMethodException e)
                {
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
                catch (IllegalAccessException e)
                {
                    mTextureViewListener = null;
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
                catch (IllegalArgumentException e)
                {
                    mTextureViewListener = null;
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
                catch (InvocationTargetException e)
                {
                    mTextureViewListener = null;
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
            }
            // Create the initial filter
            mCurrentFilter = new ImageFilter(mSharedPreferences.GetString(PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, GetString(Resource.String.ink_colour_default)));

            // Each tap moves to the next filter in the saved list and toasts its name.
            mInkColourButton = (ImageButton) FindViewById(Resource.Id.stockcol);
            mInkColourButton.Click += (s, e) =>
            {
                FilterSet(true, true);
            };
            // The call is asynchronous and returns at its first await, so the coordinates may
            // still be 0 when OnResume runs.
            updateCurrentLocation();

            intentFilter = new IntentFilter(Intent.ActionBatteryChanged);
            MyBroadCastReceiver myBatteryReceiver = new MyBroadCastReceiver(this);
            // The receiver writes into the temperature and battery views, which are visible only
            // in soak-test mode.
            this.RegisterReceiver(myBatteryReceiver, intentFilter);

            phone_server_messages = Resources?.GetStringArray(Resource.Array.msg_line_4_type_items);
            // Compares the number of configured message strings with the number of enum values. A
            // mismatch is only logged, and only in debug builds.
            if (System.Enum.GetValues(typeof(Countermark_Response_Message.Types.Msg_Line_4_Type_Type)).Length != phone_server_messages.Length)
            {
                if (CTC.DEBUG)
                {
                    Log.Debug(TAG, "Mismatch in the number of phone_server_messages and the GPB definition");
                }
            }

            // Obtain the WakeLock
            var pm = (Android.OS.PowerManager)GetSystemService(Context.PowerService);
            // Created here but acquired only in OnResume and OnTouchEvent, each time with a
            // timeout.
            wl = pm?.NewWakeLock (WakeLockFlags.ScreenBright, "Wake Tag");		// Keeps the Screen On - usage is discouraged
        }

		/// <summary>
		/// Reads the configured host, falling back to the resource default. It strips all spaces,
		/// replaces each of the two old host constants with its new counterpart and writes the
		/// result back, so callers always see the migrated value. An empty or missing host returns
		/// "" and leaves the preference untouched.
		/// </summary>
		private string get_HostName()
		{
			string host = mSharedPreferences?.GetString(PreferencesActivity.KEY_COMMS_HOST, GetString(Resource.String.comms_host_default));	//return comms host address

			if (!string.IsNullOrEmpty (host)) {
				Log.Debug (TAG, "host2" + host);
				host = host.Replace (" ", "");
				if (host == CTC.HOST_TEST_OLD)
					host = CTC.HOST_TEST_NEW;
				if (host == CTC.HOST_LIVE_OLD) {
					host = CTC.HOST_LIVE_NEW;
				}
				// Written back on every call, even when nothing changed.
				mSharedPreferences.Edit ().PutString (PreferencesActivity.KEY_COMMS_HOST, host).Apply ();
			} else {
				host = "";
				Log.Debug (TAG, "host2" + host);
			}
			return host;
		}

		/// <summary>
		/// Returns true when the host is empty or equals one of the known constants (test and live,
		/// old and new, and the two temporary ones). Any other text returns false and triggers the
		/// host dialog in OnCreate.
		/// </summary>
		private bool is_HostName()
		{
            string host = get_HostName();
            if ((host != "") && (host != CTC.HOST_TEST_OLD) && (host != CTC.HOST_LIVE_OLD) && (host != CTC.HOST_TEST_NEW) && (host != CTC.HOST_LIVE_NEW) && (host != CTC.HOST_TEMP)&& (host != CTC.HOST_TEMP1))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

		/// <summary>
		/// Non-cancellable dialog that names the stored host. OK opens preferences and clears
		/// is_host_name, so the next OnResume finishes this screen.
		/// </summary>
		private void alertHostMessage()
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(this);
			builder.SetTitle(Resource.String.Alert_Incorrect_Host_Message_1);
			builder.SetMessage(string.Format(GetString(Resource.String.Alert_Incorrect_Host_Message_2), mSharedPreferences?.GetString(PreferencesActivity.KEY_COMMS_HOST, GetString(Resource.String.comms_host_default))));
			builder.SetCancelable(false);
			builder.SetPositiveButton(Resource.String.alert_ok, (sender, args) =>
			{
				StartActivity(typeof(PreferencesActivity));
				is_host_name = false;
            });
			Util.wrapAlert(builder.Show());
		}

		/// <summary>
		/// Adds a tenth of the controller's maximum zoom. Example with max_zoom 40: the step is 4,
		/// so going from 36 gives 40, which hides the plus button and clamps. The minus button is
		/// shown, the integer value is persisted, the label is refreshed and the preview is
		/// restarted to apply it.
		/// </summary>
		public void zoomBtnPlus()
		{
			int zoom_max = CameraController.max_zoom;
			// The increment happens inside the argument, so the controller receives the stepped
			// value, truncated to int, before the clamp below runs.
			mCameraController?.setZoom_Landerix((int)(new_zoom += (0.1 * zoom_max)));
			if ((int)new_zoom >= zoom_max)
			{
				zoom_plus.Visibility = ViewStates.Invisible;
				new_zoom = zoom_max;
			}
			else if((int)new_zoom < zoom_max)
			{
				zoom_plus.Visibility = ViewStates.Visible;
			}

			// After any step up the value is at least 0, so the minus button is always shown
			// again.
			if((int)new_zoom >= 0)
			{
				zoom_minus.Visibility = ViewStates.Visible;
			}

			var edit_session = mSharedPreferences?.Edit();
			edit_session.PutString (PreferencesActivity.KEY_ZOOM, System.Convert.ToString ((int)new_zoom));
			edit_session.Apply ();
			// The label reads back the stored string, so it shows only the integer part.
			zoom_level.Text = GetString (Resource.String.zoom_level) + " = " + mSharedPreferences?.GetString (PreferencesActivity.KEY_ZOOM, System.Convert.ToString ((int)new_zoom));
			mCameraController?.restartPreview ();
		}

		/// <summary>
		/// When the value is already 0, the controller is sent 1 and new_zoom stays 0. Otherwise it
		/// steps down by a tenth of the maximum. Example with max_zoom 40: going from 4 gives 0,
		/// which hides the minus button; any result below 1 is reset to 0.
		/// </summary>
		public void zoomBtnMinus()
		{
			int zoom_max = CameraController.max_zoom;
			mCameraController?.setZoom_Landerix((int)new_zoom == 0 ? 1 : (int)(new_zoom -= (0.1 * zoom_max)));
			if ((int)new_zoom < 1)
			{
				zoom_minus.Visibility = ViewStates.Invisible;
				new_zoom = 0;
			}
			else if ((int)new_zoom >= 1)
			{
				zoom_minus.Visibility = ViewStates.Visible;
			}

			// Stepping down leaves room below the maximum, so the plus button is shown again.
			if((int)new_zoom < zoom_max)
			{
				zoom_plus.Visibility = ViewStates.Visible;
			}

			var edit_session = mSharedPreferences?.Edit();
			edit_session.PutString (PreferencesActivity.KEY_ZOOM, System.Convert.ToString ((int)new_zoom));
			edit_session.Apply ();
			zoom_level.Text = GetString (Resource.String.zoom_level) + " = " + mSharedPreferences.GetString (PreferencesActivity.KEY_ZOOM, System.Convert.ToString ((int)new_zoom));
			// Restarting the preview applies the new zoom.
			mCameraController.restartPreview ();

		}

		public void OnConnectionSuspended(int cause)
		{
		}

		public void OnConnectionFailed(ConnectionResult result)
		{
		}

		/* Set the Colour Filter */
		private void setInkColourButton(ImageFilter filter)
		{
			// Save the current filter in the shared preferences so it persists after the application closes
			mSharedPreferences.Edit().PutString(PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, filter.getFilterName()).Apply();
			// Update the button icon to match the new filter
			mInkColourButton.SetImageDrawable(main_activity.Resources.GetDrawable(filter.getDrawableResId()));
		}

		/* Identify the next filter after the current filter (and go to the first listed if the current filter is the last) */
		private void FilterSet(bool get_next, bool toast)
		{
			//Read the list of filters from shared preferences
            HashSet<string> mFilterList = new HashSet<string>(PreferenceManager.GetDefaultSharedPreferences(this).GetStringSet(PreferencesActivity.KEY_CAMERA_IMAGE_FILTER_LIST, new HashSet<string>()));
			// With get_next true, the filter after the current one in the set's enumeration order
			// is chosen; if the current filter is last or absent, the first is used. With get_next
			// false, the current filter is kept if listed, else the first. Example for a set
			// enumerating A, B, C: current B with get_next gives C, current C gives A, and absent
			// Z without get_next gives A. The order is the HashSet's enumeration order, which need
			// not match the saved order.
			bool found_current = false;      // Will need to identify next from newly selected
			string first_name = "";
			bool first_available = false;
			bool succeeded = false;
			string next_filter_name = "";
			// Get the next filter from the Filter List, if there are any
			if(mFilterList.Count > 0)       // Work the list
			{
				// first_name ends up holding the first element enumerated, which is the fallback
				// when no match succeeds.
				foreach(string f in mFilterList)
				{
					// Keep the first value
					if(!first_available)
					{
						first_name = f;
						first_available = true;
					}

					// This is the next after the current filter, or a new one programmatically set
					if(found_current)
					{
						next_filter_name = f;
						succeeded = true;
						break;
					}

					// Identify when the current filter is found
					if(f.CompareTo(mCurrentFilter?.getFilterName()) == 0)
					{
						if(get_next)
						{
							found_current = true;
						}
						else
						{
							next_filter_name = f;
							succeeded = true;
							break;
						}
					}
				}


				// Use the next filter if found, simply use the first if current was last
				if(succeeded)
				{
					// A match from the loop wins.
					mCurrentFilter = new ImageFilter(next_filter_name);
				}
				else
				{
					// The loop ran out without success, either because the current filter was last
					// or because it is not in the list.
					mCurrentFilter = new ImageFilter(first_name);
				}

				// Update the filter button
				setInkColourButton(mCurrentFilter);
				// OnResume passes false here, so re-applying the filter there is silent.
				if(toast)
					Util.GetInstance(this).toast(GetString(mCurrentFilter.getToast()), ToastLength.Short);
			}
			else        // No filter list, just use the default CM
			{
				// An empty or missing list falls back to the default ink colour resource.
				mCurrentFilter = new ImageFilter(GetString(Resource.String.ink_colour_default));        // Standard CM
				// Update the filter button
				setInkColourButton(mCurrentFilter);
				if (toast)
					Util.GetInstance (this).toast (GetString (mCurrentFilter.getToast ()), ToastLength.Short);
			}
		}


		/// <summary>
		/// Restores what OnPause released and re-reads settings: wake lock, host checks that may
		/// finish the screen, the permissions flag, media, orientation lock, camera controller and
		/// preview surface, filter, overlay, handler, channel, email check, preference resets,
		/// sensor, soak-test options, and the zoom and flash mirrors, ending with a
		/// connection-response request. OnBackPressed also calls it directly to reopen the camera
		/// after a result.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();

			// Hide System UI
			var windowcontroller = WindowCompat.GetInsetsController(Window, Window.DecorView);
			windowcontroller.SystemBarsBehavior = WindowInsetsControllerCompat.BehaviorShowTransientBarsBySwipe;
			windowcontroller.Hide(WindowInsetsCompat.Type.NavigationBars() | WindowInsetsCompat.Type.StatusBars());

			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "OnResume");
			}

			/* Release before reacquire the WakeLock */
			if (wl.IsHeld == true)
			{
				// Releasing first means a held lock is not acquired a second time on top of
				// itself.
				wl.Release (WakeLockFlags.ScreenBright);
			}
			// The timeout is in milliseconds, so the screen is held bright for at most 10 minutes
			// unless a touch renews the lock.
			wl.Acquire (600000);

			// False after the incorrect-host dialog. Finish does not return early, so the rest of
			// this method still runs.
			if (is_host_name == false)
			{
				Finish();
			}
			host_new = get_HostName();
			// The host was changed in preferences since OnCreate, so the screen is closed.
			if (host_old != host_new)
			{
				Finish();
			}

			mSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(this);

			// KEY_USER_PERMISSIONS is reset to false further down this method. If no connection
			// request is outstanding one is sent; if the static flag shows one is already
			// outstanding, the flag is consumed instead.
			if (mSharedPreferences.GetBoolean(PreferencesActivity.KEY_USER_PERMISSIONS, false) == true)
			{
				permissions_enabled = true;
				if (ChannelController.out_ConnectionRequest == false)
				{
					ChannelController.getInstance().ConnectionRequestSent();		// For the user permission enable
				}
				else
				{
					ChannelController.out_ConnectionRequest = false;
				}
			}
			else
			{
				permissions_enabled = false;
			}

			/* Start the Media Controller */
			mMediaController?.prepare();

			/* Reset the UI overlay */
			mOverlayView?.SetBackgroundColor(Color.Transparent);

			/* Set the orientation lock if neccessary */
			if (CTC.ENABLE_ROTATION)		// This will disable rotation if it is true
			{
				// The orientation is locked when the preference asks for it or when there is no
				// accelerometer.
				mLockOrientation = mSharedPreferences.GetBoolean(PreferencesActivity.KEY_CAMERA_LOCK_ORIENTATION, false) || mOrientationSensor == null;
			}

			RequestedOrientation = ScreenOrientation.SensorLandscape;

            /* Initialize & Start the Camera Controller, with a limited number of attempts */
			int tries;
            // The body acts only while the controller is null, so at most one controller is built
            // here. Front-camera mode uses camera order 1 unless raw-image mode is on; raw-image
            // mode and rear mode both use 0.
            for (tries = 4; tries >= 0; tries--)  // Doesn't always manage to grab the camera 1st time
            {
                if (mCameraController == null)
                {       // mCameraController gets set to null on exit
                    mCameraController = new CameraController(this.ApplicationContext);
                    if (is_FrontCamera == true)
                    {
                        if (is_RawImage == true)
                        {
                            mCameraController.orderOfCameras = 0;       // Camera 1
                        }
                        else
                        {
                            mCameraController.orderOfCameras = 1;       // Camera 2
                        }
                    }
                    else
                    {
                        mCameraController.orderOfCameras = 0;       // Camera 1
                    }
                }
            }

            // Repeat the preview surface initialization while the camera has not opened
            tries = 4;
            // Runs up to five passes while a controller exists but is not open. The SurfaceView
            // path opens the camera if the surface is already valid, and otherwise registers a
            // callback so that SurfaceChanged opens it later. The TextureView path acts only once
            // the surface is valid; until then OnSurfaceTextureAvailable starts the camera.
            do
            {
                // initialize the preview surface if possible
                if (mTextureViewListener == null)       // SurfaceView
                {
                    if (CTC.DEBUG)
                    {
                        Log.Debug(TAG, "Using SurfaceView");
                    }
                    ISurfaceHolder holder = ((SurfaceView)FindViewById(Resource.Id.preview_view))?.Holder;
                    if (mIsValidSurface)
                    {
                        initCamera(holder);     // it's up
                    }
                    else
                    {
                        // Before Honeycomb the holder must be set to push buffers for a camera
                        // preview.
                        if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb)
                        {
                            holder?.SetType(SurfaceType.PushBuffers);
                        }
                        holder?.AddCallback(this);
                    }
                }
                else        // TextureView
                {
                    if (CTC.DEBUG)
                    {
                        Log.Debug(TAG, "Using TextureView");
                    }
                    if (mIsValidSurface)
                    {
                        mTextureViewListener.initCamera();      // it's up
                    }
                }
                tries--;
            } while (tries >= 0 && (mCameraController != null && !mCameraController.isOpen()));

            // Switches the camera's flash off on every resume. mFlashLightOn itself is not
            // changed.
            mCameraController?.setFlashLight(false);
            // Re-applies the current filter if it is still listed, or else the first one, without
            // a toast.
            FilterSet(false, false);

            // Set the overlay to the camera controller
            mOverlayView?.setCameraController(mCameraController);

            /* Start the drawing thread */
            mOverlayView?.startUpdate();

            /* Start the Analysis Thread if necessary */
            if (!mShowingResult)
            {
                // A fresh handler is created only when no result is being shown.
                stopAnalysisThread();
                startAnalysisThread();
            }

            /* Start the Communications Thread */
            int comms_tries = 4;
            // Calls startCommunicationsThread up to five times, with a blocking one-second wait
            // between attempts, until a ChannelController instance exists. comms_tries counts 4,
            // 3, 2, 1, 0, and the break fires after the fifth call, when it reaches -1.
            do
            {
                startCommunicationsThread();
                comms_tries--;
                if (comms_tries < 0)
                    break;
                if (ChannelController.getInstance() == null)
                {
                    Task.Delay(1000).Wait();
                }
            }
            while (ChannelController.getInstance() == null);

			// email_new is refreshed only when an old email exists. isLegalEmail reassigns it
			// anyway and may clear an invalid address and show a dialog.
			if ("" != email_old)
			{
				email_new = getEmail ();
			}
			isLegalEmail ();
			// On a change, if a channel exists and no request is outstanding, a connection request
			// is sent. If one is already outstanding, the new email is accepted as the old one and
			// the flag is consumed.
			if(email_old != email_new)      // Conditional required because ChannelController is alive again at this point
			{
                if (ChannelController.getInstance() != null)
                {
                    if (ChannelController.out_ConnectionRequest == false)
                    {
                        ChannelController.getInstance()?.ConnectionRequestSent();
                    }
                    else
                    {
                        email_old = email_new;
                        ChannelController.out_ConnectionRequest = false;
                    }
                }
            }

            // Stores the email again with spaces removed and resets KEY_USER_PERMISSIONS.
            // KEY_SEND_NOW is cleared only on this instance's first resume.
            var edit_session = mSharedPreferences.Edit();
            string email_str = mSharedPreferences?.GetString(PreferencesActivity.KEY_USER_EMAIL,"");
            if (CTC.DEBUG)
            {
                Log.Debug(TAG, "email4" + email_str);
            }

            if (!string.IsNullOrEmpty(email_str))
            {
                email_str = email_str.Replace(" ", "");
            }
            else
            {
                email_str = "";
            }

            edit_session?.PutString(PreferencesActivity.KEY_USER_EMAIL, email_str);
            edit_session?.PutBoolean(PreferencesActivity.KEY_USER_PERMISSIONS, false);
            if (start_flag)
            {
                edit_session?.PutBoolean(PreferencesActivity.KEY_SEND_NOW, false);
                start_flag = false;
            }
            edit_session?.Apply();

            /* Start the Orientation Sensors */
            if (!mLockOrientation)
			{
				// The listener is registered only while rotation is unlocked.
				mSensorManager?.RegisterListener(this, mOrientationSensor, SensorDelay.Normal);
			}


            /* prepare internal data */
            if (is_FrontCamera == false)
            {
                // Only the rear-camera mode refreshes the location, restores the zoom and parses
                // the soak-test options.
                updateCurrentLocation();

                // An empty stored zoom counts as 0. Convert.ToInt32 throws on any other
                // non-numeric text.
                string old_zoom = mSharedPreferences?.GetString(PreferencesActivity.KEY_ZOOM, "0");

                if (old_zoom == "")
                {
                    old_zoom = "0";
                }

                new_zoom = System.Convert.ToInt32(old_zoom);

                // The minus button is hidden at zero zoom; otherwise it is shown unless a result
                // is on screen.
                if (mSharedPreferences.GetString(PreferencesActivity.KEY_ZOOM, "0").Equals("0"))
                {
                    zoom_minus.Visibility = ViewStates.Invisible;
                }
                else if (!mShowingResult)
                {
                    zoom_minus.Visibility = ViewStates.Visible;
                }
                zoom_level.Text = GetString(Resource.String.zoom_level) + " = " + mSharedPreferences.GetString(PreferencesActivity.KEY_ZOOM, System.Convert.ToString((int)new_zoom));
                // The option text is parsed in stages. Example "abc:5,y,face": a comma is present,
                // so colour is "y,face". The part after its comma equals "face", so KEY_FACE_CHECK
                // becomes face_check_setting. colour is cut to "y", which selects the
                // negated_yellow filter and label. soak becomes "abc:5", then the colon gives an
                // interval of 5 and soak "abc".
                soak = mSharedPreferences.GetString(PreferencesActivity.KEY_SOAK_TEST, GetString(Resource.String.test_settings_default));

                if (soak.Contains(","))       // A colour filter code also available?
                {
                    string colour = soak.Substring(soak.IndexOf(",") + 1);

                    // Optional face check setting after a second comma
                    if (colour.Contains(",") && colour.Substring(colour.IndexOf(",") + 1).Equals("face", StringComparison.InvariantCultureIgnoreCase))
                    {
                        mSharedPreferences.Edit()?.PutString(PreferencesActivity.KEY_FACE_CHECK, "face_check_setting")?.Apply();
                    }
                    else
                    {
                        mSharedPreferences.Edit()?.PutString(PreferencesActivity.KEY_FACE_CHECK, GetString(Resource.String.face_check_default))?.Apply();
                    }

                    if (colour.Contains(","))
                    {
                        colour = colour.Substring(0, colour.IndexOf(","));
                    }

					// Y and R are accepted in either case, and "mono" in any case. Any other code
					// resets to the default filter and hides the label.
					if (colour == "Y" || colour == "y")
					{
						mSharedPreferences.Edit ().PutString (PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, "negated_yellow").Apply ();
						filter_colour.Text = "Yellow Filter";
						filter_colour.SetTextColor (Color.Yellow);
						filter_colour.SetBackgroundColor (Color.Black);
						filter_colour.Visibility = ViewStates.Visible;
					}
					else if (colour == "R" || colour == "r")
					{
						mSharedPreferences.Edit ().PutString (PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, "negated_cyan").Apply ();
						filter_colour.Text = "Red Filter";
						filter_colour.SetTextColor (Color.Red);
						filter_colour.SetBackgroundColor (Color.Black);
						filter_colour.Visibility = ViewStates.Visible;
					}
					else if (colour.Equals ("mono", StringComparison.InvariantCultureIgnoreCase))		// Comparison ignoring case
					{
						mSharedPreferences.Edit ().PutString (PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, "monochrome").Apply ();
						filter_colour.Text = "Monochrome Filter";
						filter_colour.SetTextColor (Color.White);
						filter_colour.SetBackgroundColor (Color.Black);
						filter_colour.Visibility = ViewStates.Visible;
					}
					else
					{
						mSharedPreferences.Edit ().PutString (PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, GetString (Resource.String.ink_colour_default)).Apply ();
						filter_colour.Text = "";
						filter_colour.Visibility = ViewStates.Gone;
					}
					// soak keeps only the text before the first comma, ready for the interval
					// check below.
					soak = soak.Substring(0, soak.IndexOf(","));
				}
				else					// Use default ink colour
				{
					// Without a comma, the filter and face check both go back to their defaults
					// and the label is hidden.
					mSharedPreferences.Edit ().PutString (PreferencesActivity.KEY_CAMERA_IMAGE_FILTER, GetString (Resource.String.ink_colour_default)).Apply ();
					filter_colour.Text = "";
					filter_colour.Visibility = ViewStates.Gone;
                    mSharedPreferences.Edit().PutString(PreferencesActivity.KEY_FACE_CHECK, GetString(Resource.String.face_check_default)).Apply();
                }

				// The interval after the colon must parse as an integer; values below 1 become 0,
				// as does non-numeric text. soak then keeps only the text before the colon.
				if (soak.Contains (":")) {
					var time_period = soak.Substring (soak.IndexOf (":") + 1);
					try {
						debug_time_interval = int.Parse(time_period);
						if (debug_time_interval < 1) {
							debug_time_interval = 0;
						}
					} catch (FormatException) {
						debug_time_interval = 0;
					}
					soak = soak.Substring(0, soak.IndexOf(":"));
				} else {
					debug_time_interval = 0;
				}

				// Matching SoakPwd shows the diagnostic views fed by the battery receiver.
				if (soak == SoakPwd) {
					mdebug_activated.Visibility = ViewStates.Visible;
					mtemperature.Visibility = ViewStates.Visible;
					mtxtBatteryStatus.Visibility = ViewStates.Visible;
					mtxtBatteryLevel.Visibility = ViewStates.Visible;
				} else {
					mdebug_activated.Visibility = ViewStates.Gone;
					mtemperature.Visibility = ViewStates.Gone;
					mtxtBatteryStatus.Visibility = ViewStates.Gone;
					mtxtBatteryLevel.Visibility = ViewStates.Gone;
				}

				// Matching RawImagePwd turns on raw-image mode. That mode changes the front-camera
				// order, skips the zoom preference writes in the camera switches and skips the
				// success dialog.
				if (soak == RawImagePwd) {
					is_RawImage = true;
				} else {
					is_RawImage = false;
				}

            }
            else
            {
                // Front-camera mode hides every capture control, leaving only the preview.
                mdebug_activated.Visibility = ViewStates.Gone;
                mtemperature.Visibility = ViewStates.Gone;
                mtxtBatteryStatus.Visibility = ViewStates.Gone;
                mtxtBatteryLevel.Visibility = ViewStates.Gone;
                filter_colour.Visibility = ViewStates.Gone;
                zoom_plus.Visibility = ViewStates.Gone;
                zoom_minus.Visibility = ViewStates.Gone;
                zoom_level.Visibility = ViewStates.Gone;
                setFlashLightButton(false);
                linkView.Visibility = ViewStates.Gone;     // Replace the blank icon there
                mbackBtn1.Visibility = ViewStates.Gone;
                mFlashLightButton.Visibility = ViewStates.Invisible;
                mInkColourButton.Visibility = ViewStates.Gone;
            }

            // Mirrors the current zoom and flash state into the public properties.
            zoom_data = new_zoom;

            if (mFlashLightOn == true)
            {
                flash_data = 1;
            }
            else
            {
                flash_data = 0;
            }

            /* Test to see if we have been here before */
            if (mSharedPreferences.GetBoolean(PreferencesActivity.KEY_PRIVACY_ACKNOWLEDGED, false) && mSharedPreferences.GetBoolean(PreferencesActivity.KEY_PRIVACY_LOCATION, false) && ChannelController.getInstance() != null)
            {
                // Sent only after privacy and location have been acknowledged and a channel
                // instance exists.
                ChannelController.getInstance()?.ConnectionResponseRequired();
            }
        }

		/// <summary>
		/// Releases resources so OnResume can rebuild them: media, sensors, overlay drawing, the
		/// camera, the channel and handler, and finally the wake lock before the base call.
		/// </summary>
		protected override void OnPause()
		{

			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "OnPause");
			}

			/* Kill the Media Controller */
			mMediaController?.release();

			/* Stop the Orientation Sensors (OnCreate registers them even with the orientation locked) */
			mSensorManager?.UnregisterListener(this);

			/* Stop the overlay drawing */
			mOverlayView?.stopUpdate();

            /* Stop the Camera Controller */
            if (mCameraController != null)
            {
                mCameraController.stopPreview();
                mCameraController.close();
                // Nulling the controller makes OnResume build a fresh one, and lets
                // setFlashLightButton and handleIndication skip camera work meanwhile.
                mCameraController = null;
            }

			/* Stop the background tasks */
			stopBackgroundThreads();

			/* Release the WakeLock */
			if (wl.IsHeld == true)
			{
				wl.Release (WakeLockFlags.ScreenBright);
			}

			base.OnPause();
		}

		/// <summary>
		/// Does the same lookup as updateCurrentLocation, except that with no fix it leaves the
		/// coordinates unchanged instead of zeroing them. The last known location is read only when
		/// the location flag is set; otherwise whatever mLastLocation already holds is used.
		/// </summary>
		public async void OnConnected (Bundle connectionHint)
		{
			if (mSharedPreferences.GetBoolean (PreferencesActivity.KEY_PRIVACY_LOCATION, false)) {
				mLastLocation = await Geolocation.Default.GetLastKnownLocationAsync ();
			}
			if (mLastLocation != null) {
				string errorMessage = "";
				mCurrentLongitude = mLastLocation.Longitude;
				mCurrentLatitude = mLastLocation.Latitude;
				Placemark address = null;
				try {
					// Example with geo_precission 0.00005: moving latitude from 51.50000 to
					// 51.50003 differs by 0.00003 and reuses the cached placemark, while 51.50010
					// triggers a new lookup.
					if (System.Math.Abs (mLastLatitude - mCurrentLatitude) > geo_precission || System.Math.Abs (mLastLongitude - mCurrentLongitude) > geo_precission) {
						mLastLatitude = mCurrentLatitude;
						mLastLongitude = mCurrentLongitude;
						var addresses = await Geocoding.Default.GetPlacemarksAsync (mCurrentLatitude, mCurrentLongitude);
						// Only the first placemark is used; a null list yields a null address.
						address = addresses?.FirstOrDefault ();
						mLastPlacemark = address;
					} else {
						address = mLastPlacemark;
					}
				} catch (Java.IO.IOException ioException) {
					errorMessage = GetString (Resource.String.service_not_available);
					Log.Error (TAG, errorMessage, ioException);
				} catch (Java.Lang.IllegalArgumentException illegalArgumentException) {
					errorMessage = GetString (Resource.String.invalid_lat_long_used);
					Log.Error (TAG, errorMessage + ". Latitude = " + mCurrentLatitude + " Longitude = " + mCurrentLongitude, illegalArgumentException);
				}
				if (address == null) {
					// The no-address message is logged only when no exception already set an error
					// message.
					if (errorMessage.Length == 0) {
						errorMessage = GetString (Resource.String.no_address_found);
						Log.Error (TAG, errorMessage);
					}
				} else {
					mCity = address.Locality;
					mCountry = address.CountryName;
					mPostal_Code = address.PostalCode;
					if (mCity == null) {
						mCity = "";
					}
					if (mCountry == null) {
						mCountry = "";
					}
					if (mPostal_Code == null) {
						mPostal_Code = "";
					}
					// For United Kingdom results with no locality but a postal code, the sub-admin
					// area stands in as the city.
					if (mCountry == "United Kingdom" && mCity == "" && !string.IsNullOrEmpty(mPostal_Code)) {
						mCity = address.SubAdminArea;
					}
					Log.Info (TAG, "City = " + mCity);
					Log.Info (TAG, "Country = " + mCountry);
					Log.Info (TAG, "Postal Code = " + mPostal_Code);
				}

			}
		}

		/// <summary>
		/// async void, so callers continue at the first await and the fields update later. When no
		/// fix is available the coordinates become 0, while city, postcode and country keep their
		/// previous values.
		/// </summary>
		public async void updateCurrentLocation()
		{

			if (mSharedPreferences.GetBoolean (PreferencesActivity.KEY_PRIVACY_LOCATION, false)) {
				mLastLocation = await Geolocation.Default.GetLastKnownLocationAsync ();
			}

			if (mLastLocation != null) {
				string errorMessage = "";
				mCurrentLongitude = mLastLocation.Longitude;
				mCurrentLatitude = mLastLocation.Latitude;
				Placemark address = null;
				try {
					// Same movement threshold as OnConnected: a lookup happens only when either
					// coordinate moved by more than geo_precission.
					if (System.Math.Abs (mLastLatitude - mCurrentLatitude) > geo_precission || System.Math.Abs (mLastLongitude - mCurrentLongitude) > geo_precission) {
						mLastLatitude = mCurrentLatitude;
						mLastLongitude = mCurrentLongitude;
						var addresses = await Geocoding.Default.GetPlacemarksAsync (mCurrentLatitude, mCurrentLongitude);
						address = addresses?.FirstOrDefault ();
						mLastPlacemark = address;
						if (CTC.DEBUG) {
						Log.Debug (TAG, "CurrentLatitude is: " + mCurrentLatitude, "Current Longitude is: " + mCurrentLongitude);
						}
					} else {
						address = mLastPlacemark;
					}

				} catch (Java.IO.IOException ioException) {
					errorMessage = GetString (Resource.String.service_not_available);
					Log.Error (TAG, errorMessage, ioException);
				} catch (Java.Lang.IllegalArgumentException illegalArgumentException) {
					errorMessage = GetString (Resource.String.invalid_lat_long_used);
					Log.Error (TAG, errorMessage + ". Latitude = " + mCurrentLatitude + " Longitude = " + mCurrentLongitude, illegalArgumentException);
				}
				// As in OnConnected, a missing address is logged only when no exception already
				// explained it.
				if (address == null) {
					if (errorMessage.Length == 0) {
						errorMessage = GetString (Resource.String.no_address_found);
						Log.Error (TAG, errorMessage);
					}
				} else {
					mCity = address.Locality;
					mCountry = address.CountryName;
					mPostal_Code = address.PostalCode;
					if (mCity == null) {
						mCity = "";
					}
					if (mCountry == null) {
						mCountry = "";
					}
					if (mPostal_Code == null) {
						mPostal_Code = "";
					}
					// The same United Kingdom fallback to the sub-admin area applies here.
					if (mCountry == "United Kingdom" && mCity == "" && !string.IsNullOrEmpty(mPostal_Code)) {
						mCity = address.SubAdminArea;
					}
					Log.Info (TAG, "City = " + mCity);
					Log.Info (TAG, "Country = " + mCountry);
					Log.Info (TAG, "Postal Code = " + mPostal_Code);
				}
			
			} else {						// Location unavailable is marked by sending 0's
				if (CTC.DEBUG) {
					Log.Debug (TAG, "Location Unavailable, Sending 0");
				}
				mCurrentLongitude = 0;
				mCurrentLatitude = 0;
			}
		}

		/// <summary>
		/// These getters return 0 or "" until a fix and an address have been obtained.
		/// </summary>
		public double GetLocationLongitude()
		{
			return mCurrentLongitude;
		}

		public double GetLocationLatitude()
		{
			return mCurrentLatitude;
		}

		public string GetLocationCity()
		{
			return mCity;
		}

		public string GetLocationPostalCode()
		{
			return mPostal_Code;
		}

		public string GetLocationCountry()
		{
			return mCountry;
		}

		/// <summary>
		/// Recycles the stored status message and, on versions before Ice Cream Sandwich, removes
		/// the holder callback. It then ends the whole process with JavaSystem.Exit(0).
		/// </summary>
		protected override void OnDestroy()
		{

			if (CTC.DEBUG) {
				Log.Debug(TAG, "onDestroy");
			}

			/* Remove any status message that might be queued in the Handler */
			if (mLastStatusMessage != null) {
				mLastStatusMessage.Recycle();
				mLastStatusMessage = null;
			}

			// Only the SurfaceView path on old versions registered a holder callback that must be
			// removed.
			if (mIsValidSurface == false && Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.IceCreamSandwich) {
				ISurfaceHolder holder = ((SurfaceView) FindViewById(Resource.Id.preview_view))?.Holder;
				holder?.RemoveCallback (this);
			}

			Java.Lang.JavaSystem.Exit(0);
			base.OnDestroy();
		}

		/// <summary>
		/// Called after dialogs, back presses and surface availability. It does nothing while a
		/// result is shown; otherwise it replaces the handler, ensures the channel runs and posts
		/// the ready message to the new handler.
		/// </summary>
		public void startBackgroundThreads()
		{
			/* Do not initiate a new image analysis if we are currently awaiting one */
			if (mShowingResult)
			{
				return;
			}

			/* Stop the previous Analysis thread if necessary and start up a new one */
			stopAnalysisThread();
			startAnalysisThread();

			/* Start up the Communications Thread if necessary */
			startCommunicationsThread();

			/* Display the ready for capture message */
			mHandler?.ObtainMessage(Resource.Id.msg_avr_ready).SendToTarget();
		}

		/// <summary>
		/// Fetches the shared channel only after a stop has nulled the field, and gives it the
		/// handler current at that moment. startup runs only once privacy is acknowledged;
		/// otherwise locationAccess starts it later.
		/// </summary>
		private void startCommunicationsThread()
		{
			if (mChannelController == null)
			{
				mChannelController = ChannelController.getInstance(this, this);
				mChannelController?.setHandler(mHandler);
			}

			// Do an actual startup of the Comms only if we have permission
				if (mSharedPreferences.GetBoolean(PreferencesActivity.KEY_PRIVACY_ACKNOWLEDGED, false))
				{
					mChannelController?.startup();
				}
		}

		/// <summary>
		/// Creates a MainHandler only if none exists, so callers stop it first when they need a
		/// fresh one.
		/// </summary>
		private void startAnalysisThread()
		{
			if (mHandler == null)
			{
				mHandler = new MainHandler(this);
			}
		}

		/// <summary>
		/// Nulling the channel forces startCommunicationsThread to fetch and configure it again.
		/// </summary>
		private void stopBackgroundThreads()
		{

			if (mChannelController != null)
			{
				mChannelController.shutdown();
				mChannelController = null;
			}

			/* Stop the Analysis thread if necessary */
			stopAnalysisThread();
		}

		/// <summary>
		/// Shuts the handler down and clears the field, so startAnalysisThread creates a new one.
		/// </summary>
		private void stopAnalysisThread()
		{
			if (mHandler != null)
			{
				mHandler.shutdown();
				mHandler = null;
			}
		}

		/* Back leaves a result view, or exits when pressed twice */
		public override void OnBackPressed()
		{
			// Closes the panel. If the last result was a success, openFrontCamera closes the rear
			// camera and sets front mode, so the OnResume below opens the front camera.
			if (mShowingResult)		// Always on a success or fail screen
			{
				toggleResultView ();
				if (is_Success == true)
				{
					is_Success = false;
					openFrontCamera ();  // success and toast
				}


				// With protocol above 1 the handler is replaced, the back buttons are swapped and
				// the overlay is cleared. OnResume is called directly to rebuild the camera, and
				// initCamera then opens it on the stored texture.
				if (CTC.SERVER_PROTOCOL > 1)
				{
					/* Stop and restart the threads to flush any messages that have accumulated in the queues */
					stopAnalysisThread();
					startAnalysisThread ();
                    mbackBtn2.Visibility = ViewStates.Gone;

                    if (mLine4TypeBtn != null)
                    {
                        // Removes the click listener that the result handlers attached to the
                        // line-4 button.
                        mLine4TypeBtn.SetOnClickListener (null);
                    }

                    mOverlayView?.SetBackgroundColor(Color.Transparent);

					this.OnResume ();
					initCamera ();

					/* show all tools */
					if (!is_FrontCamera)
					{
						// Rear mode restores the capture controls; front mode keeps them hidden.
						setFlashLightButton (mFlashLightOn);
						linkView.Visibility = ViewStates.Visible;
						mbackBtn1.Visibility = ViewStates.Visible;
						mFlashLightButton.Visibility = ViewStates.Visible;
						zoom_minus.Visibility = ViewStates.Visible;
						zoom_plus.Visibility = ViewStates.Visible;
						zoom_level.Visibility = ViewStates.Visible;
						mInkColourButton.Visibility = ViewStates.Gone;
						mStatusText.Visibility = ViewStates.Visible;
					}
					else
					{
						setFlashLightButton (false);
						linkView.Visibility = ViewStates.Gone;
						mbackBtn1.Visibility = ViewStates.Gone;
						mFlashLightButton.Visibility = ViewStates.Invisible;
						zoom_minus.Visibility = ViewStates.Gone;
						zoom_plus.Visibility = ViewStates.Gone;
						zoom_level.Visibility = ViewStates.Gone;
						mInkColourButton.Visibility = ViewStates.Gone;
						mStatusText.Visibility = ViewStates.Gone;
					}

				}
				else
				{
					/* Restart the background tasks */
					this.startBackgroundThreads();
				}
			}
			else if (mExitOnBackPressed)
			{
				// A second press within the window finishes the screen and moves the task to the
				// back.
				Finish();
				MoveTaskToBack(true);
			}
			else
			{
				// The first press shows a toast and opens a one-second window in which a second
				// press exits.
				Util.GetInstance(this).toast(GetString(Resource.String.back_to_exit), ToastLength.Short);
				mExitOnBackPressed = true;

				/* Permit exit only if back is pressed twice within the toast time period */
				new Handler().PostDelayed(() => {
					mExitOnBackPressed = false;
				}, 1000);
			}
		}

		// Connect the custom menu
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.main, menu);

			// openFrontCamera and closeFrontCamera show and hide these items, so they rely on this
			// method having run first.
			menu_ = menu;
			menu_setting_ = menu_?.FindItem(Resource.Id.menu_setting);
			menu_help_ = menu_?.FindItem(Resource.Id.menu_help);             //Do not newly allocate new variable
			return base.OnCreateOptionsMenu(menu);
		}

		// Handle select events
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Intent intent= new Intent(Intent.ActionView);
			intent.AddFlags (ActivityFlags.NewDocument);

			// Help and settings both stop the channel and handler before leaving; OnResume
			// restarts them on return.
			int id_local = item.ItemId;
			if (id_local == Resource.Id.menu_help)
			{
				stopBackgroundThreads();
				StartActivity(typeof(HelpActivity));

			}
			else if (id_local == Resource.Id.menu_setting)
			{
				stopBackgroundThreads ();
				StartActivity (typeof (PreferencesActivity));
			}
			else
			{
				return base.OnOptionsItemSelected(item);
			}
			return true;
		}

		#region IMainActivity methods

		/// <summary>
		/// Returns null between stopAnalysisThread and startAnalysisThread.
		/// </summary>
		public Handler getHandler()
		{
			return mHandler;
		}

		public CameraController getCameraController()
		{
			return mCameraController;
		}

		/// <summary>
		/// Opens the camera on the given surface and configures it. A null surface throws, and a
		/// missing or already open controller returns quietly. After opening it updates the flash
		/// button, records the focus and exposure capabilities in Util, applies the display
		/// rotation and the stored zoom (default 1), and starts the preview.
		/// </summary>
		public void initCamera(object surface)
		{
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "initCamera");
			}

			if (surface == null)
			{
				throw new Java.Lang.IllegalStateException("Surface is null");
			}

			if (mCameraController == null)
			{
				if (CTC.DEBUG)
				{
					Log.Debug(TAG, "Controller is null");
				}
				return;
			}

			if (mCameraController.isOpen())
			{
				if (CTC.DEBUG)
				{
					Log.Debug(TAG, "Camera already open");
				}
				return;
			}

			/* open the camera - if the surface pointer is valid we can start the camera now, else we use the surface callback to do that later */
			try
			{
				// Before Ice Cream Sandwich the surface must be an ISurfaceHolder; later versions
				// pass the texture.
				if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.IceCreamSandwich)
				{
					mCameraController.openWithHolder((ISurfaceHolder)surface);
				}
				else
				{
					mCameraController.openWithTexture(surface);
				}
			}
			catch (IOException exception)
			{
				// An IOException is logged and, if camera permission is denied, the permission
				// dialog is shown; execution then continues with the setup below. A
				// RuntimeException takes the same permission check but returns.
				Log.Warn(TAG, exception);
				if (ContextCompat.CheckSelfPermission (this, Android.Manifest.Permission.Camera) == Permission.Denied) {
					checkCameraPermission ();
				}
			}
			catch (RuntimeException e) // Some devices, such as Nexus 10 (rooted, Lolilpop 5.1.1) will complain about java.lang.OutOfMemoryError
			{
				Log.Warn(TAG, e);
				if (ContextCompat.CheckSelfPermission (this, Android.Manifest.Permission.Camera) == Permission.Denied) {
					checkCameraPermission ();
				}
				return;
			}

			/* do flash call after camera open, otherwise app can crash on some devices, e.g. Nexus 4 with ROM 4.4.2 and Open GApps */
			if (mCameraController.isFlashLightSupported() && !mShowingResult)
			{
				// The flash button is shown only when flash is supported and no result is on
				// screen, and only in rear mode.
				setFlashLightButton(mFlashLightOn);

				if (!is_FrontCamera)
				{
					mFlashLightButton.Visibility = ViewStates.Visible;
				}
				mInkColourButton.Visibility = ViewStates.Gone;
			}

			/* Check for continuous focus support */
			mUtil?.setContinuousFocusSupported(mCameraController.isContinuousFocusSupported());

			/* And exposure compensation support */
			mUtil?.setExposureCompensationSupported(mCameraController.isExposureCompensationSupported());

			/* Apply the current display orientation */
			setCameraOrientation(WindowManager.DefaultDisplay.Rotation);

			/* Read the default zoom setting */
			int default_zoom_level = Util.parseAsInt(PreferenceManager.GetDefaultSharedPreferences(this).GetString(PreferencesActivity.KEY_ZOOM, "1"));

			/* Apply the zoom level */
			mCameraController.setZoom_Landerix(default_zoom_level);

			/* open preview */
			mCameraController.startPreview();
		}

		/// <summary>
		/// The camera and the icon are updated only while a controller exists. mFlashLightOn is not
		/// changed here.
		/// </summary>
		private void setFlashLightButton(bool on)
		{
			if (mCameraController != null)
			{
				mCameraController.setFlashLight(on);
				mFlashLightButton.SetImageDrawable(main_activity.Resources.GetDrawable(on ? Resource.Drawable.flashlightbtn : Resource.Drawable.flashlight_off));
			}
		}

		/// <summary>
		/// A null orientation, or any value not in the switch, leaves the rotation at 0 degrees.
		/// </summary>
		private void setCameraOrientation(SurfaceOrientation? orientation)
		{
			/* Camera orientation is defined as: "0" for landscape mode, "90" for portrait mode, "180" for landscape-reverse, "270" for portrait-reverse" */
			int degree_rotation = 0;

			/* Convert the device orientation to our camera orientation */
			if (orientation != null)
			{
				switch (orientation)
				{
					case SurfaceOrientation.Rotation0:
						{
							degree_rotation = 0;
							break;
						}
					case SurfaceOrientation.Rotation90:
						{
							degree_rotation = 90;
							break;
						}
					case SurfaceOrientation.Rotation180:
						{
							degree_rotation = 180;
							break;
						}
					case SurfaceOrientation.Rotation270:
						{
							degree_rotation = 270;
							break;
						}
				}
			}

			/* Perform the rotation */
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "Display rotation: " + degree_rotation.ToString());
			}
			
			mCameraController?.setOrientation(degree_rotation);
		}


		#endregion

		#region Dialogs

		/// <summary>
		/// Built on the static main_activity. OK only dismisses it, and it cannot be cancelled by
		/// tapping outside.
		/// </summary>
		private void alert(string title, string message)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(main_activity);
			builder.SetTitle(title);
			builder.SetMessage(message);
			builder.SetCancelable(false);
			builder.SetNeutralButton(Resource.String.alert_ok, (sender, args)=> {});
			Util.wrapAlert(builder.Show());
		}

		/// <summary>
		/// Close finishes the activity, while OK only dismisses the dialog.
		/// </summary>
		private void alertFatal(string title, string message)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(main_activity);
			builder.SetTitle(title);
			builder.SetMessage(message);
			builder.SetCancelable(false);
			builder.SetNeutralButton(Resource.String.alert_close, (sender, args) =>
			{
				Finish();
			});
			builder.SetPositiveButton(Resource.String.alert_ok, (sender, args) =>
			{
				/* noop */
			});
			Util.wrapAlert(builder.Show());
		}

		/// <summary>
		/// Stops the channel and handler and blacks out the preview. OK requests camera permission
		/// with request code 2 and restarts the background work; Close finishes the screen.
		/// </summary>
		private void checkCameraPermission()
		{
			this.stopBackgroundThreads();
			mOverlayView?.SetBackgroundColor(Color.Black);

			string title = this.GetString(Resource.String.alert_camera_title);
			string message = this.GetString(Resource.String.missing_camera_permission);

			AlertDialog.Builder builder = new AlertDialog.Builder(main_activity);

			builder.SetTitle (title);
			builder.SetMessage (message);
			builder.SetCancelable (false);

			builder.SetNeutralButton (Resource.String.alert_close, (sender, args) => {
				Finish ();
			});
			builder.SetPositiveButton (Resource.String.alert_ok, (sender, args) => {
				ActivityCompat.RequestPermissions (this, new string[] { Android.Manifest.Permission.Camera }, 2);
				this.startBackgroundThreads ();
				mOverlayView?.SetBackgroundColor(Color.Transparent);
			});

			Util.wrapAlert(builder.Show());

		}

		/// <summary>
		/// Asks for the email first when none is stored, then either prompts for location
		/// permission or, if it is already granted, records access directly. The permission answer
		/// arrives later through OnRequestPermissionsResult, which calls locationAccess.
		/// </summary>
		private void alertPrivacy()
		{
			if (mSharedPreferences?.GetString(PreferencesActivity.KEY_USER_EMAIL, string.Empty) == string.Empty) {
				alertUserEmail ();
			}
			if (ContextCompat.CheckSelfPermission (this, Android.Manifest.Permission.AccessFineLocation) != Permission.Granted) {
				ActivityCompat.RequestPermissions (this, new string[] { Android.Manifest.Permission.AccessFineLocation }, REQUEST_LOCATION_PERMISSION);
			} else {
				locationAccess (true);
			}
		}

		/// <summary>
		/// Stores the location answer and marks privacy as acknowledged whatever the answer. It
		/// then starts the channel if one exists, since the acknowledgement check in
		/// startCommunicationsThread now passes.
		/// </summary>
		private void locationAccess(bool permission)
		{
			var edit_session = mSharedPreferences?.Edit();
			edit_session?.PutBoolean (PreferencesActivity.KEY_PRIVACY_LOCATION, permission);
			edit_session?.PutBoolean (PreferencesActivity.KEY_PRIVACY_ACKNOWLEDGED, true);
			edit_session?.Apply ();
			if (mChannelController != null)
			{
				mChannelController.startup();
			}
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			// Any other request code, such as the camera request, stores location as off: its
			// result is not a location answer.
			if (requestCode != REQUEST_LOCATION_PERMISSION) {
				locationAccess (false);
				return;
			}
			// An empty result array, as when the prompt is dismissed, counts as a refusal just as
			// a denial does.
			if (grantResults.Length != 1 || grantResults [0] != Permission.Granted) {
				locationAccess (false);
			} else {
				locationAccess (true);
			}
		}

		/// <summary>
		/// Stops background work and offers Close, which finishes the screen, or an update button
		/// that opens the app's store listing through an ACTION_VIEW intent.
		/// </summary>
		public void alertVersion(string title, string message)
		{
			this.stopBackgroundThreads();

			AlertDialog.Builder builder = new AlertDialog.Builder(this);

			builder.SetTitle (title);
			builder.SetMessage (message);
			builder.SetCancelable (false);
			builder.SetNegativeButton (Resource.String.alert_close, (sender, args) => {
				Finish ();
			});
			builder.SetPositiveButton (Resource.String.alert_app_update, (sender, args) => {
				/* Launch the Google Play version */
				Android.Net.Uri storeUri = Android.Net.Uri.Parse (googlePlayAppLink);
				Intent newIntent = new Intent(Intent.ActionView, storeUri);
				this.StartActivity(newIntent);
			});

			Util.wrapAlert(builder.Show());
		}

		/// <summary>
		/// Stops background work while the dialog is up; both buttons restart it. The preference
		/// editor is obtained before the dialog and reused inside the button handlers.
		/// </summary>
		public void alertUserEmail()
		{
			var edit_session = mSharedPreferences?.Edit();
			this.stopBackgroundThreads();
			AlertDialog.Builder builder = new AlertDialog.Builder(this);
			EditText userEmailText = new EditText(this);
			// Plain visible text without suggestions, so the keyboard offers no word completions
			// for the address.
			userEmailText.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword | Android.Text.InputTypes.TextFlagNoSuggestions;
			builder.SetTitle (Resource.String.alert_email_title);
			builder.SetMessage (Resource.String.alert_email_message);
			builder.SetView (userEmailText);
			/* Prevent this dialog from being closed unless I say so! */
			builder.SetCancelable (false);
			builder.SetNegativeButton(Resource.String.alert_cancel, (sender, args) => {
				// Cancel stores an empty email, so OnCreate prompts again on the next launch.
				edit_session?.PutString(PreferencesActivity.KEY_USER_EMAIL, string.Empty);
				edit_session?.Apply();
				this.startBackgroundThreads();
			});

			builder.SetPositiveButton (Resource.String.alert_ok, (sender, args) => {
				if (!string.IsNullOrEmpty(userEmailText?.Text?.ToString())){	        // A user email was entered
					if (CTC.DEBUG)
						Log.Debug(TAG, "email5" + userEmailText.Text.ToString());
					
					/* Store the entered email address */
                    edit_session.PutString(PreferencesActivity.KEY_USER_EMAIL, userEmailText.Text.ToString().Replace(" ", ""));
					edit_session.Apply();

					if (!string.IsNullOrEmpty (userEmailText.Text.ToString ())) {
						// email_new is lowercased here, while the stored value has only its spaces
						// removed; getEmail lowercases the stored value later.
						email_new = userEmailText.Text.ToString ().Replace (" ", "").ToLower ();
					}
					// isLegalEmail re-reads and normalises the stored address and may clear it
					// with a dialog.
					isLegalEmail ();
					this.startBackgroundThreads (); /* Restart the background tasks */

					if("" != email_new)
					{
						// A non-empty address is reported to the server and then treated as the
						// known address.
						ChannelController.getInstance()?.ConnectionResponseRequired();	// And better let the server know what's going on!
						email_old = email_new;
					}
                }
                else
                {
                    this.startBackgroundThreads(); /* Restart the background tasks */
                }
			});

			Util.wrapAlert(builder.Show());
		}

		#endregion

		/* CommunicationsThread status messages are retrieved by the main UI thread from a Handler */
		public void updateProgress(int progressPercent)
		{
			// Forwards the percentage to the overlay's progress display.
			mOverlayView?.updateProgress(progressPercent);
		}

		/// <summary>
		/// Shows the link-failure icon and text, preferring the server-supplied msg_static_2 over
		/// the local string, and marks the text volatile. time_counter goes 0 to 1 on the first
		/// error, schedules one retry and jumps to 2, so later errors (3, 4 and so on) retry
		/// nothing until handleIndication resets it on reconnection.
		/// </summary>
		public void handleNetworkError(string title, string message)
		{
			linkView?.SetImageResource(Resource.Drawable.link_fail);  // Colour flash all the time to indicate lack of link

			if ((ConfigurationRequestCommand.msg_static_2 != null) && (ConfigurationRequestCommand.msg_static_2 != ""))
			{
				str_link_off = ConfigurationRequestCommand.msg_static_2;
			}
			else
			{
				str_link_off = GetString (Resource.String.error_network_comms);
			}
			mStatusText?.SetText (str_link_off, TextView.BufferType.Normal);

			mDisplayingVolatileMessage = true;
			time_counter++;

			if (time_counter == 1) // Implementing 1st warning as a retry
			{
				time_counter++;
				// The retry runs on a pool thread because it sleeps for three seconds.
				ThreadPool.QueueUserWorkItem(o => retryConnection());		// Up a thread for the main connection runnable
			}
		}


		/// <summary>
		/// Shuts the channel down, waits three seconds, sets the rerun and stopped flags, then
		/// starts it again. It runs off the UI thread.
		/// </summary>
		private void retryConnection()
		{
			mChannelController?.shutdown();
			Java.Lang.Thread.Sleep(3000);      // Allow time to tear down properly, like where Wifi is experiencing weak signal

			// A little bit of stop, start tidying
			if (mChannelController != null)
			{
				mChannelController.mReRun = true;
				mChannelController.mStopped = false;
			}
			mChannelController?.startup();
		}

		/// <summary>
		/// Shows only the message as a short toast.
		/// </summary>
		public void handleNetworkWarning(string title, string message)
		{
			mUtil?.toast(message, ToastLength.Short);
		}

		/// <summary>
		/// First reflects the channel's connection state: connected restores the normal icon,
		/// resets the retry counter and clears the volatile flag, while disconnected shows the
		/// failure icon and text. It then dispatches on message.What. Updates to the status text
		/// are suppressed while a volatile message is showing.
		/// </summary>
		public void handleIndication(Message message)
		{
			if (mChannelController != null) {
				if (mChannelController.is_connected ()) {
					linkView?.SetImageResource (Resource.Drawable.icon42test02);
					time_counter = 0;
					mChannelController.mReRun = false;
					mDisplayingVolatileMessage = false;
					// Pauses the calling thread for 100 ms.
					Java.Lang.Thread.Sleep (100);
				} else {
					linkView?.SetImageResource (Resource.Drawable.link_fail);
					if ((ConfigurationRequestCommand.msg_static_2 != null) && (ConfigurationRequestCommand.msg_static_2 != "")) {
						str_link_off = ConfigurationRequestCommand.msg_static_2;
					}
					mStatusText?.SetText (str_link_off, TextView.BufferType.Normal);
					mDisplayingVolatileMessage = true;
				}
			}
			/* Propogate runtime status update subject to one caveat - do not update the status text
			 * view if we are displaying a volatile message */
			string line_run_down = null;
			switch (message.What) {
			case Resource.Integer.msg_state_focusing:
			case Resource.Id.msg_avr_ready: 	/* Ready for capture */
				{
					// Work is done only when the incoming message is not the stored reference. It
					// hides the progress, refreshes the flash button and reopens the camera if the
					// surface is valid and no result is shown.
					if (message != mLastStatusMessage) {
						mOverlayView?.updateProgress (CameraOverlayView.PROGRESS_HIDDEN);
						if (!mShowingResult && (mCameraController != null)) {
							if (mCameraController.isFlashLightSupported ()) {
								setFlashLightButton (mFlashLightOn);
								if (!is_FrontCamera) {
									mFlashLightButton.Visibility = ViewStates.Visible;
								}
							}
							if (mIsValidSurface) {
								mOverlayView?.SetBackgroundColor (Color.Transparent);
								initCamera ();
							}
						}
					}
					// The ready text comes from the server configuration, as do the other status
					// texts below.
					line_run_down = ConfigurationRequestCommand.msg_static_3;

					if (!mDisplayingVolatileMessage) {
						mStatusText?.SetText (line_run_down, TextView.BufferType.Normal);
					}
					if (mLastStatusMessage != null) {
						mLastStatusMessage.Recycle (); /* Remove the previous status message if necessary */
					}
					// A copy is kept because the looper recycles the original message after
					// dispatch.
					mLastStatusMessage = Message.Obtain (message); /* Reference the latest status message */
				}
				break;
			case Resource.Id.msg_avr_failed: 		/* Analysis failed */
				{
					if (message != mLastStatusMessage) {
						mOverlayView?.updateProgress (0); /* Update the progress indication to the default value */
					}
					line_run_down = ConfigurationRequestCommand.msg_static_6;       // Messages are shared between MainActivity and ChannelController

					if (!mDisplayingVolatileMessage) {
						mStatusText?.SetText (line_run_down, TextView.BufferType.Normal);
					}
					if (mLastStatusMessage != null) {
						mLastStatusMessage.Recycle (); /* Remove the previous status message if necessary */
					}
					mLastStatusMessage = Message.Obtain (message); /* Reference the latest status message */
				}
				break;
			// The sound plays on each of these messages. The first one also stops the overlay,
			// closes the camera and hides the capture controls.
			case Resource.Integer.msg_state_uploading: 	/* Analysis succeeded */
				{
					/* Play a sound EVERY TIME the analysis succeeds */
					mMediaController?.playAudio ();

					if (message != mLastStatusMessage) {
						mOverlayView?.updateProgress (0); /* Update the progress indication to the default value */
						if ((mCameraController != null)) {
							if (mCameraController.isFlashLightSupported ()) {
								setFlashLightButton (false);
								mFlashLightButton.Visibility = ViewStates.Invisible;
							}
							mOverlayView?.stopUpdate ();
							mOverlayView?.SetBackgroundColor (Color.Black);
							mCameraController.stopPreview ();
							mCameraController.close ();
						}
						mInkColourButton.Visibility = ViewStates.Gone;
						zoom_minus.Visibility = ViewStates.Invisible;
						zoom_plus.Visibility = ViewStates.Invisible;
						zoom_level.Visibility = ViewStates.Invisible;
						linkView.Visibility = ViewStates.Gone;
					}
					// Arg1 and Arg2 give staged progress. Example: Arg1 2 and Arg2 5 show
					// msg_static_4 followed by " 2 of 5"; Arg1 of 0 shows the bare text.
					if (message.Arg1 > 0) {
						line_run_down = ConfigurationRequestCommand.msg_static_4 + " " + message.Arg1.ToString () + " of " + message.Arg2.ToString ();
					} else {
						line_run_down = ConfigurationRequestCommand.msg_static_4;
					}

					if (!mDisplayingVolatileMessage) {
						// Set out staged progress here
						mStatusText?.SetText (line_run_down, TextView.BufferType.Normal);
					}
					if (mLastStatusMessage != null) {
						mLastStatusMessage.Recycle (); /* Remove the previous status message if necessary */
					}
					mLastStatusMessage = Message.Obtain (message); /* Reference the latest status message */
				}
				break;
			case Resource.Id.msg_avr_check_connection:	/* Connection check */
				// Marks the text volatile so later status updates do not overwrite it until a
				// compression message or a connected indication clears the flag.
				mDisplayingVolatileMessage = true;
				mStatusText?.SetText(ConfigurationRequestCommand.msg_static_1, TextView.BufferType.Normal);		// Set at System Start
				break;
			case Resource.Id.msg_avr_compression:	/* Image is being compressed for transfer */
				mDisplayingVolatileMessage = false;
				break;
			case Resource.Id.msg_avr_focus_failed:	/* Autofocus failed (continous focus is enabled) */
				// Shows the hint only once, and only when continuous focus is turned off in
				// preferences even though the device supports it.
				if (!mFocusHasFailed && !mSharedPreferences.GetBoolean (PreferencesActivity.KEY_CAMERA_ENABLE_CONTINUOUS_FOCUS, false) && mUtil.isContinuousFocusSupported ()) {
					mFocusHasFailed = true;
					alert (GetString (Resource.String.alert_camera_title_2), GetString (Resource.String.alert_camera_errorhint_2));
				}
				break;
			case Resource.Id.fatal_error_android_version:
				// The fatal dialog includes the device id from Util; Close finishes the screen.
				alertFatal (GetString (Resource.String.alert_init_error), string.Format (GetString (Resource.String.error_init_imei), mUtil?.getDeviceId ()));
				break;
			default:					// Clear the screen for the various states to be represented there
				// Any other code is passed to the overlay to show as feedback.
				mOverlayView?.handleFeedback (message.What);
				break;
			}
		}

		public void handleResult(AnalysisJob job)
		{
			/* Ignore incoming results if we are already showing a result */
			if (mShowingResult)
			{
				return;
			}

			/* Update the result view overlay */
			toggleResultView();

			/* Stop the Analysis thread if necessary */
			if (CTC.SERVER_PROTOCOL > 1)
			{
				/* Stop and restart the Analysis threads to flush any messages that have accumulated in the queues */
				stopAnalysisThread();
			}
			else
			{
				/* Stop the background tasks */
				stopBackgroundThreads();
			}

			/* Hide all buttons from the UI to prevent any clicking errors */
			mResultView?.SetBackgroundColor(Color.Black);
			// Link and preview-back buttons are hidden and the panel's own back button is shown.
			linkView.Visibility = ViewStates.Gone;     // Replace the blank icon there
			mbackBtn1.Visibility = ViewStates.Gone;

			mbackBtn2.Visibility = ViewStates.Visible;

			/* Find the view that will host the countermark bitmap preview image */
			ImageView tempImageView = (ImageView)this.FindViewById(Resource.Id.res_img);

			/* Fetch the countermark image */
			Bitmap viewImage = job.getDisplayCountermarkBitmap();

			/* Hide the overlay */
			mOverlayView?.SetBackgroundColor(Color.Black);

			/* Display the countermark bitmap preview image in the image view */
			if (viewImage != null)
			{
				tempImageView.SetImageBitmap(viewImage);
				tempImageView.Visibility = ViewStates.Visible;
			}
			else
			{
				tempImageView.Visibility = ViewStates.Gone;
			}

			/* Clear any existing results text */
			mLine1Type.Text = "";
			mLine2Type.Text = "";
			mLine3Type.Text = "";
			mLine4Type.Text = "";
            
			mLine4TypeBtn.Visibility =  ViewStates.Gone;
			mLine1Type.Visibility = ViewStates.Visible;
			mLine2Type.Visibility = ViewStates.Visible;
			mLine3Type.Visibility = ViewStates.Visible;
			mLine4Type.Visibility = ViewStates.Visible;

#region CommandResult Message Handling
			/* Update the text if a result was obtained via the V command */
			CommandResult results = job.getResult();

 			// msg_id, the URL and the popup texts come from static fields of ValidationCommand,
 			// not from the job, so they reflect the most recently parsed response.
 			if (results != null)
			{
				// Clears any earlier success; only case 30 below sets it again.
				is_Success = false;
				success_job = null;
				int line_4_type = ValidationCommand.msg_line_4_type;    // Filtered
				int msg_id = ValidationCommand.msg_id;
				string line_4_url = ValidationCommand.msg_line_4_url;
				string param_1 = ValidationCommand.msg_param_1;
				string alert_title_text = ValidationCommand.msg_popup_title;
				string alert_line1_text = ValidationCommand.msg_popup_line_1;
				string alert_line2_text = ValidationCommand.msg_popup_line_2;

				string str = results.getLine1Type();
				if (str != null)
				{
					mLine1Type.Text = str;
				}
				str = results.getLine2Type();
				if (str != null)
				{
					mLine2Type.Text = str;
				}
				str = results.getLine3Type();
				if (str != null)
				{
					mLine3Type.Text = str;
				}
				str = results.getLine4Type();
				if (str != null)
				{
					mLine4Type.Text = str;
				}

				// A blank result with an id other than 30 calls OnBackPressed immediately. Because
				// mShowingResult is now true, that closes the panel again, and the rest of this
				// method still runs.
				if(("" == mLine1Type.Text) && ("" == mLine2Type.Text) && ("" == mLine3Type.Text) && ("" == mLine4Type.Text) && (30 != msg_id))		// Nothing matched because blank screen, where success packets aren't for text display
				{
					this.OnBackPressed();
				}

				Linkify.AddLinks(mLine4Type, MatchOptions.WebUrls);     // Won't automatically add https - will add http though
				Android.Net.Uri line_4_uri = Android.Net.Uri.Parse (line_4_url);
				if (!line_4_url.StartsWith ("http://") && !line_4_url.StartsWith ("https://"))
				{
					line_4_uri = Android.Net.Uri.Parse ("http://" + line_4_url);
				}
				Intent line_4_intent = new Intent(Intent.ActionView, line_4_uri);
				line_4_intent.SetFlags(ActivityFlags.NewDocument);

				// Handle the message ID
				switch (msg_id)
				{
				case 1:		// Information
				{
					mLine4TypeBtn.Text = mLine4Type.Text;
					mLine4Type.Visibility = ViewStates.Gone;
					mLine4TypeBtn.Visibility =  ViewStates.Visible;
					mLine4TypeBtn.Click += (object sender, EventArgs e) => {
						alertInfoPrivacy (alert_title_text, alert_line1_text + "\n\n" + alert_line2_text, line_4_intent);					// New alert instead of header text embedded in c string
					};
				}
				// return skips the line-4 type switch below for ids 1 and 30.
				return;
				// Success hides all text and remembers the job for the face stage. param_1 must be
				// integer text, or int.Parse throws.
				case 30:	// Success
				{
					tempImageView.Visibility = ViewStates.Gone;
					mLine4TypeBtn.Visibility = ViewStates.Gone;
					mLine1Type.Visibility = ViewStates.Gone;
					mLine2Type.Visibility = ViewStates.Gone;
					mLine3Type.Visibility = ViewStates.Gone;
					mLine4Type.Visibility = ViewStates.Gone;

					// The job is kept so handleFaceResult can show its bitmap after the
					// front-camera capture. The dialog's OK leads through OnBackPressed to
					// openFrontCamera.
					is_Success = true;
					success_job = job;
					link_key = int.Parse(param_1);
					alertWarningPrivacy (alert_title_text, alert_line1_text + "\n\n" + alert_line2_text);
				}
				return;
				}

				switch (line_4_type)		// Handle the line 4 type
				{
				case (int)Countermark_Response_Message.Types.Msg_Line_4_Type_Type.ButtonUrl:		// General website
				{
					if(31 == msg_id)		// Map link
					{
						if (!line_4_url.StartsWith ("http://") && !line_4_url.StartsWith ("https://"))
						{
							if (line_4_url.Contains ("/"))
							{
								mLine4Type.Text = "Go to website: http://" + line_4_url.Substring(0, line_4_url.IndexOf("/"));
							}
							else
							{
								mLine4Type.Text = "Go to website: http://" + line_4_url;
							}
						}
						else 
						{
							var website = line_4_url.Substring (line_4_url.IndexOf ("/") + 2);
							if (website.Contains ("/"))
							{
								website = line_4_url.Substring (0, line_4_url.IndexOf ("/")) + "//" + website.Substring(0, website.IndexOf("/"));
							}
							else
							{
								website = line_4_url;
							}
							mLine4Type.Text = "Go to website: " + website;
						}
					}

					mLine4TypeBtn.Text = mLine4Type.Text;
					mLine4Type.Visibility = ViewStates.Gone;
					mLine4TypeBtn.Visibility = ViewStates.Visible;
					// The button opens the normalised URL built above.
					mLine4TypeBtn.Click += (object sender, EventArgs e) => {
						this.StartActivity(line_4_intent);     // Starting new activities within a parent activity is not permitted by Android GUI rules
					};
				}
				break;
				case (int)Countermark_Response_Message.Types.Msg_Line_4_Type_Type.ButtonPermissions:     // Launches Settings Activity
				{
					mLine4TypeBtn.Text = mLine4Type.Text;
					mLine4Type.Visibility = ViewStates.Gone;
					mLine4TypeBtn.Visibility = ViewStates.Visible;
					mLine4TypeBtn.Click += (object sender, EventArgs e) => {
						StartActivity (typeof (PreferencesActivity));
					};
				}
				break;
				case (int)Countermark_Response_Message.Types.Msg_Line_4_Type_Type.ButtonHelp:     // Launches Help Activity
				{
					mLine4TypeBtn.Text = mLine4Type.Text;
					mLine4Type.Visibility = ViewStates.Gone;
					mLine4TypeBtn.Visibility = ViewStates.Visible;
					mLine4TypeBtn.Click += (object sender, EventArgs e) => {
						StartActivity (typeof (HelpActivity));
					};
				}
				break;
				default:
				{
					// Any other type leaves all four lines as plain text with no button.
					mLine4TypeBtn.Visibility = ViewStates.Gone;
					mLine1Type.Visibility = ViewStates.Visible;
					mLine2Type.Visibility = ViewStates.Visible;
					mLine3Type.Visibility = ViewStates.Visible;
					mLine4Type.Visibility = ViewStates.Visible;
				}
				break;
				}
			}
#endregion
		}

		/// <summary>
		/// Flips mShowingResult and swaps the panel and the preview overlay. The face view is
		/// always hidden. In both directions the flash, ink-colour and zoom controls end hidden;
		/// callers such as OnBackPressed show the ones they need afterwards.
		/// </summary>
		private void toggleResultView()
		{
			faceView.Visibility = ViewStates.Gone;

			if (mShowingResult)
			{
				this.mResultView.Visibility = ViewStates.Gone;
				mOverlayView.Visibility = ViewStates.Visible;
				mStatusText.Visibility = ViewStates.Visible;
				if (mCameraController != null)
				{
					if (mCameraController.isFlashLightSupported())
					{
						setFlashLightButton(mFlashLightOn);
						mFlashLightButton.Visibility = ViewStates.Invisible;
					}
				}

				mInkColourButton.Visibility = ViewStates.Gone;
				zoom_minus.Visibility = ViewStates.Invisible;
				zoom_plus.Visibility = ViewStates.Invisible;
				zoom_level.Visibility = ViewStates.Invisible;

				mShowingResult = false;

			}
			else
			{
				this.mResultView.Visibility = ViewStates.Visible;
				mOverlayView.Visibility = ViewStates.Gone;
				mStatusText.Visibility = ViewStates.Gone;
				if (mCameraController != null)
				{
					if (mCameraController.isFlashLightSupported())
					{
						setFlashLightButton(false);
						mFlashLightButton.Visibility = ViewStates.Invisible;
					}
				}
				mInkColourButton.Visibility = ViewStates.Gone;
				zoom_minus.Visibility = ViewStates.Invisible;
				zoom_plus.Visibility = ViewStates.Invisible;
				zoom_level.Visibility = ViewStates.Invisible;

				mShowingResult = true;
			}
		}

		/// <summary>
		/// Only when soak matches SoakPwd: it keeps the screen on, shows the diagnostic views and
		/// schedules one automatic back press. Example: an interval of 5 posts the thread start
		/// after 5000 ms, and the thread's 1-second sleep puts the back press at about 6 seconds.
		/// </summary>
		public void SoakTest()
		{
			if (soak == SoakPwd)
			{
				Window?.AddFlags(WindowManagerFlags.KeepScreenOn);
				mdebug_activated.Visibility = ViewStates.Visible;
				mtemperature.Visibility = ViewStates.Visible;
				mtxtBatteryStatus.Visibility = ViewStates.Visible;
				mtxtBatteryLevel.Visibility = ViewStates.Visible;
				Java.Lang.Thread waitThread = new Java.Lang.Thread(waitHandler);
				new Handler().PostDelayed(() =>
				{
					waitThread.Start();
				}, debug_time_interval * 1000);
			}
			else
			{
				mdebug_activated.Visibility = ViewStates.Gone;
				mtemperature.Visibility = ViewStates.Gone;
				mtxtBatteryStatus.Visibility = ViewStates.Gone;
				mtxtBatteryLevel.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Runs on its own Java thread, so the back press is marshalled onto the UI thread.
		/// </summary>
		private void waitHandler()
		{
			Java.Lang.Thread.Sleep(1000);
			RunOnUiThread(goBackHandler);
		}

		private void goBackHandler()
		{
			OnBackPressed();
		}

		#region Sensor event methods

		public void onAccuracyChanged(Sensor sensor, int accuracy)
		{
		}

		#endregion

		#region Surface holder callback methods

		public void SurfaceCreated(ISurfaceHolder holder)
		{
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "surfaceCreated");
			}
		}

		/// <summary>
		/// The surface counts as valid on its first change rather than on creation, and the camera
		/// opens then. Later change events while valid are ignored.
		/// </summary>
		public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Android.Graphics.Format format, int width, int height)
		{
			Android.Util.Log.Debug("Test", "Test.SurfaceChanged: format = " + format.ToString() + ", width = " + width.ToString () + ", height = " + height.ToString ());

			if (CTC.DEBUG)
			{
				Log.Warn(TAG, "surfaceChanged");
			}

			/* Calling initCamera() on surface creation appears to cause a delayed surfacechanged event on the Nexus 4 */
			if (holder != null && !mIsValidSurface)
			{
				mIsValidSurface = true;
				this.initCamera (holder);
			}
		}

		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "surfaceDestroyed");
			}

			// OnResume registers the holder callback again while the surface is invalid.
			mIsValidSurface = false;
		}

		#endregion

		#region TextureView

		/* Added to support TextureView on Gingerbread+ - note that surfaceDestroyed() will not be called on these versions */

		public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
		{
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "onSurfaceTextureAvailable");
			}

			/* Calling initCamera() on surface creation appears to cause a delayed surfacechanged event on the Nexus 4 */
			if (surface != null && !main_activity.mIsValidSurface)
			{
				// The check reads the static instance's flag. On the first available texture the
				// background work starts, the texture is stored and the camera is opened on it.
				startBackgroundThreads();
				mSurface = surface;
				mIsValidSurface = true;
				this.initCamera ();
			}
		}

		/// <summary>
		/// Opens the camera through the static instance on the stored texture; it does nothing
		/// while no texture is stored.
		/// </summary>
		public void initCamera()
		{
			if (mSurface != null)
			{
				main_activity?.initCamera(mSurface);
			}
		}

		/* Ignored events - we can implement one or more of these "if necessary" */
		public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
		{
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "onSurfaceTextureSizeChanged");
			}
		}

		public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
		{
			if (CTC.DEBUG)
			{
				Log.Debug(TAG, "onSurfaceTextureDestroyed");
			}

			// Stops the channel and handler and forgets the texture, so the next available texture
			// restarts everything.
			stopBackgroundThreads();
			mIsValidSurface = false;
			mSurface = null;

			// Returning false tells the TextureView not to release the SurfaceTexture itself.
			return false;
		}

		public void OnSurfaceTextureUpdated(SurfaceTexture surface)
		{
		}

		#endregion

		#region Sensor Events

		/* Sensor Event Listener */

		public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
		{
		}

		/* when the orientation sensors detect a configuration change, set the preview orientation appropriately */
		public void OnSensorChanged(SensorEvent e)
		{
			// The sensor values are not read; each event only prompts a comparison of the current
			// display rotation.
			SurfaceOrientation? new_rotation = WindowManager?.DefaultDisplay?.Rotation;

			/* Ignore the event if the rotation hasn't changed */
			if (new_rotation != mCurrentRotation)
			{
				// mCurrentRotation advances only when the change is applied, so a rotation seen
				// while locked is applied once the lock is lifted.
				if (!mLockOrientation && (mCameraController != null))
				{
					mCurrentRotation = new_rotation;
					this.setCameraOrientation(new_rotation);
				}
			}
		}
		#endregion

		#region Front camera handling and result capture

		/// <summary>
		/// Stops the handler, sets front mode and closes the rear camera, so the next OnResume
		/// builds a controller for the front camera. Outside raw-image mode the stored zoom becomes
		/// 2. The guide bars and the settings and help menu items are hidden.
		/// </summary>
		public bool openFrontCamera()
		{

			/* Stop the Analysis thread if necessary */
			stopAnalysisThread();
			is_FrontCamera = true;			// Set user mode flag for the front camera

			if (mCameraController != null)
			{
				mCameraController.stopPreview();
				mCameraController.close();
				mCameraController = null;
			}
			if (!is_RawImage) {
				// Only the preference is written; new_zoom keeps the rear value that
				// closeFrontCamera stores back.
				mSharedPreferences?.Edit ()?.PutString (PreferencesActivity.KEY_ZOOM, System.Convert.ToString (2))?.Apply ();
			}
			left_guide_bar.Visibility = ViewStates.Gone;
			left_guide_bar_in.Visibility = ViewStates.Gone;
			right_guide_bar.Visibility = ViewStates.Gone;
			right_guide_bar_in.Visibility = ViewStates.Gone;

			menu_setting_.SetVisible (false);
			menu_help_.SetVisible (false);
			return true;
		}

		public void closeFrontCamera(AnalysisJob job)
		{
			try
			{
				// Face images are saved only when KEY_FACE_CHECK holds face_check_setting, which
				// the soak options set. Any failure to save is swallowed.
				if ("face_check_setting" == mSharedPreferences?.GetString(PreferencesActivity.KEY_FACE_CHECK, GetString(Resource.String.face_check_default)))
				{
					index_face++;
					job.saveImage(index_face, "face_test");
				}
			}
			catch
			{
				// Save errors are logged only in debug builds; the flow continues regardless.
				if (CTC.DEBUG)
				{
					Log.Warn(TAG, "Save face image to mobile error.");
				}
			}

			/* Stop the Analysis thread if necessary */
			stopAnalysisThread();

			// Returning to rear mode makes the next OnResume build a rear-camera controller.
			is_FrontCamera = false;			// Set user mode flag for the rear camera

			if (mCameraController != null)
			{
				mCameraController.stopPreview();
				mCameraController.close();
				mCameraController = null;
			}
			if (!is_RawImage) {
				// Puts back the rear zoom that openFrontCamera replaced with 2, except in
				// raw-image mode.
				mSharedPreferences?.Edit ()?.PutString (PreferencesActivity.KEY_ZOOM, System.Convert.ToString ((int)new_zoom))?.Apply ();
			}
			left_guide_bar.Visibility = ViewStates.Visible;
			left_guide_bar_in.Visibility = ViewStates.Visible;
			right_guide_bar.Visibility = ViewStates.Visible;
			right_guide_bar_in.Visibility = ViewStates.Visible;

			menu_setting_.SetVisible (true);
			menu_help_.SetVisible (true);

			// The face job's response is shown through the same result panel.
			this.handleFaceResult(job);
		}

		/// <summary>
		/// Like handleResult, but the bitmap comes from success_job, the earlier success, and every
		/// id goes through one switch. Id 30 keeps success_job and is_Success, so another
		/// front-camera round follows the dialog, while id 1 and all other ids clear them.
		/// </summary>
		public void handleFaceResult(AnalysisJob job)
		{
			/* Ignore incoming results if we are already showing a result */
			if (mShowingResult)
			{
				return;
			}
			toggleResultView();

			if (CTC.SERVER_PROTOCOL > 1)
			{
				this.stopAnalysisThread();
			}
			else
			{
				stopBackgroundThreads();
			}

			mResultView.SetBackgroundColor (Color.Black);

			linkView.Visibility = ViewStates.Gone;     // Replace the blank icon there
			mbackBtn1.Visibility = ViewStates.Gone;

			mbackBtn2.Visibility = ViewStates.Visible;

			ImageView tempImageView = (ImageView)this.FindViewById(Resource.Id.res_img);

			/* Fetch the countermark image */
			Bitmap viewImage = success_job?.getDisplayCountermarkBitmap();

			// The overlay is blacked out so the panel shows against a dark background.
			mOverlayView?.SetBackgroundColor(Color.Black);

			if (viewImage != null)
			{
				tempImageView.SetImageBitmap(viewImage);
				tempImageView.Visibility = ViewStates.Visible;
			}
			else
			{
				tempImageView.Visibility = ViewStates.Gone;
			}

			/* Clear any existing results text */
			mLine1Type.Text = "";
			mLine2Type.Text = "";
			mLine3Type.Text = "";
			mLine4Type.Text = "";
            
            mLine4TypeBtn.Visibility = ViewStates.Gone;
			mLine1Type.Visibility = ViewStates.Visible;
			mLine2Type.Visibility = ViewStates.Visible;
			mLine3Type.Visibility = ViewStates.Visible;
			mLine4Type.Visibility = ViewStates.Visible;

			#region CommandResult Message Handling
			/* Update the text if a result was obtained via the V command */
			CommandResult results = job.getResult();

 			// As in handleResult, the id, URL and popup texts come from the static
 			// ValidationCommand fields.
 			if (results != null)
			{
				int line_4_type = ValidationCommand.msg_line_4_type;    // Filtered
				int msg_id = ValidationCommand.msg_id;
				string line_4_url = ValidationCommand.msg_line_4_url;
				string param_1 = ValidationCommand.msg_param_1;
				string alert_title_text = ValidationCommand.msg_popup_title;
				string alert_line1_text = ValidationCommand.msg_popup_line_1;
				string alert_line2_text = ValidationCommand.msg_popup_line_2;

				string str = results.getLine1Type();
				if (str != null)
				{
					mLine1Type.Text = str;
				}
				str = results.getLine2Type();
				if (str != null)
				{
					mLine2Type.Text = str;
				}
				str = results.getLine3Type();
				if (str != null)
				{
					mLine3Type.Text = str;
				}
				str = results.getLine4Type();
				if (str != null)
				{
					mLine4Type.Text = str;
				}

				// A blank result with an id other than 30 closes the panel at once through
				// OnBackPressed.
				if(("" == mLine1Type.Text) && ("" == mLine2Type.Text) && ("" == mLine3Type.Text) && ("" == mLine4Type.Text) && (30 != msg_id))		// Nothing matched because blank screen, where success packets aren't for text display
				{
					this.OnBackPressed();
				}
				
				Linkify.AddLinks(mLine4Type, MatchOptions.WebUrls);     // Won't automatically add https  - will add http though
				Android.Net.Uri line_4_uri = Android.Net.Uri.Parse (line_4_url);
				if (!line_4_url.StartsWith ("http://") && !line_4_url.StartsWith ("https://"))
				{
					line_4_uri = Android.Net.Uri.Parse ("http://" + line_4_url);
				}
				Intent line_4_intent = new Intent(Intent.ActionView, line_4_uri);
				line_4_intent.SetFlags(ActivityFlags.NewDocument);

				// Handle the message ID
				switch (msg_id)
				{
				case 1:		// Information
				{
					success_job = null;
					is_Success = false;
					mLine4TypeBtn.Text = mLine4Type.Text;
					mLine4Type.Visibility = ViewStates.Gone;
					mLine4TypeBtn.Visibility = ViewStates.Visible;
					mLine4TypeBtn.Click += (object sender, EventArgs e) => {
						alertInfoPrivacy(alert_title_text, alert_line1_text + "\n\n" + alert_line2_text, line_4_intent);  // New alert instead of header text embedded in c string
					};
				}
				break;
				// success_job is left unchanged here, so the panel after the next face round still
				// shows the first success's bitmap.
				case 30:	// Success
				{
					tempImageView.Visibility = ViewStates.Gone;
					mLine4TypeBtn.Visibility = ViewStates.Gone;
					mLine1Type.Visibility = ViewStates.Gone;
					mLine2Type.Visibility = ViewStates.Gone;
					mLine3Type.Visibility = ViewStates.Gone;
					mLine4Type.Visibility = ViewStates.Gone;

					is_Success = true;
					link_key = int.Parse(param_1);
					alertWarningPrivacy(alert_title_text, alert_line1_text + "\n\n" + alert_line2_text);
				}
				break;
				default:
				{
					// Any id other than 1 and 30 ends the success chain before the line-4
					// handling.
					success_job = null;
					is_Success = false;

					switch (line_4_type)		// Handle the line 4 type
					{
					case (int)Countermark_Response_Message.Types.Msg_Line_4_Type_Type.ButtonUrl:		// General website
					{
						if(31 == msg_id)		// Map link
						{
							if (!line_4_url.StartsWith ("http://") && !line_4_url.StartsWith ("https://"))
							{
								if (line_4_url.Contains ("/"))
								{
									mLine4Type.Text = "Go to website: http://" + line_4_url.Substring(0, line_4_url.IndexOf("/"));
								}
								else
								{
									mLine4Type.Text = "Go to website: http://" + line_4_url;
								}
							}
							else 
							{
								var website = line_4_url.Substring (line_4_url.IndexOf ("/") + 2);
								if (website.Contains ("/"))
								{
									website = line_4_url.Substring (0, line_4_url.IndexOf ("/")) + "//" + website.Substring(0, website.IndexOf("/"));
								}
								else
								{
									website = line_4_url;
								}
								mLine4Type.Text = "Go to website: " + website;
							}
						}

						mLine4TypeBtn.Text = mLine4Type.Text;
						mLine4Type.Visibility = ViewStates.Gone;
						mLine4TypeBtn.Visibility = ViewStates.Visible;
						mLine4TypeBtn.Click += (object sender, EventArgs e) => {
							this.StartActivity(line_4_intent);     // Starting new activities within a parent activity is not permitted by Android GUI rules
						};
					}
					break;
					case (int)Countermark_Response_Message.Types.Msg_Line_4_Type_Type.ButtonPermissions:     // Launches Settings Activity
					{
						mLine4TypeBtn.Text = mLine4Type.Text;
						mLine4Type.Visibility = ViewStates.Gone;
						mLine4TypeBtn.Visibility = ViewStates.Visible;
						mLine4TypeBtn.Click += (object sender, EventArgs e) => {
							StartActivity (typeof (PreferencesActivity));
						};
					}
					break;
					case (int)Countermark_Response_Message.Types.Msg_Line_4_Type_Type.ButtonHelp:     // Launches Help Activity
					{
						mLine4TypeBtn.Text = mLine4Type.Text;
						mLine4Type.Visibility = ViewStates.Gone;
						mLine4TypeBtn.Visibility = ViewStates.Visible;
						mLine4TypeBtn.Click += (object sender, EventArgs e) => {
							StartActivity (typeof (HelpActivity));
						};
					}
					break;
					default:
					{
						mLine4TypeBtn.Visibility = ViewStates.Gone;
						mLine1Type.Visibility = ViewStates.Visible;
						mLine2Type.Visibility = ViewStates.Visible;
						mLine3Type.Visibility = ViewStates.Visible;
						mLine4Type.Visibility = ViewStates.Visible;
					}
					break;
					}
				}
				break;
				}
			}
#endregion
		}

		/// <summary>
		/// Raw-image mode skips the dialog and goes straight to OnBackPressed. Otherwise OK
		/// triggers the same back press, which switches cameras when is_Success is set.
		/// </summary>
		private void alertWarningPrivacy(string title, string content)
		{
			if (is_RawImage) {
				OnBackPressed();
				return;
			}
			AlertDialog.Builder builder = new AlertDialog.Builder(this);

			builder.SetTitle(title);
			builder.SetMessage(content);
			builder.SetCancelable(false);
			builder.SetPositiveButton(Resource.String.alert_ok, (sender, args) => {
				OnBackPressed();
			});

			Util.wrapAlert(builder.Show());
		}

		/// <summary>
		/// Cancel only dismisses; OK opens the intent prepared from the line-4 URL.
		/// </summary>
		private void alertInfoPrivacy(string title, string content, Intent intent)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(this);

			builder.SetTitle(title);
			builder.SetMessage(content);
			builder.SetCancelable(false);
			builder.SetNegativeButton(Resource.String.alert_cancel, (sender, args) => {

			});
			builder.SetPositiveButton(Resource.String.alert_ok, (sender, args) => {
				this.StartActivity (intent);     // Starting new activities within a parent activity is not permitted by Android GUI rules
			});

			Util.wrapAlert(builder.Show());
		}

		/// <summary>
		/// Shows the job's face bitmap over a black overlay with the msg_static_5 text; without a
		/// bitmap the face view is hidden.
		/// </summary>
		public void displayFace(AnalysisJob job)
		{
			// Retrieve face image and display it in the view
			Bitmap tempImg = job.getFaceBitmap();
			mOverlayView.SetBackgroundColor(Color.Black);

			if (tempImg != null)
			{
				faceView.SetImageBitmap(tempImg);
				faceView.Visibility = ViewStates.Visible;
				mStatusText.Visibility = ViewStates.Visible;
				mStatusText.SetText(ConfigurationRequestCommand.msg_static_5, TextView.BufferType.Normal);
			}
			else
			{
				faceView.Visibility = ViewStates.Gone;
			}
		}
		#endregion

		/// <summary>
		/// Any action other than down or move, such as up or cancel, renews the wake lock for
		/// another 10 minutes, so the screen stays bright while the user interacts.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			switch (e?.Action)
			{
				case MotionEventActions.Down:
				case MotionEventActions.Move:
					{
						/* No operation performed for these events */
						break;
					}
				default:
					{
						/* Release before reacquire per Android Doc */
						if (wl.IsHeld == true)
						{
							wl.Release (WakeLockFlags.ScreenBright);
						}
						wl.Acquire (600000);
						break;
					}
			}
			return base.OnTouchEvent(e);
		}

        /* On-demand test card display */
        public void showTestCard(AnalysisJob job)
		{
			/* Ignore incoming results if we are already showing a result */
			if (mShowingResult)
			{
				// Fills the panel with fixed placeholder lines instead of a response, using the
				// same guard and teardown as handleResult.
				return;
			}

			/* Update the result view overlay */
			toggleResultView();

			/* Stop the thread if necessary */
			if (CTC.SERVER_PROTOCOL > 1)
			{
				stopAnalysisThread();
			}
			else
			{
				/* Stop the background tasks */
				stopBackgroundThreads();
			}

			mResultView.SetBackgroundColor (Color.Black);

			/* Hide all buttons from the UI to prevent any clicking errors */
			linkView.Visibility = ViewStates.Gone;     // Replace the blank icon there
			mbackBtn1.Visibility = ViewStates.Gone;

			mbackBtn2.Visibility = ViewStates.Visible;

			ImageView tempImageView = (ImageView)this.FindViewById(Resource.Id.res_img);

			/* Fetch the countermark image */
			Bitmap viewImage = job.getDisplayCountermarkBitmap();

			mOverlayView?.SetBackgroundColor(Color.Black);

			if (viewImage != null)
			{
				tempImageView.SetImageBitmap(viewImage);
				tempImageView.Visibility = ViewStates.Visible;
			}
			else
			{
				tempImageView.Visibility = ViewStates.Gone;
			}

			/* Clear any existing results text */
			mLine1Type.Text = "";
			mLine2Type.Text = "";
			mLine3Type.Text = "";
			mLine4Type.Text = "";
            
            mLine4TypeBtn.Visibility = ViewStates.Gone;
			mLine1Type.Visibility = ViewStates.Visible;
			mLine2Type.Visibility = ViewStates.Visible;
			mLine3Type.Visibility = ViewStates.Visible;
			mLine4Type.Visibility = ViewStates.Visible;

			// The lines are filled directly, without reading any response.
			mLine1Type.Text = "line 1: mLine1Type";
			mLine2Type.Text = "line 2: mLine2Type";
			mLine3Type.Text = "line 3: mLine3Type";
			mLine4Type.Text = "line 4: mLine4Type";
		}

		// Utilities invoked and required for function
		private string getEmail()
		{
			// Strips spaces, lowercases and writes the result back every time, so reading the
			// email also normalises the stored value. A missing value is stored and returned as
			// "".
			string user_email = mSharedPreferences?.GetString(PreferencesActivity.KEY_USER_EMAIL, string.Empty);
			if (!string.IsNullOrEmpty (user_email)) {
				if (CTC.DEBUG)
					Log.Debug (TAG, "email3" + user_email);

				user_email = user_email.Replace (" ", "");
				user_email = user_email.ToLower ();
			} else {
				user_email = "";
				Log.Debug (TAG, "email3" + user_email);
			}
			var edit_session = mSharedPreferences?.Edit();
			edit_session?.PutString(PreferencesActivity.KEY_USER_EMAIL, user_email);
			edit_session?.Apply ();
			return user_email;
		}

		/// <summary>
		/// OK only dismisses; Close finishes the activity.
		/// </summary>
		public void InfoPopup(string title, string content)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(this);

			builder.SetTitle (title);
			builder.SetMessage (content);
			builder.SetCancelable (false);
			builder.SetPositiveButton (Resource.String.alert_ok, (sender, args) => {
				/* noop */
			});
			builder.SetNeutralButton (Resource.String.alert_close, (sender, args) => {
				Finish ();
			});
			Util.wrapAlert(builder.Show());
		}

		private void isLegalEmail()
		{
			email_new = getEmail ();
			if ("" != email_new) {
				if (email_new.Contains ("@")) {
					var domain = email_new.Substring (email_new.IndexOf ("@") + 1);
					if (!domain.Contains (".")) {
						clearEmailAddress ();
						alertLegalEmailRequest ();
					}
				} else {
					clearEmailAddress ();
					alertLegalEmailRequest ();
				}
			}
		}

		/// <summary>
		/// Stores "", which makes OnCreate prompt for an email again on the next launch.
		/// </summary>
		private void clearEmailAddress()
		{
			var edit_session = mSharedPreferences?.Edit();
			edit_session?.PutString (PreferencesActivity.KEY_USER_EMAIL, "");
			edit_session?.Apply ();
		}

		/// <summary>
		/// Close finishes the screen; the other button, labelled with the update string, opens
		/// preferences so the address can be corrected.
		/// </summary>
		private void alertLegalEmailRequest()
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(this);

			builder.SetTitle ("Email Address");
			builder.SetMessage ("Email address is illegal.");
			builder.SetCancelable (false);
			builder.SetNeutralButton (Resource.String.alert_close, (sender, args) => {
				Finish ();
			});
			builder.SetPositiveButton (Resource.String.alert_app_update, (sender, args) => {
				StartActivity (typeof (PreferencesActivity));
			});

			Util.wrapAlert(builder.Show());
		}

		// Battery monitor: shows charging status, level and temperature
		internal class MyBroadCastReceiver : BroadcastReceiver
		{
			/// <summary>
			/// Owner whose diagnostic text views receive the battery readings.
			/// </summary>
			private MainActivity mainActivity;

			public MyBroadCastReceiver(MainActivity mainActivity)
			{
				this.mainActivity = mainActivity;
			}

			/// <summary>
			/// Maps the battery status extra to a label. Codes outside the five listed leave the
			/// previous text unchanged.
			/// </summary>
			public override void OnReceive(Context context, Intent intent)
			{
				int status = intent.GetIntExtra("status", -1);

				if (status == (int)BatteryStatus.Charging)
				{
					mainActivity.mtxtBatteryStatus.Text = "Battery Status : Charging";
				}
				else if (status == (int)BatteryStatus.Full)
				{
					mainActivity.mtxtBatteryStatus.Text = "Battery Status : Full";
				}
				else if (status == (int)BatteryStatus.Discharging)
				{
					mainActivity.mtxtBatteryStatus.Text = "Battery Status : DisCharging";
				}
				else if (status == (int)BatteryStatus.NotCharging)
				{
					mainActivity.mtxtBatteryStatus.Text = "Battery Status : NotCharging";
				}
				else if (status == (int)BatteryStatus.Unknown)
				{
					mainActivity.mtxtBatteryStatus.Text = "Battery Status : Unknown";
				}
				int level = intent.GetIntExtra("level", -1);
				int scale = intent.GetIntExtra("scale", -1);
				// Converts the level to a percentage of scale. Example: level 45 with scale 100
				// gives 45.
				float battery = ((float)level / scale) * 100;
				mainActivity.mtxtBatteryLevel.Text = "Battery Level : " + battery + " %";
				// The temperature extra is in tenths of a degree, so integer division by 10 drops
				// the fraction. Example: 372 becomes 37.
				MainActivity.PhoneTemperature = intent.GetIntExtra(Android.OS.BatteryManager.ExtraTemperature, -1) / 10;
				mainActivity.mtemperature.Text = "Battery Temperature : " + MainActivity.PhoneTemperature + " C";
				// At 37 or above the label turns red; below 37 it returns to transparent.
				if (MainActivity.PhoneTemperature >= 37)
				{
					if (CTC.DEBUG)
					{
						Android.Util.Log.Debug(MainActivity.TAG, "Device's temperature is over 38 degrees C");
					}

					mainActivity.mtemperature.SetBackgroundColor(Color.Red);
				}
				else if (MainActivity.PhoneTemperature < 37)
				{
					mainActivity.mtemperature.SetBackgroundColor(Color.Transparent);
				}
			}
		}

		/// <summary>
		/// Its only role here is that a non-null instance selects the TextureView path in OnResume.
		/// </summary>
		public class TextureViewListenerWrapper
		{
			private readonly TextureView mInstance;

			public TextureViewListenerWrapper()
			{
				if (mInstance == null)
				{
					// Built with the static main_activity, so that reference must already be set
					// when OnCreate constructs the wrapper.
					mInstance = new TextureView( MainActivity.main_activity );
				}
			}

			public void initCamera()
			{
			}

			/// <summary>
			/// Returns the TextureView built in the constructor, typed as object.
			/// </summary>
			public object getInstance
			{
				get
				{
					return mInstance;
				}
			}
		}
	}
}
