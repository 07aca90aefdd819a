// Stand-in for android.os.Looper, Handler, Message and MessageQueue of Mono.Android: a real
// message loop per thread, with delayed messages ordered by uptime.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public sealed class Looper : Java.Lang.Object
	{
		[ThreadStatic] static Looper sThreadLooper;
		static Looper sMainLooper;

		internal readonly List<Message> mQueue = new List<Message> ();
		readonly Java.Lang.Thread mJavaThread = Java.Lang.Thread.CurrentThread ();
		bool mIdle;

		Looper () { }

		public static Looper MainLooper => sMainLooper;

		public Java.Lang.Thread Thread => mJavaThread;

		public static Looper MyLooper () => sThreadLooper;

		public static void Prepare ()
		{
			if (sThreadLooper != null)
				throw new Java.Lang.RuntimeException ("Only one Looper may be created per thread");
			sThreadLooper = new Looper ();
		}

		public static void PrepareMainLooper ()
		{
			Prepare ();
			// Android refuses a second main looper with IllegalStateException, while here a call
			// on another thread replaces it.
			sMainLooper = sThreadLooper;
		}

		internal bool IsCurrentThread => Java.Lang.Thread.CurrentThread () == mJavaThread;

		bool HasDue () => mQueue.Count > 0 && mQueue [0].When <= SystemClock.UptimeMillis ();

		public static void Loop ()
		{
			var me = sThreadLooper ?? throw new Java.Lang.RuntimeException ("No Looper; Looper.prepare() wasn't called on this thread.");
			// The loop never returns here, as this Looper has no Quit, while Android's loop() ends
			// once its looper quits.
			while (true) {
				Message msg;
				lock (me.mQueue) {
					while (true) {
						if (me.HasDue ()) {
							msg = me.mQueue [0];
							me.mQueue.RemoveAt (0);
							me.mIdle = false;
							break;
						}
						me.mIdle = true;
						Monitor.PulseAll (me.mQueue);
						long wait = me.mQueue.Count > 0 ? me.mQueue [0].When - SystemClock.UptimeMillis () : 1000;
						Monitor.Wait (me.mQueue, (int)Math.Max (1, Math.Min (wait, 1000)));
					}
				}
				msg.Target.DispatchMessage (msg);
			}
		}

		internal void Enqueue (Message msg, long when)
		{
			lock (mQueue) {
				msg.When = when;
				int i = mQueue.Count;
				while (i > 0 && mQueue [i - 1].When > when)
					i--;
				mQueue.Insert (i, msg);
				mIdle = false;
				Monitor.PulseAll (mQueue);
			}
		}

		internal void Remove (Predicate<Message> match)
		{
			lock (mQueue)
				mQueue.RemoveAll (match);
		}

		/// <summary>Blocks until the loop has nothing due, or the timeout passes.</summary>
		internal bool WaitIdle (int timeoutMs)
		{
			var end = DateTime.UtcNow.AddMilliseconds (timeoutMs);
			lock (mQueue) {
				while (!(mIdle && !HasDue ())) {
					var left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
						return false;
					Monitor.Wait (mQueue, left < TimeSpan.FromMilliseconds (50) ? left : TimeSpan.FromMilliseconds (50));
				}
				return true;
			}
		}
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper mLooper;
		readonly Action<Message> mCallback;

		/// <summary>
		/// Falls back to the main looper on a thread with no looper, while Android's parameterless
		/// Handler throws there instead.
		/// </summary>
		public Handler () : this (Looper.MyLooper () ?? Looper.MainLooper) { }

		public Handler (Looper looper)
		{
			mLooper = looper ?? throw new Java.Lang.RuntimeException ("Can't create handler inside thread that has not called Looper.prepare()");
		}

		public Handler (Action<Message> handler) : this ()
		{
			mCallback = handler;
		}

		public virtual void HandleMessage (Message msg)
		{
			mCallback?.Invoke (msg);
		}

		public virtual void DispatchMessage (Message msg)
		{
			if (msg.Callback != null)
				msg.Callback ();
			else
				HandleMessage (msg);
		}

		public Message ObtainMessage (int what) => Message.Obtain (this, what);
		public Message ObtainMessage (int what, Java.Lang.Object obj) => Message.Obtain (this, what, obj);
		public Message ObtainMessage (int what, int arg1, int arg2) => Message.Obtain (this, what, arg1, arg2);
		public Message ObtainMessage (int what, int arg1, int arg2, Java.Lang.Object obj) => Message.Obtain (this, what, arg1, arg2, obj);

		public bool SendMessage (Message msg) => SendMessageDelayed (msg, 0);
		public bool SendEmptyMessageDelayed (int what, long delayMillis) => SendMessageDelayed (ObtainMessage (what), delayMillis);

		public bool SendMessageDelayed (Message msg, long delayMillis)
		{
			msg.Target = this;
			mLooper.Enqueue (msg, SystemClock.UptimeMillis () + Math.Max (0, delayMillis));
			return true;
		}

		public bool Post (Action action) => PostDelayed (action, 0);

		public bool PostDelayed (Action action, long delayMillis)
		{
			var msg = Message.Obtain (this);
			msg.Callback = action;
			return SendMessageDelayed (msg, delayMillis);
		}

		/// <summary>
		/// Posted callbacks stay even when their what matches, while Android's removeMessages
		/// ignores the callback, so there removeMessages (0) also drops posted runnables.
		/// </summary>
		public void RemoveMessages (int what) => mLooper.Remove (m => m.Target == this && m.Callback == null && m.What == what);
	}

	public sealed class Message : Java.Lang.Object
	{
		public int What { get; set; }
		public int Arg1 { get; set; }
		public int Arg2 { get; set; }
		public Java.Lang.Object Obj { get; set; }
		public Handler Target { get; set; }
		internal Action Callback;
		internal long When;
		Bundle mData;

		public Bundle Data {
			get => mData ??= new Bundle ();
			set => mData = value;
		}

		public static Message Obtain (Handler h) => new Message { Target = h };
		public static Message Obtain (Handler h, int what) => new Message { Target = h, What = what };
		public static Message Obtain (Handler h, int what, Java.Lang.Object obj) => new Message { Target = h, What = what, Obj = obj };
		public static Message Obtain (Handler h, int what, int arg1, int arg2) => new Message { Target = h, What = what, Arg1 = arg1, Arg2 = arg2 };
		public static Message Obtain (Handler h, int what, int arg1, int arg2, Java.Lang.Object obj) => new Message { Target = h, What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj };

		/// <summary>A copy of another message, its data bundle copied too.</summary>
		public static Message Obtain (Message orig) => new Message {
			What = orig.What, Arg1 = orig.Arg1, Arg2 = orig.Arg2, Obj = orig.Obj, Target = orig.Target,
			Callback = orig.Callback, mData = orig.mData == null ? null : new Bundle (orig.mData)
		};

		public void SendToTarget () => Target.SendMessage (this);

		/// <summary>Clears the message's fields (what, args, obj and data); there is no pool to return it to.</summary>
		public void Recycle ()
		{
			What = Arg1 = Arg2 = 0;
			Obj = null;
			mData = null;
		}
	}

	public static class SystemClock
	{
		static readonly System.Diagnostics.Stopwatch sClock = System.Diagnostics.Stopwatch.StartNew ();

		public static long UptimeMillis () => sClock.ElapsedMilliseconds;
		/// <summary>
		/// Same clock as UptimeMillis, counted from first use, while Android's elapsedRealtime
		/// counts from boot and includes deep sleep.
		/// </summary>
		public static long ElapsedRealtime () => sClock.ElapsedMilliseconds;
	}
}
