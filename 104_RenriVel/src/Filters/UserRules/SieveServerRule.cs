/*
 * Holds a rule fetched from a mail server. The constructor copies its id, title, code and active
 * state from the server record, while invocation is fixed to received mail and scope to online.
 */
using RenriVel.Accounts.Rules;
using RenriVel.Protocols.IceWarp.Classes;
using RenriVel.Storage.Rule;

namespace RenriVel.Filters.UserRules
{
    public class SieveServerRule : IRule
    {
        public IServerRulesAccount Account { get; private set; }
        public ulong Id { get; private set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public string? SieveCode { get; set; }
        public RuleInvocation Invocation => RuleInvocation.Received;
        public RuleScope Scope => RuleScope.Online;
        /// <summary>
        /// Reads through Account, which the parameterless constructor leaves unset.
        /// </summary>
        public string AccountName => Account.Configuration.AccountName;

        public SieveServerRule()
        {
        }

        /// <summary>
        /// Creates a new SieveRule object based on a sieve rule received from the server.
        /// </summary>
        public SieveServerRule(TRulesInfoList serverRule, IServerRulesAccount account)
        {
            this.Account = account;
            this.Id = serverRule.RuleId;
            this.Name = serverRule.Title;
            // The server reports the active state as a number, and only 1 counts as active.
            this.Active = serverRule.Active == 1;
            this.SieveCode = serverRule.SieveCode;
        }
    }
}
