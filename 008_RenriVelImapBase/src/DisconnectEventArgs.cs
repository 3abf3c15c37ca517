#region Using Directives

using System;

#endregion

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// The event arguments used by event Disconnected.
    /// </summary>
    public class DisconnectEventArgs : EventArgs
    {
        private readonly bool deliberate;

        /// <summary>
        /// Tells handlers whether the disconnect was requested or happened unexpectedly.
        /// </summary>
        public bool Deliberate
        {
            get { return deliberate; }
        }

        public DisconnectEventArgs(bool deliberate)
        {
            this.deliberate = deliberate;
        }
    }
}
