/*
 * Hands a finished command and the server response it received to handlers of its completed event.
 * Both values are set only in the constructor and are read-only afterwards.
 */
#region Using Directives

using System;

#endregion

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// The completed event arguments used by the <see cref="Command"/> class.
    /// </summary>
    public class CommandCompletedEventArgs : EventArgs
    {
        private Command command;

        private BasicResponse response;

        public Command Command
        {
            get { return command; }
        }

        public BasicResponse Response
        {
            get { return response; }
        }

        public CommandCompletedEventArgs(Command command, BasicResponse response)
        {
            this.command = command;
            this.response = response;
        }
    }
}
