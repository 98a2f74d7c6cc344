// Part of the Android stand-in's host (Android's main looper): one queue of UI work, run on the thread that drains it.
// While it runs, async continuations of UI code come back to the queue, as they do on Android's UI thread.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.App
{
    sealed class UiLoop : SynchronizationContext
    {
        readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        readonly AutoResetEvent posted = new AutoResetEvent(false);
        Thread thread;

        public bool IsUiThread => Thread.CurrentThread == thread;

        public void Post(Action action)
        {
            queue.Enqueue(action);
            posted.Set();
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public void Clear() => queue.Clear();

        public void WaitForWork(int timeoutMs) => posted.WaitOne(timeoutMs);

        public void Run(Action action)
        {
            var previous = Current;
            thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            try
            {
                action();
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        public int Drain()
        {
            int count = 0;
            Run(() =>
            {
                while (queue.TryDequeue(out var action))
                {
                    action();
                    count++;
                }
            });
            return count;
        }
    }
}
