using RenriVel.Storage.Rule;

namespace RenriVel.Accounts.Rules;

/// <remarks><b>WARNING:</b> Changes are propagated immediately</remarks>
public interface IRule : IEquatable<IRule>
{
    /// <summary>
    /// Unique identifier of the rule. Immutable.
    /// </summary>
    ulong Id { get; }

    /// <summary>
    /// Name and Active are settable; the warning above means every assignment is propagated at
    /// once.
    /// </summary>
    string Name { get; set; }
    bool Active { get; set; }

    RuleInvocation Invocation { get; }
    RuleScope Scope { get; }

    /// <summary>
    /// The account that owns the rule.
    /// </summary>
    string AccountId { get; }
}
