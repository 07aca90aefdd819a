using Android.Content;
using Android.Media;
using Android.Preferences;
using Android.Util;
using Java.Interop;
using System;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.preferences;
using Microsoft.Maui;

namespace uk.co.dalledor.android.countermark
{
	/*
	 * MediaPlayer.create doesn't do any error recovery, so do it here.
	 */

	sealed class MediaController : Java.Lang.Object, MediaPlayer.IOnErrorListener, MediaPlayer.IOnCompletionListener
	{
		static readonly string TAG = "MediaController";

		/** Audio will be played at half-volume
           */
		static readonly float AUDIO_VOLUME = 0.5f;
		readonly Context mContext;
		MediaPlayer mMediaPlayer;
		private static Object prepare_lock = new Object ();
		private static Object playAudio_lock = new Object ();
		private static Object OnError_lock = new Object ();
		private static Object OnCompletion_lock = new Object ();
		private static Object release_lock = new Object ();

		public MediaController (Context context)
		{
			mContext = context;
		}

		/// <summary>
		/// Always releases any existing player first, so at most one player is held; when audio is
		/// off the field stays null and playAudio does nothing.
		/// </summary>
		public void prepare ()
		{
			lock (prepare_lock) {
				release ();
				if (!isAudioEnabled ()) {
					return;
				}
				mMediaPlayer = new MediaPlayer ();
				// We don't want the user using the volume button to change the played
				// volume, it will dynamically reset.
				mMediaPlayer.SetAudioStreamType (Android.Media.Stream.Music);
				mMediaPlayer.SetOnErrorListener (this);
				mMediaPlayer.SetOnCompletionListener (this);
				try {
					var afd = mContext?.Resources?.OpenRawResourceFd (Resource.Raw.beep);
					try {
						mMediaPlayer.SetDataSource (afd.FileDescriptor, afd.StartOffset, afd.Length);
					} finally {
						afd?.Close ();
					}
					mMediaPlayer.SetVolume (AUDIO_VOLUME, AUDIO_VOLUME);
					mMediaPlayer.Prepare ();
					return;
				} catch (Java.Lang.IllegalArgumentException e) {
					Log.Warn (TAG, e);
				} catch (Java.Lang.IllegalStateException e) {
					Log.Warn (TAG, e);
				} catch (Java.IO.IOException e) {
					Log.Warn (TAG, e);
				}
				// Reached only when one of the caught exceptions occurs, leaving no half-prepared
				// player behind.
				mMediaPlayer.Release ();
				mMediaPlayer = null;
			}
		}

		private bool isAudioEnabled ()
		{
			AudioManager audioManager = (AudioManager)mContext?.GetSystemService ("audio");
			// Sound plays only when the preference is on (the default is on) and the ringer is in
			// normal mode; silent or vibrate mode disables it.
			bool enabled = PreferenceManager.GetDefaultSharedPreferences (mContext).GetBoolean (PreferencesActivity.KEY_INTERFACE_ENABLE_AUDIO, true) && audioManager?.RingerMode == RingerMode.Normal;
			if (CTC.DEBUG) {
				if (enabled) {
					Log.Error (TAG, "Audio enabled");
				} else {
					Log.Error (TAG, "Audio disabled");

				}
			}

			return enabled;
		}

		public void playAudio ()
		{
			lock (playAudio_lock) {
				if (mMediaPlayer != null) {
					mMediaPlayer.Start ();
				}
			}
		}

		/// <summary>
		/// Returning true marks the error as handled, so no completion callback follows; a fresh
		/// player is then prepared.
		/// </summary>
		public bool OnError (MediaPlayer mp, MediaError what, int extra)
		{
			lock (OnError_lock) {
				if (mp != null) {
					mp.Release ();
				}

				// possibly media player error, create a new one
				prepare ();

				return true;
			}
		}

		public void OnCompletion (MediaPlayer mp)
		{
			lock (OnCompletion_lock) {
				if (mp == null) {
					return;
				}

				/*
				 * Restart the playback on completion to work around flakey media players which
				 * finish early, or don't trigger this event if they have a playback error.
				 */
				mp.SeekTo (0);
			}
		}

		public void release ()
		{
			lock (release_lock) {
				if (mMediaPlayer != null) {
					mMediaPlayer.Release ();
					mMediaPlayer = null;
				}
			}
		}

		#region IDisposable implementation

		public void Dispose ()
		{
		}

		#endregion
	}
}
