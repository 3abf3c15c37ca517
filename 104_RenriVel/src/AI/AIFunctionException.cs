/*
 * Exception with the standard constructors: empty, message only, or message plus inner exception.
 */
using System;

namespace RenriVel.AI;

class AIFunctionException : Exception
{
    public AIFunctionException()
    {
    }

    public AIFunctionException(string message) : base(message)
    {
    }

    public AIFunctionException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
