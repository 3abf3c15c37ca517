using System;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// Class for saving information about the outgoing message.
	/// </summary>
	public class OwnMessageInfo
	{
		public readonly DateTime Date;
		public readonly string Text;
		public readonly bool Self;

		public OwnMessageInfo(string text, bool self)
		{
			this.Date = DateTime.Now;
			this.Text = text;
			this.Self = self;
		}
	}
}
