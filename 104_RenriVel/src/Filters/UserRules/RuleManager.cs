/*
 * Keeps the user's local rules in memory, in a list sorted by each rule's stored order, and runs
 * them against received and sent mail. The constructor opens the rule repository, registers it
 * with a backup tool and loads the stored rules. Create, delete and reorder calls then change the
 * repository and the in-memory list together under one lock. ProcessMessage walks a snapshot of
 * the rules in ascending order and selects those that are active, match the invocation and pass
 * the scope test. It executes each one and folds the results into the filter event arguments,
 * stopping early when a rule asks to terminate.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Utils.Tracing;

namespace RenriVel.Filters.UserRules
{
    public class RuleManager : IDisposable, ILiveBackupCapable
    {
        /// <summary>
        /// Opened once in the constructor and released by Dispose. Every LocalRule made here writes
        /// its changes through this same instance.
        /// </summary>
        private DbRuleRepository ruleRepository;
        private readonly RepositoryBackupTool backupTool;

        private readonly object ruleManipulationLock = new object();
        /// <summary>
        /// Keyed by each rule's Order value, and ascending key order is the order in which rules
        /// run. Keys need not be contiguous, because deletions leave gaps.
        /// </summary>
        private readonly SortedList<int, LocalRule> ruleList = new SortedList<int, LocalRule>();

        public RuleManager()
        {
            ruleRepository = new DbRuleRepository(Program.DataStore, "");
            this.backupTool = new RepositoryBackupTool(new List<IBackupCapableRepository>()
            {
                this.ruleRepository,
            });
            LoadRulesList();
        }

        public void Dispose()
        {
            ruleRepository.Dispose();
        }

        public void ProcessReceivedMail(object sender, MailFilterEventArgs filterArgs)
        {
            // The received and sent handlers differ only in which invocation they pass, which
            // decides the rules that get selected.
            ProcessMessage(filterArgs, RuleInvocation.Received);
        }

        public void ProcessSentMail(object sender, MailFilterEventArgs filterArgs)
        {
            ProcessMessage(filterArgs, RuleInvocation.Sent);
        }

        protected void ProcessMessage(MailFilterEventArgs filterArgs, RuleInvocation invocation)
        {
            // Accumulates the first non-None action any applied rule returns. It stays None when
            // no rule applies.
            MailAction action = MailAction.None;

            IMail mail = filterArgs.TargetMail;
            // Null for mails that are not a MailItem. Such mails still run Universal rules, but
            // never OfflineOnly or Online rules.
            MailItem mailItem = filterArgs.TargetMail as MailItem;

            // do sending mail tests
            if (invocation == RuleInvocation.Sent && mailItem != null && mailItem.Flags.HasFlag(MailFlags.DontMoveToSent))
            {
                // When encrypted mail is moved to sent folder, we have to copy it as it is already encrypted
                // If we would apply the rules to the unencrypted mail after the decryption 
                // would be performed, a duplicate would be created again after the children filters moved their 
                // version of the message into the sent mail folder.
                // We now need to test, if the folder specified as sent-folder has another mail instance that we may
                // apply the filters to.
                var trace = FiltersTrace.TraceInfo;
                if (trace)
                {
                    System.Diagnostics.Trace.WriteLine($"Processing (likely encrypted) sent mail with flag {MailFlags.DontMoveToSent} => looking up paired {filterArgs.TargetMail} {mail.Envelope.MessageId} in Sent folder");
                }
                // Looks up the mail with the same Message-ID in the account's Sent folder through
                // a filtered folder. A missing account or Sent folder leaves pairedMail null,
                // which triggers the early return below.
                var sentFolder = mail.GetMailAccount()?.GetSpecialFolder(SpecialFolderType.Sent);
                var testFolder = sentFolder?.CreateFilteredFolder(new QueryDefinition(new MessageIdQuery(mail.Envelope.MessageId)));
                var pairedMail = testFolder?.MailItems.FirstOrDefault();
                if (trace)
                {
                    System.Diagnostics.Trace.WriteLine($"Paired mail {(pairedMail == null ? "not " : "")}found");
                }

                // if no paired message is found: cancel processing, as the filters would be applied twice
                if (pairedMail == null)
                {
                    return;
                }
                
                // otherwise apply the filters to the target message that is now a possibly decrypted version of its paired sent message
                mail = mailItem = pairedMail;
            }

            // gegebenenfalls loggen
            if (FiltersTrace.TraceVerbose)
            {
                System.Diagnostics.Trace.WriteLine(string
                    .Format(
                        "Processing rules for mail from '{0}' with subject '{1}' to '{2}'",
                        mail.Envelope.From,
                        mail.Envelope.Subject,
                        mail.Envelope.To));
            }

            // GetRules returns a copy, so rules created, deleted or reordered while this loop runs
            // do not affect it.
            foreach (LocalRule rule in GetRules())
            {
                if (rule.Active && rule.Invocation == invocation)
                {
                    bool process = false;
                    // check if this rule should be applied to the mail
                    switch (rule.Scope)
                    {
                        case RuleScope.Universal:
                            process = true;
                            break;
                        case RuleScope.OfflineOnly:
                            // use rule only if mail is in local only account
                            if (mailItem == null || Program.AccountManager.GetAccountById(mailItem.AccountId) is ISynchronizableAccount)
                            {
                                process = false;
                            }
                            else
                            {
                                process = true;
                            }

                            break;
                        case RuleScope.Online:
                            // use rule only if mail is from the current account
                            if (mailItem != null)
                            {
                                // True exactly when the mail's account and the rule's bound
                                // account are not unequal under the != operator. For example, a
                                // rule with no bound account only applies where GetMailAccount
                                // also returns null.
                                process = !(mailItem.GetMailAccount() != rule.Account);
                            }
                            break;
                    }

                    if (process)
                    {
                        // trace
                        if (FiltersTrace.TraceInfo)
                        {
                            System.Diagnostics.Trace.WriteLine("Applying rule: " + rule.Name);
                        }
                        if (FiltersTrace.TraceVerbose)
                        {
                            System.Diagnostics.Trace.WriteLine("Rule code: " + rule.SieveCode);
                        }

                        // apply the rule
                        bool skipNotification;
                        MailItem notificationMail;
                        // The event's folder is handed in by ref and the rule's final folder is
                        // written back, so the next rule starts from where the previous one filed
                        // the mail.
                        Folder notificationFolder = filterArgs.Folder;
                        LocalRule.RuleResult ruleAction = rule.Execute(mail, out skipNotification, out notificationMail, ref notificationFolder);
                        filterArgs.Folder = notificationFolder;
                        // After a rule copies or moves the mail, the resulting item is swapped in,
                        // so later rules and the final notification refer to it.
                        if (notificationMail != null)
                        {
                            // change the mail to be notified about
                            mail = notificationMail;
                        }
                        if (skipNotification)
                        {
                            System.Diagnostics.Trace.WriteLineIf(FiltersTrace.TraceInfo, "Skip notification");
                            // Once cleared, Notify is never set back to true by this method.
                            filterArgs.Notify = false;
                        }
                        // trace
                        if (FiltersTrace.TraceInfo)
                        {
                            // Logs the accumulated action, not this rule's own result.
                            System.Diagnostics.Trace.WriteLine("Result: " + action.ToString());
                        }

                        // inspect ruleset
                        if (action == MailAction.None && ruleAction.Action != MailAction.None)
                        {
                            // The first rule with a non-None action wins, and later rules cannot
                            // override it. For example, if rule 1 returns None, rule 2 Move and
                            // rule 3 None, the accumulated action is Move.
                            action = ruleAction.Action;
                        }

                        // perform next actions
                        if (ruleAction.TerminateProcessing)
                        {
                            System.Diagnostics.Trace.WriteLineIf(FiltersTrace.TraceInfo, "Terminate processing");

                            // Break only leaves the rule loop; the merge into filterArgs below
                            // still runs.
                            break;
                        }
                    }
                }
            }


            // Actions are compared by numeric enum value, so this method only replaces the event's
            // action with an equal or higher value. An equal value still rewrites the event's
            // action and notification mail.
            if ((int)action >= (int)filterArgs.Action)
            {
                filterArgs.Action = action;
                if (mail is MailItem)
                {
                    // NotificationMail changes only together with Action, and only when the final
                    // mail is a MailItem.
                    filterArgs.NotificationMail = mail as MailItem;
                }
            }
        }

        private void LoadRulesList()
        {
            foreach (IRuleRepositoryItem ruleItem in ruleRepository.Find(null))
            {
                LocalRule rule = new LocalRule(ruleRepository, ruleItem);
                // The indexer overwrites, so if two stored records share an Order, only the last
                // one read stays in the list.
                ruleList[ruleItem.Order] = rule;
            }
        }

        private string GetSafeName(string name)
        {
            // CR and LF are removed first, so the uniqueness checks compare the cleaned name.
            name = name.Replace("\r", string.Empty).Replace("\n", string.Empty);

            // Compares against every existing rule name, ignoring case under the current culture.
            bool rejected = ruleList.Values.Any(rule => rule.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));

            if (!rejected)
            {
                return name;
            }

            int c = 1;
            string possibleName = string.Empty;
            while (rejected)
            {
                // Appends an increasing counter until the name is free. For example, if "Inbox"
                // and "Inbox (1)" exist, the result is "Inbox (2)".
                possibleName = string.Format("{0} ({1})", name, c++);
                rejected = ruleList.Values.Any(rule => rule.Name.Equals(possibleName, StringComparison.CurrentCultureIgnoreCase));
            }

            return possibleName;
        }

        public LocalRule CreateRule(string name, bool active, RuleInvocation invocation, string sieveCode, RuleScope scope, string mailAccountId, RuleType ruleType, string composeRuleXml)
        {
            lock (this.ruleManipulationLock)
            {
                int newKey;
                if (ruleList.Count > 0)
                {
                    // The new rule goes after the highest existing key, so it runs last, and gaps
                    // left by deletions are not reused. For example, keys 1, 2 and 5 give 6, and
                    // an empty list gives 1.
                    newKey = ruleList.Keys[ruleList.Count - 1] + 1;
                }
                else
                {
                    newKey = 1;
                }

                // The name is de-duplicated before storing, and mailAccountId becomes the record's
                // bound account.
                var item = new RuleRepositoryItem(GetSafeName(name), newKey, active, invocation, scope, ruleType, mailAccountId, sieveCode, composeRuleXml);
                // Add returns the stored items, and the first one, now carrying its Oid, backs the
                // new LocalRule.
                var rule = new LocalRule(ruleRepository, ruleRepository.Add(null, new[] { item }).First());

                ruleList[newKey] = rule;
                return rule;
            }
        }

        public void DeleteRule(LocalRule rule)
        {
            lock (this.ruleManipulationLock)
            {
                // The rule is removed from storage first, then from the in-memory list at the
                // position found by value.
                ruleRepository.Remove(null, new[] { rule.ruleRepositoryItem });
                ruleList.RemoveAt(ruleList.IndexOfValue(rule));
            }
        }

        public void IncreaseRuleOrder(LocalRule rule)
        {
            lock (this.ruleManipulationLock)
            {
                // Moves the rule one position earlier in run order. Index 0 (already first) and -1
                // (not in the list) leave everything unchanged.
                int i = ruleList.IndexOfValue(rule);
                if (i > 0)
                {
                    int keyOld1 = ruleList.Keys[i];
                    int keyOld2 = ruleList.Keys[i - 1];

                    // The two rules swap keys instead of renumbering. For example, with keys 3 and
                    // 7 at positions i-1 and i, the rule at 7 moves to 3 and the rule at 3 moves
                    // to 7.
                    this.ruleList[keyOld1] = this.ruleList[keyOld2];
                    this.ruleList[keyOld2] = rule;

                    // Each record's Order is set to its new key so storage matches the list. Both
                    // records are then persisted in one Modify call for the "order" field.
                    this.ruleList[keyOld1].ruleRepositoryItem.Order = keyOld1;
                    rule.ruleRepositoryItem.Order = keyOld2;

                    this.ruleRepository.Modify(null, new[] { this.ruleList[keyOld1].ruleRepositoryItem, rule.ruleRepositoryItem }, new[] { "order" });
                }
            }
        }

        public void DecreaseRuleOrder(LocalRule rule)
        {
            lock (this.ruleManipulationLock)
            {
                int i = ruleList.IndexOfValue(rule);
                // Mirrors IncreaseRuleOrder toward a later position. The last rule and rules not
                // in the list are left alone.
                if (i != -1 && i < this.ruleList.Count - 1)
                {
                    int keyOld1 = ruleList.Keys[i];
                    int keyOld2 = ruleList.Keys[i + 1];

                    this.ruleList[keyOld1] = this.ruleList[keyOld2];
                    this.ruleList[keyOld2] = rule;

                    this.ruleList[keyOld1].ruleRepositoryItem.Order = keyOld1;
                    rule.ruleRepositoryItem.Order = keyOld2;

                    this.ruleRepository.Modify(null, new[] { this.ruleList[keyOld1].ruleRepositoryItem, rule.ruleRepositoryItem }, new[] { "order" });
                }
            }
        }

        /// <summary>
        /// Callers get a new list in the current run order. The LocalRule objects inside are
        /// shared, so their setters still write to storage.
        /// </summary>
        public IEnumerable<LocalRule> GetRules()
        {
            lock (this.ruleManipulationLock)
            {
                // this is important here to preserve the thread safety of the method
                // using a new collection is what makes the enumerator safe
                return new List<LocalRule>(ruleList.Values);
            }
        }

        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            // Backs up only the rule repository, the single repository the tool was given in the
            // constructor.
            this.backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
        }

        public IDictionary<string, string> GetStatistics()
        {
            return this.ruleRepository.GetStatistics();
        }

        public long TotalSize => this.backupTool.TotalSize;
    }
}
