// Stand-in for java.lang.Thread, java.lang.IRunnable and java.lang.Runnable of Mono.Android: Java
// threads on System.Threading, with Java's interrupt flag waking Sleep and Join.
using System;
using System.Threading;

namespace Java.Lang
{
	public interface IRunnable
	{
		void Run ();
	}

	public sealed class Runnable : Object, IRunnable
	{
		readonly Action mHandler;

		public Runnable (Action handler) { mHandler = handler; }

		public void Run () => mHandler ();
	}

	public class Thread : Object, IRunnable
	{
		// One monitor for every thread's state: interrupts and thread ends pulse it, and sleepers
		// and joiners re-check their condition.
		static readonly object sLock = new object ();
		static int sThreadCount;
		[ThreadStatic] static Thread sCurrent;

		readonly IRunnable mTarget;
		System.Threading.Thread mThread;
		bool mInterrupted;
		bool mFinished;

		public Thread () : this ((IRunnable)null) { }

		public Thread (Action runHandler) : this (new Runnable (runHandler)) { }

		Thread (IRunnable target)
		{
			mTarget = target;
			Name = "Thread-" + (Interlocked.Increment (ref sThreadCount) - 1);
		}

		public string Name { get; set; }

		public virtual void Run () => mTarget?.Run ();

		public virtual void Start ()
		{
			lock (sLock) {
				if (mThread != null)
					throw new IllegalThreadStateException ();
				// Background, as an app's threads never keep the process alive.
				mThread = new System.Threading.Thread (RunThread) { IsBackground = true, Name = Name };
			}
			mThread.Start ();
		}

		void RunThread ()
		{
			sCurrent = this;
			try {
				Run ();
			} finally {
				lock (sLock) {
					mFinished = true;
					Monitor.PulseAll (sLock);
				}
			}
		}

		public static Thread CurrentThread ()
		{
			if (sCurrent == null) {
				var t = System.Threading.Thread.CurrentThread;
				sCurrent = new Thread ((IRunnable)null) { mThread = t, Name = t.Name ?? (t.ManagedThreadId == 1 ? "main" : "Thread-" + t.ManagedThreadId) };
			}
			return sCurrent;
		}

		public virtual void Interrupt ()
		{
			lock (sLock) {
				mInterrupted = true;
				Monitor.PulseAll (sLock);
			}
		}

		/// <summary>Whether the calling thread was interrupted; clears its flag.</summary>
		public static bool Interrupted ()
		{
			var me = CurrentThread ();
			lock (sLock) {
				bool was = me.mInterrupted;
				me.mInterrupted = false;
				return was;
			}
		}

		/// <summary>Waits until the thread has ended, at most millis ms (0: no limit).</summary>
		public void Join (long millis)
		{
			long deadline = millis == 0 ? long.MaxValue : Environment.TickCount64 + millis;
			WaitFor (() => mThread == null || mFinished, deadline);
		}

		public static void Sleep (long millis)
		{
			WaitFor (() => false, Environment.TickCount64 + millis);
		}

		// Waits on the caller's behalf until done() holds or the deadline passes; an interrupt of the
		// calling thread ends the wait with InterruptedException and clears the flag, as in Java.
		static void WaitFor (Func<bool> done, long deadline)
		{
			var me = CurrentThread ();
			lock (sLock) {
				while (!done ()) {
					if (me.mInterrupted) {
						me.mInterrupted = false;
						throw new InterruptedException ();
					}
					long left = deadline - Environment.TickCount64;
					if (left <= 0)
						return;
					Monitor.Wait (sLock, (int)System.Math.Min (left, int.MaxValue));
				}
			}
		}
	}

	public class IllegalThreadStateException : IllegalArgumentException
	{
		public IllegalThreadStateException () : base (null) { }
	}
}
