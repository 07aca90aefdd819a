// Stand-in for Android.Media.MediaPlayer (with its error and completion listeners) and the
// MediaError enum of Mono.Android: a player with Android's states that "plays" a prepared sound by
// telling the host (MediaPlayer.Played, the sound's name in brackets, such as "[beep]" for the raw
// resource beep) and then reports completion on a worker thread.
using System;
using System.Threading;

namespace Android.Media
{
	public enum MediaError
	{
		Unknown = 1,
	}

	public class MediaPlayer : Java.Lang.Object
	{
		/// <summary>Host hook: one line for each sound played at a volume above zero.</summary>
		public static event Action<string> Played;

		/// <summary>What Android passes as "extra" for a call made in the wrong state.</summary>
		const int INVALID_OPERATION = -38;

		enum State { Idle, Initialized, Prepared, Started, Completed, Released }

		readonly object mLock = new object ();
		State mState = State.Idle;
		float mLeftVolume = 1f, mRightVolume = 1f;
		string mSound;
		IOnErrorListener mOnError;
		IOnCompletionListener mOnCompletion;

		// The stand-in has one output, so the stream type changes nothing.
		public void SetAudioStreamType (Stream streamtype) { }

		public void SetOnErrorListener (IOnErrorListener listener)
		{
			mOnError = listener;
		}

		public void SetOnCompletionListener (IOnCompletionListener listener)
		{
			mOnCompletion = listener;
		}

		public void SetDataSource (Java.IO.FileDescriptor fd, long offset, long length)
		{
			lock (mLock) {
				if (fd == null)
					throw new Java.Lang.IllegalArgumentException ("no file descriptor");
				if (mState != State.Idle)
					throw new Java.Lang.IllegalStateException ("setDataSource called in state " + mState);
				mSound = System.IO.Path.GetFileNameWithoutExtension (fd.Path);
				mState = State.Initialized;
			}
		}

		public void SetVolume (float leftVolume, float rightVolume)
		{
			mLeftVolume = leftVolume;
			mRightVolume = rightVolume;
		}

		public void Prepare ()
		{
			lock (mLock) {
				if (mState != State.Initialized)
					throw new Java.Lang.IllegalStateException ("prepare called in state " + mState);
				mState = State.Prepared;
			}
		}

		/// <summary>Plays the sound; out of order (not prepared), the error listener hears of it instead.</summary>
		public void Start ()
		{
			bool playing;
			lock (mLock) {
				playing = mState == State.Prepared || mState == State.Started || mState == State.Completed;
				if (playing)
					mState = State.Started;
			}
			if (!playing) {
				ThreadPool.QueueUserWorkItem (_ => mOnError?.OnError (this, MediaError.Unknown, INVALID_OPERATION));
				return;
			}
			if (mLeftVolume > 0 || mRightVolume > 0)
				Played?.Invoke ("[" + mSound + "]");
			ThreadPool.QueueUserWorkItem (_ => {
				lock (mLock) {
					if (mState != State.Started)
						return;
					mState = State.Completed;
				}
				mOnCompletion?.OnCompletion (this);
			});
		}

		// A sound here is played whole at once, so there is no position to move.
		public void SeekTo (int msec) { }

		public void Release ()
		{
			lock (mLock)
				mState = State.Released;
			mOnError = null;
			mOnCompletion = null;
		}

		public interface IOnErrorListener
		{
			bool OnError (MediaPlayer mp, MediaError what, int extra);
		}

		public interface IOnCompletionListener
		{
			void OnCompletion (MediaPlayer mp);
		}
	}
}
