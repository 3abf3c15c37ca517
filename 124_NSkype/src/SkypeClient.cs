/*
 * Issues commands tied to no object id; opening a chat window sends OPEN IM with the user id and
 * turns a reply starting with ERROR into CommandFailedException.
 */
using System;

namespace NSkype
{
    public sealed class SkypeClient : SkypeObject
    {
        public SkypeClient(NSkype.Connector.Connector connector)
            : base(connector)
        {
        }

        public void ShowChatWindow(string userId)
        {
            if (userId == null)
                throw new ArgumentNullException("userId");

            // The command text doubles as the expected reply prefix, so the wait ends on a reply
            // echoing it.
            ExecuteWithErrorCheck("OPEN IM " + userId);
        }
    }
}
