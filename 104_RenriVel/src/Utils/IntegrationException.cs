/*
 * Exception type for integration failures, carrying a message and optionally the underlying cause.
 */
using System;

namespace RenriVel.Utils
{
    class IntegrationException : Exception
    {
        public IntegrationException(string message)
            : base(message)
        {
        }

        public IntegrationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
