using System;

namespace NSkype
{
    /// <summary>
    /// Exceptiom is thrown when Skype client did not respond to a command we sent.
    /// User has to either try it one mor etime, skype has to wait untill Skype responds to the command
    /// </summary>
    [Serializable]
    public class TimeoutException : SkypeException
    {
        /// <summary>
        /// Both constructors use the same fixed message; the second also keeps the underlying
        /// cause.
        /// </summary>
        public TimeoutException()
            : base("Sending command timed out")
        {
        }

        public TimeoutException(Exception innerException)
            : base("Sending command timed out", innerException)
        {
        }
    }
}
