using System;
using RenriVel.Accounts.Rules;
using RenriVel.Protocols.IceWarp.Classes;
using RenriVel.Storage.Rule;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// Sieve server rule.
    /// </summary>
    public class SieveServerRule : ISieveRule, IEquatable<SieveServerRule>
    {
        /// <summary>
        /// Gets the rules account.
        /// </summary>
        public IServerRulesAccount Account { get; private set; }

        /// <summary>
        /// Gets the rule id.
        /// </summary>
        public ulong Id { get; private set; }

        /// <summary>
        /// Gets or sets the rule name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rule is active.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the rule script text.
        /// </summary>
        public string? SieveCode { get; set; }

        /// <summary>
        /// Gets the rule invocation time.
        /// </summary>
        public RuleInvocation Invocation => RuleInvocation.Server;

        /// <summary>
        /// Gets the rule scope.
        /// </summary>
        public RuleScope Scope => RuleScope.SpecifiedAccount;

        /// <summary>
        /// Gets the account ID to which the rule applies.
        /// </summary>
        public string AccountId => Account?.Configuration.ConfigurationUID;

        /// <summary>
        /// Initializes a new instance of the <see cref="SieveServerRule"/> class.
        /// </summary>
        /// <param name="account">Rules account.</param>
        /// <param name="sieveCode">Sieve code of the rule.</param>
        public SieveServerRule(IServerRulesAccount account, string sieveCode)
        {
            // Id is left at zero here, and equality and hash code compare only Id, so any two
            // rules built with this constructor are equal to each other until an Id is assigned.
            Account = account;
            // Name is declared non-nullable, so it starts as an empty string rather than null. The
            // title is set later through the public setter.
            Name = string.Empty;
            SieveCode = sieveCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SieveServerRule"/> class.
        /// </summary>
        /// <param name="serverRule">Server rules info.</param>
        /// <param name="account">Rules account.</param>
        public SieveServerRule(TRulesInfoList serverRule, IServerRulesAccount account)
        {
            Account = account;
            // Id is the only value used by Equals and GetHashCode. Two rules with the same Id are
            // equal even if their Account, Name, Active or SieveCode differ, including rules from
            // different accounts.
            Id = serverRule.RuleId;
            Name = serverRule.Title;
            // Only the value 1 counts as active. Any other value, such as 0 or 2, gives false.
            Active = serverRule.Active == 1;
            // SieveCode is nullable, so a rule read from the server may carry no script text.
            SieveCode = serverRule.SieveCode;
        }

        /// <summary>
        /// Determines whether the specified <see cref="SieveServerRule"/> is equal to the current <see cref="SieveServerRule"/>.
        /// </summary>
        /// <param name="other">Other sieve server rule.</param>
        /// <returns></returns>
        public bool Equals(SieveServerRule other)
            => other?.Id == Id;

        /// <summary>
        /// Determines whether the specified <see cref="IRule"/> is equal to the current <see cref="IRule"/>.
        /// </summary>
        /// <param name="other">Other rule.</param>
        /// <returns></returns>
        public bool Equals(IRule other)
            => Equals(other as SieveServerRule);

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="object"/>.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
            => Equals(obj as SieveServerRule);

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
            => Id.GetHashCode();
    }
}
