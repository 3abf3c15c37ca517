using RenriVel.Collections;
using RenriVel.Protocols.RalroVan.Mail.Objects;
using RenriVel.Storage.Rule;
using System;
using RenriVel.Accounts.Rules;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// Represents a ralrovan rule's implementation
    /// </summary>
    public class RalroVanRule : IRule, IEquatable<IRule>, IEquatable<RalroVanRule>
    {
        /// <summary>
        /// Gets the account that this rule belongs to
        /// </summary>
        public RalroVanAccount Account { get; private set; }

        /// <summary>
        /// Gets the original rule object from RalroVan API
        /// </summary>
        public Rule ServerRule { get; private set; }
        /// <summary>
        /// Derived from the name's string hash, so the Id changes whenever Name is set, and in .NET
        /// 8 string hashes are randomized per process, so the value must not be stored or compared
        /// across runs.
        /// </summary>
        public ulong Id => (ulong)ServerRule.Name.GetHashCode();

        public string Name { get => ServerRule.Name; set => ServerRule.Name = value; }
        public bool Active { get => ServerRule.Active; set => ServerRule.Active = value; }
        public RuleInvocation Invocation => RuleInvocation.Server;
        public RuleScope Scope => RuleScope.ServerAccount;
        public string AccountId => Account.Configuration.ConfigurationUID;

        /// <summary>
        /// Gets or sets the original name for usage while upserting
        /// </summary>
        public string OriginalName { get; set; } 

        public RalroVanRule(Rule rule, IServerRulesAccount account)
        {
            // Only a RalroVanAccount is accepted; any other IServerRulesAccount, or null, throws
            // here.
            Account = account as RalroVanAccount ?? throw new ArgumentException("account is not RalroVanAccount");
            ServerRule = rule;
            // Captured before any edits so the rule can still be found by its old name on the
            // server after Name is changed.
            OriginalName = rule.Name;
        }

        /// <summary>
        /// Determines if the rules are equal
        /// </summary>
        /// <param name="other">The rule to compare</param>
        /// <returns>True if rules are equal</returns>
        public bool Equals(RalroVanRule other)
        {
            // Equality goes through Id, so two rules with the same name are equal even if their
            // Active state differs; a null other gives false.
            return other?.Id == Id;
        }

        /// <summary>
        /// Determines if the rules are equal
        /// </summary>
        /// <param name="other">The <see cref="IRule"/> to compare</param>
        /// <returns>True if rule and object are equal</returns>
        public bool Equals(IRule other)
        {
            return Equals(other as RalroVanRule);
        }

        /// <summary>
        /// Determines if the rules are equal
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if rule and object are equal</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as RalroVanRule);
        }

        /// <summary>
        /// Gets the unique hash code for the rule
        /// </summary>
        /// <returns>Unique hash code</returns>
        public override int GetHashCode()
        {
            // Follows Id, so a rule renamed while held in a hash set or dictionary will no longer
            // be found there.
            return Id.GetHashCode();
        }
    }
}
