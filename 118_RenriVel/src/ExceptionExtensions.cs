/*
 * Fluent helper that stores key/value pairs in an exception's Data and returns the same exception,
 * a repeated key keeping its last value.
 */
using System;

namespace RenriVel;

internal static class ExceptionExtensions
{
    public static E WithData<E>(this E exception, params (string key, object value)[] data) where E : Exception
    {
        foreach (var (key, value) in data)
        {
            exception.Data[key] = value;
        }
        return exception;
    }
}
