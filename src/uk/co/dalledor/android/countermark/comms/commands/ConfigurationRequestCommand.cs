/*
 * Requests configuration from the server and copies its text and tuning values into public static
 * strings that other commands read. KeepAliveCommand and ValidationCommand, for example, use
 * msg_static_8 as the line-2 text when a read fails. The constructor caps the inherited timeout
 * and blanks every static field. reset builds the request through MessageFactory. A successful
 * read fills the fields from the response's ConfigText map (integer keys) and ConfigData map
 * (string keys). Because the fields are static, creating another instance clears the values from
 * an earlier response until the next one arrives.
 */
using Android.Content;
using Android.OS;
using uk.co.dalledor.android.countermark.comms.messages;
using Android.Util;

namespace uk.co.dalledor.android.countermark.comms.commands
{
    public sealed class ConfigurationRequestCommand : Command
    {
        /// <summary>
        /// Upper bound applied to the inherited timeout; a base value already below 2000 is kept.
        /// </summary>
        private static readonly int MAX_TIMEOUT = 2000;

        /// <summary>
        /// Server texts stored under keys 1 to 6 and 8 of ConfigText; key 7 is not read. They are
        /// static, so every reader sees the values from the most recent response.
        /// </summary>
        public static string msg_static_1;
        public static string msg_static_2;
        public static string msg_static_3;
        public static string msg_static_4;
        public static string msg_static_5;
        public static string msg_static_6;
        public static string msg_static_8;
        /// <summary>
        /// Tuning values from ConfigData, kept as the raw strings the server sent; any parsing is
        /// done by the code that reads them.
        /// </summary>
        public static string sharpness_mini_str;
        public static string sharpness_blur_str;
        public static string sharpness_max_str;
        public static string maximum_background_value_str;
        public static string maximum_background_variation_str;
        public static string maximum_background_sum_ratio_str;
        public static string x_guard_band_str;
        public static string decode_flag_str;
        public static string background_adjust_flag_str;
        public static string corr_flag_str;

        public ConfigurationRequestCommand(Context context, Handler handler, MainActivity mainActivity)
            : base("ConfigurationRequestCommand", context, handler, mainActivity)
        {
            // Math.Min keeps the smaller value: a base timeout of 5000 becomes 2000, while 1500
            // stays 1500.
            this.mTimeout = Math.Min(this.mTimeout, MAX_TIMEOUT);

            // Blanking the fields here means code that reads them before a response arrives gets
            // empty strings rather than values left by an earlier instance.
            msg_static_1 = "";
            msg_static_2 = "";
            msg_static_3 = "";
            msg_static_4 = "";
            msg_static_5 = "";
            msg_static_6 = "";
            msg_static_8 = "";
            sharpness_mini_str = "";
            sharpness_blur_str = "";
            sharpness_max_str = "";
            maximum_background_value_str = "";
            maximum_background_variation_str = "";
            maximum_background_sum_ratio_str = "";
            x_guard_band_str = "";
            decode_flag_str = "";
            background_adjust_flag_str = "";
            corr_flag_str = "";
        }

        public override void reset()
        {
            base.reset();
            // A new request message is built on each reset, after the base reset has run.
            this.mMessage = MessageFactory.createConfigurationRequest(this.mContext, this.mHandler);
        }

        protected override void processReadDataFailure()
        {

        }

        protected override bool processReadDataSuccess(Countermark_Comms_Phone_And_Phone_Server wrapper_message, long start_time)
        {
            // Only a wrapper carrying a ConfigurationResponse counts as success. Any other message
            // returns false and leaves the fields as they were.
            if (wrapper_message.ConfigurationResponse != null)
            {
                Countermark_Configuration_Response configuration_response = wrapper_message.ConfigurationResponse;

                // TryGetValue sets the out field to null when the key is absent, so a missing
                // entry replaces the empty string with null. Its result is not checked.
                configuration_response.ConfigText.TryGetValue(1, out msg_static_1);
                configuration_response.ConfigText.TryGetValue(2, out msg_static_2);
                configuration_response.ConfigText.TryGetValue(3, out msg_static_3);
                configuration_response.ConfigText.TryGetValue(4, out msg_static_4);
                configuration_response.ConfigText.TryGetValue(5, out msg_static_5);
                configuration_response.ConfigText.TryGetValue(6, out msg_static_6);
                configuration_response.ConfigText.TryGetValue(8, out msg_static_8);

                // The key "sharpness" fills sharpness_mini_str; each string key fills the field
                // named in its out argument.
                configuration_response.ConfigData.TryGetValue("sharpness", out sharpness_mini_str);
                configuration_response.ConfigData.TryGetValue("sharpness_blur", out sharpness_blur_str);
                configuration_response.ConfigData.TryGetValue("sharpness_max", out sharpness_max_str);
                configuration_response.ConfigData.TryGetValue("defringing_max_background_value", out maximum_background_value_str);
                configuration_response.ConfigData.TryGetValue("defringing_max_background_variation", out maximum_background_variation_str);
                configuration_response.ConfigData.TryGetValue("defringing_maximum_background_sum_ratio", out maximum_background_sum_ratio_str);
                configuration_response.ConfigData.TryGetValue("defringing_x_guard_band", out x_guard_band_str);
                configuration_response.ConfigData.TryGetValue("decode", out decode_flag_str);
                configuration_response.ConfigData.TryGetValue("defringing_enable", out background_adjust_flag_str);
                configuration_response.ConfigData.TryGetValue("character_correlation", out corr_flag_str);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
