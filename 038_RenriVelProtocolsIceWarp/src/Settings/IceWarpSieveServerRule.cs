using RenriVel.Accounts.Rules;
using RenriVel.Filters.UserRules;

namespace RenriVel.Protocols.IceWarp.Settings
{
    /// <summary>
    /// Sieve server rule of an IceWarp account.
    /// </summary>
    public class IceWarpSieveServerRule : SieveServerRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IceWarpSieveServerRule"/> class.
        /// </summary>
        /// <param name="account">Rules account.</param>
        /// <param name="sieveCode">Sieve code of the rule.</param>
        public IceWarpSieveServerRule(IServerRulesAccount account, string sieveCode)
            : base(account, sieveCode)
        {
        }
    }
}
