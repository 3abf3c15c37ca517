/*
 * Lists a chat's members and messages by sending a numbered GET CHAT query through Search and
 * wrapping each returned id in a User or ChatMessage bound to the same connector.
 */
using System.Collections.Generic;

namespace NSkype
{
    public sealed class Chat : SkypeObjectWithId
    {
        public Chat(NSkype.Connector.Connector connector, string id)
            : base(connector, id)
        {
        }

        public IEnumerable<User> Members
        {
            get
            {
                // Members come back separated by single spaces, unlike messages below, which are
                // separated by comma and space.
                return Search("GET CHAT " + Id + " MEMBERS",
                    "CHAT " + Id + " MEMBERS ",
                    " ",
                    (NSkype.Connector.Connector c, string id) => { return new User(c, id); });
            }
        }
        public IEnumerable<ChatMessage> Messages
        {
            get
            {
                // Search is an iterator, so this command is only sent when enumeration starts, and
                // again on each new enumeration.
                return Search("GET CHAT " + Id + " CHATMESSAGES",
                    "CHAT " + Id + " CHATMESSAGES ",
                    ", ",
                    (NSkype.Connector.Connector c, string id) => { return new ChatMessage(c, id); });
            }
        }
    }
}
