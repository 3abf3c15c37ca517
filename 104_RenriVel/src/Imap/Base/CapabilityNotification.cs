/*
 * Builds an ImapCapabilities set under the CAPABILITY name by splitting a capability string at
 * single spaces, so "IMAP4rev1 IDLE" gives the two tokens IMAP4rev1 and IDLE.
 */
using System;
using RenriVel.Imap.Base;
using RenriVel.Imap;

namespace RenriVel.Imap.Base
{
	public sealed class CapabilityNotification : Notification
	{
		private readonly ImapCapabilities capabilities;


		public CapabilityNotification(string capabilityLine) : base("CAPABILITY")
		{
			capabilities = new ImapCapabilities(capabilityLine.Split(' '));
		}

		public ImapCapabilities Capabilities
		{
			get { return capabilities; }
		}
	}
}
