/*
 * Wraps a configuration request holding the message id in the phone/server protobuf envelope and
 * writes it as one frame: a four-byte length, the protocol bytes, the type bytes, the protobuf
 * body and, when the first protocol byte is 34 or more, one checksum byte. Writing, flushing, the
 * checksum and the protocol and type bytes come from the Message base class.
 */
using System.IO;
using Android.Content;
using Android.Util;
using Google.Protobuf;
using Android.OS;
using uk.co.dalledor.android.countermark.diag;

namespace uk.co.dalledor.android.countermark.comms.messages
{
    /// <summary>
    /// Builds and sends the configuration request, using the same framing as KeepAliveMessageGPB.
    /// </summary>
    public sealed class ConfigurationRequestGPB : Message
    {
        private readonly int mMessageId;

        public ConfigurationRequestGPB(Context context, Handler handler,
                                    byte[] protocolData, byte[] typeData,
                                    int messageId)
            : base("ConfigurationRequest", context, handler, protocolData, typeData)
        {
            mMessageId = messageId;
        }

        /// <summary>
        /// mProtocolData must hold at least one byte, since its first byte decides whether a
        /// checksum is sent.
        /// </summary>
        public override void write(Stream output_stream, int timeout)
        {
            long start_time = SystemClock.ElapsedRealtime();

            var configuration_request = new Countermark_Configuration_Request();

            // The id is cast to unsigned for the field, so a negative id wraps to a large value.
            configuration_request.MessageId = (uint)mMessageId;

            var message = new Countermark_Comms_Phone_And_Phone_Server
            {
                ConfigurationRequest = configuration_request
            };
            // CalculateSize gives the exact encoded length, so the body fills this array with no
            // spare bytes.
            var gpb_message = new byte[message.CalculateSize()];
            var cout = new CodedOutputStream(gpb_message);
            message.WriteTo(cout);

            // only send checksum for protocol 34 and later
            bool is_checked = this.mProtocolData[0] >= 34;
            // Counts every byte after the length field; for example, one protocol byte, one type
            // byte, a six-byte body and the checksum make 9.
            int gpb_message_length = mProtocolData.Length + mTypeData.Length +
                gpb_message.Length + (is_checked ? 1 : 0);

            // Least significant byte first.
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
                // The checksum also covers the four length bytes.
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
                // Adds back the four length bytes to give the full frame size.
                Log.Debug(TAG, "Sent " + (gpb_message_length + 4) + " bytes in " + (SystemClock.ElapsedRealtime() - start_time) + "ms");
            }
        }
    }
}
