/*
 * Generic queue whose TryAppend and TryTake return a success flag, with delay and attempts
 * defaulting to 50 and 5.
 */
using System.Collections.Generic;

namespace App
{
    public interface IBatchQueue<T>
    {
        void Reset();
        int Count { get; }
        IEnumerable<T> Items { get; }
        bool TryAppend(T item, int delay = 50, int attempts = 5);
        bool TryTake(out T item, int delay = 50, int attempts = 5);
    }
}
