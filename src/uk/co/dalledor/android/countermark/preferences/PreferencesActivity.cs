using Android.App;
using Android.OS;
using Android.Preferences;

namespace uk.co.dalledor.android.countermark.preferences
{
	/// <summary>
	/// The settings screen, listed from xml/preferences, and the keys under which every setting is
	/// kept in the default shared preferences. A change is stored as soon as it is made; the main
	/// screen reads the host and e-mail again when it resumes.
	/// </summary>
	[Activity (Label = "Settings")]
	public sealed class PreferencesActivity : PreferenceActivity
	{
		/* Settings the user makes on this screen */
		public static readonly string KEY_USER_EMAIL = "preferences_user_email";						// string
		public static readonly string KEY_COMMS_HOST = "preferences_comms_host";						// string
		public static readonly string KEY_COMMS_TIMEOUT = "preferences_comms_timeout";					// string, milliseconds
		public static readonly string KEY_USER_PERMISSIONS = "preferences_user_permissions";			// bool, cleared by the main screen once read
		public static readonly string KEY_SEND_NOW = "preferences_send_now";							// bool
		public static readonly string KEY_INTERFACE_ENABLE_AUDIO = "preferences_interface_enable_audio";	// bool
		public static readonly string KEY_INTERFACE_ENABLE_LOCAL_ANALYSIS = "preferences_interface_enable_local_analysis";	// bool
		public static readonly string KEY_CAMERA_IMAGE_FILTER_LIST = "preferences_camera_image_filter_list";	// string set of ImageFilter names
		public static readonly string KEY_CAMERA_EXPOSURE_COMPENSATION = "preferences_camera_exposure_compensation";	// string: off, minimum, maximum
		public static readonly string KEY_CAMERA_FOCUS_FILTER = "preferences_camera_focus_filter";		// string, number (0 = automatic)
		public static readonly string KEY_CAMERA_ENABLE_CONTINUOUS_FOCUS = "preferences_camera_enable_continuous_focus";	// bool
		public static readonly string KEY_CAMERA_LOCK_ORIENTATION = "preferences_camera_lock_orientation";	// bool
		public static readonly string KEY_ANNOTATE_ANALYSIS = "preferences_annotate_analysis";			// string: off, hyphens, all
		public static readonly string KEY_SOAK_TEST = "preferences_soak_test";							// string

		/* Values the app keeps for itself */
		public static readonly string KEY_CAMERA_IMAGE_FILTER = "preferences_camera_image_filter";		// string, ImageFilter name
		public static readonly string KEY_DEVICE_ID = "preferences_device_id";							// string
		public static readonly string KEY_FACE_CHECK = "preferences_face_check";						// string
		public static readonly string KEY_LAST_BLUR_THRESHOLD = "preferences_last_blur_threshold";		// float
		public static readonly string KEY_PRIVACY_ACKNOWLEDGED = "preferences_privacy_acknowledged";	// bool
		public static readonly string KEY_PRIVACY_LOCATION = "preferences_privacy_location";			// bool
		public static readonly string KEY_ZOOM = "preferences_zoom";									// string, integer

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			AddPreferencesFromResource (Resource.Xml.preferences);
		}
	}
}
