using RenriVel.Accounts.Rules;
using RenriVel.Protocols.IceWarp.Classes;
using RenriVel.Storage.Rule;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// SieveServerRule is a local representation of
    /// a sieve rule on server, that can be completely defined
    /// by sieve code.
    /// </summary>    
    public class SieveServerRule : IRule
    {
        /// <summary>
        /// Server account
        /// </summary>
        public IServerRulesAccount Account { get; private set; } 
       
        /// <summary>
        /// Id on server
        /// </summary>
        public ulong Id { get; private set; }        
             
        /// <summary>
        /// Name of filter
        /// </summary> 
        public string Name { get; set; }

        /// <summary>
        /// Rule status
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Criteria and actions in sieve form
        /// </summary>
        public string SieveCode { get; set; }

        /// <summary>
        /// Invocation marker
        /// </summary>
        public RuleInvocation Invocation => RuleInvocation.Receiving;

        /// <summary>
        /// Rule scope
        /// </summary>
        public RuleScope Scope => RuleScope.SingleAccount;

        /// <summary>
        /// Account id
        /// </summary>
        public string AccountId => Account?.Configuration.ConfigurationUID;

        /// <summary>
        /// Creates a new filter
        /// </summary>
        public SieveServerRule()
        {
            // The parameterless constructor leaves Account null, so AccountId is null and Id is 0.
            Name = string.Empty;
        }

        /// <summary>
        /// Creates a new filter with given parameters
        /// </summary>
        /// <param name="serverRule">Server filter</param>
        /// <param name="account">Server account</param>
        public SieveServerRule(TRulesInfoList serverRule, IServerRulesAccount account)
        {
            Account = account;
            // Id and Account are set only here; callers cannot change them later because the
            // setters are private.
            Id = serverRule.RuleId;
            Name = serverRule.Title;
            // Only the value 1 means active; any other value gives an inactive rule.
            Active = serverRule.Active == 1;
            SieveCode = serverRule.SieveCode;
        }
    }
}
