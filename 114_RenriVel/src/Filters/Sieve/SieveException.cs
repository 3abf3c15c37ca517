/*
 * Exception raised for Sieve failures, optionally carrying an inner exception and the script text.
 */
using System;
using System.Runtime.Serialization;

namespace RenriVel.Filters.Sieve
{
    [Serializable]
    public class SieveException : Exception
    {
        #region Constructors

        public SieveException(string str) : base(str)
        {
        }

        public SieveException(string str, Exception e) : base(str, e)
        {
        }

        /// <summary>
        /// The script is appended to the message inside "(code: ... )", with a line break on each
        /// side.
        /// </summary>
        public SieveException(string script, string str, Exception e) : base(str + "(code: \n" + script + "\n)", e)
        {
        }

        public SieveException(string script, string str) : base(str + "(code: \n" + script + "\n)")
        {
        }

        /// <summary>
        /// Deserialization constructor used by the [Serializable] type.
        /// </summary>
        protected SieveException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
