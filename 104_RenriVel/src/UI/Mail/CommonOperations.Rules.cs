using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.UserRules;
using RenriVel.Mail;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        /// <summary>
        /// Opens the rule editor with a new rule whose condition is "from" the given senders
        /// (each address once), for the given rules account.
        /// </summary>
        public static void ComposeRuleFromEmails(IWin32Window owner, IServerRulesAccount account, IEnumerable<MailAddress> addresses)
        {
            var uiRule = new UIRule
            {
                fromPeople = true,
                fromPeopleData = addresses.Where(a => a != null && a != MailAddress.Invalid).Select(a => a.Address).Distinct().ToArray(),
                usingAccountData = account?.Configuration.ConfigurationUID
            };

            using (var formEditRule = new FormEditRule(uiRule, account))
            {
                formEditRule.ShowDialog(owner);
            }
        }
    }
}
