using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Util;
using Java.Lang;
using uk.co.dalledor.android.countermark.comms.commands;
using uk.co.dalledor.android.countermark.preferences;
using uk.co.dalledor.android.countermark.statistics;
using uk.co.dalledor.android.countermark.util;

namespace uk.co.dalledor.android.countermark.comms
{
    /// <summary>
    /// The communications thread. Each run connects a Channel to the host in the settings, sends
    /// the connection request and the configuration request, then a keep-alive at every
    /// interval, and reports its state to the handler. Other threads send their commands on the
    /// same channel through send().
    /// </summary>
    public sealed class ChannelController
    {
        private static readonly string TAG = "ChannelController";

        private static readonly long KEEP_ALIVE_INTERVAL = 20000L;

        private static object getInstance_lock = new object();
        private static object startup_lock = new object();
        private static volatile ChannelController sInstance;

        /// <summary>
        /// Set when the main screen has asked for a connection request; the main screen clears it.
        /// </summary>
        public static volatile bool out_ConnectionRequest = false;

        /// <summary>
        /// Makes startup() begin a new run even while the previous one is still going. The main
        /// screen sets it for its retry after a network error and clears it once connected.
        /// </summary>
        public volatile bool mReRun = false;
        /// <summary>
        /// Ends the current run at its next step.
        /// </summary>
        public volatile bool mStopped = false;

        private Context mContext;
        private MainActivity mActivity;
        private Handler mHandler;
        private readonly Statistics mStatistics = Statistics.getInstance();

        private Java.Lang.Thread mThread;
        // Each startup() begins a new run; a run that is no longer the latest one ends.
        private volatile int mRun = 0;
        private volatile bool mRunning = false;
        private volatile Channel mChannel;
        private volatile bool mConnected = false;
        private volatile bool mResponseRequired = false;

        private long mConnectTotalTime = 0;
        private long mConnectCount = 0;

        private ChannelController()
        {
        }

        public static ChannelController getInstance()
        {
            return sInstance;
        }

        public static ChannelController getInstance(Context context, MainActivity activity)
        {
            lock (getInstance_lock)
            {
                if (sInstance == null)
                {
                    sInstance = new ChannelController();
                }
                sInstance.mContext = context;
                sInstance.mActivity = activity;
                return sInstance;
            }
        }

        public void setHandler(Handler handler)
        {
            mHandler = handler;
        }

        /// <summary>
        /// Starts a run unless one is going and was neither stopped nor asked to re-run.
        /// </summary>
        public void startup()
        {
            lock (startup_lock)
            {
                if (mRunning && !mStopped && !mReRun)
                {
                    return;
                }
                int generation = ++mRun;
                mStopped = false;
                mRunning = true;
                mConnected = false;
                mResponseRequired = true;
                mThread = new Java.Lang.Thread(() => run(generation));
                mThread.Start();
            }
        }

        /// <summary>
        /// Stops the run: closing the channel ends a read in progress, and the interrupt ends the
        /// wait for the next keep-alive.
        /// </summary>
        public void shutdown()
        {
            Java.Lang.Thread thread;
            Channel channel;
            lock (startup_lock)
            {
                mStopped = true;
                mConnected = false;
                thread = mThread;
                channel = mChannel;
            }
            channel?.close();
            thread?.Interrupt();
        }

        /// <summary>
        /// Whether the server has accepted the connection request of the current run.
        /// </summary>
        public bool is_connected()
        {
            return mConnected;
        }

        /// <summary>
        /// Runs a command on the caller's thread and waits for its result. Only validation
        /// commands, which always give a result, go through here. Null when there is no
        /// connection or the command failed without one.
        /// </summary>
        public CommandResult send(Command command)
        {
            Channel channel = mChannel;
            if (channel == null || !mConnected)
            {
                return null;
            }
            try
            {
                command.execute(channel);
            }
            catch (System.Exception e)
            {
                Log.Warn(TAG, command.GetName() + " failed: " + e.Message);
                post(Resource.Id.network_error_exception, e.Message);
                return null;
            }
            return command.getResult();
        }

        /// <summary>
        /// The main screen puts out a connection request (after a permission or e-mail change).
        /// </summary>
        public void ConnectionRequestSent()
        {
            out_ConnectionRequest = true;
            mResponseRequired = true;
        }

        /// <summary>
        /// The server must hear the connection request again; the run sends it in place of the
        /// next keep-alive.
        /// </summary>
        public void ConnectionResponseRequired()
        {
            mResponseRequired = true;
        }

        /// <summary>
        /// The server wants an e-mail first. The run ends without an error and the main screen
        /// asks for the address; entering it starts the communications again.
        /// </summary>
        public void UserEmailRequired()
        {
            mStopped = true;
            MainActivity activity = mActivity;
            activity.RunOnUiThread(() => activity.alertUserEmail());
        }

        /// <summary>
        /// The server accepted the connection request.
        /// </summary>
        public void ConnectionResponseReceived()
        {
            mConnected = true;
        }

        private bool isCurrent(int generation)
        {
            return generation == mRun && !mStopped;
        }

        private void post(int what, string text)
        {
            Handler handler = mHandler;
            if (handler != null)
            {
                (text == null ? handler.ObtainMessage(what) : handler.ObtainMessage(what, text)).SendToTarget();
            }
        }

        /// <summary>
        /// One run of the communications thread. A failure is reported once and ends the run; the
        /// main screen decides whether to start another.
        /// </summary>
        private void run(int generation)
        {
            Channel channel = null;
            try
            {
                post(Resource.Id.msg_avr_check_connection, null);

                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(mContext);
                string host = prefs.GetString(PreferencesActivity.KEY_COMMS_HOST, mContext.GetString(Resource.String.comms_host_default));
                int timeout = Util.parseAsInt(prefs.GetString(PreferencesActivity.KEY_COMMS_TIMEOUT, mContext.GetString(Resource.String.default_comms_timeout)));
                mStatistics.put(Statistics.KEY_CONNECT_TIMEOUT, timeout);

                long start_time = SystemClock.ElapsedRealtime();
                try
                {
                    channel = new Channel(host, Channel.PORT, timeout);
                }
                catch (System.Exception e)
                {
                    Log.Warn(TAG, "Cannot connect to " + host + ": " + e.Message);
                    mStatistics.inc(Statistics.KEY_TOTAL_FAILED_CONNECTIONS);
                    if (isCurrent(generation))
                    {
                        post(Resource.Id.network_error_connection, null);
                    }
                    return;
                }
                long connect_time = SystemClock.ElapsedRealtime() - start_time;
                mConnectTotalTime += connect_time;
                mConnectCount++;
                mStatistics.put(Statistics.KEY_CONNECT_TIME, connect_time);
                mStatistics.put(Statistics.KEY_CONNECT_MEAN_TIME, mConnectTotalTime / (double)mConnectCount);
                mStatistics.inc(Statistics.KEY_TOTAL_CONNECTIONS);

                lock (startup_lock)
                {
                    if (!isCurrent(generation))
                    {
                        return;
                    }
                    mChannel = channel;
                }

                while (isCurrent(generation))
                {
                    if (mResponseRequired)
                    {
                        if (!execute(generation, channel, new ConnectionRequestCommand(mContext, mHandler, mActivity))
                            || !execute(generation, channel, new ConfigurationRequestCommand(mContext, mHandler, mActivity)))
                        {
                            break;
                        }
                        // Cleared only now, so a request made while this one was on its way is
                        // answered by it.
                        mResponseRequired = false;
                        post(Resource.Id.msg_avr_ready, null);
                    }
                    else if (!execute(generation, channel, new KeepAliveCommand(mContext, mHandler, mActivity)))
                    {
                        break;
                    }
                    Java.Lang.Thread.Sleep(KEEP_ALIVE_INTERVAL);
                }
            }
            catch (InterruptedException)
            {
                // shutdown() ends the wait for the next keep-alive
            }
            finally
            {
                channel?.close();
                lock (startup_lock)
                {
                    if (generation == mRun)
                    {
                        mRunning = false;
                        mConnected = false;
                        mChannel = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one of this thread's commands and reports a failure to the handler: the device
        /// not being registered is a warning and the run goes on; anything else ends the run,
        /// as the command's exception when it has one.
        /// </summary>
        /// <returns>whether the run goes on</returns>
        private bool execute(int generation, Channel channel, Command command)
        {
            string exception;
            CommandResult result = null;
            try
            {
                if (command.execute(channel))
                {
                    return true;
                }
                exception = command.GetLastException()?.Message;
                // Cancelled first, so getResult gives what result there is without waiting for one.
                command.cancel();
                result = command.getResult();
            }
            catch (System.Exception e)
            {
                exception = e.Message;
            }
            if (!isCurrent(generation))
            {
                return false;
            }
            if (result != null && result.isUnregisteredDevice())
            {
                post(Resource.Id.network_warning, result.getLine2Type());
                return true;
            }
            Log.Warn(TAG, command.GetName() + " failed: " + exception);
            if (exception != null)
            {
                post(Resource.Id.network_error_exception, exception);
            }
            else
            {
                post(Resource.Id.network_error_generic, result != null ? result.getLine2Type() : command.GetName());
            }
            return false;
        }
    }
}
