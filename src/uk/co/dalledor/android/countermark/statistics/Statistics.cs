/*
 * Collects named diagnostic values in one shared instance and renders them as a grouped text
 * report, and the activity below displays that report. Each value sits in a Java HashMap under a
 * "Group:Label" key, wrapped with a tag saying which numeric or text kind it holds. The typed put
 * overloads set that tag, inc adjusts numeric entries in place, and the getters convert a value
 * back or return a sentinel. toString walks the map, formats each value through getString and
 * writes a group heading whenever the part before the colon changes.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.OS;
using Java.Lang;
using Exception = System.Exception;
using String = System.String;
using Double = Java.Lang.Double;
using Integer = Java.Lang.Integer;
using Long = Java.Lang.Long;
using StringBuilder = Java.Lang.StringBuilder;
using Object = Java.Lang.Object;
using AndroidX.Core.View;
using HashMap = Java.Util.HashMap;
using Environment = System.Environment;
using uk.co.dalledor.android.countermark.diag;

namespace uk.co.dalledor.android.countermark.statistics
{
    public class Statistics : Object
    {
        /// <summary>
        /// Every key has the shape "Group:Label": toString splits on the colon, prints the group as
        /// a heading and puts the label before the value, so new keys need at least one colon.
        /// </summary>
        public static readonly string KEY_AUTO_FOCUS_MEAN_TIME = "Camera:Auto-focus mean time";
        public static readonly string KEY_CAMERA_RESOLUTION = "Camera:Resolution";
        public static readonly string KEY_CAMERA_LUX = "Camera:Lux";

        public static readonly string KEY_BLUR_THRESHOLD = "Analysis:Blur threshold";
        public static readonly string KEY_CAPTURE_RATE = "Analysis:Capture rate";
        public static readonly string KEY_CAPTURE_IMAGE = "Analysis:Capture image";
        public static readonly string KEY_FRAME_RATE = "Analysis:Frame rate";
        public static readonly string KEY_ANALYSIS_MEAN_TIME = "Analysis:Mean time (ms)";
        public static readonly string KEY_ANALYSIS_REJECTED = "Analysis:Rejected";
        public static readonly string KEY_ANALYSIS_PASSED = "Analysis:Passed";

        public static readonly string KEY_CONNECT_TIMEOUT = "Communications:Connect timeout (ms)";
        public static readonly string KEY_CONNECT_TIME = "Communications:Connect last (ms)";
        public static readonly string KEY_CONNECT_MEAN_TIME = "Communications:Connect mean (ms)";
        public static readonly string KEY_PROTOCOL_VERSION = "Communications:Protocol version";
        public static readonly string KEY_TOTAL_CONNECTIONS = "Communications:Connect success";
        public static readonly string KEY_TOTAL_FAILED_CONNECTIONS = "Communications:Connect fail";
        public static readonly string KEY_READ_TIMEOUT = "Communications:Read timeout (ms)";
        public static readonly string KEY_READ_TIMEOUTS = "Communications:Read timeouts";
        public static readonly string KEY_READ_ERRORS = "Communications:Read errors";
        public static readonly string KEY_WRITE_TIMEOUTS = "Communications:Write timeouts";
        public static readonly string KEY_WRITE_ERRORS = "Communications:Write errors";

        /// <summary>
        /// The tag stored beside each value decides how inc adds to it and how getString formats
        /// it; STRING and OBJECT entries are never incremented.
        /// </summary>
        private enum Type { DOUBLE, LONG, INTEGER, STRING, OBJECT };

        /// <summary>
        /// Pairs a boxed Java value with its Type tag; putValue replaces the value but keeps the
        /// tag, so inc can update a counter without changing its kind.
        /// </summary>
        class StatisticsValue : Object
        {
            private Type mType;
            private Object mValue;
            /// <summary>
            /// Infers the tag from the value's runtime class, so a boxed Double, Long, Integer or
            /// Java string passed to put(key, Object) is treated like the typed overloads; anything
            /// else becomes OBJECT and is left out of the report.
            /// </summary>
            public StatisticsValue(Object value)
            {
                if (value is Double)
                {
                    mType = Type.DOUBLE;
                }
                else if (value is Long)
                {
                    mType = Type.LONG;
                }
                else if (value is Integer)
                {
                    mType = Type.INTEGER;
                }
                else if (value is Java.Lang.String)
                {
                    mType = Type.STRING;
                }
                else
                {
                    mType = Type.OBJECT;
                }
                mValue = value;
            }

            public StatisticsValue(Type type, Object value)
            {
                mType = type;
                mValue = value;
            }

            public Type getType()
            {
                return mType;
            }

            public Object getValue()
            {
                return mValue;
            }

            public void putValue(Object value)
            {
                mValue = value;
            }
        }

        private static object thisLock = new object();
        private static object getInstance_lock = new object();
        private static Statistics sInstance;
        /// <summary>
        /// Keyed by the full "Group:Label" string; a put with an existing key replaces the whole
        /// entry, tag included.
        /// </summary>
        private HashMap mStatisticsMap;

        /// <summary>
        /// Seeds the protocol version so it appears in the report before anything else is recorded.
        /// </summary>
        private Statistics()
        {
            mStatisticsMap = new HashMap();

            put(KEY_PROTOCOL_VERSION, CTC.SERVER_PROTOCOL);
        }

        /// <summary>
        /// Creates the single shared instance lazily under a lock, so concurrent first calls still
        /// get the same object.
        /// </summary>
        public static Statistics getInstance()
        {
            lock (getInstance_lock)
            {
                if (sInstance == null)
                {
                    sInstance = new Statistics();
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Each typed overload boxes the value and sets the tag explicitly.
        /// </summary>
        public void put(string key, double value)
        {
            mStatisticsMap.Put(key, new StatisticsValue(Type.DOUBLE, Double.ValueOf(value)));
        }

        public void put(string key, long value)
        {
            mStatisticsMap.Put(key, new StatisticsValue(Type.LONG, Long.ValueOf(value)));
        }

        public void put(string key, int value)
        {
            mStatisticsMap.Put(key, new StatisticsValue(Type.INTEGER, Integer.ValueOf(value)));
        }

        public void put(string key, string value)
        {
            mStatisticsMap.Put(key, new StatisticsValue(Type.STRING, value));
        }

        public void put(string key, Object value)
        {
            mStatisticsMap.Put(key, new StatisticsValue(value));
        }

        public void inc(string key)
        {
            inc(key, 1);
        }

        /// <summary>
        /// Adds increment in place and keeps the entry's tag; an INTEGER entry holding 5 becomes 7
        /// after inc(key, 2). A missing key is created as a LONG equal to increment, so the first
        /// inc(key) stores 1.
        /// </summary>
        public void inc(string key, int increment)
        {
            var o = (StatisticsValue)mStatisticsMap.Get(key);
            if (o != null)
            {
                switch (o.getType())
                {
                    case Type.DOUBLE:
                        {
                            var v = (Double)o.getValue();
                            o.putValue(Double.ValueOf((System.Convert.ToDouble(v) + increment)));
                            break;
                        }
                    case Type.LONG:
                        {
                            var v = (Long)o.getValue();
                            o.putValue(Long.ValueOf((System.Convert.ToInt32(v) + increment)));
                            break;
                        }
                    case Type.INTEGER:
                        {
                            var v = (Integer)o.getValue();
                            o.putValue(Integer.ValueOf(System.Convert.ToInt32(v) + increment));
                            break;
                        }
                    case Type.STRING:
                    case Type.OBJECT:
                        break;
                }
            }
            else
            {
                // otherwise initialise to increment
                put(key, (long)increment);
            }
        }

        /// <summary>
        /// Any Number entry is converted to double; a missing key or non-numeric value yields NaN,
        /// which callers must test with double.IsNaN rather than ==.
        /// </summary>
        public double getDouble(string key)
        {
            var o = (StatisticsValue)mStatisticsMap.Get(key);
            if (o != null)
            {
                Object v = o.getValue();
                if (v is Number)
                {
                    return ((Number)v).DoubleValue();
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Returns long.MinValue when the key is missing or the value is not a number; a Double
        /// entry is truncated by LongValue, so 2.9 reads as 2.
        /// </summary>
        public long getLong(string key)
        {
            var o = (StatisticsValue)mStatisticsMap.Get(key);
            if (o != null)
            {
                Object v = o.getValue();
                if (v is Number)
                {
                    return ((Number)v).LongValue();
                }
            }
            return long.MinValue;
        }

        /// <summary>
        /// Returns int.MinValue when the key is missing or the value is not a number; a Long beyond
        /// int range is narrowed by IntValue and wraps.
        /// </summary>
        public int getInt(string key)
        {
            var o = (StatisticsValue)mStatisticsMap.Get(key);
            if (o != null)
            {
                Object v = o.getValue();
                if (v is Number)
                {
                    return ((Number)v).IntValue();
                }
            }
            return int.MinValue;
        }

        public object getObject(string key)
        {
            var o = (StatisticsValue)mStatisticsMap.Get(key);
            if (o != null)
            {
                return o.getValue();
            }
            return null;
        }

        /// <summary>
        /// Formats by tag. DOUBLE uses the invariant "F" format with two decimals, so 3.14159
        /// becomes "3.14". LONG and INTEGER print as plain integers, and STRING is returned as
        /// stored. OBJECT entries and missing keys give null, which toString reads as "leave this
        /// out".
        /// </summary>
        public string getString(string key)
        {
            var o = (StatisticsValue)mStatisticsMap.Get(key);
            if (o != null)
            {
                switch (o.getType())
                {
                    case Type.DOUBLE:
                        {
                            double v = ((Double)o.getValue()).DoubleValue();
                            return v.ToString("F", System.Globalization.CultureInfo.InvariantCulture);
                        }
                    case Type.LONG:
                        {
                            long v = ((Long)o.getValue()).LongValue();
                            return v + "";
                        }
                    case Type.INTEGER:
                        {
                            int v = ((Integer)o.getValue()).IntValue();
                            return v + "";
                        }
                    case Type.STRING:
                        return (string)o.getValue();
                    case Type.OBJECT:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes one "Label: value" line per entry, with a heading line for the group and a blank
        /// line before every heading after the first. Entries follow the HashMap's unspecified
        /// iteration order, and a heading is written whenever an entry's group differs from the
        /// previous one. For example, Analysis:Passed holding 3 after a Camera entry adds a blank
        /// line, then "Analysis", then "Passed: 3".
        /// </summary>
        public string toString()
        {
            var sb = new StringBuilder();
            String lastKeyPrefix = null;
            foreach (Object key in mStatisticsMap.KeySet())
            {
                var value = getString(key.ToString());
                if (value != null)
                {
                    var parts = key.ToString().Split(':');
                    var prefix = parts[0];
                    var suffix = parts[1];
                    // prefix.Equals(null) is false, so the first printed entry always starts a
                    // heading; the inner null check keeps a blank line from leading the report.
                    if (!prefix.Equals(lastKeyPrefix))
                    {
                        if (lastKeyPrefix != null)
                        {
                            sb.Append(Environment.NewLine);
                        }
                        lastKeyPrefix = prefix;
                        sb.Append(prefix);
                        sb.Append(Environment.NewLine);
                    }

                    sb.Append(suffix);
                    sb.Append(": ");
                    sb.Append(value);
                    sb.Append(Environment.NewLine);
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Rotation and screen-size changes do not recreate the activity, so OnCreate, and with it the
    /// report snapshot, is not rerun.
    /// </summary>
    [Activity(Label = "Statistics",
            ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public sealed class StatisticsActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.statistics);

            WindowInsetsControllerCompat windowInsetsController = WindowCompat.GetInsetsController(Window, Window.DecorView);
            windowInsetsController.SystemBarsBehavior = WindowInsetsControllerCompat.BehaviorShowTransientBarsBySwipe;
            windowInsetsController.Hide(WindowInsetsCompat.Type.NavigationBars() | WindowInsetsCompat.Type.StatusBars());

            // Show the Up button in the action bar.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
            {
                ActionBar?.SetDisplayHomeAsUpEnabled(true);
            }

            // The text is read once here, so values recorded while the screen is open appear only
            // when it is opened again.
            TextView statistics = (TextView)FindViewById(Resource.Id.statistics);
            if (statistics != null)
            {
                statistics.Text = Statistics.getInstance().toString();
            }
        }

        /// <summary>
        /// The Up button closes the screen with result FirstUser and an empty intent; other items
        /// go to the base handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                SetResult(Result.FirstUser, new Intent());
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
