/*
 * Defines the library's base exception and the one raised when Skype answers a command with an
 * error, splitting that error reply into its numeric code and message text.
 */
using System;

namespace NSkype
{
    [Serializable]
    public class SkypeException : Exception
    {
        public SkypeException()
        {
        }
        public SkypeException(string message)
            : base(message)
        {
        }
        public SkypeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    [Serializable]
    public class CommandFailedException : SkypeException
    {
        public CommandFailedException(string response)
            : base("Execution of Skype command failed")
        {
            // Example: "ERROR 7 Invalid WORD" becomes "7 Invalid WORD", so SkypeCode is 7 and
            // SkypeMessage is "Invalid WORD"; the text must contain a space after an unsigned
            // number.
            if (response.StartsWith("ERROR "))
                response = response.Substring("ERROR ".Length);

            int separator = response.IndexOf(' ');
            SkypeCode = uint.Parse(response.Substring(0, separator));
            SkypeMessage = response.Substring(separator + 1);
        }

        public uint SkypeCode { get; private set; }
        public string SkypeMessage { get; private set; }
    }
}
