using System;

namespace RenriVel.Importers.Thunderbird.Ini
{
    /// <summary>
    /// Indicates an error during extraction of section or key name
    /// </summary>
    public class ParsingException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ParsingException()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">Exception message</param>
        public ParsingException(string msg)
            : base(msg)
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public ParsingException(string msg, Exception innerException)
            : base(msg, innerException)
        {
        }
    }
}
