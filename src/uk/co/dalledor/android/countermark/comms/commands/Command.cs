/*
 * Runs one request and reply exchange with a server over a Channel and hands the outcome to a
 * subclass. execute resets the command state. Then, under the channel's socket lock, it sends
 * mMessage and reads one length-framed reply with readMessage. That reader retries empty reads,
 * grows its buffer as bytes arrive and, for newer protocols, checks a trailing XOR checksum. The
 * reply is parsed as a protobuf wrapper outside the lock and passed to the abstract
 * processReadDataSuccess, while a send or read failure ends in processReadDataFailure. Subclasses
 * publish a CommandResult through notifyResult, and other threads wait for it in getResult, which
 * spins until a result arrives or cancel is called.
 */
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Util;
using System;
using uk.co.dalledor.android.countermark;
using uk.co.dalledor.android.countermark.comms.messages;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.preferences;
using uk.co.dalledor.android.countermark.statistics;
using uk.co.dalledor.android.countermark.util;
using Google.Protobuf. Collections;
using Java.IO;
using Java.Lang;
using Java.Net;
using Java.Util;
using Stream = System.IO.Stream;
using System.Threading.Tasks;

namespace uk.co.dalledor.android.countermark.comms.commands
{
    /// <summary>
    /// An instance can be executed more than once because execute calls reset first; mMessage is
    /// never assigned here, and sendCommand fails while it is still null.
    /// </summary>
    public abstract class Command : Java.Lang.Object
    {
        /// <summary>
        /// Set from the constructor argument; used as the log tag and returned by GetName.
        /// </summary>
        protected string TAG;

        protected Context mContext;
        protected Handler mHandler;
        // the statistics object is application data not related to the activity lifecycle
        protected Statistics mStatistics;
        /// <summary>
        /// Both flags are volatile so the spinning loop in getResult sees a result or a cancel
        /// written by another thread.
        /// </summary>
        protected volatile CommandResult mResult;
        protected volatile bool mCancelled = false;
        protected uk.co.dalledor.android.countermark.comms.messages.Message mMessage;
        /// <summary>
        /// Timeout in milliseconds, parsed from preferences in the constructor; it is also handed
        /// to message writes and quoted in the timeout log texts.
        /// </summary>
        protected int mTimeout;
        /// <summary>
        /// Set on a timeout or IOException while sending, reading or parsing; reset leaves it
        /// alone, so it may come from an earlier execution.
        /// </summary>
        protected Java.Lang.Throwable mLastException;
        private MainActivity mMainActivity;

        // number of times to retry a read if it fails
        private const int NUMBER_OF_READ_RETRY_ATTEMPTS = 4;
        // attempts wait for this amount of time inbetween, so minimum attempt time is (NUMBER_OF_ATTEMPTS * TIME_BETWEEN_ATTEMPTS) milliseconds.
        private const int MINIMUM_TIME_INTERVAL_BETWEEN_READ_RETRY_ATTEMPTS_MS = 1000;

        /// <summary>
        /// These locks are static and so shared by every Command instance; a thread waiting in
        /// getResult holds getResult_lock and holds up getResult callers on all other commands too.
        /// </summary>
        private static object notifyResult_lock = new object();
        private static object getResult_lock = new object();
        private static object cancel_lock = new object();

        /// <summary>
        /// Called by execute when no reply bytes were obtained: a stream was missing, the send
        /// failed or readMessage returned null.
        /// </summary>
        protected abstract void processReadDataFailure();

        /// <summary>
        /// Receives the parsed reply and the elapsed-realtime millisecond at which reading began,
        /// so a subclass can time the round trip; its return value becomes the result of execute.
        /// </summary>
        protected abstract bool processReadDataSuccess(Countermark_Comms_Phone_And_Phone_Server wrapper_message, long start_time);

        public Command(string command_tag, Context context, Handler handler, MainActivity mainActivity)
        {
            mContext = context;
            mHandler = handler;
            mMainActivity = mainActivity;
            mStatistics = Statistics.getInstance();
            TAG = command_tag;

            // The timeout preference is stored as a string; the resource default is used when the
            // key is absent, and the parsed value is also recorded in Statistics.
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(context);
            string timeout = prefs.GetString(PreferencesActivity.KEY_COMMS_TIMEOUT, context.GetString(Resource.String.default_comms_timeout));
            mTimeout = Util.parseAsInt(timeout);
            mStatistics.put(Statistics.KEY_READ_TIMEOUT, mTimeout);
        }

        public string GetName()
        {
            return TAG;
        }

        /// <summary>
        /// Executes this command instance via the supplied channel.
        /// </summary>
        public bool execute(Channel channel)
        {
            // The public entry uses the preference timeout; subclasses can call the protected
            // overload with another value.
            return execute(channel, mTimeout);
        }

        protected bool execute(Channel channel, int timeout)
        {
            byte[] message_in = null;
            long start_time = 0;

            // Clears the previous result and cancel flag so that getResult cannot return the
            // outcome of an earlier run.
            reset();

            // Only one thread can be using the socket (and so getting its input and output streams) at one time
            lock (channel.socket_lock)
            {
                channel.setReadTimeout(timeout);
                Stream output_stream = channel.getOutputStream();
                Stream input_stream = channel.getInputStream();

                // If either stream is unavailable nothing is sent and message_in stays null, which
                // leads to processReadDataFailure.
                if (output_stream != null && input_stream != null)
                {
                    if (sendCommand(output_stream))
                    {
                        // Taken after the send completes, so the time passed on covers only
                        // waiting for and reading the reply.
                        start_time = SystemClock.ElapsedRealtime();
                        message_in = readData(input_stream);
                    }
                    else
                    {
                        // A failed send closes the channel; sendCommand has already marked the
                        // command cancelled.
                        channel.close();
                    }
                }
            }

            // Parsing and subclass processing happen after the lock is released, so other commands
            // can use the socket meanwhile.
            if (message_in == null)
            {
                processReadDataFailure();
                return false;
            }
            else
            {
                return processReadDataSuccess(message_in, start_time);
            }
        }

        protected bool sendCommand(Stream outputStream)
        {
            if (uk.co.dalledor.android.countermark.diag.CTC.DEBUG)
            {
                Log.Debug(TAG, "Sending");
            }
            // A null mMessage skips straight to cancel and returns false.
            if (mMessage != null)
            {
                try
                {
                    mMessage.write(outputStream, mTimeout);
                    return true;
                }
                catch (SocketTimeoutException e)
                {
                    // SocketTimeoutException is caught ahead of IOException because it derives
                    // from it; timeouts and other I/O errors are counted under separate statistics
                    // keys.
                    Log.Warn(TAG, "Timed out after " + mTimeout + "ms", e);
                    mLastException = e;
                    mStatistics.inc(Statistics.KEY_WRITE_TIMEOUTS);
                }
                catch (IOException e)
                {
                    Log.Warn(TAG, "Send command failed", e);
                    mLastException = e;
                    mStatistics.inc(Statistics.KEY_WRITE_ERRORS);
                }
            }
            // Every failure path marks the command cancelled, which releases threads waiting in
            // getResult with a null result unless one was already set.
            cancel();
            return false;
        }

        protected byte[] readData(Stream inputStream)
        {
            try
            {
                // readMessage reports failure by returning null, which is passed on unchanged.
                return readMessage(inputStream);

            }
            catch (SocketTimeoutException e)
            {
                Log.Warn(TAG, "Timed out after " + mTimeout + "ms", e);
                mLastException = e;
                mStatistics.inc(Statistics.KEY_READ_TIMEOUTS);
            }
            catch (IOException e)
            {
                Log.Warn(TAG, "Receive result failed", e);
                mLastException = e;
                mStatistics.inc(Statistics.KEY_READ_ERRORS);
            }
            catch (System.Exception e)
            {
                // Other exceptions are counted as read errors but do not update mLastException.
                Log.Warn(TAG, "Receive result failed", e);
                mStatistics.inc(Statistics.KEY_READ_ERRORS);
            }
            return null;
        }

        /// <summary>
        /// This overload takes the raw bytes, parses them into the protobuf wrapper and delegates
        /// to the abstract overload; a malformed reply, or an exception thrown by the subclass,
        /// lands in the catch blocks.
        /// </summary>
        protected bool processReadDataSuccess(byte[] message_in, long start_time)
        {
            try
            {
                if (uk.co.dalledor.android.countermark.diag.CTC.DEBUG)
                {
                    Log.Debug(TAG, "Reading encode type");
                }

                // Parse the message
                Countermark_Comms_Phone_And_Phone_Server wrapper_message = Countermark_Comms_Phone_And_Phone_Server.Parser.ParseFrom(message_in);

                return processReadDataSuccess(wrapper_message, start_time);
            }
            catch (SocketTimeoutException e)
            {
                Log.Warn(TAG, "Timed out after " + mTimeout + "ms", e);
                mLastException = e;
                mStatistics.inc(Statistics.KEY_READ_TIMEOUTS);
            }
            catch (IOException e)
            {
                Log.Warn(TAG, "Receive result failed", e);
                mLastException = e;
                mStatistics.inc(Statistics.KEY_READ_ERRORS);
            }
            catch (System.Exception e)
            {
                Log.Warn(TAG, "Receive result failed", e);
                mStatistics.inc(Statistics.KEY_READ_ERRORS);
            }
            // Any failure here cancels the command and makes execute return false.
            cancel();
            return false;
        }

        protected void notifyResult(CommandResult result)
        {
            lock (notifyResult_lock)
            {
                // Writing mResult ends the spin in getResult.
                this.mResult = result;
            }
        }

        /// <summary>
        /// Returns a <code>Result</code> once the command has been executed.
        /// Blocks until either a result is received or a the command is cancelled.
        /// You can check whether or not the command was successful by calling <code>Result.isSuccessful()</code>.
        /// </summary>
        public CommandResult getResult()
        {
            // Busy-waits without sleeping until mResult is non-null or mCancelled is set; after a
            // cancel it can return null, so callers must check the value.
            lock (getResult_lock)
            {
                do
                {
                } while (mResult == null && !mCancelled);
            }
            return mResult;
        }

        /// <returns>the last exception caused by a read or write failure</returns>
        public Java.Lang.Throwable GetLastException()
        {
            return mLastException;
        }

        /// <summary>
        /// Resets this instance so that it can be called again
        /// </summary>
        public virtual void reset()
        {
            // execute relies on these two lines to clear the previous outcome; mLastException is
            // not touched.
            mResult = null;
            mCancelled = false;
        }

        public void cancel()
        {
            lock (cancel_lock)
            {
                mCancelled = true;
            }
        }

        /// <summary>
        /// Reads characters until a line feed or end of stream and drops every carriage return; the
        /// line feed is consumed but not returned. End of stream yields whatever was read, possibly
        /// an empty string. Example: "OK\r\n" returns "OK".
        /// </summary>
        protected string readLine(InputStreamReader input_stream)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int c;
            while ((c = input_stream.Read()) != -1)
            {
                if (c == '\r')
                {
                    continue;
                }
                if (c == '\n')
                {
                    break;
                }
                stringBuilder.Append((char)c);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Reads data, using the GoogleProtocolBuffercode, messages (as the VM comms from the phone to the server.)
        /// </summary>
        /// <returns>The byte array received from the inputstream, or null on fail.</returns>
        /// <param name="input_stream">Inputstream.</param>
        protected byte[] readMessage(Stream input_stream)
        {

            // Read the length header.
            byte[] header = new byte[4];
            // required and have track how much of the current field has arrived, since a single
            // Read may return fewer bytes than asked for.
            int required = 4;
            int have = 0;
            int length = 0;
            int reads = 0;

            // From protocol 34 on, the length in the header also counts one trailing checksum
            // byte, so one is taken off to get the payload length.
            bool gpb_check = (CTC.SERVER_PROTOCOL >= 34);
            byte checksum = 0;
            // Counts consecutive reads that return no bytes; any read that returns data restores
            // it to NUMBER_OF_READ_RETRY_ATTEMPTS.
            int attempts_left = NUMBER_OF_READ_RETRY_ATTEMPTS;
            while (true)
            {
                try
                {
                    // Asks only for the header bytes still missing, placed after those already
                    // read.
                    reads = input_stream.Read(header, have, required - have);
                    have += reads;
                    // The header is a little-endian 32-bit count. Example: bytes 0A 00 00 00 give
                    // 10, and with checksums enabled the payload is 9 bytes. A top byte of 0x80 or
                    // more makes the value negative, which is rejected below.
                    if (have == required)
                    {
                        // All bytes have been read
                        length = ((header[0] & 0xff)
                            | ((header[1] & 0xff) << 8)
                            | ((header[2] & 0xff) << 16)
                            | ((header[3] & 0xff) << 24)) - ((gpb_check) ? 1 : 0);

                        // Compute checksum as we read each byte (xor all the bytes)
                        checksum = 0;
                        // The checksum starts from the four header bytes and later takes in every
                        // payload byte.
                        checksum ^= header[0];
                        checksum ^= header[1];
                        checksum ^= header[2];
                        checksum ^= header[3];
                        break;
                    }
                    // Stream.Read returning 0, which includes end of stream, uses up one attempt.
                    // With four attempts, the fourth empty read in a row gives up after three
                    // one-second waits.
                    if (reads == 0)
                    {
                        attempts_left -= 1;
                        if (attempts_left == 0)
                        {
                            // Give up...
                            return null;
                        }
                        // No bytes read, sleep a little then carry on
                        Task.Delay(MINIMUM_TIME_INTERVAL_BETWEEN_READ_RETRY_ATTEMPTS_MS).Wait();
                    }
                    else
                    {
                        attempts_left = NUMBER_OF_READ_RETRY_ATTEMPTS;
                    }
                }
                catch (IOException ioe)
                {
                    // Any exception while reading the header ends the read with null, after
                    // logging only the message text.
                    Log.Warn(TAG, ioe.Message);
                    return null;
                }
                catch (System.Exception e)
                {
                    Log.Warn(TAG, e.Message);
                    return null;
                }
            }

            // Read the actual data
            attempts_left = NUMBER_OF_READ_RETRY_ATTEMPTS;
            // A header of 0 with checksums enabled gives -1, which is rejected here like any other
            // negative length.
            if (length < 0)
            {
                Log.Warn(TAG, "Invalid message length " + length);
                return null;
            }
            // The buffer grows as data arrives, so memory use follows the bytes actually received.
            const int initial_buffer_size = 64 * 1024;
            // The first buffer is at most 64 KiB. A length of 0 gives an empty buffer, so the loop
            // reads nothing and moves straight on to the checksum.
            byte[] data = new byte[System.Math.Min(length, initial_buffer_size)];
            required = length;
            have = 0;
            reads = 0;
            while (true)
            {
                try
                {
                    if (input_stream == null)
                    {
                        return null;
                    }
                    if (have == data.Length && have < required)
                    {
                        // Doubling is capped at required and computed in long to avoid overflow.
                        // Example: for 200000 bytes the buffer goes 65536, 131072, 200000.
                        System.Array.Resize(ref data, (int)System.Math.Min((long)data.Length * 2, required));
                    }
                    // Asks only for the free space in the current buffer, so a read never goes
                    // past the declared length.
                    reads = input_stream.Read(data, have, data.Length - have);
                    // Update checksum
                    for (int i = have; i < (have + reads); ++i)
                    {
                        checksum ^= data[i];
                    }
                    have += reads;
                    if (have == required)
                    {
                        // All bytes have been read
                        // Read and validate checksum, if enabled
                        if (gpb_check)
                        {
                            // Read the checksum
                            attempts_left = NUMBER_OF_READ_RETRY_ATTEMPTS;
                            // The checksum byte is read with the same retry rules as the header
                            // and payload.
                            byte[] checksum_byte = new byte[1];
                            have = 0;
                            reads = 0;
                            while (true)
                            {
                                if (input_stream == null)
                                {
                                    return null;
                                }
                                reads = input_stream.Read(checksum_byte, have, 1);
                                have += reads;
                                // The message is accepted only if the received byte equals the XOR
                                // of all header and payload bytes; a mismatch returns null.
                                if (have == 1)
                                {
                                    // All bytes have been read
                                    if ((checksum_byte[0]) == checksum)
                                    {
                                        return data;
                                    }
                                    return null;
                                }
                                else if (reads == 0)
                                {
                                    attempts_left -= 1;
                                    if (attempts_left == 0)
                                    {
                                        // Give up...
                                        return null;
                                    }
                                    // No bytes read, sleep a little then carry on
                                    Task.Delay(MINIMUM_TIME_INTERVAL_BETWEEN_READ_RETRY_ATTEMPTS_MS).Wait();
                                }
                                else
                                {
                                    attempts_left = NUMBER_OF_READ_RETRY_ATTEMPTS;
                                }
                            }
                        }
                        else
                        {
                            // Don't read or validate checksum.
                            return data;
                        }
                    }
                    else if (reads == 0)
                    {
                        attempts_left -= 1;
                        if (attempts_left == 0)
                        {
                            // Give up...
                            return null;
                        }
                        // No bytes read, sleep a little then carry on
                        Task.Delay(MINIMUM_TIME_INTERVAL_BETWEEN_READ_RETRY_ATTEMPTS_MS).Wait();
                    }
                    else
                    {
                        attempts_left = NUMBER_OF_READ_RETRY_ATTEMPTS;
                    }
                }
                catch (IOException ioe)
                {
                    // I/O and other failures in any of the payload or checksum reads end the
                    // method with null.
                    Log.Warn(TAG, ioe.Message);
                    return null;
                }
                catch (System.Exception e)
                {
                    Log.Warn(TAG, e.Message);
                    return null;
                }
            }
        }
    }
}
