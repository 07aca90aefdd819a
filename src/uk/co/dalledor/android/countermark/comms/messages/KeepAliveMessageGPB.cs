/*
 * Sends a keep-alive to the server as a protocol buffer inside the phone/server envelope. The
 * constructor stores the message id and a four-byte timestamp. write turns that timestamp into a
 * number and serialises the message. It then frames it as a little-endian length, the protocol and
 * type bytes, the payload and, for protocol 34 onward, an XOR checksum, using the base class's
 * timed Write and flush.
 */
using System.IO;
using Android.Content;
using Android.Util;
using Google.Protobuf;
using Android.OS;
using uk.co.dalledor.android.countermark.diag;

namespace uk.co.dalledor.android.countermark.comms.messages
{
    public sealed class KeepAliveMessageGPB : Message
    {
        private readonly int mMessageId;
        private readonly byte[] mTimeStamp;

        public KeepAliveMessageGPB(Context context, Handler handler,
                                    byte[] protocolData, byte[] typeData,
        							int messageId, byte[] timeStamp)
            : base("KeepAliveMessage", context, handler, protocolData, typeData)
        {
            mMessageId = messageId;
            mTimeStamp = timeStamp;
        }

        public override void write(Stream output_stream, int timeout)
        {
            long start_time = SystemClock.ElapsedRealtime();

            var keep_alive_message = new Countermark_Keep_Alive_Message();

            keep_alive_message.MessageId = (uint)mMessageId;
            // Rebuilds a little-endian unsigned value from the first four timestamp bytes, e.g.
            // {0x10, 0x27, 0x00, 0x00} gives 10000; an array shorter than four bytes throws
            // IndexOutOfRangeException.
            keep_alive_message.Timestamp = (uint)(mTimeStamp[0] & 0xFF | (mTimeStamp[1] & 0xFF) << 8 | (mTimeStamp[2] & 0xFF) << 16 | (mTimeStamp[3] & 0xFF) << 24);

            var message = new Countermark_Comms_Phone_And_Phone_Server
            {
                KeepAliveMessage = keep_alive_message
            };
            var gpb_message = new byte[message.CalculateSize()];
            var cout = new CodedOutputStream(gpb_message);
            message.WriteTo(cout);

			// only send checksum for protocol 34 and later
            bool is_checked = this.mProtocolData[0] >= 34;
            // Counts the protocol, type, payload and checksum bytes but not the four length bytes
            // themselves; e.g. 1 + 1 + 8 + 1 = 11.
            int gpb_message_length = mProtocolData.Length + mTypeData.Length + 
                gpb_message.Length + (is_checked ? 1 : 0);

            byte[] message_length =
            {
            	(byte)(gpb_message_length & 0x000000ff), 
            	(byte)(gpb_message_length >> 8 & 0x000000ff), 
            	(byte)(gpb_message_length >> 16 & 0x000000ff), 
            	(byte)(gpb_message_length >> 24 & 0x000000ff)
            };

            Write(output_stream, message_length, timeout);
            Write(output_stream, mProtocolData, timeout);
            Write(output_stream, mTypeData, timeout);
            Write(output_stream, gpb_message, timeout);
            if (is_checked)
            {
                // XOR over every byte sent before it in this frame, the length prefix included.
                byte checksum = CalculateChecksum(
                	message_length, 
                	mProtocolData, 
                	mTypeData, 
                	gpb_message);

                Write(output_stream, new byte[] { checksum }, timeout);
            }
            flush(output_stream, timeout);
            if (CTC.DEBUG)
            {
                Log.Debug(TAG, "Sent " + (gpb_message_length + 4) + " bytes in " + (SystemClock.ElapsedRealtime() - start_time) + "ms");
            }
        }
    }
}
