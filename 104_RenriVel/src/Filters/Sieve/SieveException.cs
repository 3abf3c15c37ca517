/*
 * Reports Sieve filtering errors, optionally wrapping an inner exception and appending the script
 * that caused the error to the message.
 */
using System;
using System.Runtime.Serialization;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters.Sieve
{
    [Serializable]
    public class SieveException : Exception
    {
        public SieveException(string str) : base(str)
        {
        }

        public SieveException(string str, Exception e) : base(str, e)
        {
        }

        /// <summary>
        /// The script argument comes first, and it is appended after the message as "(code: ", a
        /// newline, the script, a newline and ")".
        /// </summary>
        public SieveException(string script, string str, Exception e) : base(str + "(code: \n" + script + "\n)", e)
        {
        }

        public SieveException(string script, string str) : base(str + "(code: \n" + script + "\n)")
        {
        }

        protected SieveException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
