using System;
using System.Runtime.InteropServices;
using Android.Content;
using Android.OS;
using Java.Interop;
using Java.IO;
using uk.co.dalledor.android.countermark.analysis;
using uk.co.dalledor.android.countermark.comms.commands;

namespace uk.co.dalledor.android.countermark
{
	/// <summary>
	/// Runs on the thread that created it and routes analysis results, progress, network problems
	/// and indications from the analysis thread to the activity.
	/// </summary>
	class MainHandler : Handler
	{
		
		[DllImport ("resampler", EntryPoint="Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeResampleTest")]
		private static extern bool nativeResampleTest(IntPtr env, IntPtr thiz);

		[DllImport ("resampler", EntryPoint="Java_uk_co_dalledor_android_countermark_util_BitmapUtil_nativeResample2")]
		private static extern int nativeResample2 (IntPtr env, IntPtr thiz, 
			IntPtr src, int srcWidth, int srcHeight, IntPtr tgt, int tgtWidth, int tgtHeight);
		
		private readonly MainActivity mActivity;
		private uk.co.dalledor.android.countermark.analysis.AnalysisThread mAnalysisThread;

		public MainHandler (MainActivity activity) : base()
		{
			mActivity = activity;
			// The analysis thread starts at once, so messages can arrive from it as soon as this
			// constructor returns.
			mAnalysisThread = new uk.co.dalledor.android.countermark.analysis.AnalysisThread (activity, this);
			mAnalysisThread.Start ();
		}

		public MainHandler (MainActivity activity, byte[] testCmData) : base()
		{
			mActivity = activity;
			mAnalysisThread = new uk.co.dalledor.android.countermark.analysis.AnalysisThread (activity, this);
			// Test mode runs the analysis thread on the supplied data instead of starting normal
			// frame analysis.
			mAnalysisThread.StartTest (testCmData);
		}

		public override void HandleMessage (Message message)
		{			
			// A null message gives a null code that matches no case, and the default branch would
			// then fail on message.What.
			switch (message?.What) {

			case Resource.Id.reanalyse:
				var orientation = message.Data.GetInt ("orientation");
				var w = message.Arg1;
				var h = message.Arg2;
				System.IO.MemoryStream bos = new System.IO.MemoryStream ();
				ObjectOutputStream oos = new ObjectOutputStream (bos);
				oos.WriteObject (message.Obj);
				byte[] data = bos.ToArray ();

				// The first 27 bytes of the serialised object are dropped before it is queued, so
				// a 100-byte stream leaves 73 bytes of job data; the offset must match the
				// serialisation format exactly.
				int OFFSET = 27;
				int LENGTH = data.Length - OFFSET;
				byte[] trimmed = new byte[LENGTH];
				System.Array.Copy (data, OFFSET, trimmed, 0, LENGTH);
				AnalysisJob job = new AnalysisJob(trimmed, w, h, orientation);
				
				mAnalysisThread.enqueue (job);
				break;
			
			case Resource.Integer.msg_state_success:
				mActivity.handleResult ((AnalysisJob)message.Obj);

				// Since we received the result of the last scan, we can start the next scan
				// immediately. However, there still might be a reanalyse message waiting to be
				// processed. Since the preview images are unchanged in that case, the
				// reanalyse message would give the same result. Hence it is advantageous to
				// process any pending messages before sending another frame to be analysed.
				RemoveMessages (Resource.Id.reanalyse);
				mActivity.SoakTest ();
				break;

			case Resource.Id.network_error_connection:
				mActivity.handleNetworkError (mActivity.GetString (Resource.String.error_network_title), mActivity.GetString (Resource.String.error_network_problem_text));
				break;

			case Resource.Id.network_error_exception:
				mActivity.handleNetworkError (mActivity.GetString (Resource.String.error_network), string.Format (mActivity.GetString (Resource.String.error_network_exception), message?.Obj?.ToString ()));
				break;

			case Resource.Id.network_warning:
				mActivity.handleNetworkWarning (mActivity.GetString (Resource.String.warning_network), string.Format (mActivity.GetString (Resource.String.warning_network_mismatch), message?.Obj?.ToString ()));
				break;

			case Resource.Id.network_error_generic:
				mActivity.handleNetworkError (mActivity.GetString (Resource.String.error_network), string.Format (mActivity.GetString (Resource.String.error_network_other), message?.Obj?.ToString ()));
				break;

			case Resource.Id.update_comms_progress_bar:
				mActivity.updateProgress (message.Arg1);
				break;

			case Resource.Id.version:
				mActivity.alertVersion (ConnectionRequestCommand.msg_popup_title, ConnectionRequestCommand.msg_popup_line_1 + "\n\n" + ConnectionRequestCommand.msg_popup_line_2);
				break;

			case Resource.Integer.msg_state_front_success:
				mActivity.closeFrontCamera ((AnalysisJob)message.Obj);
				break;

			case Resource.Integer.msg_state_front_processing:
				mActivity.displayFace ((AnalysisJob)message.Obj);
				break;

			case Resource.Integer.msg_state_success_dev:
				mActivity.showTestCard ((AnalysisJob)message.Obj);
				// As with a normal result, stale reanalyse requests are dropped before the next
				// soak test frame is sent.
				RemoveMessages (Resource.Id.reanalyse);
				mActivity.SoakTest ();
				break;

			default:
				// Since we are not the recipient of the message the new message is a reanalysis of
				// a preview frame and old preview frames are still waiting to be analysed they are
				// removed first.
				RemoveMessages (message.What);
				mActivity.handleIndication (message);
				break;
			}
		}

		public void shutdown ()
		{
			mAnalysisThread.shutdown ();
		}
	}
}
