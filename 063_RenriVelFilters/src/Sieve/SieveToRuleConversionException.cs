using System;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Exception thrown when a Sieve script cannot be converted to a rule.
/// </summary>
[Serializable]
public class SieveToRuleConversionException : SieveException
{ 
    /// <summary>
    /// Initializes a new instance of the <see cref="SieveToRuleConversionException"/> class.
    /// </summary>
    /// <param name="script">
    /// The Sieve script.
    /// </param>
    /// <param name="str">
    /// The error describing string.
    /// </param>
    public SieveToRuleConversionException(string script, string str) 
        : base(script, str)
    {
    }
}
