/*
 * Event data carrying the file transfer whose stream method failed.
 */
using System;
using RenriVel.IM;

namespace RenriVel.Protocols.Jabber
{
	public class SITransferFailedEventArgs : EventArgs
	{
		public readonly IMFileTransfer Transfer;

		public SITransferFailedEventArgs(IMFileTransfer transfer)
		{
			this.Transfer = transfer;
		}
	}
}
