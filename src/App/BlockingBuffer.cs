/*
 * Wraps an unbounded BlockingCollection as a queue with timed, retried add and take, a reset that
 * drains it, and a Dispose that can safely run twice; every member works on the single collection
 * held in the buffer field.
 */
using Zennorio.Client.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace App {
  public class BlockingBuffer<T> : IBatchQueue<T>, IDisposable {
    private BlockingCollection<T> buffer;

    public BlockingBuffer() {
      this.buffer = new BlockingCollection<T>();
    }

    /// <summary>
    /// Each TryAdd waits up to timeout milliseconds, and the loop stops at the first success. With
    /// no capacity bound set, an add normally succeeds on the first pass.
    /// </summary>
    public bool TryAppend(T item, int timeout = 50, int attempts = 5) {
      int i;
      for (i = 0; (!this.buffer.TryAdd(item, timeout) && i < attempts); i = i + 1) { }
      return i < attempts;
    }

    public bool TryTake(out T item, int timeout = 50, int attempts = 5) {
      item = default(T);
      int i;
      bool taken;
      // On an empty buffer with the defaults, the loop makes six timed tries (i from 0 to 5), each
      // waiting up to 50 ms, so the call waits about 300 ms before returning false.
      for (i = 0; (!(taken = this.buffer.TryTake(out item, timeout)) && i < attempts); i = i + 1) { }
      return taken;
    }

    /// <summary>
    /// Enumerating a BlockingCollection through IEnumerable gives a snapshot of the items and
    /// removes none of them.
    /// </summary>
    public IEnumerable<T> Items => this.buffer;

    public int Count => this.buffer.Count;

    public void Reset() {
      try {
        // The parameterless TryTake returns at once, so the drain never blocks. Items added while
        // it runs may also be removed.
        while (this.buffer.Count > 0) {
          T output;
          this.buffer.TryTake(out output);
        }
      }
      catch (Exception ex) {
        TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1086400) + ex.Message);
        if (System.Diagnostics.Debugger.IsAttached) {
          System.Diagnostics.Debugger.Break();
        }
      }
    }

    public void Dispose() {
      // Setting the field to null makes a second Dispose call do nothing.
      if (this.buffer != null) {
        this.buffer.Dispose();
        this.buffer = null;
      }
    }
  }
}
