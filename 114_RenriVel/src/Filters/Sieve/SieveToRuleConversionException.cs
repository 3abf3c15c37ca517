/*
 * A SieveException subtype that passes the script and message to its base.
 */
namespace RenriVel.Filters.Sieve;

using System;

[Serializable]
public class SieveToRuleConversionException : SieveException
{
    public SieveToRuleConversionException(string script, string str) : base(script, str)
    {
    }
}
