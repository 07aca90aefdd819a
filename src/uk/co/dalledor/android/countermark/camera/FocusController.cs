using Android.Hardware;
using Android.OS;
using Android.Util;
using System;
using Java.Lang;
using System.Collections.Generic;
using Java.Util;
using Java.Util.Concurrent;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.statistics;
using AndroidCamera = Android.Hardware.Camera;

namespace uk.co.dalledor.android.countermark.camera {
	/// <summary>
	/// Keeps the camera in auto or macro focus mode focusing again and again. Each completed focus
	/// schedules a delayed background task, which starts the next focus. A watchdog message
	/// restarts the cycle when no focus callback arrives.
	/// </summary>
	public sealed class FocusController : Java.Lang.Object, AndroidCamera.IAutoFocusCallback {
		private static readonly string TAG = "FocusController";

		/// <summary>
		/// Base pause in ms between the end of one focus and the next. A random 0 to 499 ms is
		/// added, so the gap runs from 2000 to 2499 ms.
		/// </summary>
		private static readonly long FOCUS_INTERVAL = 2000L;

		// limit the number of back-to-back attempts after which we cancel auto focus
		private static readonly int MAX_FOCUS_FAILS = 3;

		private static readonly List<string> AUTO_FOCUS_MODES = new List<string> {
			AndroidCamera.Parameters.FocusModeAuto,
			AndroidCamera.Parameters.FocusModeMacro
		};

		/// <summary>
		/// One shared worker thread, so focus tasks from every instance run one after another and
		/// never in parallel.
		/// </summary>
		private static readonly IExecutorService mExecutor = Executors.NewSingleThreadExecutor();

		private readonly bool mUseAutoFocus;

		/// <summary>
		/// The static message handler reaches the controller through this field. The most recently
		/// built controller replaces any earlier one.
		/// </summary>
		private static FocusController mFocusController;

		private readonly CameraController mCameraController;

		// One lock under each method's name: stop cannot run between autoFocus's check of
		// mStopped and its focus request.
		static object AutoFocus_lock = new object ();
		static object scheduleTask_lock = AutoFocus_lock;
		static object autoFocus_lock = AutoFocus_lock;
		static object start_lock = AutoFocus_lock;
		static object stop_lock = AutoFocus_lock;
		static object cancelTask_lock = AutoFocus_lock;

		private readonly Java.Util.Random mRandom;

		private volatile bool mStopped;

		private AsyncTask mTask;

		private readonly Statistics mStatistics;

		// time of focus start
		private long mFocusStartTime;

		// count of completed focus attempts
		private long mFocusCount;

		private long mFocusDuration;

		// count of consecutive focus failures
		private int mFocusFailCount;

		// added to prevent focus setting ending permanently
		private const int AUTO_FOCUS_LOST = 1;
		/// <summary>
		/// Watchdog delay in ms. If no OnAutoFocus callback arrives within 4 s of a focus request,
		/// the handler stops and restarts the controller.
		/// </summary>
		private const long AUTO_FOCUS_LOST_DELAY = 4000;
		/// <summary>
		/// Handles the watchdog message. It does nothing until a controller has been built.
		/// </summary>
		private static void HandleMessage(Message message) {
			if( mFocusController != null ) {
				switch( message.What ) {
				case AUTO_FOCUS_LOST:
				{
					if(CTC.DEBUG)
						Android.Util.Log.Debug(TAG, "Auto focus lost: re-starting");

					// perform explicit stop and start
					// otherwise scheduled task never executed
					mFocusController.stop();
					// start() only acts when mStopped is set, so the stop() just before it is what
					// makes the restart go ahead.
					mFocusController.start();
					break;
				}
				}
			}
		}
		private Handler mHandler = new Handler(HandleMessage);

		private sealed class AutoFocusTask : AsyncTask<Java.Lang.Object, Java.Lang.Object, Java.Lang.Object> {
			private readonly FocusController mFocusController;

			public AutoFocusTask(FocusController focus_controller) : base() {
				mFocusController = focus_controller;
			}

			protected override Java.Lang.Object RunInBackground(params Java.Lang.Object[] @params) {

				// After three failures in a row the pending focus is cancelled before the next
				// try. The count is reset first, so a failure inside the cancel cannot trigger the
				// same path again.
				if ( mFocusController.mFocusFailCount >= MAX_FOCUS_FAILS ) {
					mFocusController.mFocusFailCount = 0; // prevent the possibility of recursion, in case this code causes an exception which also calls autoFocus()
					if(CTC.DEBUG_VERBOSE)
						Android.Util.Log.Debug( TAG, "Focusing failures exceeded: cancelling auto focus" );

					mFocusController.mCameraController.cancelAutoFocus();
				}
				try {

					// An interrupt, such as the one sent by cancelTask, ends the sleep early.
					// Focus is still requested, and autoFocus then checks mStopped.
					Java.Lang.Thread.Sleep( FOCUS_INTERVAL + mFocusController.mRandom.NextInt(500) );
				} catch ( Java.Lang.InterruptedException exception ) {
					if (CTC.DEBUG)
						Android.Util.Log.Warn(TAG, exception);
				}
				mFocusController.autoFocus();

				return null;
			}
		}

		public FocusController(CameraController cameraController)  : base() {
			mCameraController = cameraController;
			// The static handler from here on refers to this instance.
			mFocusController = this;
			mRandom = new Java.Util.Random();

			string focusMode = mCameraController.getFocusMode();
			// Only auto and macro modes need explicit focus requests. For any other mode the
			// controller never issues one.
			mUseAutoFocus = AUTO_FOCUS_MODES.Contains(focusMode);

			mStatistics = Statistics.getInstance();

			// starting autoFocus here ensures camera view visible when orientation changed
			autoFocus();
		}

		public void OnAutoFocus(bool success, AndroidCamera camera) {
			lock (AutoFocus_lock) {

				// clear check for focus completion
				mHandler.RemoveMessages( AUTO_FOCUS_LOST );

				// Elapsed time since autoFocus set the clock. It is added to the running total
				// used for the mean.
				long timeFocusing = SystemClock.ElapsedRealtime() - mFocusStartTime;
				mFocusDuration += timeFocusing;
				mFocusCount++;

				 
				// Mean focus time in seconds. For example, 3 focuses totalling 4500 ms give 4500 /
				// 3000 = 1.5.
				mStatistics.put( Statistics.KEY_AUTO_FOCUS_MEAN_TIME, mFocusDuration / (mFocusCount * 1000.0) );

				if(CTC.DEBUG_VERBOSE)
					Android.Util.Log.Debug( TAG, "Focusing complete with success: " + success + " in " + timeFocusing + " ms");

				if(!success) {
					//in some cases focus will repeatedly fail, and it's important to try to recover. Example hardware: Nexus 5, Google camera, scaled mode, flash auto, continuous picture mode
					mFocusFailCount++;
				} else {
					mFocusFailCount = 0;
				}
				if(!mStopped) {
					scheduleTask();
				}
			}
		}

		private void scheduleTask() {
			lock (scheduleTask_lock) {
				// A task is created only when none is pending. autoFocus clears mTask, so each
				// focus cycle has at most one follow-up task.
				if (!mStopped && mTask == null) {
					AutoFocusTask task = new AutoFocusTask( this );
					try {
						if( Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb ) {
							task.ExecuteOnExecutor( mExecutor );
						} else {
							task.Execute();
						}
						// mTask is set only once the task has been accepted. After a rejected
						// executor it stays null, so a later call can try again.
						mTask = task;
					} catch ( RejectedExecutionException exception ) {
						Android.Util.Log.Error(TAG, "Executor rejected FocusTask", exception);
					}
				}
			}
		}

		private void autoFocus() {
			lock (autoFocus_lock) {
				if (mUseAutoFocus) {
					mTask = null;
					if (!mStopped) {
						try {

							// start clock to check for focus failure
							mFocusStartTime = SystemClock.ElapsedRealtime();
							mHandler.RemoveMessages(AUTO_FOCUS_LOST);
							mHandler.SendEmptyMessageDelayed(AUTO_FOCUS_LOST, AUTO_FOCUS_LOST_DELAY);
							mCameraController.AutoFocus(this);
						} catch (RuntimeException exception) {
							Android.Util.Log.Warn(TAG, "Unexpected RuntimeException", exception);
							// When the focus request throws, the next attempt is still scheduled,
							// so the focus loop does not end.
							scheduleTask();
						}
					}
				}
			}
		}

		public void start() {
			lock (start_lock) {
				if (mStopped) {
					mStopped = false;
					autoFocus();
				}
			}
		}

		public void stop() {
			lock (stop_lock) {
				mStopped = true;
				if (mUseAutoFocus) {
					mHandler.RemoveMessages(AUTO_FOCUS_LOST);
					cancelTask();
					try {
						mCameraController.cancelAutoFocus();
					} catch (RuntimeException exception) {
						Android.Util.Log.Warn(TAG, "Unexpected RuntimeException", exception);
					}
				}
			}
		}

		private void cancelTask() {
			lock (cancelTask_lock) {
				AsyncTask task = mTask;
				if (task != null) {
					if (task.GetStatus() != AsyncTask.Status.Finished) {
						task.Cancel(true);
					}
					// mTask keeps its value until the next autoFocus call.
				}
			}
		}
	}
}
