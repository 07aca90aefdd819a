using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using uk.co.dalledor.android.countermark.camera;
using uk.co.dalledor.android.countermark.util;

namespace uk.co.dalledor.android.countermark
{
	/// <summary>
	/// Drawn over the camera preview (content_main's resview): the countermark band to aim at, the
	/// upload progress bar and the analysis state. The same state and progress are kept as the
	/// view's content description.
	/// </summary>
	public sealed class CameraOverlayView : View
	{
		/* Progress value that hides the progress bar */
		public const int PROGRESS_HIDDEN = -1;

		/* Redraw period while updating, in ms */
		private const long UPDATE_INTERVAL = 100;
		private const int MSG_REDRAW = 1;

		private MainActivity mMainActivity = null;
		private CameraController mCameraController = null;
		private Handler mUpdateHandler = null;
		private readonly Paint mPaint = new Paint (PaintFlags.AntiAlias);
		private int mProgress = PROGRESS_HIDDEN;
		private string mState = "";

		public CameraOverlayView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public void SetMainActivity (MainActivity activity)
		{
			mMainActivity = activity;
		}

		public void setCameraController (CameraController cameraController)
		{
			mCameraController = cameraController;
		}

		/* Redraws every UPDATE_INTERVAL until stopUpdate */
		public void startUpdate ()
		{
			if (mUpdateHandler == null)
				mUpdateHandler = new Handler (redraw);
			mUpdateHandler.RemoveMessages (MSG_REDRAW);
			mUpdateHandler.SendEmptyMessageDelayed (MSG_REDRAW, 0);
		}

		public void stopUpdate ()
		{
			mUpdateHandler?.RemoveMessages (MSG_REDRAW);
		}

		private void redraw (Message message)
		{
			Invalidate ();
			mUpdateHandler.SendEmptyMessageDelayed (MSG_REDRAW, UPDATE_INTERVAL);
		}

		/* Percent 0..100, or PROGRESS_HIDDEN */
		public void updateProgress (int percent)
		{
			mProgress = percent;
			describe ();
		}

		/* Analysis states that the main screen does not handle itself */
		public void handleFeedback (int what)
		{
			switch (what) {
			case Resource.Integer.msg_state_processing:
				mState = Context.GetString (Resource.String.overlay_state_processing);
				break;
			case Resource.Integer.msg_state_unreg:
				mState = Context.GetString (Resource.String.overlay_state_unreg);
				break;
			default:
				mState = "";
				break;
			}
			describe ();
		}

		private void describe ()
		{
			string text = mState;
			if (mProgress != PROGRESS_HIDDEN)
				text = (text + " " + string.Format (Context.GetString (Resource.String.overlay_progress), mProgress)).Trim ();
			ContentDescription = text;
			Invalidate ();
		}

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			int width = Width;
			int height = Height;

			/* The countermark band of the camera picture, scaled to this view (the preview fills it);
			 * none while the front camera takes the face picture */
			if (mMainActivity == null || !mMainActivity.is_FrontCamera) {
				Point camera = mCameraController?.getCameraResolution ();
				bool known = camera != null && camera.X > 0 && camera.Y > 0;
				Rect band = known ? Util.getCountermarkFrame (camera.X, camera.Y) : Util.getCountermarkFrame (width, height);
				float scale = known ? (float)height / camera.Y : 1f;
				mPaint.SetStyle (Paint.Style.Stroke);
				mPaint.StrokeWidth = 4;
				mPaint.Color = Color.Yellow;
				canvas.DrawRect (0, band.Top * scale, width, band.Bottom * scale, mPaint);
			}

			mPaint.SetStyle (Paint.Style.Fill);
			if (mProgress != PROGRESS_HIDDEN) {
				mPaint.Color = Color.Yellow;
				canvas.DrawRect (0, height - height / 40f, width * mProgress / 100f, height, mPaint);
			}
			if (mState.Length > 0) {
				mPaint.Color = Color.White;
				mPaint.TextSize = height / 20f;
				canvas.DrawText (mState, width / 40f, height / 10f, mPaint);
			}
		}
	}
}
