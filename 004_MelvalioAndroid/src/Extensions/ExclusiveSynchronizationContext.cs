/*
 * A single-thread message loop. Post queues callbacks from any thread and signals the event.
 * BeginMessageLoop runs them in order on its calling thread and waits while the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Melvalio.Android.Extensions
{
	/// <summary>
	/// Runs posted continuations on the thread that calls BeginMessageLoop, until EndMessageLoop (BaseActivity.RunSync).
	/// </summary>
	public class ExclusiveSynchronizationContext : SynchronizationContext
	{
		private bool done;
		private readonly AutoResetEvent workItemsWaiting = new AutoResetEvent(false);
		private readonly Queue<Tuple<SendOrPostCallback, object>> items = new Queue<Tuple<SendOrPostCallback, object>>();

		public Exception InnerException { get; set; }

		public override void Send(SendOrPostCallback d, object state)
		{
			throw new NotSupportedException("We cannot send to our same thread");
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			lock (items)
			{
				items.Enqueue(Tuple.Create(d, state));
			}
			workItemsWaiting.Set();
		}

		public void EndMessageLoop()
		{
			// Posting instead of setting done directly lets earlier callbacks run first, and wakes
			// a waiting loop.
			Post(_ => done = true, null);
		}

		public void BeginMessageLoop()
		{
			while (!done)
			{
				Tuple<SendOrPostCallback, object> task = null;
				lock (items)
				{
					if (items.Count > 0)
						task = items.Dequeue();
				}
				if (task != null)
				{
					task.Item1(task.Item2);
					// Once a callback has recorded InnerException, BeginMessageLoop stops with an
					// AggregateException.
					if (InnerException != null)
						throw new AggregateException("RunSync method threw an exception.", InnerException);
				}
				else
				{
					workItemsWaiting.WaitOne();
				}
			}
		}

		public override SynchronizationContext CreateCopy()
		{
			return this;
		}
	}
}
