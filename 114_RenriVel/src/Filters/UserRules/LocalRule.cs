/*
 * Wraps a stored rule record as an IRule: getters read the record directly, and setters write it
 * and pass the repository the name of the changed field. Execute runs the rule's Sieve code on one
 * message and turns the resulting action list into a MailAction. Along the way it may move or copy
 * the message, choose a notification mail and update the caller's folder. If interpreting the code
 * throws an IO or Sieve exception, the result falls back to Move.
 */
using System;
using System.Collections.Generic;
using RenriVel.Mail;
using RenriVel.Directories;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Protocols.AirSync.Requests;
using RenriVel.Protocols.Imap.Responses;
using RenriVel.Security.Cryptography;
using RenriVel.Filters.Sieve;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Template;
using RenriVel.Utils.Tracing;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Local;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;

namespace RenriVel.Filters.UserRules
{
    public class LocalRule : IRule
    {
        private readonly IRepository<IRuleRepositoryItem> ruleRepository;
        internal readonly IRuleRepositoryItem ruleRepositoryItem;

        public ulong Id => ruleRepositoryItem.Oid;

        public string Name
        {
            get { return ruleRepositoryItem.Name; }
            set
            {
                ruleRepositoryItem.Name = value;
                // Each setter passes the field name matching the property it changes.
                ruleRepository.ModifyItem(ruleRepositoryItem, "name");
            }
        }

        public bool Active
        {
            get { return ruleRepositoryItem.Active; }
            set
            {
                ruleRepositoryItem.Active = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "active");
            }
        }

        public RuleInvocation Invocation
        {
            get { return ruleRepositoryItem.Invocation; }
            set
            {
                ruleRepositoryItem.Invocation = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "invocation");
            }
        }

        public string SieveCode
        {
            get { return ruleRepositoryItem.Code; }
            set
            {
                ruleRepositoryItem.Code = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "code");
            }
        }

        public RuleScope Scope
        {
            get { return ruleRepositoryItem.Scope; }
            set
            {
                ruleRepositoryItem.Scope = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "scope");
            }
        }

        public string? AccountId
        {
            get => ruleRepositoryItem.BoundAccount;
            set
            {
                ruleRepositoryItem.BoundAccount = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "boundAccount");
            }
        }

        /// <summary>
        /// Rule type (source)
        /// </summary>
        public RuleType Type
        {
            get { return ruleRepositoryItem.Type; }
            set
            {
                ruleRepositoryItem.Type = value;
                ruleRepository.ModifyItem(ruleRepositoryItem, "type");
            }
        }

        public string? ComposeRuleXml
        {
            get { return ruleRepositoryItem.ComposeRuleXml; }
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
        /// TerminateProcessing is filled straight from the interpreter's out parameter.
        /// </summary>
        public class RuleResult
        {
            public MailAction Action;
            public bool TerminateProcessing;
        }

        /// <summary>
        /// folder is in/out: it enters as the current folder and leaves as the destination of the
        /// last file-into action, or unchanged if none ran.
        /// </summary>
        public RuleResult Execute(IMail mail, Func<string, Folder?> getFolderByPath, out bool skipNotification, out MailItem? notificationMail, out bool expandFolder, ref Folder? folder)
        {
            var interpreter = new SieveInterpreter(SieveCode);

            var ruleResult = new RuleResult();
            skipNotification = false;
            notificationMail = null;
            expandFolder = false;

            bool redirect = false;
            var nMail = mail as MailItem;
            if (nMail != null && nMail.GetMailAccount() is { } mailAccount)
            {
                // Only for a MailItem whose account resolves is the account's own address exposed
                // to the script as the "aliases" list.
                interpreter.AddList("aliases", new[] { mailAccount.MailConfiguration.EmailAddress.Address });
            }
            try
            {
                var actionList = new List<ISieveAction>(interpreter.Process(mail, out ruleResult.TerminateProcessing));

                if (FiltersTrace.TraceInfo)
                {
                    foreach (var action in actionList)
                        System.Diagnostics.Trace.WriteLine($"Action: {action}");
                }

                // Skip-notification and expand-folder act only as flags: they go into the out
                // parameters and are stripped, so they don't count toward the single-action case
                // below.
                if (skipNotification = actionList.Any(a => a is SkipNotificationAction))
                    actionList.RemoveAll(a => a is SkipNotificationAction);

                if (expandFolder = actionList.Any(a => a is ExpandFolderAction))
                    actionList.RemoveAll(a => a is ExpandFolderAction);

                // A lone file-into on a MailItem, outside APPEND invocation, is a real move.
                // Example: [fileinto, skipnotification] leaves one action after stripping, so the
                // message is moved and PerformMove's result becomes the notification mail.
                if (actionList.Count == 1 && nMail != null && Invocation != RuleInvocation.APPEND && actionList[0] is FileIntoAction fileIntoAction)
                {
                    notificationMail = fileIntoAction.PerformMove(folder, getFolderByPath);
                    folder = fileIntoAction.GetDestinationFolder(getFolderByPath);

                    ruleResult.Action = MailAction.Move;
                }
                else
                {
                    bool scanFileIntAction = false; // this is to scan only one filter-added category which can be removed from original message
                    string? filterCategoryToRemove = null;

                    // Starts at Remove. Without a keep, or a copy that returned the original
                    // message, the original is dropped once the other actions have run.
                    ruleResult.Action = MailAction.Remove;
                    foreach (var action in actionList)
                    {
                        // Keep only changes the result; nothing is performed for it.
                        if (action is KeepAction)
                        {
                            ruleResult.Action = MailAction.Move;
                            continue;
                        }

                        if (action is FileIntoAction fileIntoAct)
                        {
                            if (fileIntoAct.PerformCopy(getFolderByPath) is { } fileIntoNotificationMail)
                            {
                                notificationMail = fileIntoNotificationMail;
                                // A copy that returns the original mail means the message itself
                                // stays. The current folder's category is captured once, before
                                // folder is updated below.
                                if (Equals(fileIntoNotificationMail, fileIntoAct.mail))
                                {
                                    scanFileIntAction = true;
                                    filterCategoryToRemove = filterCategoryToRemove ?? folder?.AssociatedCategoryName;
                                }
                            }
                            // Each file-into overwrites folder, so the last one wins.
                            folder = fileIntoAct.GetDestinationFolder(getFolderByPath);
                            continue;
                        }
                        
                        if (action is RedirectAction)
                            redirect = true;

                        action.Perform(getFolderByPath);
                    }

                    // With no keep but a copy that kept the original, the result becomes Move, and
                    // the captured category is removed from the notification mail if present.
                    if (ruleResult.Action != MailAction.Move && scanFileIntAction)
                    {
                        ruleResult.Action = MailAction.Move;
                        if (filterCategoryToRemove != null && notificationMail?.CategoryNames.Contains(filterCategoryToRemove) == true)
                            notificationMail.CategoryNames.Remove(filterCategoryToRemove);
                    }
                }
            }
            catch (IOException)
            {
                ruleResult.Action = MailAction.Move; // binary incompatibility
            }
            catch (SieveException)
            {
                ruleResult.Action = MailAction.Move; // invalid sieve code
            }

            // The forwarded flag is set even if a later action threw after the redirect was seen.
            if (redirect && mail is MailItem {} rNMail)
            {
                rNMail.Flags |= MailFlags.ForwardedInbox;
                rNMail.ForwardDate = DateTime.UtcNow;
            }

            return ruleResult;
        }

        public override string ToString() {
            return Name;
        }
    }
}
