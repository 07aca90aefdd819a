/*
 * Gathers helpers used across the app: screen geometry and unit conversion, camera capability
 * flags, single custom toasts, external storage lookup, zipping text into an e-mail attachment,
 * connectivity checks, a persisted device identifier and tolerant number parsing. Instance methods
 * work on the application context held by the singleton, while the frame, zip, parse and dialog
 * helpers are static and need no instance. email builds on zipBytes and getExternalDirectory. The
 * attachment is zipped in memory, written to the external files directory and shared through a
 * FileProvider before a chooser starts. The connectivity service and the reflected directory
 * method are looked up once and cached in fields of the single instance.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Java.IO;
using Java.Lang;
using Java.Util.Zip;
using AndroidX.Core.Content;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.preferences;

namespace uk.co.dalledor.android.countermark.util
{
    public sealed class Util
    {
        private static readonly string TAG = "Util";

        /// <summary>
        /// Countermark frame proportions of 2048 by 512, a 4:1 ratio that getCountermarkFrame
        /// applies to the view width.
        /// </summary>
        public static readonly int FHT_WIDTH = 2048;
        public static readonly int FHT_HEIGHT = 512;


        public static readonly int VALIDATION_WIDTH = 2048;
        public static readonly int VALIDATION_HEIGHT = 512;

        /// <summary>
        /// Reference screen for scaleTextSize, which uses only the width.
        /// </summary>
        public static readonly int NORMAL_SCREEN_WIDTH = 480;
        public static readonly int NORMAL_SCREEN_HEIGHT = 320;

        public enum ImageType { COUNTERMARK_ONLY, FACE_IMAGE, RAW_IMAGE };

        private static Util sInstance;

        private readonly Context mContext;
        /// <summary>
        /// Stored capability flags; they stay false until their setters are called.
        /// </summary>
        private bool mIsContinousFocusSupported = false;
        private bool mIsExposureCompensationSupported = false;
        private MethodInfo mGetExternalFilesDir;
        /// <summary>
        /// Makes the reflective lookup in getExternalDirectory run only once; if
        /// mGetExternalFilesDir is null afterwards, calls fall back to the storage root.
        /// </summary>
        private bool mFirstGetExternalDirectoryCall = true;
        private ConnectivityManager mConnectivityManager = null;
        private string mDeviceId = null;
        /// <summary>
        /// Kept so the next toast can cancel this one.
        /// </summary>
        private Toast mLastToast = null;

        /// <summary>
        /// Keeps the application context rather than the argument, so the singleton does not hold
        /// on to an activity.
        /// </summary>
        private Util(Context context)
        {
            mContext = Application.Context;
        }

        private static object GetInstance_lock = new object();
        /// <summary>
        /// Creates the shared instance on the first call under a lock; the context passed in is not
        /// used, here or on later calls.
        /// </summary>
        public static Util GetInstance(Context context)
        {
            lock (GetInstance_lock)
            {
                if (sInstance == null)
                {
                    sInstance = new Util(Application.Context);
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Returns a full-width band with the 4:1 countermark ratio, centred vertically. For width
        /// 1024 and height 768, the band is 512 / 2048 * 1024 = 256 high, with top (768 - 256) / 2
        /// = 256, giving Rect(0, 256, 1024, 512). A height smaller than the band makes top
        /// negative.
        /// </summary>
        public static Rect getCountermarkFrame(int width, int height)
        {
            int f_height = (int)((double)FHT_HEIGHT / FHT_WIDTH * width);
            int top = (height - f_height) / 2;
            return new Rect(0, top, width, top + f_height);
        }

        /// <summary>
        /// Reads the display size in pixels through the older Width and Height properties before
        /// Honeycomb MR2 and through GetSize afterwards; the values follow the current orientation.
        /// </summary>
        public Point getScreenResolution()
        {
            Display display = mContext?.GetSystemService(Context.WindowService)
                .JavaCast<IWindowManager>()?.DefaultDisplay;
            Point point = new Point();
            if (Build.VERSION.SdkInt < BuildVersionCodes.HoneycombMr2)
            {
                point = new Point(display.Width, display.Height);
            }
            else
            {
                display.GetSize(point);
            }
            return point;
        }

        /// <summary>
        /// Scales font sizes proportional to screen size
        /// </summary>
        public float scaleTextSize(float textSize)
        {
            // Uses the longer side so the result does not change with orientation.
            Point screenResolution = getScreenResolution();
            int width = screenResolution.X;
            if (screenResolution.Y > screenResolution.X)
                width = screenResolution.Y;

            // Adding 0.5 before the int cast rounds to the nearest size: width 960 and textSize 14
            // give 960 / 480 * 14 + 0.5 = 28.5, truncated to 28.
            return (int)(((float)width) / NORMAL_SCREEN_WIDTH * textSize + 0.5);
        }


        /// <summary>
        /// Converts a density-independent value to pixels
        /// </summary>
        public float dipToPixels(float dipValue)
        {
            DisplayMetrics metrics = mContext?.Resources?.DisplayMetrics;
            // Dip multiplies by the display density, so 16 at density 2.0 gives 32 pixels.
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, dipValue, metrics);
        }

        /// <summary>
        /// Converts a scaled pixel value to pixels
        /// </summary>
        public float spToPixels(float spValue)
        {
            DisplayMetrics metrics = mContext?.Resources?.DisplayMetrics;
            // Sp uses the scaled density, which also reflects the user's font size setting.
            return TypedValue.ApplyDimension(ComplexUnitType.Sp, spValue, metrics);
        }

        public void setContinuousFocusSupported(bool supported)
        {
            mIsContinousFocusSupported = supported;
        }

        public bool isContinuousFocusSupported()
        {
            return mIsContinousFocusSupported;
        }

        public void setExposureCompensationSupported(bool supported)
        {
            mIsExposureCompensationSupported = supported;
        }

        public bool isExposureCompensationSupported()
        {
            return mIsExposureCompensationSupported;
        }

        public void toast(int resId, int duration)
        {
            // The int duration is cast directly to ToastLength.
            toast(mContext?.GetString(resId), (ToastLength)duration);
        }

        /// <summary>
        /// Cancels and disposes the previous toast before showing a new one, so quick successive
        /// messages replace each other instead of queueing; the text goes into the toast_text view
        /// of the custom layout.
        /// </summary>
        public void toast(string msg, ToastLength duration)
        {
            if (mLastToast != null)
            {
                mLastToast.Cancel();
                mLastToast.Dispose();
                mLastToast = null;
            }

            View layout = LayoutInflater.From(mContext)?.Inflate(Resource.Layout.toast, null);
            TextView textView = (TextView)layout.FindViewById(Resource.Id.toast_text);
            textView.Text = msg;
            Toast toast = new Toast(mContext)
            {
                Duration = duration
            };
            mLastToast = toast;
            toast.View = layout;
            toast.Show();
        }

        public Java.IO.File getExternalDirectory(string type)
        {

            // retrieve reference to context.getExternalFilesDir since this is not available pre API 7
            if (mFirstGetExternalDirectoryCall)
            {
                try
                {
                    // Type.GetMethod returns null when no matching method exists, which leads to
                    // the storage-root fallback below.
                    mGetExternalFilesDir = mContext?.GetType().GetMethod("GetExternalFilesDir", new System.Type[] { typeof(string) });
                }
                catch (NoSuchMethodException)
                {
                    mGetExternalFilesDir = null;
                }
                mFirstGetExternalDirectoryCall = false;
            }

            if (mGetExternalFilesDir == null)
            {
                return Android.OS.Environment.ExternalStorageDirectory;
            }

            Java.IO.File path = null;
            try
            {
                path = (Java.IO.File)mGetExternalFilesDir.Invoke(mContext, new object[] { type });
            }
            catch (Java.Lang.Exception e) when (e is IllegalAccessException || e is Java.Lang.Reflect.InvocationTargetException)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, e);
                }
            }

            // GetExternalFilesDir can return null when shared storage is unavailable, which also
            // falls back to the root.
            if (path != null)
            {
                return path;
            }

            return Android.OS.Environment.ExternalStorageDirectory;
        }

        /// <summary>
        /// Wraps input as the only entry, named filename, of a ZIP archive held in memory. An
        /// IOException is logged in debug builds, and the bytes written so far are still returned.
        /// </summary>
        public static byte[] zipBytes(string filename, byte[] input)
        {
            var baos = new System.IO.MemoryStream();
            var zos = new ZipOutputStream(baos);
            try
            {
                var entry = new ZipEntry(filename);
                zos.PutNextEntry(entry);
                zos.Write(input);
                zos.CloseEntry();
            }
            catch (Java.IO.IOException e)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, e);
                }
            }
            finally
            {
                try
                {
                    // Closing writes the archive's central directory, so ToArray must come
                    // afterwards to yield a readable ZIP; MemoryStream.ToArray still works on a
                    // closed stream.
                    zos.Close();
                }
                catch (Java.IO.IOException e)
                {
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }
            }
            return baos.ToArray();
        }

        public void email(string emailTo, string emailCC, string subject, string emailText, string attachmentText, string encoding, string attachmentName, int chooserTitle)
        {
            var emailIntent = new Intent(Intent.ActionSend);
            emailIntent.SetType("text/html");
            emailIntent.PutExtra(Intent.ExtraEmail, new string[] { emailTo });
            // A non-null emailCC is added as the BCC recipient list.
            if (emailCC != null)
                emailIntent.PutExtra(Intent.ExtraBcc, new string[] { emailCC });
            emailIntent.PutExtra(Intent.ExtraSubject, subject);
            emailIntent.PutExtra(Intent.ExtraText, emailText);
            byte[] attachmentBytes = null;
            try
            {
                // encoding names the character set used to turn attachmentText into bytes before
                // zipping.
                attachmentBytes = zipBytes(attachmentName, Encoding.GetEncoding(encoding).GetBytes(attachmentText));
            }
            catch (UnsupportedEncodingException e)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, e);
                }
            }
            if (attachmentBytes != null)
            {
                try
                {
                    // Writes attachmentName + ".zip" to the app's external files directory with no
                    // type subfolder. The URI comes from GetUriForFile, which needs a provider
                    // with the package name plus ".provider" as its authority, configured to cover
                    // that directory.
                    Java.IO.File file = new Java.IO.File(getExternalDirectory(null), attachmentName + ".zip");
                    FileOutputStream fos = new FileOutputStream(file);
                    fos.Write(attachmentBytes);
                    fos.Flush();
                    fos.Close();
                    var attachmentUri = FileProvider.GetUriForFile(mContext, Application.Context.PackageName + ".provider", file);
                    emailIntent.PutExtra(Intent.ExtraStream, attachmentUri);
                }
                catch (IOException e)
                {
                    if (CTC.DEBUG)
                    {
                        Log.Warn(TAG, e);
                    }
                }

                var intentChoose = Intent.CreateChooser(emailIntent, mContext?.GetString(chooserTitle));
                // NewTask is needed because the chooser is started from the application context
                // rather than from an activity.
                intentChoose?.AddFlags(ActivityFlags.NewTask);
                mContext?.StartActivity(intentChoose);
            }
        }

        public bool isNetworkPresent()
        {
            return isNetworkPresent(false);
        }
        /// <summary>
        /// With wifiOnly, the active network must be connected Wi-Fi. Otherwise any connected Wi-Fi
        /// or mobile network is enough, even one that is not active. A missing service returns
        /// false and is looked up again on the next call.
        /// </summary>
        public bool isNetworkPresent(bool wifiOnly)
        {
            if (mConnectivityManager == null)
            {
                mConnectivityManager = (ConnectivityManager) mContext?.GetSystemService(Context.ConnectivityService);
                if (mConnectivityManager == null)
                {
                    return false;
                }
            }

            if (wifiOnly)
            {
                NetworkInfo activeInfo = mConnectivityManager.ActiveNetworkInfo;
                return activeInfo != null && activeInfo.IsConnected && activeInfo.Type == ConnectivityType.Wifi;
            }
            NetworkInfo wifiInfo = mConnectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
            NetworkInfo mobileInfo = mConnectivityManager.GetNetworkInfo(ConnectivityType.Mobile);
            return (wifiInfo != null && wifiInfo.IsConnected) || (mobileInfo != null && mobileInfo.IsConnected);
        }

        /// <summary>
        /// On first use, creates a random UUID, upper-cased with a fixed culture, and stores it in
        /// the default shared preferences. An empty stored value counts as absent, and later calls
        /// return the same id for as long as the preferences keep it.
        /// </summary>
        public string getDeviceId()
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(mContext);
            if (prefs.GetString(PreferencesActivity.KEY_DEVICE_ID, string.Empty) == string.Empty)
            {
                var editor = prefs.Edit();
                var locale = new CultureInfo("en-US");

                string uuid = Java.Util.UUID.RandomUUID()?.ToString().ToUpper(locale);
                editor.PutString(PreferencesActivity.KEY_DEVICE_ID, uuid)
                    .Apply();
                mDeviceId = uuid;
            }
            else {
                mDeviceId = prefs.GetString(PreferencesActivity.KEY_DEVICE_ID, string.Empty);
            }


            return mDeviceId;
        }

        public static int parseAsInt(string s)
        {
            return parseAsInt(s, 0);
        }

        /// <summary>
        /// Trims the text and returns def when Java's parser rejects it, so " 42 " gives 42, and
        /// "4x", "" or a value outside int range gives def.
        /// </summary>
        public static int parseAsInt(string s, int def)
        {
            int ret = def;
            try
            {
                ret = Integer.ParseInt(s.Trim());
            }
            catch (NumberFormatException e)
            {
                if (CTC.DEBUG_VERBOSE)
                {
                    Log.Warn(TAG, e);
                }
            }
            return ret;
        }

        public static double parseAsDouble(string s)
        {
            return parseAsDouble(s, 0);
        }

        /// <summary>
        /// Java's ParseDouble ignores surrounding whitespace itself; "abc" returns def, which is 0
        /// through the one-argument overload.
        /// </summary>
        public static double parseAsDouble(string s, double def)
        {
            double ret = def;
            try
            {
                ret = Java.Lang.Double.ParseDouble(s);
            }
            catch (NumberFormatException e)
            {
                if (CTC.DEBUG_VERBOSE)
                    Log.Warn(TAG, e);
            }
            return ret;
        }

        /// <summary>
        /// Lets the message of an alert dialog wrap over several lines on versions before Honeycomb.
        /// </summary>
        /// <returns>Input for convenience.</returns>
        public static Dialog wrapAlert(Dialog dialog)
        {
            // Only AlertDialog instances on versions below Honeycomb are touched: their message
            // view leaves single-line mode.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb)
            {
                if (dialog != null && dialog is AlertDialog)
                {
                    TextView v = (TextView)dialog.FindViewById(Android.Resource.Id.Message);
                    if (v != null)
                    {
                        v.SetSingleLine(false);
                    }
                }
            }

            return dialog;
        }
    }
}
