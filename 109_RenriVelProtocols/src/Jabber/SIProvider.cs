/*
 * Base for SI stream methods. It holds both managers, declares SendFile to a peer for a given
 * transfer, and lets subclasses raise TransferFailed, which is skipped when nothing is subscribed.
 */
using System;
using jabber;
using RenriVel.IM;

namespace RenriVel.Protocols.Jabber
{
	abstract class SIProvider
	{
		protected JabberManager jabberManager;
		protected SIManager siManager;
		public event EventHandler<SITransferFailedEventArgs> TransferFailed;

		public abstract void SendFile(JID to, IMFileTransfer transfer);

		public SIProvider(JabberManager jabberManager, SIManager siManager)
		{
			this.jabberManager = jabberManager;
			this.siManager = siManager;
		}

		protected void OnTransferFailed(SITransferFailedEventArgs e)
		{
			if (this.TransferFailed != null)
				TransferFailed(this, e);
		}
	}
}
