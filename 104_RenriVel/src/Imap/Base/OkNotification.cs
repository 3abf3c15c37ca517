using System;
using RenriVel.Resources.Protocols.Imap.Base;

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Represents an OK notification from server.
    /// </summary>
    public sealed class OkNotification : Notification
    {
        /// <summary>
        /// The response text contained in the OK notification.
        /// </summary>
        readonly string responseText;
        /// <summary>
        /// The notification contained in the OK notification.
        /// </summary>
        readonly string messageText;

        /// <summary>
        /// Initializes a new instance of <see cref="OkNotification"/> by the specified line.
        /// </summary>
        /// <param name="line">The line from which construct the notification.</param>
        /// <exception cref="System.InvalidOperationException">Received line didn't match expected
        /// OK notification response/exception.</exception>
        public OkNotification(string line)
            : base("OK")
        {           
            // Only the first '[' counts. When one is present, any text before it is dropped, and
            // the response code is whatever lies up to the next ']'.
            int indexOfStart = line.IndexOf('[');
            // Response text .
            if (indexOfStart == -1)
            {
                // With no bracket, the whole line becomes the message and the response text is
                // empty, never null.
                responseText = String.Empty;
                messageText = line;
            }
            else
            {
                // The search starts just past '[', so "[]" yields an empty response text rather
                // than an error.
                int indexOfEnd = line.IndexOf(']', indexOfStart + 1);                
                if (indexOfEnd == -1)
                {
                   throw new InvalidOperationException(Notifications.IMAPProtocolError);
                }
                else
                {
                    // For example, "[READ-WRITE] Select done" gives "READ-WRITE" as the response
                    // text and " Select done" as the message, with its leading space kept.
                    responseText = line.Substring(indexOfStart + 1, indexOfEnd - indexOfStart - 1);
                    messageText = line.Substring(indexOfEnd + 1);
                }
            }

        }

        /// <summary>
        /// The response text contained in the OK notification.
        /// </summary>
        public string ResponseText
        {
            get
            {
                return responseText;
            }
        }

        /// <summary>
        /// The notification contained in the OK notification.
        /// </summary>
        public string MessageText
        {
            get
            {
                return messageText;
            }
        }
    }
}
