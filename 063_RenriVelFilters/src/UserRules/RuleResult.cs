using RenriVel.Accounts;
using System;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// Rule result.
    /// </summary>
    public class RuleResult
    {
        /// <summary>
        /// Gets the rule identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public ulong Id { get; }

        /// <summary>
        /// Gets the name of the rule.
        /// </summary>
        /// <value>The name of the rule.</value>
        public string RuleName { get; }

        /// <summary>
        /// Settable only during object creation, unlike Id and RuleName, which only the constructor
        /// assigns; stays null if the initializer omits it.
        /// </summary>
        public IAccount Account { get; init; }

        /// <summary>
        /// The action selected in the rule.
        /// </summary>
        public MailAction Action;

        /// <summary>
        /// Public mutable field, so whoever processes the rule can set it after construction;
        /// defaults to false.
        /// </summary>
        public bool TerminateProcessing;

        /// <summary>
        /// Null unless an error was recorded.
        /// </summary>
        public Exception Exception;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenriVel.Filters.UserRules.RuleResult"/> class.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="ruleName">Rule name.</param>
        public RuleResult(ulong id, string ruleName)
        {
            this.Id = id;
            this.RuleName = ruleName;
        }
    }
}
