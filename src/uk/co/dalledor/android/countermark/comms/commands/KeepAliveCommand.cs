using Android.Content;
using Android.OS;
using uk.co.dalledor.android.countermark.comms.messages;
using Android.Util;
using uk.co.dalledor.android.countermark.diag;

namespace uk.co.dalledor.android.countermark.comms.commands
{
    public sealed class KeepAliveCommand : Command
    {
        private static readonly int MAX_TIMEOUT = 2000;

        public KeepAliveCommand(Context context, Handler handler, MainActivity mainActivity)
            : base("KeepAliveCommand", context, handler, mainActivity)
        {
            // Caps the inherited timeout at 2000, keeping a smaller base value.
            this.mTimeout = Math.Min(this.mTimeout, MAX_TIMEOUT);
        }

        public override void reset()
        {
            base.reset();
            this.mMessage = MessageFactory.createKeepAliveMessage(this.mContext, this.mHandler);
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
            // Both the wrapper and its ResponseMessage must be present. Otherwise the else branch
            // reports the same fallback result as a read failure and returns false.
            if ((wrapper_message != null) && (wrapper_message.ResponseMessage != null))
            {
                Countermark_Response_Message response_message = wrapper_message.ResponseMessage;

                if (CTC.DEBUG)
                {
                    Log.Debug(TAG, "Reading line 1 result");
                }
                String msgLine1 = response_message.MsgLine1;

                if (CTC.DEBUG)
                {
                    Log.Debug(TAG, "Reading line 2 result");
                }
                String msgLine2 = response_message.MsgLine2;

                if (CTC.DEBUG)
                {
                    Log.Debug(TAG, "Reading line 3 result");
                }
                String msgLine3 = response_message.MsgLine3;

                if (CTC.DEBUG)
                {
                    Log.Debug(TAG, "Reading line 4 result");
                }
                String msgLine4 = response_message.MsgLine4;

                if (CTC.DEBUG)
                {
                    // The logged duration is only meaningful if start_time was taken from the same
                    // SystemClock.ElapsedRealtime clock.
                    Log.Debug(TAG, "Received result in " + (SystemClock.ElapsedRealtime() - start_time) + "ms");
                    Log.Debug(TAG, "Line 1 result: [" + msgLine1 + "]");
                    Log.Debug(TAG, "Line 2 result: [" + msgLine2 + "]");
                    Log.Debug(TAG, "Line 3 result: [" + msgLine3 + "]");
                    Log.Debug(TAG, "Line 4 result: [" + msgLine4 + "]");
                }

                CommandResult commandResult = new CommandResult(msgLine1, msgLine2, msgLine3, msgLine4);
                // The result is reported before the fatal check, so listeners receive it whether
                // or not the command then fails.
                this.notifyResult(commandResult);

                if (commandResult.isFatal() || commandResult.isUnregisteredDevice())
                {
                    if (msgLine3 != null && msgLine3.Trim().Length > 0)
                    {
                        string msg = msgLine3;
                        if (msgLine4 != null && msgLine4.Trim().Length > 0)
                        {
                            msg += "; " + msgLine4;
                        }
                        this.mLastException = new Java.Lang.Exception(msg);
                    }
                    return false;
                }
                else
                {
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
