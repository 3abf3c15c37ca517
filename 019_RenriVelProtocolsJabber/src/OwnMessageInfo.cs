/*
 * Immutable record of one chat message's text, whether the local user sent it, and its local
 * creation time.
 */
using System;
namespace RenriVel.Protocols.Jabber
{
    public class OwnMessageInfo
    {
        public OwnMessageInfo(String text, Boolean self)
        {
            Date = DateTime.Now;
            Text = text;
            Self = self;
        }
        public readonly DateTime Date;
        public readonly String Text;
        public readonly Boolean Self;
    }
}
