/*
 * Carries all fields of one image validation request, and write serialises them into a protobuf
 * wrapper message sent inside a small binary frame. The frame is a four-byte little-endian length,
 * then the protocol byte and the type byte. The protobuf payload follows in flushed chunks, then a
 * trailing checksum byte when the protocol byte is 34 or more. Progress from 0 to 100 percent is
 * posted to the handler while the payload is written. Some values come from fields set at
 * construction, while others are read at send time from preferences, the locale, the build and the
 * package manager.
 */
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Util;
using System;
using System.Text;
using Google.Protobuf;
using uk.co.dalledor.android.countermark;
using uk.co.dalledor.android.countermark.preferences;
using Google.Protobuf.Collections;
using uk.co.dalledor.android.countermark.util;
using Console = System.Console;
using System.IO;

namespace uk.co.dalledor.android.countermark.comms.messages
{
    public sealed class ValidationMessageGPB : Message
    {
		private readonly int mMessageId;
        private readonly byte[] mImageFilter;
        private readonly byte[] mImageDimensions;
        private readonly byte[] mSimLengthData;
        private readonly byte[] mSimData;
        private readonly byte[] mPngImageData;
        private readonly String mMd5Hash;
        private readonly double mLatitude;
        private readonly double mLongitude;
        private readonly string mPhoneNumber;
        private readonly string mCountryCode;
        private readonly string mCity;
        private readonly string mPostal_Code;
        private readonly string mCountry;
        private readonly int mLink_Key;
        private readonly int mImage_Type;
        private readonly double mZoomData;
        private readonly int mFlashData;
        private readonly string mSharpnessDataString;

        public ValidationMessageGPB(Context context, Handler handler,
            byte[] protocolData, byte[] typeData,
            byte[] imageFilter, byte[] imageDimensions,
            byte[] simLengthData, byte[] simData,
            double longitude, double latitude, string phone_number, string country_code, string city, string postal_code,
            string country, byte[] image_data, int link_key, uk.co.dalledor.android.countermark.util.Util.ImageType image_type,
            double zoom_data, int flash_data, string sharpness_data_multiple, int messageId)
            : base("ValidationMessage", context, handler, protocolData, typeData)
        {
            mMessageId = messageId;

            mImageFilter = imageFilter;
            mImageDimensions = imageDimensions;
            mSimLengthData = simLengthData;
            mSimData = simData;

            mPngImageData = image_data;

            mLatitude = latitude;
            mLongitude = longitude;

            // Only the part after the first five characters is kept, behind a "#####" prefix.
            // Example: "1234567890" becomes "#####67890"; null, or five characters or fewer, gives
            // just "#####".
            if (phone_number != null && phone_number.Length > 5)
            {
                mPhoneNumber = "#####" + phone_number.Substring(5);
            }
            else
            {
                mPhoneNumber = "#####";
            }
            mCountryCode = country_code;
            mCity = city;
            mCountry = country;
            mPostal_Code = postal_code;

            // The hash is computed once here from the image bytes and sent alongside them,
            // labelled as MD5.
            mMd5Hash = md5_hash.computeMd5Hash(image_data);

            mLink_Key = link_key;
            mImage_Type = (int)image_type;

            mZoomData = zoom_data;
            mFlashData = flash_data;

            mSharpnessDataString = sharpness_data_multiple;
        }

        public override void write(Stream output_stream, int timeout)
        {
            long start_time = SystemClock.ElapsedRealtime();
            CommsProgressUpdate(0);
            Countermark_Comms_Phone_And_Phone_Server wrapper_message = new Countermark_Comms_Phone_And_Phone_Server();

            // The hashed png image
			var hashed_image = new Countermark_Hashed_Image ();
            hashed_image.ImageBuffer = ByteString.CopyFrom(mPngImageData);
            hashed_image.ImageBufferType = Countermark_Hashed_Image.Types.Countermark_Image_Buffer_Type.ImageBufferPng; // Assign value for imageBufferType
            hashed_image.ImageHash = mMd5Hash; //string type
            hashed_image.ImageHashType = Countermark_Hashed_Image.Types.Countermark_Image_Hash_Type.ImageHashMd5; // Assign value for imageHashType

			var validation_message = new Countermark_Validation_Message();
            validation_message.ProtocolVersion = (uint)GOOGLE_PROTOCOL_BUFFER_VERSION;
            validation_message.ImageFilter = mImageFilter[0];
            // Reassembles the 16-bit little-endian size packed by MessageFactory. Example: 0x80,
            // 0x02 gives 640.
            validation_message.ImageWidth = ((uint)mImageDimensions[0]) | (((uint)mImageDimensions[1]) << 8);
            validation_message.ImageHeight = ((uint)mImageDimensions[2]) | (((uint)mImageDimensions[3]) << 8);
            validation_message.SimData = ByteString.CopyFrom(mSimData);
            validation_message.MessageId = (uint)mMessageId;
            validation_message.PhoneImage = hashed_image;
            validation_message.Longitude = mLongitude;
            validation_message.Latitude = mLatitude;
            // Google.Protobuf's generated string setters reject null, so city, postal code and
            // country must be non-null here.
            validation_message.City = mCity;
            validation_message.PostalCode = mPostal_Code;
            validation_message.Country = mCountry;
            validation_message.PhoneNumber = mPhoneNumber;
            validation_message.PhoneNumberCountryCode = mCountryCode;
            validation_message.Device = Android.OS.Build.Manufacturer + " " + Android.OS.Build.Model;
            validation_message.Branding = "default";
            string locale = Java.Util.Locale.Default.ToString();
            // Keeps at most the first five characters of the locale name, such as "en_GB".
            validation_message.Language = locale.Substring(0, System.Math.Min(5, locale.Length));
            validation_message.PhoneTemperature = MainActivity.PhoneTemperature;
            // The boolean preference is sent as the text "true" or "false".
            validation_message.Undecoded = PreferenceManager.GetDefaultSharedPreferences(mContext).
                                                GetBoolean(PreferencesActivity.KEY_SEND_NOW, false).ToString().ToLower(); // Default false
            string email = PreferenceManager.GetDefaultSharedPreferences(mContext).
                                                GetString(PreferencesActivity.KEY_USER_EMAIL, "");
            if (uk.co.dalledor.android.countermark.diag.CTC.DEBUG)
            {
                Android.Util.Log.Debug(TAG, "email2: " + email);
            }
            if (!string.IsNullOrEmpty(email))
            {
                // Spaces are removed from the stored email before sending; an empty preference is
                // sent as an empty string.
                email = email.Replace(" ", "");
            }
            if ("" != email)
            {
                validation_message.Email = email;
            }
            else
            {
                validation_message.Email = "";
            }

            validation_message.LinkKey = (uint)mLink_Key;
            validation_message.ImageType = (uint)mImage_Type;
            validation_message.ZoomData = mZoomData;
            validation_message.FlashData = (uint)mFlashData;
            validation_message.SharpnessDataMultiple = mSharpnessDataString;

            string version_name = "";
            // The version name stays empty without a package manager and becomes "unavailable" if
            // the package lookup fails.
            if (mContext?.PackageManager != null)
            {
                try
                {
                    var packageInfo = mContext.PackageManager.GetPackageInfo(mContext.PackageName, 0);
                    version_name = packageInfo.VersionName;
                }
                catch (Android.Content.PM.PackageManager.NameNotFoundException)
                {
                    version_name = "unavailable";
                }
            }
            validation_message.ApplicationVersionName = version_name;

            validation_message.ValidationOs = Countermark_Validation_Message.Types.Countermark_Validation_Os_Type.Android;

            wrapper_message.ValidationMessage = validation_message;

            // The payload is serialised into an array of exactly the computed size.
            byte[] data = new byte[wrapper_message.CalculateSize()];
            Google.Protobuf.CodedOutputStream codedOutputStream = new Google.Protobuf.CodedOutputStream(data);
            wrapper_message.WriteTo(codedOutputStream);

            // Protocol bytes 34 and above add a trailing checksum byte, which is counted in the
            // length.
            bool is_checked = mProtocolData[0] >= 34;

            // The length covers protocol byte, type byte, payload and checksum but not the four
            // length bytes, hence the +4 in the debug log. Example: a 1000-byte payload with
            // checksum gives 1003, sent as EB 03 00 00.
            int length = mProtocolData.Length + mTypeData.Length + data.Length + (is_checked ? 1 : 0);
            byte[] message_length = { (byte)(length & 0xff), (byte)((length >> 8) & 0xff), (byte)((length >> 16) & 0xff), (byte)((length >> 24) & 0xff), };

            // Write the message to the supplied output stream
            // Write the header data to the supplied output stream

            Write(output_stream, message_length, timeout);
            Write(output_stream, mProtocolData, timeout);
            Write(output_stream, mTypeData, timeout);

            // The payload is sent in about ten slices, each flushed and followed by a progress
            // update. Example: 1005 bytes gives ten 100-byte slices and one of 5, reporting 9, 19,
            // … 99, then 100 percent.
            int chunk_size = data.Length / 10;
            int written = 0;
            while (written < data.Length)
            {
                int write_size = System.Math.Min(data.Length - written, chunk_size);
                Write(output_stream, data, written, write_size, timeout);
                flush(output_stream, timeout);
                written += write_size;
                CommsProgressUpdate(100 * written / data.Length);
            }
            if (is_checked)
            {
                // The checksum is computed by the base class over the length bytes, protocol byte,
                // type byte and payload, and sent as one byte.
                Write(output_stream,
                        new byte[] { CalculateChecksum(message_length, mProtocolData, mTypeData, data) },
                        timeout);
                flush(output_stream, timeout);
            }
            CommsProgressUpdate(100);
            if (uk.co.dalledor.android.countermark.diag.CTC.DEBUG)
            {
                Android.Util.Log.Debug(TAG, "Sent " + (length + 4) + " bytes in " + (SystemClock.ElapsedRealtime() - start_time) + "ms");
            }
        }

		/// <summary>
		/// Posts the percentage as arg1 of an update_comms_progress_bar message to the handler's
		/// target; does nothing when no handler was supplied.
		/// </summary>
		private void CommsProgressUpdate(int progress_percentage)
		{
			if(mHandler != null)
			{
				mHandler.ObtainMessage(Resource.Id.update_comms_progress_bar, progress_percentage, 0).SendToTarget();
			}
		}
    }
}
