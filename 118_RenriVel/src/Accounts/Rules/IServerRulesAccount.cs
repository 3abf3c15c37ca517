/*
 * Contract for accounts that manage mail rules stored on the server. Callers check the Supports
 * flags before using listing, deleting, moving or disabling. Reads, deletes and priority moves
 * report back through callbacks with a CompletionEventArgs and a result. Saving is synchronous and
 * returns its completion. The three events report rules added, removed or changed.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using RenriVel.Commands;

namespace RenriVel.Accounts.Rules;

public interface IServerRulesAccount : IAccount, IDisposable
{
    /// <summary>
    /// Raised when an rule is added to the server
    /// </summary>
    event EventHandler<RuleEventArgs> RuleAdded;

    /// <summary>
    /// Raised when an rule is removed from the server
    /// </summary>
    event EventHandler<RuleEventArgs> RuleRemoved;

    /// <summary>
    /// Raised when an existing rule on the server is modified.
    /// </summary>
    event EventHandler<RuleEventArgs> RuleChanged;

    bool SupportsServerRules { get; }

    bool SupportsRuleDisable { get; }

    bool SupportsRuleMove { get; }

    SieveConversionOptions SieveConversionOptions { get; }

    /// <summary>
    /// The callback receives the completion and the rules read; the token can cancel the request.
    /// </summary>
    void GetRulesAsync(Action<CompletionEventArgs, IEnumerable<IRule>> completed, CancellationToken cancellationToken);

    void DeleteRuleAsync(IRule rule, Action<CompletionEventArgs, bool> completed, CancellationToken cancellationToken);

    /// <summary>
    /// Unlike the other operations, this blocks and returns the completion directly.
    /// </summary>
    CompletionEventArgs SetRule(IRule rule, CancellationToken cancellationToken);

    /// <summary>
    /// The down flag picks the direction of the move; the outcome arrives as a RuleMoveResult.
    /// </summary>
    void MovePriorityAsync(IRule rule, bool down, Action<CompletionEventArgs, RuleMoveResult> completed, CancellationToken cancellationToken);

    public bool SupportsRuleExecution { get; }
}
