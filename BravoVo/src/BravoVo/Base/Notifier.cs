/*
 * Queues NotificationMessage objects and prints them to the console on one thread-pool worker
 * started by the constructor, which polls every 500 ms while the queue is empty. Notify and the
 * worker share the queue under its SyncRoot lock. Close stops intake, then blocks until the worker
 * has drained every queued message and signalled _exited.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace BravoVo.Base
{
    class Notifier : IDisposable
    {
        /// <summary>
        /// Volatile so the worker loop sees Close clear it without taking the lock.
        /// </summary>
        private volatile bool _enabled;
        private ManualResetEvent _exited;
        private Queue<NotificationMessage> _queue;
        private object _sync;

        public Notifier()
        {
            this._enabled = true;
            this._exited = new ManualResetEvent(false);
            this._queue = new Queue<NotificationMessage>();
            this._sync = ((System.Collections.ICollection)this._queue).SyncRoot;

            ThreadPool.QueueUserWorkItem(state =>
            {
                // Checking Count as well as _enabled lets messages queued before Close still be
                // printed.
                while (this._enabled || this.Count > 0)
                {
                    NotificationMessage message = this.dequeue();
                    if (message != null)
                    {
                        Console.WriteLine(message);
                    }
                    else
                    {
                        Thread.Sleep(500);
                    }
                }

                this._exited.Set();
            });
        }

        public int Count
        {
            get
            {
                lock (this._sync)
                    return this._queue.Count;
            }
        }

        private NotificationMessage dequeue()
        {
            lock (this._sync)
            {
                return this._queue.Count > 0 ? this._queue.Dequeue() : null;
            }
        }

        public void Close()
        {
            this._enabled = false;
            this._exited.WaitOne();
            this._exited.Close();
        }

        public void Notify(NotificationMessage message)
        {
            lock (this._sync)
            {
                // After Close, messages are dropped silently.
                if (!this._enabled)
                    return;
                this._queue.Enqueue(message);
            }
        }

        void IDisposable.Dispose()
        {
            this.Close();
        }
    }
}
