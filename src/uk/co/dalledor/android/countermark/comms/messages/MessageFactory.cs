/*
 * Builds the outgoing message objects for server communication. Each factory method increments the
 * shared Message.sMessageId, uses the new value as the message id, and wraps the one-byte protocol
 * version and message type in arrays. The validation builders also pack the image size as two
 * 16-bit little-endian values and encode the device id as UTF-8. The Countermark path turns the
 * bitmap into one byte per pixel and copies it, with the analyser's key and value strings, into
 * unmanaged memory. A native function then encodes a PNG, while the face path compresses the
 * bitmap with Android's own encoders.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using System;
using System.IO;
using System.Runtime.InteropServices;
using uk.co.dalledor.android.countermark;
using uk.co.dalledor.android.countermark.analysis;
using uk.co.dalledor.android.countermark.util;
using Console = System.Console;

namespace uk.co.dalledor.android.countermark.comms.messages
{
    public abstract class MessageFactory
    {
        private static readonly string TAG = "MessageFactory";

        // Import function for encoding the given bitmap as a png image.
        // The return value is the number of bytes written to the png file data memory.
        [DllImport("analysis2", EntryPoint = "Java_uk_co_dalledor_android_countermark_analysis_NativeAnalyser2_nativePngCreate")]
        private static extern int nativePngCreate(IntPtr env, IntPtr jclass, int width, int height, IntPtr imageArray, int imageLen, IntPtr key, int maximumKeyLength, IntPtr value, int maximumValueLength, IntPtr pngData, int maximumPngDataLength);

        /// <summary>
        /// Create a validation message to send to a server.
        /// </summary>
        public static ValidationMessageGPB createValidationMessage(
            Context context, Handler handler, Bitmap countermark_bitmap, ImageFilter filter, double longitude, double latitude, String city, String postal_code, String country,
            double zoom_data, int flash_data, string sharpness_data_multiple)
        {
            byte[] protocol_data = { Message.PROTOCOL };

            byte[] type_data = { Message.Type.PHONE_AND_PHONE_SERVER_COMMS.Value };
            // The counter is incremented before it is read, so the message takes the
            // post-increment value.
            Message.sMessageId++;
            int validationMessageId = Message.sMessageId;

            byte[] image_filter = { filter.getProtocolByte() };

            int width = countermark_bitmap.Width;
            int height = countermark_bitmap.Height;
            // Width and height each go into two little-endian bytes, so only values up to 65535
            // survive. Example: width 640 (0x280) gives 0x80, 0x02.
            byte[] image_dimensions = {
				 (byte) (width & 0xff),(byte) ((width >> 8) & 0xff),
				 (byte) (height & 0xff),(byte) ((height >> 8) & 0xff),

			};

            String deviceId = Util.GetInstance(context).getDeviceId();
            // Holds the device id's character count modulo 256, while sim_data holds its UTF-8
            // bytes; the two agree when the id is ASCII and shorter than 256 characters.
            byte[] sim_length_data = { (byte)(deviceId.Length & 0xff) };
            // If encoding throws the exception caught below, this zero-filled array of the id's
            // length is what gets sent.
            byte[] sim_data = new byte[deviceId.Length];
            try
            {
                sim_data = System.Text.Encoding.UTF8.GetBytes(deviceId.ToCharArray());
            }
            catch (Java.IO.UnsupportedEncodingException e)
            {
                if (uk.co.dalledor.android.countermark.diag.CTC.DEBUG)
                {
                    Log.Warn(TAG, e);
                }
            }

            // Phone number and country code are sent empty from this path.
            string phone_number = "";
            string country_code = "";

            // One byte per pixel; the managed branch replaces this array with the one returned by
            // BitmapUtil.
            byte[] image_data = new byte[width * height];

            if (BitmapUtil.isNativeLibraryLoaded())
            {
                // The native converter writes into unmanaged memory, which is copied back into
                // image_data and freed straight away.
                IntPtr image_data_array = Marshal.AllocHGlobal(image_data.Length);
                BitmapUtil.nativeGetMonochromeData(Android.Runtime.JNIEnv.Handle, IntPtr.Zero, countermark_bitmap.Handle, image_data_array, image_data.Length);
                Marshal.Copy(image_data_array, image_data, 0, image_data.Length);
                Marshal.FreeHGlobal(image_data_array);
                image_data_array = IntPtr.Zero;
            }
            else
            {
                image_data = BitmapUtil.getMonochromeData(countermark_bitmap);
            }

            // Use default analyser for the barcode in the Countermark image
            byte[] key_str = uk.co.dalledor.android.countermark.analysis.analysis.NativeAnalyser2.key_string;
            byte[] value_str = uk.co.dalledor.android.countermark.analysis.analysis.NativeAnalyser2.value_string;

            // This array is copied into unmanaged memory for the call to the native code.
            IntPtr data = Marshal.AllocHGlobal(image_data.Length);
            Marshal.Copy(image_data, 0, data, image_data.Length);

            int k_size = 0;
            if (key_str != null && key_str.Length > 0)
            {
                // Size in bytes is the element size times the count, which for a byte array equals
                // the length; it stays 0 when the array is empty.
                k_size = Marshal.SizeOf(key_str.GetType().GetElementType()) * (key_str.Length);
            }
            IntPtr k = Marshal.AllocHGlobal(k_size);

            Marshal.Copy(key_str, 0, k, key_str.Length);
            int v_size = 0;
            if (value_str != null && value_str.Length > 0)
            {
                v_size = Marshal.SizeOf(value_str.GetType().GetElementType()) * (value_str.Length);
            }
            IntPtr v = Marshal.AllocHGlobal(v_size);
            Marshal.Copy(value_str, 0, v, value_str.Length);

            // The native encoder is given a fixed 2,000,000-byte output area and returns how many
            // bytes of PNG it wrote there.
            int max_png_size = 2000000;
            IntPtr pngData = Marshal.AllocHGlobal(max_png_size);

            int pngDataLen = nativePngCreate(Android.Runtime.JNIEnv.Handle, IntPtr.Zero,
                countermark_bitmap.Width, countermark_bitmap.Height,
                data, image_data.Length,
                k, key_str.Length,
                v, value_str.Length,
                pngData, max_png_size);

            // Only the bytes reported by the native call are copied out of the output area.
            byte[] png_image_data = new byte[pngDataLen];

            Marshal.Copy(pngData, png_image_data, 0, png_image_data.Length);

            // All four unmanaged blocks are freed, and their pointers cleared, once the PNG bytes
            // are in managed memory.
            Marshal.FreeHGlobal(pngData);
            Marshal.FreeHGlobal(v);
            Marshal.FreeHGlobal(k);
            Marshal.FreeHGlobal(data);

            data = IntPtr.Zero;
            k = IntPtr.Zero;
            v = IntPtr.Zero;
            pngData = IntPtr.Zero;

            // This path always sends link key 0 and marks the image as COUNTERMARK_ONLY.
            int link_key = 0;
			uk.co.dalledor.android.countermark.util.Util.ImageType type = uk.co.dalledor.android.countermark.util.Util.ImageType.COUNTERMARK_ONLY;
            return new ValidationMessageGPB(context, handler,
                protocol_data, type_data,
                image_filter,
                image_dimensions,
                sim_length_data, sim_data,
                longitude,
                latitude,
                phone_number,
                country_code,
                city,
                postal_code,
                country,
                png_image_data,
                link_key,
				type,
                zoom_data, flash_data, sharpness_data_multiple,
                validationMessageId);
        }

		/// <summary>
        /// Create a validation message to send to a server.
        /// </summary>
        public static ValidationMessageGPB createValidationMessageFace(
            Context context, Handler handler, Bitmap face_bitmap, ImageFilter filter, double longitude, double latitude, String city, String postal_code, String country,
            int link_key, uk.co.dalledor.android.countermark.util.Util.ImageType image_type)
        {
            byte[] protocol_data = { Message.PROTOCOL };

            // Same framing as the Countermark builder but with the face message type; link key and
            // image type come from the caller.
            byte[] type_data = { Message.Type.PHONE_AND_PHONE_SERVER_COMMS_FACE.Value };
            Message.sMessageId++;
            int validationMessageId = Message.sMessageId;

            byte[] image_filter = { filter.getProtocolByte() };

            int width = face_bitmap.Width;
            int height = face_bitmap.Height;
            byte[] image_dimensions = {
				 (byte) (width & 0xff),(byte) ((width >> 8) & 0xff),
				 (byte) (height & 0xff),(byte) ((height >> 8) & 0xff),

			};

            String deviceId = Util.GetInstance(context).getDeviceId();
            byte[] sim_length_data = { (byte)(deviceId.Length & 0xff) };
            byte[] sim_data = new byte[deviceId.Length];
            try
            {
                sim_data = System.Text.Encoding.UTF8.GetBytes(deviceId.ToCharArray());
            }
            catch (Java.IO.UnsupportedEncodingException e)
            {
                if (uk.co.dalledor.android.countermark.diag.CTC.DEBUG)
                {
                    Log.Warn(TAG, e);
                }
            }

            string phone_number = "";
            string country_code = "";

			// Stays null unless image_type is FACE_IMAGE or RAW_IMAGE.
			byte[] image_data = null;

			if(uk.co.dalledor.android.countermark.util.Util.ImageType.FACE_IMAGE == image_type)
			{
				using(var stream = new MemoryStream())
				{
					// Face images are sent as JPEG at quality 80.
					face_bitmap.Compress(Bitmap.CompressFormat.Jpeg, 80, stream);
					image_data = stream.ToArray();
				}
			}

			if(uk.co.dalledor.android.countermark.util.Util.ImageType.RAW_IMAGE == image_type)
			{
				using(var stream = new MemoryStream())
				{
					// Raw images are sent as PNG; PNG is lossless, so Android ignores the quality
					// value.
					face_bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
					image_data = stream.ToArray();
				}		
			}

            // Zoom, flash and sharpness are fixed at 0, 0 and "0.0" for this path.
            return new ValidationMessageGPB(context, handler,
                protocol_data, type_data,
                image_filter,
                image_dimensions,
                sim_length_data, sim_data,
                longitude,
                latitude,
                phone_number,
                country_code,
                city,
                postal_code,
                country,
                image_data,
                link_key,
				image_type,
                0, 0, "0.0",
                validationMessageId);
        }

        public static KeepAliveMessageGPB createKeepAliveMessage(Context context, Handler handler)
        {
            byte[] protocol_data = { Message.PROTOCOL };

            byte[] type_data = { Message.Type.PHONE_AND_PHONE_SERVER_COMMS.Value };
            Message.sMessageId++;
            int keepAliveMessageId = Message.sMessageId;

            // Keep-alive message length
            int length = 10;
            // The fixed length of 10 is packed little-endian as 0A 00 00 00.
            byte[] message_length = { (byte)(length & 0xff), (byte)((length >> 8) & 0xff), (byte)((length >> 16) & 0xff), (byte)((length >> 24) & 0xff), };

            return new KeepAliveMessageGPB(context, handler,
                protocol_data, type_data,
                keepAliveMessageId,
                message_length);
        }

        public static ConnectionRequestGPB createConnectionRequest(Context context, Handler handler)
        {
            byte[] protocol_data = { Message.PROTOCOL };

            byte[] type_data = { Message.Type.PHONE_AND_PHONE_SERVER_COMMS.Value };
            Message.sMessageId++;
            int connectionReqId = Message.sMessageId;

            String deviceId = uk.co.dalledor.android.countermark.util.Util.GetInstance(context).getDeviceId();
            byte[] sim_length_data = { (byte)(deviceId.Length & 0xff) };
            byte[] sim_data = new byte[deviceId.Length];
            try
            {
                sim_data = System.Text.Encoding.UTF8.GetBytes(deviceId.ToCharArray());
            }
            catch (Java.IO.UnsupportedEncodingException e)
            {
                if (uk.co.dalledor.android.countermark.diag.CTC.DEBUG)
                {
                    Log.Warn(TAG, e);
                }
            }

            // The connection request reuses the fixed length 10 and also carries the device id's
            // length byte and UTF-8 bytes.
            int length = 10;//total length
            byte[] message_length = { (byte)(length & 0xff), (byte)((length >> 8) & 0xff), (byte)((length >> 16) & 0xff), (byte)((length >> 24) & 0xff), };
            return new ConnectionRequestGPB(context, handler,
                protocol_data, type_data,
                connectionReqId,
                message_length,
                sim_length_data,
                sim_data);
        }

        public static ConfigurationRequestGPB createConfigurationRequest(Context context, Handler handler)
        {
            byte[] protocol_data = { Message.PROTOCOL };

            byte[] type_data = { Message.Type.PHONE_AND_PHONE_SERVER_COMMS.Value };
            Message.sMessageId++;
            int configReqId = Message.sMessageId;
            // Configuration requests carry only the protocol byte, type byte and message id.
            return new ConfigurationRequestGPB(context, handler,
                protocol_data, type_data,
                configReqId);
        }
    }
}
