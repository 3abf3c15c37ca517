/*
 * Exception that carries a message together with the underlying exception that caused it.
 */
using System;

namespace RenriVel.Licensing;

internal class InvalidLicenseException : Exception
{
    public InvalidLicenseException(string message, Exception innerException) : base(message, innerException)
    {

    }
}
