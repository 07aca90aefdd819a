/*
 * Sends the connection request and turns the server's answer into one of several outcomes. A
 * VersionNotSupported result stores popup texts in static fields and posts a Resource.Id.version
 * message to the handler. A VersionSupported result either asks the ChannelController for a user
 * email or reports the connection as received. An unknown result, or a missing result field, posts
 * the same handler message with a marker line. Only the VersionSupported path that needs no email
 * returns true.
 */
using Android.Content;
using Android.OS;
using uk.co.dalledor.android.countermark.comms.messages;
using Android.Util;

namespace uk.co.dalledor.android.countermark.comms.commands
{
    public sealed class ConnectionRequestCommand : Command
    {
        private static readonly int MAX_TIMEOUT = 2000;

        /// <summary>
        /// Blanked by each constructor and set only on the VersionNotSupported path.
        /// </summary>
        public static string msg_popup_title;
        public static string msg_popup_line_1;
        public static string msg_popup_line_2;

        public ConnectionRequestCommand(Context context, Handler handler, MainActivity mainActivity)
            : base("ConnectionRequestCommand", context, handler, mainActivity)
        {
            // Caps the inherited timeout at 2000, keeping a smaller base value.
            this.mTimeout = Math.Min(this.mTimeout, MAX_TIMEOUT);

            msg_popup_title = "";
            msg_popup_line_1 = "";
            msg_popup_line_2 = "";
        }

        public override void reset()
        {
            base.reset();
            // Each reset builds a fresh connection request from MessageFactory.
            this.mMessage = MessageFactory.createConnectionRequest(this.mContext, this.mHandler);
        }

        protected override void processReadDataFailure()
        {

        }

        protected override bool processReadDataSuccess(Countermark_Comms_Phone_And_Phone_Server wrapper_message, long start_time)
        {
            // A wrapper without a ConnectionResponse falls through to the final return false and
            // posts nothing to the handler.
            if (wrapper_message.ConnectionResponse != null)
            {
                Countermark_Connection_Response connection_response = wrapper_message.ConnectionResponse;
                // The oneof case check tells an unset result apart from a set one; when the result
                // is unset, the outer else posts the "x2" marker.
                if (connection_response.OneofConnectionResponseResultCase == Countermark_Connection_Response.OneofConnectionResponseResultOneofCase.ConnectionResponseResult)
                {
                    if (connection_response.ConnectionResponseResult == Countermark_Connection_Response.Types.Countermark_Connection_Response_Result_Type.VersionNotSupported)
                    {
                        // The handler shows the msg_popup_* texts set here; it does not read the
                        // bundle's lines, which are added only for lines the server set.
                        Android.OS.Message message = this.mHandler.ObtainMessage(Resource.Id.version);
                        message.Data = new Bundle();

                        Countermark_Response_Message response_message = wrapper_message.ResponseMessage;
                        if (response_message.OneofMsgLine1Case == Countermark_Response_Message.OneofMsgLine1OneofCase.MsgLine1)
                        {
                            message.Data.PutString("msgLine1", response_message.MsgLine1);
                        }

                        if (response_message.OneofMsgLine2Case == Countermark_Response_Message.OneofMsgLine2OneofCase.MsgLine2)
                        {
                            message.Data.PutString("msgLine2", response_message.MsgLine2);
                        }

                        if (response_message.OneofMsgLine3Case == Countermark_Response_Message.OneofMsgLine3OneofCase.MsgLine3)
                        {
                            message.Data.PutString("msgLine3", response_message.MsgLine3);
                        }

                        if (response_message.OneofMsgLine4Case == Countermark_Response_Message.OneofMsgLine4OneofCase.MsgLine4)
                        {
                            message.Data.PutString("msgLine4", response_message.MsgLine4);
                        }

                        // The static popup texts are assigned before SendToTarget, so they are in
                        // place when the handler processes the message.
                        msg_popup_title = response_message.MsgPopupTitle;
                        msg_popup_line_1 = response_message.MsgPopupLine1;
                        msg_popup_line_2 = response_message.MsgPopupLine2;

                        message.SendToTarget();
                        // An unsupported version ends the command as unsuccessful, even though a
                        // valid response arrived.
                        return false;
                    }
                    else if (connection_response.ConnectionResponseResult == Countermark_Connection_Response.Types.Countermark_Connection_Response_Result_Type.VersionSupported)
                    {
                        // The email check runs only when the email result field is set. An unset
                        // field, or any email result other than the three below, falls through to
                        // ConnectionResponseReceived.
                        if (connection_response.OneofConnectionResponseEmailResultCase == Countermark_Connection_Response.OneofConnectionResponseEmailResultOneofCase.ConnectionResponseEmailResult)
                        {
                            // All three of these values end in EmailRequired. For them the
                            // controller is told an email is needed, and the command returns
                            // false.
                            if (connection_response.ConnectionResponseEmailResult == Countermark_Connection_Response.Types.Countermark_Connection_Response_Email_Result_Type.EmailNotProvidedDoesNotUpdateExistingEmailRequired ||
                                connection_response.ConnectionResponseEmailResult == Countermark_Connection_Response.Types.Countermark_Connection_Response_Email_Result_Type.EmailNotProvidedUpdatesExistingEmailRequired ||
                                connection_response.ConnectionResponseEmailResult == Countermark_Connection_Response.Types.Countermark_Connection_Response_Email_Result_Type.EmailProvidedDoesNotUpdateExistingEmailRequired)
                            {
                                ChannelController.getInstance().UserEmailRequired();
                                return false;
                            }
                        }
                        // This is the only path in this method that returns true.
                        ChannelController.getInstance().ConnectionResponseReceived();
                        return true;
                    }
                    else
                    {
                        // A result value other than VersionSupported or VersionNotSupported still
                        // posts the version message, with an empty fourth line.
                        Android.OS.Message message = this.mHandler.ObtainMessage(Resource.Id.version);
                        message.Data = new Bundle();
                        // Short marker for a result value this client does not know (the
                        // handler does not read it).
                        message.Data.PutString("msgLine3", "x1");
                        message.Data.PutString("msgLine4", "");
                        message.SendToTarget();
                        return false;
                    }
                }
                else
                {
                    Android.OS.Message message = this.mHandler.ObtainMessage(Resource.Id.version);
                    message.Data = new Bundle();
                    // Different marker for a response that has no result field (the handler
                    // does not read it).
                    message.Data.PutString("msgLine3", "x2");
                    message.Data.PutString("msgLine4", "");
                    message.SendToTarget();
                    return false;
                }
            }
            return false;
        }
    }
}
