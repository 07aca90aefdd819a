/*
 * Wraps the four text lines of a server reply and classifies the second line, trimmed and
 * lower-cased, against a fixed table of known reply texts. From that it decides whether the
 * outcome is fatal or reports an unregistered device.
 */
using Android.Util;
using System;
using uk.co.dalledor.android.countermark.diag;
using System.Collections.Generic;

namespace uk.co.dalledor.android.countermark.comms.commands
{
    public class CommandResult
    {
        private static string TAG = "CommandResult";
        /// <summary>
        /// Keys are lower case because lookups use the trimmed, lower-cased second line; each text
        /// is paired with the code constant below it.
        /// </summary>
        protected static string KEEP_ALIVE_REPLY = "keep alive reply";
        private const int KEEP_ALIVE_REPLY_VAL = 0;
        protected static string SERVER_ERROR = "server error";
        private const int SERVER_ERROR_VAL = 1;
        protected static string UNREGISTERED_SIM = "unregistered sim";
        private const int UNREGISTERED_SIM_VAL = 2;
        protected static string UNKNOWN = "unknown";
        private const int UNKNOWN_VAL = 3;
        protected static string INVALID_LOCATION = "invalid location";
        private const int INVALID_LOCATION_VAL = 4;

        /// <summary>
        /// Filled once by the static constructor; Dictionary.Add throws on a repeated key, so every
        /// text must be distinct.
        /// </summary>
        public static Dictionary<string, int> CommandResultConvert { get; private set; }

        protected string mLine1Type;
        protected string mLine2Type;
        protected string mLine2TypeLC;
        protected string mLine3Type;
        protected string mLine4Type;

        public CommandResult(string line1Type, string line2Type, string line3Type, string line4Type)
        {
            mLine1Type = line1Type;
            mLine2Type = line2Type;
            if (line2Type != null)
            {
                // The fixed en-US culture keeps lower-casing independent of the device language.
                // Example: " Server Error " becomes "server error".
                mLine2TypeLC = line2Type.Trim().ToLower(new System.Globalization.CultureInfo("en-US"));
            }
            else
            {
                mLine2TypeLC = null;
            }
            mLine3Type = line3Type;
            mLine4Type = line4Type;
        }

        static CommandResult()
        {
            CommandResultConvert = new Dictionary<string, int>();
            CommandResultConvert.Add(KEEP_ALIVE_REPLY, KEEP_ALIVE_REPLY_VAL);
            CommandResultConvert.Add(SERVER_ERROR, SERVER_ERROR_VAL);
            CommandResultConvert.Add(UNREGISTERED_SIM, UNREGISTERED_SIM_VAL);
            CommandResultConvert.Add(UNKNOWN, UNKNOWN_VAL);
            CommandResultConvert.Add(INVALID_LOCATION, INVALID_LOCATION_VAL);
        }

        /// <summary>
        /// Whether the command encountered a fatal error.  If true, then any subsequent execution of the command is likely to fail.
        /// </summary>
        /// <returns></returns>
        public bool isFatal()
        {
            // A missing second line is treated as fatal.
            if (mLine2TypeLC == null)
            {
                return true;
            }
            int result;
            // Example: "Unregistered SIM" normalises to a key with code 2 and is not fatal, while
            // "Invalid Location" gives code 4 and is fatal.
            if (CommandResultConvert.TryGetValue(mLine2TypeLC, out result))
            {
                // Server errors, unknown results and invalid locations are fatal, while keep-alive replies and
                // unregistered devices are not. Text that is not in the map is also not fatal.
                switch (result)
                {
                    case SERVER_ERROR_VAL:
                    case UNKNOWN_VAL:
                    case INVALID_LOCATION_VAL:
                        if (CTC.DEBUG) Log.Debug(TAG, "Result is fatal: " + mLine2Type);
                        return true;
                    default:
                        return false;
                }
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the device id was not yet registered with the server
        /// </summary>
        /// <returns></returns>
        public bool isUnregisteredDevice()
        {
            // Uses the same trimmed, lower-cased text as isFatal, so case and surrounding spaces
            // in the reply do not matter.
            return mLine2TypeLC != null && mLine2TypeLC.Equals(UNREGISTERED_SIM);
        }

        /// <summary>
        /// The getters return the lines exactly as given, without trimming or lower-casing.
        /// </summary>
        public string getLine1Type()
        {
            return mLine1Type;
        }

        public string getLine2Type()
        {
            return mLine2Type;
        }

        public string getLine3Type()
        {
            return mLine3Type;
        }

        public string getLine4Type()
        {
            return mLine4Type;
        }
    }
}
