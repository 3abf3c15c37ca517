using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Primitives;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;
using RenriVel.Utils;
using RenriVel.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using HtmlOperations = RenriVel.Utils.HtmlOperations;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// Class for managing LocalRules (adding, deleting, increasing and lowering order,
    /// reading rules from Database, notifying bg threads for processing rules).
    /// </summary>
    public class RuleManager : IDisposable, ILiveBackupCapable
    {
        /// <summary>
        /// Underlying repository object
        /// </summary>
        private DbRuleRepository ruleRepository;

        /// <summary>
        /// Backup tool, prepared to for repository backup operations
        /// </summary>
        private readonly RepositoryBackupTool backupTool;

        /// <summary>
        /// Local <see cref="object"/> for preventing multiple rule adding and
        /// order changing at a time
        /// </summary>   
        private readonly object ruleManipulationLock = new object();

        /// <summary>        
        /// Sorted list holding all of the local rules. Index is localRule.Order value       
        /// </summary>
        private readonly SortedList<int, LocalRule> ruleList = new SortedList<int, LocalRule>();

        /// <summary>
        /// Account Manager
        /// </summary>
        private readonly AccountManager accountManager;

        /// <summary>
        /// Creates the manager and loads the rules stored in <paramref name="dataStore"/>.
		/// Requires: <paramref name="dataStore"/> is not <c>null</c>, <paramref name="accountManager"/> is not <c>null</c>
        /// </summary>
        public RuleManager(DataStore dataStore, AccountManager accountManager)
        {
            //load all rules from repository
            ruleRepository = new DbRuleRepository(dataStore, string.Empty);

            // The rule repository is the only repository covered by live backup, so TotalSize and
            // DoLiveBackup reflect the rule store alone.
            backupTool = new RepositoryBackupTool(new List<IBackupCapableRepository>
            {
                ruleRepository
            });
            // Rules are loaded before the account manager is assigned, so loading must not depend
            // on accountManager.
            LoadRulesList();
            this.accountManager = accountManager;
        }

        /// <summary>
        /// Safely disposes the instance
        /// </summary>
        public void Dispose()
        {
            ruleRepository.Dispose();
        }

        /// <summary>
        /// Processes message sent in arguments when receiving mail. Applies entitled rules
        /// </summary>
        /// <param name="sender">Object that invokes the processing</param>        
        /// <param name="filterArgs">Event args containing mail and related information</param>
        public void ProcessReceivedMail(object sender, MailFilterEventArgs filterArgs)
        {
            ProcessMessage(filterArgs, RuleInvocation.Receiving);
        }

        /// <summary>
        /// Processes message sent in arguments when sending mail. Applies entitled rules
        /// </summary>
        /// <param name="sender">Object that invokes the processing.</param>       
        /// <param name="filterArgs">Event args containing mail and related information</param>
        public void ProcessSentMail(object sender, MailFilterEventArgs filterArgs)
        {
            ProcessMessage(filterArgs, RuleInvocation.Sending);
        }

        /// <summary>
        /// Processes a message and determines what action should be performed on it
        /// e.g. Delete the message, Move the message, Copy the message, Nothing
        /// </summary>
        /// <param name="filterArgs">Filter args with the mail</param>
        /// <param name="invocation">Indicates whether it is an invocation for sent or for received mail</param>
        protected void ProcessMessage(MailFilterEventArgs filterArgs, RuleInvocation invocation)
        {
            MailAction action = MailAction.None;
            IMail message = filterArgs.TargetMail;

            // when we pair the mail from sent folder to the encrypted copy in drafts, we save sent copy of encrypted mail with flag
            // and skip rule processing of its original copy
            var mailItem = message as MailItem;
            // A sent mail carrying DontMoveToSent is not processed itself; rules run on its paired
            // copy in the Sent folder, found by Message-ID.
            if (invocation == RuleInvocation.Sending
                && mailItem != null
                && (mailItem.Flags & MailItemFlags.DontMoveToSent) != 0)
            {
                bool traceInfo = FiltersTrace.TraceInfo;
                if (traceInfo) System.Diagnostics.Trace.WriteLine($"Processing (likely encrypted) sent mail with flag {MailItemFlags.DontMoveToSent} =>" +
                    $" looking up paired {filterArgs.TargetMail} {message.Envelope.MessageId} in Sent folder");

                MailItem processedRuleMail =
                    mailItem
                    .GetMailAccount()?
                    .GetSpecialFolder(SpecialFolderType.Sent)?
                    .CreateFilteredFolder(new QueryDefinition(new MessageIdQuery(message.Envelope.MessageId)))?
                    .MailItems
                    .FirstOrDefault();

                if (traceInfo) System.Diagnostics.Trace.WriteLine("Paired mail " + (processedRuleMail == null ? "not " : "") + "found");
                // If the account, Sent folder or paired copy is missing, no rule runs and
                // filterArgs is left unchanged.
                if (processedRuleMail == null) return;

                // mailItem is reassigned too, so scope checks below use the account of the paired
                // copy.
                message = mailItem = processedRuleMail;
            }

            if (FiltersTrace.TraceVerbose) System.Diagnostics.Trace.WriteLine($"Processing rules for mail from '{message.Envelope.From}' with subject '{message.Envelope.Subject}' to '{message.Envelope.To}'");

            // GetRules returns a snapshot, so rules are applied in ascending Order and list
            // changes made meanwhile do not affect this pass.
            foreach (LocalRule rule in GetRules())
            {
                if (rule.Active && rule.Invocation == invocation)
                {
                    bool executeRule = false;
                    switch (rule.Scope)
                    {
                        case RuleScope.AllAccounts:
                            executeRule = true;
                            break;

                        case RuleScope.AllSyncAccounts:
                            // Mail that is not a MailItem never matches AllSyncAccounts or
                            // SingleAccount rules, since no account can be resolved for it.
                            if (mailItem != null && accountManager.GetAccountById(mailItem.AccountId) is ISynchronizableAccount)
                            {
                                executeRule = true;
                            }
                            break;

                        case RuleScope.SingleAccount:
                            if (mailItem != null)
                            {
                                MailAccount sourceAccount = mailItem.GetMailAccount();
                                // A missing account compares as null, so it only matches a rule
                                // whose AccountId is also null.
                                executeRule = sourceAccount?.UniqueAccountId == rule.AccountId;
                            }
                            break;
                    }

                    if (executeRule)
                    {
                        if (FiltersTrace.TraceInfo) System.Diagnostics.Trace.WriteLine("Applying rule: " + rule.Name);                       
                        if (FiltersTrace.TraceVerbose) System.Diagnostics.Trace.WriteLine("Rule code: " + rule.SieveCode);

                        var folder = filterArgs.Folder;
                        // The rule may replace the message and target folder; later rules then run
                        // on the replaced message and see the updated folder.
                        var result = rule.Execute(message, accountManager.GetFolder, out var skipNotification, out var newMessage, out var expandFolder, ref folder);
                        filterArgs.Folder = folder;
                        if (newMessage != null) message = newMessage;
                        if (skipNotification)
                        {
                            System.Diagnostics.Trace.WriteLineIf(FiltersTrace.TraceInfo, "Skip notification");
                            filterArgs.Notify = false;
                        }
                        if (expandFolder)
                        {
                            System.Diagnostics.Trace.WriteLineIf(FiltersTrace.TraceInfo, "Expand folder");
                            filterArgs.ExpandFolder = true;
                        }

                        if (FiltersTrace.TraceInfo) System.Diagnostics.Trace.WriteLine("Result: " + action);

                        // The first rule that yields an action wins; actions from later rules are
                        // ignored, although their flags and message changes still apply.
                        if (action == MailAction.None && result.Action != MailAction.None)
                        {
                            action = result.Action;
                        }

                        // A terminating rule stops evaluation even if it produced no action.
                        if (result.TerminateProcessing)
                        {
                            System.Diagnostics.Trace.WriteLineIf(FiltersTrace.TraceInfo, "Terminate processing");
                            break;
                        }
                    }
                }
            }

            // The collected action only replaces the existing one when it ranks at least as high
            // in the MailAction ordering; a None result therefore never clears an earlier action.
            if (action >= filterArgs.Action)
            {
                // because higher-priority actions can be overwritten by others, that have lower priority.
                filterArgs.Action = action;
                if (message is MailItem mail)
                {
                    filterArgs.NotificationMail = mail;
                }
            }
        }

        /// <summary>
        /// Loads rules from <see cref="Storage.Rule.Data.DbRuleRepository"/> rules
        /// into underlying ruleList
        /// </summary>                
        private void LoadRulesList()
        {
            foreach (IRuleRepositoryItem repoRule in ruleRepository.Find(null))
            {
                LocalRule rule = new LocalRule(ruleRepository, repoRule);
                // Keyed by stored Order; two stored rules with the same Order keep only the last
                // one read.
                ruleList[repoRule.Order] = rule;
            }
        }

        /// <summary>
        /// Determines new name for edited rule so that it is unique.
        /// </summary>
        /// <param name="name">Original name</param>
        /// <returns>Name that shall be unique in underlying ruleList</returns>
        /// <example>
        /// <code>
        /// name = GetSafeName(name);
        /// //call method that will create underlying rule
        /// </code>
        /// </example>        
        private string GetSafeName(string name)
        {
            // Line breaks are removed before the uniqueness check, so "A\nB" becomes "AB" and is
            // compared as such.
            name = name.Replace("\r", string.Empty).Replace("\n", string.Empty);
            string possibleName;
            // Comparison ignores case under the current culture, so "Inbox" conflicts with
            // "inbox".
            if (!ruleList.Values.Any(rule => rule.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)))
            {
                return name;
            }

            int counter = 1;
            possibleName = string.Empty;
            do
            {
                // Suffixes are tried from 1 upwards, for example "Work" gives "Work (1)", then
                // "Work (2)" if that is taken.
                possibleName = string.Format("{0} ({1})", name, counter++);
            }
            while (ruleList.Values.Any(rule => rule.Name.Equals(possibleName, StringComparison.CurrentCultureIgnoreCase)));

            return possibleName;
        }

        /// <summary>
        /// Creates a new LocalRule object and adds it to the rule repository.
        /// </summary>        
        /// <param name="name">A string describing the new rule.</param>
        /// <param name="active">Active status of the new rule.</param>
        /// <param name="invocation">Invocation rule: incoming, outgoing, manual rule; system rule.</param> 
        /// <param name="sieveCode">Sieve code of the rule.</param>
        /// <param name="scope">Scope of the rule.</param>
        /// <param name="mailAccountId">Mail account id that the rule is assigned to (when scope==SingleAccount).</param>
        /// <param name="ruleType">Type of the rule.</param>
        /// <param name="composeRuleXml">Xml description of the rule.</param>
        /// <returns>The local rule object adapter created and added to repository.</returns>        
        /// <exception cref="DbException">Throws if repository was unable to insert new rule.</exception>
        public LocalRule CreateRule(string name, bool active, RuleInvocation invocation, string sieveCode, RuleScope scope, string mailAccountId, RuleType ruleType, string composeRuleXml)
        {
            lock (ruleManipulationLock)
            {
                int order;
                if (ruleList.Count > 0)
                {
                    // New rules go after the highest existing key, so with keys 1, 2, 5 the new
                    // order is 6; gaps left by deletions are not reused.
                    order = ruleList.Keys[ruleList.Count - 1] + 1;
                }
                else
                {
                    order = 1;
                }

                RuleRepositoryItem repoRule = new RuleRepositoryItem(GetSafeName(name), order, active, invocation, scope, ruleType, mailAccountId, sieveCode, composeRuleXml);
                // The rule is only put in ruleList after the repository insert returns, so a
                // failed insert leaves the list untouched.
                LocalRule newRule = new LocalRule(ruleRepository, ruleRepository.Add(null, repoRule).First());
                ruleList[order] = newRule;
                return newRule;
            }
        }

        /// <summary>
        /// Deletes selected rule from underlying ruleRepository.
        /// </summary>        
        /// <param name="rule">A rule that shall be deleted.</param>        
        /// <exception cref="DbException">Throws if not able to delete given rule.</exception>
        public void DeleteRule(LocalRule rule)
        {
            lock (ruleManipulationLock)
            {
                // The repository is updated first; if removal throws, the rule stays in the list.
                ruleRepository.Remove(null, rule.ruleRepositoryItem);
                // A rule not in the list gives index -1, and RemoveAt then throws.
                ruleList.RemoveAt(ruleList.IndexOfValue(rule));
            }
        }

        /// <summary>
        /// Increases rule order (moves rule one position up).
        /// </summary>
        /// <param name="rule">Rule to be moved up.</param>
        /// <exception cref="DbException">Throws if requested rule is not found as
        /// rule or repository raises exception.</exception>
        public void IncreaseRuleOrder(LocalRule rule)
        {
            lock (ruleManipulationLock)
            {
                int index = ruleList.IndexOfValue(rule);
                // Index 0 (already first) and -1 (not found) are both left unchanged.
                if (index > 0)
                {
                    //change order of underlying item, then change in list
                    //finally update underlying repository
                    int firstKey = ruleList.Keys[index];
                    int secondKey = ruleList.Keys[index - 1];
                    // The two rules swap keys, so the set of Order values stays the same; for keys
                    // 3 and 5, the rule at 5 takes 3 and the other takes 5.
                    ruleList[firstKey] = ruleList[secondKey];
                    ruleList[secondKey] = rule;
                    ruleList[firstKey].ruleRepositoryItem.Order = firstKey;
                    rule.ruleRepositoryItem.Order = secondKey;
                    // Both changed orders are written in one call, limited to the "order" field.
                    ruleRepository.Modify(null, new IRuleRepositoryItem[] { ruleList[firstKey].ruleRepositoryItem, rule.ruleRepositoryItem }, new string[] { "order" });
                }
            }
        }

        /// <summary>
        /// Decreases rule order (moves rule one position down).
        /// </summary>        
        /// <param name="rule">Rule to be moved down.</param>        
        /// <exception cref="DbException">Throws if requested rule is not found as
        /// rule or repository raises exception.</exception>
        public void DecreaseRuleOrder(LocalRule rule)
        {
            lock (ruleManipulationLock)
            {
                int index = ruleList.IndexOfValue(rule);
                // The last rule and unknown rules are left unchanged.
                if (index != -1 && index < ruleList.Count - 1)
                {
                    //change order of underlying item, then change in list
                    //finally update underlying repository
                    int firstKey = ruleList.Keys[index];
                    int secondKey = ruleList.Keys[index + 1];
                    ruleList[firstKey] = ruleList[secondKey];
                    ruleList[secondKey] = rule;
                    ruleList[firstKey].ruleRepositoryItem.Order = firstKey;
                    rule.ruleRepositoryItem.Order = secondKey;
                    ruleRepository.Modify(null, new IRuleRepositoryItem[] { ruleList[firstKey].ruleRepositoryItem, rule.ruleRepositoryItem }, new string[] { "order" });
                }
            }
        }

        /// <summary>
        /// Returns all local rules
        /// </summary>	   
        /// <returns>List of filters</returns>
        public IEnumerable<LocalRule> GetRules()
        {
            lock (ruleManipulationLock)
            {
                // A copy is returned so callers can iterate without holding the lock while other
                // threads change the list.
                var localRuleList = new List<LocalRule>(ruleList.Values);

                return localRuleList;
            }
        }

        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
        }

        public IDictionary<string, string> GetStatistics()
        {
            return ruleRepository.GetStatistics();
        }

        public long TotalSize => backupTool.TotalSize;
    }    
}
