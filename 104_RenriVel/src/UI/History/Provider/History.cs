/*
 * Defines the completion event data for history loading and a pair of cancellation flag classes:
 * CancellationToken exposes a read-only state, and CancellationTokenSource lets its holder set it.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Data.SQLite;

using RenriVel.Storage.Application.Contact;
using RenriVel.Storage;
using RenriVel.Mail;
using RenriVel.Contact;




namespace RenriVel.UI.History.Provider
{
    /// <summary>
    /// Provides data to the history visual classes
    /// </summary>
    public class HistoryCompletedEventArgs : EventArgs
    {
        private HistoryOwner owner;

        public HistoryCompletedEventArgs(HistoryOwner owner)
        {
            this.owner = owner;
        }

        public HistoryOwner Owner
        {
            get { return this.owner; }
        }
    }

    /// <summary>
    /// This class is declared in this namespace, so inside it the name takes precedence over
    /// System.Threading.CancellationToken.
    /// </summary>
    public class CancellationToken
    {
        /// <summary>
        /// was the event canceled by the user?
        /// </summary>
        protected bool canceled;

        public CancellationToken(bool canceled)
        {
            this.canceled = canceled;
        }

        public bool IsCanceled
        {
            get
            {
                return this.canceled;
            }
        }

    }

    public class CancellationTokenSource : CancellationToken
    {
        public CancellationTokenSource(bool canceled) : base(canceled) { }

        /// <summary>
        /// This is one-way, since nothing resets the flag, and any reference to this object as a
        /// token sees the change.
        /// </summary>
        public void Cancel()
        {
            this.canceled = true;
        }
    }
}
