/*
 * Builds a connection request as a protocol buffer and sends it as one framed message on a stream.
 * The constructor only stores the message id, timestamp and SIM byte arrays. write fills the
 * request from the installed package's version name, the device manufacturer and model, the stored
 * user email, the permission flag and the default locale, then wraps it in the phone/server
 * envelope. It frames the result with a length prefix and an optional XOR checksum, and sends each
 * piece through the base class's timed Write before calling flush.
 */
using System;
using System.IO;
using System.Text;
using uk.co.dalledor.android.countermark.preferences;
using Android.Content;
using Android.Content.PM;
using Android.Util;
using Google.Protobuf;
using Android.OS;
using uk.co.dalledor.android.countermark.diag;
using Android.Preferences;
using Java.Util;

namespace uk.co.dalledor.android.countermark.comms.messages
{
    public sealed class ConnectionRequestGPB : Message
    {
        private readonly int mMessageId;
        private readonly byte[] mTimeStamp;
        private readonly byte[] mSimLengthData;
        private readonly byte[] mSimData;

        public ConnectionRequestGPB(Context context, Handler handler,
                                    byte[] protocolData, byte[] typeData, 
        							int messageId, byte[] timeStamp, byte[] simLengthData, byte[] simData)
            : base("ConnectionRequest", context, handler, protocolData, typeData)
        {
            mMessageId = messageId;
            mTimeStamp = timeStamp;
            mSimLengthData = simLengthData;
            mSimData = simData;
        }

        public override void write(Stream output_stream, int timeout)
        {
            long start_time = SystemClock.ElapsedRealtime();

            var connection_request = new Countermark_Connection_Request();

            // Stays empty when there is no context or package manager, and becomes "unavailable"
            // if the package lookup throws NameNotFoundException.
            string versionName = "";
            if (mContext?.PackageManager != null)
            {
                try
                {
                    versionName = mContext.PackageManager.GetPackageInfo(mContext.PackageName, 0).VersionName;
                }
                catch (PackageManager.NameNotFoundException)
                {
                    versionName = "unavailable";
                }
            }
            connection_request.ApplicationVersionName = versionName;

            connection_request.ConnectionRequestOs = Countermark_Connection_Request.Types.Countermark_Connection_Request_Os_Type.Android;
            connection_request.Device = Android.OS.Build.Manufacturer + " " + Android.OS.Build.Model;
            // Reads the email saved under the preferences key, defaulting to an empty string;
            // spaces are then stripped, so a stored value typed with spaces is sent without them.
            string _email = PreferenceManager.GetDefaultSharedPreferences(mContext).GetString(PreferencesActivity.KEY_USER_EMAIL, "");
            if (CTC.DEBUG)
            {
                Log.Debug(TAG, "email1: " + _email);
            }
            if (!String.IsNullOrEmpty(_email))
            {
                _email = _email.Replace(" ", "");
            }

            if ("" != _email)
            {
                connection_request.UserEmailAddress = _email;
            }
            else
            {
                connection_request.UserEmailAddress = "";
            }

            connection_request.SimData = Google.Protobuf.ByteString.CopyFrom(mSimData);
            connection_request.MessageId = (uint)mMessageId;
            // Sent as 1 or 0 according to MainActivity's static permissions_enabled at the moment
            // write runs.
            if (MainActivity.permissions_enabled)
            {
                connection_request.UserPermissionsRequest = 1;
            }
            else
            {
                connection_request.UserPermissionsRequest = 0;
            }
            // Locale of this device, such as "en_GB"
            string locale = Java.Util.Locale.Default?.ToString();
            // Keeps at most the first five characters, so a locale string such as "en_GB_#Latn"
            // becomes "en_GB", while a shorter one such as "en" passes unchanged.
            connection_request.Language = locale != null && locale.Length > 5 ? locale.Substring(0, 5) : locale;
            var message = new Countermark_Comms_Phone_And_Phone_Server
            {
                ConnectionRequest = connection_request
            };
            // The array is sized exactly by CalculateSize, so the payload length is known before
            // the frame length is computed.
            var gpb_message = new byte[message.CalculateSize()];
            var cout = new CodedOutputStream(gpb_message);
            message.WriteTo(cout);

            // A first protocol byte of 34 or more means one checksum byte follows the payload, and
            // that byte is counted in the frame length.
            bool is_checked = this.mProtocolData[0] >= 34;
            int gpb_message_length = mProtocolData.Length + mTypeData.Length + 
                gpb_message.Length + (is_checked ? 1 : 0);

            // Little-endian length of everything after these four bytes; e.g. 1 protocol byte, 1
            // type byte, a 20-byte payload and a checksum give 23, sent as 0x17 0x00 0x00 0x00.
            byte[] message_length =
            {
            	(byte)(gpb_message_length & 0x000000ff), 
            	(byte)(gpb_message_length >> 8 & 0x000000ff), 
            	(byte)(gpb_message_length >> 16 & 0x000000ff), 
            	(byte)(gpb_message_length >> 24 & 0x000000ff)
            };

            // Each piece goes through the timed Write, so any one of them can throw
            // SocketTimeoutException after earlier pieces have already reached the stream.
            Write(output_stream, message_length, timeout);
            Write(output_stream, mProtocolData, timeout);
            Write(output_stream, mTypeData, timeout);
            Write(output_stream, gpb_message, timeout);
            if (is_checked)
            {
                byte checksum = CalculateChecksum(
                	message_length, 
                	mProtocolData, 
                	mTypeData, 
                	gpb_message);

                Write(output_stream, new byte[]{checksum}, timeout);
            }
            flush(output_stream, timeout);
            if (CTC.DEBUG)
            {
                // The +4 adds the length prefix, which gpb_message_length does not count.
                Log.Debug(TAG, "Sent " + (gpb_message_length + 4) + " bytes in " + (SystemClock.ElapsedRealtime() - start_time) + "ms");
            }
        }
    }
}
