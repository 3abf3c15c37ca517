/*
 * Wraps one stored rule record. Each property read comes from that record, and each property write
 * updates the record and at once persists only the named field through the repository. Execute
 * runs the rule's Sieve code against a mail. It first seeds an "aliases" list with the owning
 * account's address and collects the actions the interpreter returns. Skip-notification actions
 * are stripped into an out flag, and the rest are either performed as a single move or performed
 * one by one, tracking copies, keep and redirect. The returned RuleResult tells the caller whether
 * a move is still wanted and whether later rules should run. The ref folder and out notification
 * mail report where the mail ended up.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Filters.Sieve;
using static RenriVel.Utils.Tracing;

namespace RenriVel.Filters.UserRules
{
    public class LocalRule : IRule
    {
        /// <summary>
        /// Every property setter calls ModifyItem on this same repository instance.
        /// </summary>
        private readonly IRepository<IRuleRepositoryItem> ruleRepository;
        /// <summary>
        /// Internal so that RuleManager can pass the record to Remove and rewrite its Order
        /// directly, since Order has no property on this class.
        /// </summary>
        internal readonly IRuleRepositoryItem ruleRepositoryItem;
        /// <summary>
        /// Id is the stored record's Oid, so it only identifies the rule once the record has come
        /// back from the repository.
        /// </summary>
        public ulong Id => ruleRepositoryItem.Oid;

        public string Name
        {
            get => ruleRepositoryItem.Name;
            set
            {
                ruleRepositoryItem.Name = value;
                // The setters write the field first and then persist just that one column, so
                // changing two properties means two separate repository writes.
                ruleRepository.ModifyItem(ruleRepositoryItem, "name");
            }
        }

        public bool Active
        {
            get => ruleRepositoryItem.Active;
            set
            {
                ruleRepositoryItem.Active = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "active");
            }
        }

        public RuleInvocation Invocation
        {
            get => ruleRepositoryItem.Invocation;
            set
            {
                ruleRepositoryItem.Invocation = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "invocation");
            }
        }

        public string SieveCode
        {
            get => ruleRepositoryItem.Code;
            set
            {
                ruleRepositoryItem.Code = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "code");
            }
        }

        public RuleScope Scope
        {
            get => ruleRepositoryItem.Scope;
            set
            {
                ruleRepositoryItem.Scope = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "scope");
            }
        }

        public MailAccount? Account
        {
            // The record holds only the configuration UID, so the account is looked up on every
            // read. The result is null when no account matches or the match is not a MailAccount.
            get => Program.AccountManager.GetAccountById(ruleRepositoryItem.BoundAccount) as MailAccount;
            set
            {
                // Assigning null stores a null UID, which clears the binding.
                ruleRepositoryItem.BoundAccount = value?.Configuration.ConfigurationUID;
                ruleRepository.ModifyItem(ruleRepositoryItem, "boundAccount");
            }
        }

        /// <summary>
        /// Null whenever Account resolves to null.
        /// </summary>
        public string? AccountName => Account?.Configuration.AccountName;

        public RuleType Type
        {
            get => ruleRepositoryItem.Type;
            set
            {
                ruleRepositoryItem.Type = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "type");
            }
        }

        public string? ComposeRuleXml
        {
            get => ruleRepositoryItem.ComposeRuleXml;
            set
            {
                ruleRepositoryItem.ComposeRuleXml = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "composeRuleXml");
            }
        }

        public LocalRule(IRepository<IRuleRepositoryItem> ruleRepository, IRuleRepositoryItem ruleRepositoryItem)
        {
            this.ruleRepository = ruleRepository;
            this.ruleRepositoryItem = ruleRepositoryItem;
        }

        /// <summary>
        /// Both out values are assigned before any action runs, so if interpretation throws, the
        /// caller still gets false and null.
        /// </summary>
        public RuleResult Execute(IMail mail, out bool skipNotification, out MailItem notificationMail, ref Folder folder)
        {
            // A fresh interpreter is built on every call from the code currently stored in the
            // record.
            var interpreter = new SieveInterpreter(SieveCode);
            var result = new RuleResult();

            skipNotification = false;
            notificationMail = null;

            bool haveToCreateMailRedirect = false;

            if (mail is MailItem mailItem)
            {
                // Only a MailItem with a resolvable account gives the script an aliases list
                // holding the account's address; other mails run without that list.
                var mailAccount = AccountUtils.GetMailAccount(mailItem);
                if (mailAccount != null)
                {
                    interpreter.AddList("aliases", new[] {mailAccount.MailConfiguration.EmailAddress.Address});
                }
            }

            try
            {
                // Process writes TerminateProcessing straight into the result field through out.
                // Its actions are copied into a list so that entries can be removed below.
                List<ISieveAction> actions = new List<ISieveAction>(interpreter.Process(mail, out result.TerminateProcessing));

                if (FiltersTrace.TraceInfo)
                {
                    foreach (var action in actions)
                    {
                        System.Diagnostics.Trace.WriteLine("Action: " + action.ToString());
                    }
                }

                // The assignment inside the condition records whether any skip-notification action
                // existed. These actions are then dropped, since there is nothing to perform for
                // them.
                if (skipNotification = actions.Any(a => a is SkipNotificationAction))
                {
                    actions.RemoveAll(a => a is SkipNotificationAction);
                }

                // Wenn es nur eine fileInto action ist, idealerweise move verwenden!
                // Move ist auch effizienter bei IMAP...
                if (actions.Count == 1 && mail is MailItem && this.Invocation != RuleInvocation.Sent && actions[0] is FileIntoAction moveAction)
                {
                    // This path is taken only when exactly one action remains, it is a file-into,
                    // the mail is a MailItem, and the rule is not a Sent rule. The mail itself is
                    // moved, and folder becomes the destination. Action None tells the caller no
                    // further move is needed. For example, a script yielding a skip-notification
                    // plus one fileinto still lands here, because the skip action was removed
                    // above.
                    notificationMail = moveAction.PerformMove(folder);
                    folder = moveAction.GetDestinationFolder();
                    result.Action = MailAction.None;
                }
                else
                {
                    bool haveToRemoveCategoryFromMailItem = false;
                    string? categoryNameToRemove = null;

                    // On this path the default is Move. Any KeepAction anywhere in the list
                    // switches it to None.
                    result.Action = MailAction.Move;
                    foreach (ISieveAction action in actions)
                    {
                        if (action is KeepAction)
                        {
                            result.Action = MailAction.None;
                        }

                        if (action is FileIntoAction fileIntoAction)
                        {
                            // A non-null copy replaces the notification mail, while a null leaves
                            // the previous value in place.
                            var copyMail = fileIntoAction.PerformCopy();
                            notificationMail = copyMail ?? notificationMail;
                            if (Equals(copyMail, fileIntoAction.mail))
                            {
                                // The target folder is a category folder
                                // The notificationMail ist the mail itself
                                // => set flag to not to forget to remove the category name
                                haveToRemoveCategoryFromMailItem = true;
                                // Only the first category name is kept. It is read before folder
                                // is reassigned below, so it belongs to the folder the mail was in
                                // at that point.
                                categoryNameToRemove = categoryNameToRemove ?? folder.AssociatedCategoryName;
                            }

                            // Continue skips the generic Perform below for file-into actions.
                            // After the loop, folder holds the last file-into's destination.
                            folder = fileIntoAction.GetDestinationFolder();
                            continue;
                        }

                        if (action is RedirectAction)
                        {
                            // The flag is set before Perform, so the Forwarded mark below is
                            // applied even if a later action throws.
                            haveToCreateMailRedirect = true;
                        }

                        // Keep, redirect and all other non-file-into actions are performed here in
                        // list order.
                        action.Perform();
                    }

                    // If we are to remove the category from the mail we also must change the
                    // action to None, because we cannot move the items in a category-filtered
                    // folder without loosing the filter too.
                    if (result.Action != MailAction.None && haveToRemoveCategoryFromMailItem)
                    {
                        result.Action = MailAction.None;
                        // Remove category only when there is a category and the notification mail is a mail item
                        if (categoryNameToRemove != null && notificationMail!.CategoryNames.Contains(categoryNameToRemove))
                        {
                            // Only the in-memory CategoryNames of notificationMail change here;
                            // this method does not persist that change separately.
                            notificationMail.CategoryNames.Remove(categoryNameToRemove);
                        }
                    }
                }


            }
            catch (IOException)
            {
                // An I/O failure ends the rule as None. Actions performed before the failure stay
                // done, and TerminateProcessing keeps whatever value it had when the exception was
                // raised.
                result.Action = MailAction.None;
            }
            catch (SieveException)
            {
                // Script errors raised by Process or by an action are handled the same way as I/O
                // failures.
                result.Action = MailAction.None;
            }

            if (haveToCreateMailRedirect && (mail is MailItem mail1))
            {
                // The OR keeps existing flags. It runs after the try, so it applies even when a
                // failure followed the redirect.
                mail1.Flags |= MailFlags.Forwarded;
            }

            return result;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Uses fields rather than properties so that TerminateProcessing can be passed as an out
        /// argument to Process.
        /// </summary>
        public class RuleResult
        {
            public MailAction Action;
            public bool TerminateProcessing;
        }
    }
}
