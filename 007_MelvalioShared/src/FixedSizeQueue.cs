/*
 * Keeps only the newest Size items: each Enqueue adds the item, then drops the oldest until the
 * count fits.
 */
using System.Collections.Generic;

namespace Melvalio.Shared
{
    public class FixedSizeQueue<T> : Queue<T>
    {
        public int Size { get; set; }
        private object lockObj = new object();

        public FixedSizeQueue(int size)
        {
            Size = size;
        }

        public new void Enqueue(T item)
        {
            lock (lockObj)
            {
                base.Enqueue(item);
                // Size 3 with four items drops one; Size zero or less empties the queue.
                while (Count > Size)
                {
                    Dequeue();
                }
            }
        }
    }
}
