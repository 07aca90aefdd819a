// Stand-in for java.util.concurrent's IExecutor, IExecutorService, Executors and exceptions of
// Mono.Android: fixed pools of Java threads taking tasks from a queue in order.
using System.Collections.Concurrent;
using Java.Lang;

namespace Java.Util.Concurrent
{
	public interface IExecutor
	{
		void Execute (IRunnable command);
	}

	public interface IExecutorService : IExecutor
	{
	}

	public static class Executors
	{
		static int sPoolCount;

		public static IExecutorService NewFixedThreadPool (int nThreads) => new Pool (nThreads);

		public static IExecutorService NewSingleThreadExecutor () => new Pool (1);

		// Like Java's pool: a new worker thread per task until there are nThreads, then the
		// workers take the queued tasks one after another.
		sealed class Pool : Object, IExecutorService
		{
			readonly BlockingCollection<IRunnable> mQueue = new BlockingCollection<IRunnable> ();
			readonly int mSize;
			readonly int mPool = System.Threading.Interlocked.Increment (ref sPoolCount);
			int mWorkers;

			public Pool (int size) { mSize = size; }

			public void Execute (IRunnable command)
			{
				mQueue.Add (command);
				int worker;
				lock (mQueue) {
					if (mWorkers == mSize)
						return;
					worker = ++mWorkers;
				}
				new Thread (Work) { Name = "pool-" + mPool + "-thread-" + worker }.Start ();
			}

			void Work ()
			{
				foreach (var task in mQueue.GetConsumingEnumerable ()) {
					// As in Java's pool, an interrupt meant for the previous task does not reach this one.
					Thread.Interrupted ();
					task.Run ();
				}
			}
		}
	}

	public class ExecutionException : Java.Lang.Exception
	{
	}

	public class RejectedExecutionException : RuntimeException
	{
		public RejectedExecutionException (string message) : base (message) { }
	}
}
