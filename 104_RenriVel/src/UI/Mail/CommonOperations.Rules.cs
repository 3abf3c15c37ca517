using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.UserRules;
using RenriVel.Mail;
using RenriVel.UI.Forms;
using RenriVel.UI.Rules;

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

        /// <summary>
        /// Runs the rules on every message of the folders (and their subfolders when asked) of the
        /// rules account (null for the local rules), with a progress window; with
        /// <paramref name="askForApply"/> the user confirms first.
        /// </summary>
        public static void ApplyRules(IWin32Window owner, IEnumerable<Storage.Application.Folder> folders, IServerRulesAccount account, IEnumerable<IRule> rules, bool includeSubfolders, bool askForApply)
        {
            if (askForApply && Common.UI.MessageBox.Show(owner, Resources.UI.Forms.ExecuteRule + "?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            var job = new RuleJob(folders.ToList(), account, rules, includeSubfolders);
            using (var progress = new formProgress(Resources.UI.Forms.ExecuteRule, job.JobWorker, true))
            {
                progress.ShowDialog(owner);
            }
        }
    }
}
