/*
 * Builds and sends an image validation request for an AnalysisJob, then reads the server's
 * verdict. With the back camera it sends the countermark image at the fixed validation size and
 * rejects images whose aspect ratio does not match. With the front camera it sends the face image
 * capped at 3840 by 2160, tagged as a face or raw image. The reply becomes a CommandResult. Its
 * message id, line-4 type and URL, parameters and popup texts are also stored in public static
 * fields for other code to read.
 */
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.OS;
using uk.co.dalledor.android.countermark.analysis;
using uk.co.dalledor.android.countermark.comms.messages;
using uk.co.dalledor.android.countermark.util;
using Android.Util;
using Java.Lang;
using uk.co.dalledor.android.countermark.diag;
using static Android.OS.SystemClock;

namespace uk.co.dalledor.android.countermark.comms.commands
{
    public sealed class ValidationCommand : Command
    {
        /// <summary>
        /// Size in bytes of the buffer that sendCommand places in front of the output stream.
        /// </summary>
        private static readonly int BUFFER_SIZE = 65536;

        /// <summary>
        /// Extra details of the last validation response. They are cleared by each constructor and
        /// filled only when a reply has a ResponseMessage.
        /// </summary>
        public static int msg_line_4_type;
        public static int msg_id;
        public static string msg_line_4_url;
        public static string msg_param_1;
        public static string msg_param_2;
        public static string msg_param_3;
        public static string msg_param_4;
        public static string msg_popup_title;
        public static string msg_popup_line_1;
        public static string msg_popup_line_2;

        public ValidationCommand(Context context, Handler handler, MainActivity mainActivity, AnalysisJob job, double longitude, double latitude, string city, string postal_code, string country)
            : base("ValidationCommand", context, handler, mainActivity)
        {
            // Both branches clear the static fields first, so results from an earlier validation
            // do not carry over to this one.
            if (!mainActivity.is_FrontCamera)
            {
                msg_line_4_type = 0;
                msg_id = 0;
                msg_line_4_url = "";
                msg_param_1 = "";
                msg_param_2 = "";
                msg_param_3 = "";
                msg_param_4 = "";
                msg_popup_title = "";
                msg_popup_line_1 = "";
                msg_popup_line_2 = "";

                Bitmap orig = job.getCountermarkBitmap();

                // This is the height the image would have if scaled to VALIDATION_WIDTH, truncated
                // to an int. Any value other than VALIDATION_HEIGHT means the aspect ratio is
                // wrong, and construction fails with a RuntimeException.
                int height = (int)((float)Util.VALIDATION_WIDTH / orig.Width * orig.Height);
                if (height != Util.VALIDATION_HEIGHT)
                {
                    Log.Error(TAG, "Aspect determined height: " + height);
                    throw new RuntimeException("Incorrect aspect ratio: width: " + orig.Width + ", height: " + orig.Height);
                }

                Bitmap scaled = orig;
                // An image that is already VALIDATION_WIDTH wide has passed the check above, so it
                // is used unchanged. Otherwise a new bitmap is built from the job's luma plane,
                // not from the bitmap itself.
                if (scaled.Width != Util.VALIDATION_WIDTH)
                {
                    scaled = BitmapUtil.createScaledBitmapFromLuma(
                        job.getCountermarkLuma()
                        , job.getCountermarkWidth()
                        , job.getCountermarkHeight()
                        , Util.VALIDATION_WIDTH
                        , Util.VALIDATION_HEIGHT);
                }

                this.mMessage = MessageFactory.createValidationMessage(
                    context,
                    handler,
                    scaled,
                    job.getFilter(),
                    longitude,
                    latitude,
                    city,
                    postal_code,
                    country,
                    mainActivity.zoom_data,
                    mainActivity.flash_data,
                    mainActivity.sharpness_data_multiple);
            }
            else
            {
                msg_line_4_type = 0;
                msg_id = 0;
                msg_line_4_url = "";
                msg_param_1 = "";
                msg_param_2 = "";
                msg_param_3 = "";
                msg_param_4 = "";
                msg_popup_title = "";
                msg_popup_line_1 = "";
                msg_popup_line_2 = "";

                Bitmap face_orig = job.getFaceBitmap();

                // Caps for the face image. Height is capped first, then width, and each step keeps
                // the aspect ratio.
                int MAX_X = 3840;
                int MAX_Y = 2160;

                int face_x_full = face_orig.Width;
                int face_y_full = face_orig.Height;

                // For a 4000x3000 image, the height is over 2160, so the width becomes
                // (2160/3000)*4000 = 2880 and the height 2160. A width of 2880 is within 3840, so
                // 2880x2160 is used.
                if (face_y_full > MAX_Y)
                {
                    face_x_full = (int)(((double)MAX_Y / face_y_full) * face_x_full);
                    face_y_full = MAX_Y;
                }
                // For a 5000x2000 image, the height is within range, but the width is over 3840,
                // so the height becomes (3840/5000)*2000 = 1536. The result is 3840x1536.
                if (face_x_full > MAX_X)
                {
                    face_y_full = (int)(((double)MAX_X / face_x_full) * face_y_full);
                    face_x_full = MAX_X;
                }

                // getResizedBitmap is called even when no cap applied; in that case it receives
                // the original size.
                Bitmap face_scaled_full = BitmapUtil.getResizedBitmap(face_orig, face_x_full, face_y_full);

                // RAW_IMAGE replaces FACE_IMAGE when the activity is in raw mode. The face message
                // carries link_key instead of the zoom, flash and sharpness data.
                Util.ImageType img_type = Util.ImageType.FACE_IMAGE;
                if (mainActivity.is_RawImage)
                {
                    img_type = Util.ImageType.RAW_IMAGE;
                }

                this.mMessage = MessageFactory.createValidationMessageFace(
                    context,
                    handler,
                    face_scaled_full,
                    job.getFilter(),
                    longitude,
                    latitude,
                    city,
                    postal_code,
                    country,
                    mainActivity.link_key,
                    img_type
                    );
            }
        }

        /// <summary>
        /// Hides the base sendCommand with new. It wraps the stream in a BufferedStream of
        /// BUFFER_SIZE bytes before delegating to the base.
        /// </summary>
        protected new bool sendCommand(Stream outputStream)
        {
            BufferedStream bufferedStream = new BufferedStream(outputStream, BUFFER_SIZE);
            return base.sendCommand(bufferedStream);
        }

        protected override void processReadDataFailure()
        {
            string msgLine1 = "";
            string msgLine2 = ConfigurationRequestCommand.msg_static_8;
            string msgLine3 = "";
            string msgLine4 = "";

            this.notifyResult(new CommandResult(msgLine1, msgLine2, msgLine3, msgLine4));
        }

        protected override bool processReadDataSuccess(Countermark_Comms_Phone_And_Phone_Server wrapper_message, long start_time)
        {
            // A reply without a ResponseMessage is handled like a read failure and returns false.
            // The static detail fields keep their cleared values.
            if (wrapper_message.ResponseMessage != null)
            {
                Countermark_Response_Message response_message = wrapper_message.ResponseMessage;

                if (CTC.DEBUG) {
                    Log.Debug(TAG, "Reading line 1 result");
                }
                string msgLine1 = response_message.MsgLine1;

                if (CTC.DEBUG) {
                    Log.Debug(TAG, "Reading line 2 result");
                }
                string msgLine2 = response_message.MsgLine2;

                if (CTC.DEBUG) {
                    Log.Debug(TAG, "Reading line 3 result");
                }
                string msgLine3 = response_message.MsgLine3;

                if (CTC.DEBUG) {
                    Log.Debug(TAG, "Reading line 4 result");
                }
                string msgLine4 = response_message.MsgLine4;

                if (CTC.DEBUG) {
                    Log.Debug(TAG, "Received result in " + (SystemClock.ElapsedRealtime() - start_time) + "ms");
                    Log.Debug(TAG, "Line 1 result: [" + msgLine1 + "]");
                    Log.Debug(TAG, "Line 2 result: [" + msgLine2 + "]");
                    Log.Debug(TAG, "Line 3 result: [" + msgLine3 + "]");
                    Log.Debug(TAG, "Line 4 result: [" + msgLine4 + "]");
                }

                msg_line_4_type = response_message.MsgLine4Type.GetHashCode();
                msg_id = response_message.MsgId.GetHashCode();

                // These fields are set before notifyResult, so code reacting to the result can
                // already read the new values.
                msg_line_4_url = response_message.MsgLine4Url;
                msg_param_1 = response_message.MsgParam1;
                msg_param_2 = response_message.MsgParam2;
                msg_param_3 = response_message.MsgParam3;
                msg_param_4 = response_message.MsgParam4;
                msg_popup_title = response_message.MsgPopupTitle;
                msg_popup_line_1 = response_message.MsgPopupLine1;
                msg_popup_line_2 = response_message.MsgPopupLine2;

                CommandResult commandResult = new CommandResult(msgLine1, msgLine2, msgLine3, msgLine4);
                this.notifyResult(commandResult);

                if (commandResult.isFatal() || commandResult.isUnregisteredDevice()) {
                    if (msgLine3 != null && msgLine3.Trim().Length > 0) {
                        string msg = msgLine3;
                        if (msgLine4 != null && msgLine4.Trim().Length > 0) {
                            msg += "; " + msgLine4;
                        }
                        this.mLastException = new Java.Lang.Exception(msg);
                    }
                    return false;
                }
                else {
                    return true;
                }
            }
            else
            {
                string msgLine1 = "";
                string msgLine2 = ConfigurationRequestCommand.msg_static_8;
                string msgLine3 = "";
                string msgLine4 = ""; 

                this.notifyResult(new CommandResult(msgLine1, msgLine2, msgLine3, msgLine4));

                return false;
            }
        }
    }
}
