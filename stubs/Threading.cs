// Stand-in for the maker's NorthernApex.Threading library (not available here): the worker-thread
// base class ThreadManager, the BlockingQueue<T> its controllers feed, and IdleTime, the system's
// input-idle counter. Only the members that src/ and the other stand-ins call.

using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Threading;

namespace NorthernApex.Threading
{
    /// <summary>
    /// Runs ThreadMain on one background thread between Initialize and Destroy. One stop event
    /// is shown to subclasses under the three names they use.
    /// </summary>
    public abstract class ThreadManager
    {
        private readonly ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private readonly object _sync = new object();
        private Thread _thread;

        /// <summary>Rest between passes of a polling ThreadMain, in milliseconds.</summary>
        protected int NormalThreadLoopRestMs = 100;

        public abstract string Name { get; }

        protected abstract void ThreadMain();

        /// <summary>True between Initialize and Destroy.</summary>
        public bool IsConfigured { get; private set; }

        protected WaitHandle TerminateEvent => _stopEvent;
        protected WaitHandle ShutdownHandle => _stopEvent;
        protected WaitHandle ShutdownWaitEvent => _stopEvent;

        /// <summary>Starts the worker thread; does nothing while one is already running.</summary>
        public void Initialize()
        {
            lock (_sync)
            {
                if (IsConfigured)
                    return;
                _stopEvent.Reset();
                _thread = new Thread(ThreadMain) { IsBackground = true, Name = Name };
                IsConfigured = true;
                _thread.Start();
            }
        }

        /// <summary>Signals the stop event and waits for the worker thread to end.</summary>
        public void Destroy()
        {
            Thread thread;
            lock (_sync)
            {
                if (!IsConfigured)
                    return;
                _stopEvent.Set();
                thread = _thread;
                _thread = null;
                IsConfigured = false;
            }
            if (thread != Thread.CurrentThread)
                thread.Join();
        }
    }

    /// <summary>
    /// Thread-safe FIFO queue whose WaitHandle is signalled while items wait.
    /// </summary>
    public class BlockingQueue<T>
    {
        private readonly Queue<T> _items = new Queue<T>();
        private readonly ManualResetEvent _hasItems = new ManualResetEvent(false);

        public WaitHandle WaitHandle => _hasItems;

        public bool IsEmpty
        {
            get { lock (_items) return _items.Count == 0; }
        }

        public void Enqueue(T item)
        {
            lock (_items)
            {
                _items.Enqueue(item);
                _hasItems.Set();
            }
        }

        /// <summary>Takes the oldest item, waiting until one is there.</summary>
        public T Dequeue()
        {
            while (true)
            {
                lock (_items)
                {
                    if (_items.Count > 0)
                    {
                        T item = _items.Dequeue();
                        if (_items.Count == 0)
                            _hasItems.Reset();
                        return item;
                    }
                }
                _hasItems.WaitOne();
            }
        }
    }

    /// <summary>
    /// Stands in for the system's "seconds since the last keyboard or mouse input". No input is
    /// seen here, so it gives the seconds since the machine started: that moment lies before the
    /// program ran, so it never counts as fresh input.
    /// </summary>
    public static class IdleTime
    {
        public static double GetIdleSeconds()
        {
            if (File.Exists("/proc/uptime"))
                return double.Parse(File.ReadAllText("/proc/uptime").Split(' ')[0], CultureInfo.InvariantCulture);
            return (uint)Environment.TickCount / 1000.0;
        }
    }
}
