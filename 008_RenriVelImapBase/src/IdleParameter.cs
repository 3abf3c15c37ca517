#region Using Directives

using System.IO;
using System.Threading;

#endregion

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Sends the line break that starts idling, then blocks until the server answers with a
    /// continuation or the command completes.
    /// </summary>
    public sealed class IdleParameter : SpecialParameter
    {
        private readonly object eventLiteral = new object();

        private bool gotLiteralOrCommandCompleted;

        private void CommandCompleted(Command command, BasicResponse response)
        {
            lock (eventLiteral)
            {
                gotLiteralOrCommandCompleted = true;
                Monitor.PulseAll(eventLiteral);
            }
        }

        public override bool Output(TextWriter wrStream, Command command)
        {
            try
            {
                // The handler is subscribed before the line break goes out, so a fast completion
                // is not missed.
                command.Completed += CommandCompleted;
                wrStream.Write("\r\n");
                wrStream.Flush();

                lock (eventLiteral)
                {
                    // The loop guards against spurious wakeups; the flag is set under the same
                    // lock.
                    while (!gotLiteralOrCommandCompleted)
                    {
                        Monitor.Wait(eventLiteral);                        
                    }
                }
                
                // Returning false stops further parameter output.
                return false;
            }
            finally
            {
                command.Completed -= CommandCompleted;
            }
        }

        /// <summary>
        /// Any continuation line from the server releases the waiting Output call.
        /// </summary>
        public override void Literal(TextWriter wrStream, string line)
        {
            lock (eventLiteral)
            {
                gotLiteralOrCommandCompleted = true;
                Monitor.PulseAll(eventLiteral);
            }
        }
    }
}
