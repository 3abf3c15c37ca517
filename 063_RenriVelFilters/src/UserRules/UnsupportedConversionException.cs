using System;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// Exception thrown when a rule cannot be converted
    /// </summary>
    /// <param name="serialized">The serialized rule</param>
    public class UnsupportedConversionException(string serialized) : Exception(serialized)
    {
    }
}
