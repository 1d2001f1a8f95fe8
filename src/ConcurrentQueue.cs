/*
 * Keeps a first-in, first-out list of items behind a reader-writer lock and later appends them to
 * a text file. Producers call Enqueue. FlushTo loops on Count and TryDequeue and appends each
 * item's ToString text to the target file until the list is empty. Lock timeouts and file errors
 * are caught inside each method, so callers see no exceptions: a timed-out call adds nothing,
 * reports 0 or returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;


namespace ValraLin.FrameWork
{
    /// <summary>
    /// Class for thread-safe access to reference or value type variables in a queue
    /// </summary>
    /// <typeparam name="T">The type of the variable to be stored</typeparam>
    public class ConcurrentQueue<T>
    {
        /// <summary>
        /// itemsLock guards the item list; flushLock only keeps two flushes from running at once.
        /// </summary>
        readonly ReaderWriterLock itemsLock = new ReaderWriterLock();
        readonly ReaderWriterLock flushLock = new ReaderWriterLock();
        private readonly List<T> items = new List<T>();

        /// <summary>
        /// Waits up to 1000 ms for exclusive access. On a timeout, the exception is caught below,
        /// nothing is added and the caller is not told.
        /// </summary>
        public void Enqueue(T value)
        {
            try
            {
                this.itemsLock.AcquireWriterLock(1000);
                try
                {
                    items.Add(value);
                }
                finally
                {
                    this.itemsLock.ReleaseWriterLock();
                }
            }
            catch
            {
            }
        }

        public void FlushTo()
        {
            this.FlushTo("");
        }

        public void FlushTo(string filename)
        {
            try
            {
                // The 1 ms wait means a second FlushTo that overlaps a running one gives up at
                // once and returns without writing anything.
                this.flushLock.AcquireWriterLock(1); //throws ApplicationException if lock acquisition times out
                try
                {
                    // With an empty or whitespace name, the file is the current Log2File name plus
                    // ".http.log", for example "app_yyyy_MM_ddH12.log.http.log".
                    if (General.IsNullOrWhiteSpace(filename))
                        filename = Log2File.LogFileName + ".http.log";

                    try
                    {
                        // Items enqueued while the flush runs are drained too. Items are written
                        // back to back with no separator added.
                        while (this.Count > 0)
                        {
                            T item;
                            if (this.TryDequeue(out item))
                            {
                                // A write error, or a null item, ends the whole loop through the
                                // catch below. The item just dequeued is not put back, and the
                                // rest stay queued.
                                File.AppendAllText(filename, item.ToString());
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    this.flushLock.ReleaseWriterLock();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports 0 when the reader lock cannot be taken within 1000 ms, so a busy queue can look
        /// empty to FlushTo.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                try
                {
                    this.itemsLock.AcquireReaderLock(1000); // throws ApplicationException if lock acquisition times out
                    try
                    {
                        count = items.Count;
                    }
                    finally
                    {
                        this.itemsLock.ReleaseReaderLock();
                    }
                }
                catch
                {
                }
                return count;
            }
        }

        /// <summary>
        /// Takes the oldest item from the front of the list; RemoveAt(0) shifts the remaining items
        /// down. Returns false, with value set to default(T), when the list is empty or the lock
        /// times out.
        /// </summary>
        public bool TryDequeue(out T value)
        {
            bool success = false;
            value = default(T);
            try
            {
                this.itemsLock.AcquireWriterLock(1000); // throws ApplicationException if lock acquisition times out
                try
                {
                    if (items.Count > 0)
                    {
                        value = items[0];
                        items.RemoveAt(0);
                        success = true;
                    }
                }
                finally
                {
                    this.itemsLock.ReleaseWriterLock();
                }
            }
            catch
            {
            }
            return success;
        }
    } // class ConcurrentQueue
}
