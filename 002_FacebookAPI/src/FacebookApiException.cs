/*
 * Exception that carries a short category string alongside the message; ToString puts the category
 * first, as in "Server Error: " followed by the base exception text.
 */
using System;

namespace FacebookAPI
{
    public class FacebookApiException : Exception
    {
        public string Type { get; private set; }

        public FacebookApiException()
        {
        }

        public FacebookApiException(string type, string msg)
            : base(msg)
        {
            this.Type = type;
        }

        public override string ToString()
        {
            return Type + ": " + base.ToString();
        }
    }
}
