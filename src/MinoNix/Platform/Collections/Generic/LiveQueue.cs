namespace MinoNix.Platform.Collections.Generic
{
    #region Using directives

    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Security.Permissions;

    #endregion

    /// <summary>
    /// LiveQueue class.
    /// </summary>
    public class LiveQueue<T> : IDisposable
    {
        #region Private Variables
        /// <summary>
        /// The priority of the thread.
        /// </summary>
        private ThreadPriority m_Priority;

        /// <summary>
        /// Access to the internal queue is synchronized with this object.
        /// </summary>
        private object m_LockMe = new object();

        /// <summary>
        /// Has the queue been disposed.
        /// </summary>
        private bool m_bLiveQueueDisposed;

        /// <summary>
        /// The internal queue.
        /// </summary>
        private Queue<T> m_InternalQueue;

        /// <summary>
        /// Event to signal a new element is available in the queue.
        /// </summary>
        private AutoResetEvent m_evtElementAvailable;

        /// <summary>
        /// The thread on which the events are pushed.
        /// </summary>
        private Thread m_ListeningThread;

        /// <summary>
        /// Event to signal the queue to shutdown.
        /// </summary>
        private EventWaitHandle _shutdownEvent;
        #endregion
        #region Public Events
        /// <summary>
        /// Occurs when [on element available].
        /// </summary>
        public event ElementAvailable<T> OnElementAvailable;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LiveQueue"/> class.
        /// </summary>
        public LiveQueue() : this(ThreadPriority.Normal)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveQueue"/> class.
        /// </summary>
        /// <param name="priority">The priority of the thread.</param>
        public LiveQueue(ThreadPriority priority)
        {
            _shutdownEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_Priority = priority;
            m_InternalQueue = new Queue<T>();
            m_evtElementAvailable = new AutoResetEvent(false);
            m_ListeningThread = new Thread(new ParameterizedThreadStart(Listener));
            // A background thread does not keep the process alive at exit.
            m_ListeningThread.IsBackground = true;
            m_ListeningThread.Name = "LiveQueue";
            m_ListeningThread.Priority = m_Priority;
            // The worker starts at once, so handlers attached after the first Enqueue can miss
            // earlier items.
            m_ListeningThread.Start();
        }
        #endregion

        #region Destructor & IDisposable
        /// <summary>
        /// Finalizes an instance of the <see cref="LiveQueue"/> class.
        /// </summary>
        ~LiveQueue()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls do nothing, and the finalizer path releases nothing.
            if (disposing && !m_bLiveQueueDisposed)
            {
                m_bLiveQueueDisposed = true;
                // The worker is ended before its handles are closed, so it never waits on a closed
                // handle; a handler that disposes the queue on the worker itself is not waited for.
                _shutdownEvent.Set();
                if (Thread.CurrentThread != m_ListeningThread)
                {
                    m_ListeningThread.Join();
                }
                _shutdownEvent.Close();
                m_evtElementAvailable.Close();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Enqueues the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Enqueue(T item)
        {
            lock (m_LockMe)
            {
                m_InternalQueue.Enqueue(item);
                m_evtElementAvailable.Set();
            }
        }

        /// <summary>
        /// Removes the elements from the queue.
        /// </summary>
        public void Clear()
        {
            lock (m_LockMe)
            {
                // Nothing is signalled, so a pending wake-up finds an empty queue and waits again.
                m_InternalQueue.Clear();
            }
        }

        /// <summary>
        /// Gets the number of elements present in the queue.
        /// </summary>
        /// <value>The number.</value>
        public int Count
        {
            get
            {
                int nRetVal;
                lock (m_LockMe)
                {
                    nRetVal = m_InternalQueue.Count;
                }
                return nRetVal;
            }
        }

        /// <summary>
        /// Shutdown the thread.
        /// </summary>
        public void Shutdown()
        {
            // Returns without waiting, and the item being handled finishes first.
            _shutdownEvent.Set();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Waits for queued elements and raises the event for each of them until shutdown is signalled.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void Listener(object parameter)
        {
            WaitHandle[] eventHandles = new WaitHandle[2];
            eventHandles[0] = _shutdownEvent;
            eventHandles[1] = m_evtElementAvailable;
            // WaitAny returns the lowest index among signalled handles, so shutdown at index 0
            // wins even when items are waiting; anything still queued is then never delivered.
            while (WaitHandle.WaitAny(eventHandles) != 0)
            {
                // One AutoResetEvent signal can stand for many Enqueue calls: three items added
                // before the worker wakes give one wake-up, so this loop drains all of them.
                while (m_InternalQueue.Count > 0)
                {
                    T item = default(T);
                    lock (m_LockMe)
                    {
                        // Only the dequeue is locked, so producers can keep adding while a handler
                        // runs; a Clear since the count was read leaves nothing to take.
                        if (m_InternalQueue.Count == 0)
                        {
                            break;
                        }
                        item = m_InternalQueue.Dequeue();
                    }
                    // With no subscriber, the item has already been removed and is dropped.
                    ElementAvailable<T> handler = OnElementAvailable;
                    if (handler != null)
                    {
                        ElementAvailableEventArgs<T> evt = new ElementAvailableEventArgs<T>(item);
                        // Handlers run on the worker thread, one item at a time, in enqueue order.
                        handler(this, evt);
                    }
                }
            }
        }
        #endregion
    }
}
