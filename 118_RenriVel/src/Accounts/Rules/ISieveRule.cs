namespace RenriVel.Accounts.Rules;

/// <remarks><b>WARNING:</b> Changes are propagated immediately</remarks>
public interface ISieveRule : IRule
{
    /// <summary>
    /// Read only; the rule is exposed as Sieve script text.
    /// </summary>
    string SieveCode { get; }
}
