/*
 * Queues delegates with their arguments and runs them in order on the thread an IUIDispatcher
 * owns. Dispatch enqueues first, then either drains the queue at once, when there is no dispatcher
 * or the caller already has access, or posts a single ProcessNotifications call, gated by
 * notificationFlag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Concurrent;


namespace RenriVel.Storage.Views
{
    public class UIDispatcherQueue : IDisposable
    {
        #region Private Fields
        private IUIDispatcher dispatcher;

        /// <summary>
        /// 1 while a posted ProcessNotifications call has not yet started, otherwise 0.
        /// </summary>
        private int notificationFlag;

        private ConcurrentQueue<KeyValuePair<Delegate, object[]>> notificationQueue =
            new ConcurrentQueue<KeyValuePair<Delegate, object[]>>();
        #endregion

        #region Constructor, Dispose

        public UIDispatcherQueue(IUIDispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public void Dispose()
        {
            this.notificationQueue.Clear();
        }

        #endregion

        #region Queue Control Methods

        private void ProcessNotifications()
        {
            // Cleared before draining, so an entry added during the loop is either dequeued here
            // or causes a fresh post.
            Interlocked.Exchange(ref this.notificationFlag, 0);

            KeyValuePair<Delegate, object[]> methodInfo;
            while (this.notificationQueue.TryDequeue(out methodInfo))
            {
                // The stored array becomes the delegate's parameter list.
                methodInfo.Key.DynamicInvoke(methodInfo.Value);
            }
        }

        public void Dispatch(Delegate methodDelegate, params object[] parameters)
        {
            this.notificationQueue.Enqueue(new KeyValuePair<Delegate, object[]>(methodDelegate, parameters));

            if (this.dispatcher == null || this.dispatcher.CheckAccess())
            {
                // execute dispatch in current thread.
                this.ProcessNotifications();
            }
            else
            {
                // start marshalling back to the main thread for processing
                if (Interlocked.CompareExchange(ref this.notificationFlag, 1, 0) == 0)
                {
                    // Only the caller that moves the flag from 0 to 1 posts; ten background
                    // Dispatch calls before the UI thread runs give one post that drains all ten.
                    this.dispatcher.Dispatch(new MethodInvoker(this.ProcessNotifications));

                    // This is to prevent extreme notification overload.
                    if (this.notificationQueue.Count > 100)
                    {
                        Thread.Sleep(0);
                    }
                }
            }
        }
        #endregion
    }
}
