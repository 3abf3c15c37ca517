/*
 * Read-only record of a message's text, a self flag, and the local time it was created.
 */
using System;

namespace RenriVel.Jabber
{
	public class OwnMessageInfo
	{
		public readonly DateTime Date;
		public readonly string Text;
		public readonly bool Self;
		
		public OwnMessageInfo(string text, bool self)
		{
			Date = DateTime.Now;
			Text = text;
			Self = self;
		}
	}
}
