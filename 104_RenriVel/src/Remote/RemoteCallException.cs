using System;

namespace RenriVel.Remote
{
    /// <summary>
    /// A call to one of the product's web services failed.
    /// </summary>
    public class RemoteCallException : Exception
    {
        public RemoteCallException(string message) : base(message)
        {
        }

        public RemoteCallException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
