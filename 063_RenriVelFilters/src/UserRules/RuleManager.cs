using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using RenriVel.Filters.Sieve;
using RenriVel.Filters.UserRules;
using RenriVel.Accounts.Rules;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;
using RenriVel.Logging;
using RenriVel.Storage.Category;
using RenriVel.Storage;
using RenriVel.Categories;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Common;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.Pop3;
using Lock = System.Threading.Lock;

// Local rules - how mail should be sorted when received or when sending

namespace RenriVel.Filters.UserRules
{
    public partial class RuleManager : IDisposable, ILiveBackupCapable
    {
        private DbRuleRepository ruleRepository;
        private readonly RepositoryBackupTool backupTool;
        private readonly Lock ruleManipulationLock = new();
        /// <summary>
        /// Keyed by each rule's stored order value and kept sorted by it, so iteration follows
        /// execution order. Keys may have gaps; only their relative order matters.
        /// </summary>
        private readonly SortedList<int, LocalRule> ruleList = new SortedList<int, LocalRule>();
        private readonly AccountManager accountManager;

        /// <summary>
        /// Rules whose saved sieve code version is below this get their account id remapped to a
        /// sub-account when they are upgraded.
        /// </summary>
        private const int AccountScopeVersionChange = 4;

        /// <summary>
        /// Event when rule is added.
        /// </summary>
        public event EventHandler<RuleEventArgs>? RuleAdded;

        /// <summary>
        /// Event when previously added rule is removed.
        /// </summary>
        public event EventHandler<RuleEventArgs>? RuleRemoved;

        /// <summary>
        /// Event when rule is modified.
        /// </summary>
        public event EventHandler<RuleEventArgs>? RuleChanged;

        /// <summary>
        /// Constructor used to create new collection.
        /// </summary>
        /// <param name="dataStore">The data store.</param>
        /// <param name="accountManager">Account manager.</param>
        public RuleManager(DataStore dataStore, AccountManager accountManager)
        {
            ruleRepository = new DbRuleRepository(dataStore, string.Empty);


            // Register for the item manipulation events
            backupTool = new RepositoryBackupTool(new List<IBackupCapableRepository>
            {
                ruleRepository
            });

            this.accountManager = accountManager;

            // Rules are loaded and upgraded before the repository handler is attached, so
            // RuleChanged is not raised for changes made during construction.
            LoadRulesList();
            ruleRepository.ModifiedItems += RuleRepository_ModifiedItems;
            accountManager.CategoryManager.RefreshItems += CategoryManager_RefreshItems;
        }

        private void CategoryManager_RefreshItems(object? sender, ItemPropertyChangedEventArgs<CategoryItem> e)
        {
            // Only category renames with at least one entry are handled. The map goes from the new
            // name to the old name, so it is looked up by the category's current name.
            if (e is not CategoryManager.CategoryRenamedEventArgs refreshArgs ||
                refreshArgs.NewNameToOldName is not IReadOnlyDictionary<string, string> renameMap ||
                renameMap.Count == 0)
            {
                return;
            }

            var imapCategoryOldToNew = new Dictionary<string, string>();
            var localCategoryRenameMap = new Dictionary<string, string>();

            foreach (CategoryItem category in e.Items)
            {
                // Gmail labels are matched through the first IMAP sub-account's id. For example,
                // account "A1" renaming "Work" to "Jobs" maps "/A1/Work" to "/A1/Jobs".
                if (TryGetGmailImapAccount(category.Account, out string? accountId) &&
                    renameMap.TryGetValue(category.Name, out string? oldCategoryName))
                {
                    string oldMailTag = $"/{accountId}/{oldCategoryName}";
                    string newMailTag = $"/{accountId}/{category.Name}";

                    imapCategoryOldToNew[oldMailTag] = newMailTag;
                }

                if (category.IsLocal)
                {
                    if (renameMap.TryGetValue(category.Name, out string? oldName))
                    {
                        localCategoryRenameMap[oldName] = category.Name;
                    }
                }
                else
                {
                    // Check if category was a provisioned IMAP category
                    // In that case we need to rename the rule
                    if (renameMap.TryGetValue(category.Name, out string? oldCategoryId) &&
                        !accountManager.CategoryManager.TryGetCategory(oldCategoryId, out _))
                    {
                        localCategoryRenameMap[oldCategoryId] = category.Name;
                    }
                }
            }

            using Lock.Scope scope = ruleManipulationLock.EnterScope();

            var oldGmailTagsToOldTags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var oldGmailTagsToNewTags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (LocalRule rule in ruleList.Values)
            {
                if (rule.Type != RuleType.Composed ||
                    rule.ComposeRuleXml is not string serializedRule)
                {
                    continue;
                }

                // These maps are reused for every rule and must be cleared each time, so one
                // rule's folder names do not leak into another rule's default name.
                oldGmailTagsToOldTags.Clear();
                oldGmailTagsToNewTags.Clear();
                UIRule uiRule = UIRule.Deserialize(serializedRule, null);
                bool folderRenamed = false;

                // Check if the rule was a Gmail IMAP folder and keep track of old rename to new one
                foreach (var (oldFolderTag, newFolderTag) in imapCategoryOldToNew)
                {
                    if (HasFolderRenamed(uiRule, oldFolderTag))
                    {
                        folderRenamed = true;
                        // This keeps the text after the last '/', so "/A1/Work" gives "Work". The
                        // new-name map is keyed by the new full tag, which is the value the rule
                        // holds once it has been rewritten.
                        string oldTag = oldFolderTag[(oldFolderTag.LastIndexOf('/') + 1)..];
                        oldGmailTagsToOldTags[oldFolderTag] = oldTag;

                        string newTag = newFolderTag[(newFolderTag.LastIndexOf('/') + 1)..];
                        oldGmailTagsToNewTags[newFolderTag] = newTag;
                    }
                }

                bool tagRenamed = localCategoryRenameMap.Keys.Any((oldTag) => HasTagRenamed(uiRule, oldTag));

                // Check if the rule was a local tag/category 
                if (!folderRenamed && !tagRenamed)
                {
                    continue;
                }

                // Check if the rule name is still having autogenerated name
                // If user had changed the rule name, do not overwrite it
                string oldDefaultName = GetDefaultRuleName(uiRule, oldGmailTagsToOldTags);
                bool oldRuleNameIsAutogeneratedName = string.Equals(rule.Name, oldDefaultName, StringComparison.OrdinalIgnoreCase);

                // First update all folder and tag references
                foreach (var (oldFolderTag, newFolderTag) in imapCategoryOldToNew)
                {
                    FolderRenamed(uiRule, oldFolderTag, newFolderTag);
                }

                foreach (var (oldTag, newTag) in localCategoryRenameMap)
                {
                    TagRenamed(uiRule, oldTag, newTag);
                }

                // Then regenerate the default rule name if needed and update sieve code and XML
                if (oldRuleNameIsAutogeneratedName)
                {
                    rule.Name = GetDefaultRuleName(uiRule, oldGmailTagsToNewTags);
                }

                // The sieve code is regenerated only after every folder and tag reference has been
                // replaced, so the code and the XML describe the same rule.
                rule.SetSieveCode(uiRule.ToSieve(SieveConversionOptions.EmExtensions), UIRule.SieveCodeVersion);
                rule.ComposeRuleXml = uiRule.Serialize();
            }
        }
        /// <summary>
        /// Succeeds only for a Gdata account bound to a mail account that has an IMAP sub-account.
        /// The id returned is the configuration UID of the first such sub-account.
        /// </summary>
        protected internal virtual bool TryGetGmailImapAccount(IAccountWithCategoriesManagement account, [NotNullWhen(true)] out string? accountId)
        {
            if (account is GdataAccount gdataAccount &&
                gdataAccount.BindingAccount is MailAccount mailAccount &&
                mailAccount.Accounts.OfType<ImapAccount>().FirstOrDefault() is ImapAccount imapAccount)
            {
                {
                    accountId = ((AccountBase)imapAccount).Configuration.ConfigurationUID;
                    return true;
                }
            }

            accountId = null;
            return false;
        }

        /// <summary>
        /// Handler for when the rules were modified in the data storage.
        /// </summary>
        private void RuleRepository_ModifiedItems(object? sender, ItemPropertyChangedEventArgs<IRuleRepositoryItem> e)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            var invanler = RuleChanged;
            if (invanler is null)
            {
                return;
            }

            // New LocalRule wrappers are created over the changed items. Handlers get these
            // objects, not the instances held in the rule list.
            var modifiedItems = e.Items.Select(i => new LocalRule(ruleRepository, i)).ToArray();
            invanler(this, new RuleEventArgs(modifiedItems));
        }

        /// <summary>
        /// Dispose the underlaying data repository.
        /// </summary>
        public void Dispose()
        {
            accountManager.CategoryManager.RefreshItems -= CategoryManager_RefreshItems;
            ruleRepository.ModifiedItems -= RuleRepository_ModifiedItems;
            ruleRepository.Dispose();
        }

        /// <summary>
        /// Process new mail
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="filterArgs">The mail filter event args.</param>
        public IReadOnlyList<RuleExecutionException> ProcessReceivedMail(object sender, MailFilterEventArgs filterArgs) => ProcessMessage(filterArgs, RuleInvocation.OnReceive);

        /// <summary>
        /// Process sent mail
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="filterArgs">The mail filter event args.</param>
        public IReadOnlyList<RuleExecutionException> ProcessSentMail(object sender, MailFilterEventArgs filterArgs) => ProcessMessage(filterArgs, RuleInvocation.OnSend);

        /// <summary>
        /// Process archived mail.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="filterArgs">The mail filter event args.</param>
        public IReadOnlyList<RuleExecutionException> ProcessArchivedMail(object sender, MailFilterEventArgs filterArgs) => ProcessMessage(filterArgs, RuleInvocation.OnArchive);

        /// <summary>
        /// Process existing mail during periodic processing.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="filterArgs">The mail filter event args.</param>
        public IReadOnlyList<RuleExecutionException> ProcessPeriodicMail(object? sender, MailFilterEventArgs filterArgs) => ProcessMessage(filterArgs, RuleInvocation.Every10Minutes);

        /// <summary>
        /// Runs the active rules of the given invocation, in their order, on the mail of the filter
        /// arguments, and records in them the resulting action, folder, notification mail and the
        /// actions left for the filter manager. The first rule that yields an action decides it.
        /// </summary>
        /// <param name="filterArgs">The mail filter event args.</param>
        /// <param name="invocation">When the rules are invoked.</param>
        /// <returns>The errors of the rules that failed.</returns>
        private IReadOnlyList<RuleExecutionException> ProcessMessage(MailFilterEventArgs filterArgs, RuleInvocation invocation)
        {
            var errors = new List<RuleExecutionException>();
            IMail message = filterArgs.TargetMail;
            MailAction action = MailAction.Keep;

            foreach (LocalRule rule in GetRules())
            {
                if (!rule.Active || !rule.Invocation.HasFlag(invocation))
                {
                    continue;
                }

                if (rule.Scope == RuleScope.SpecifiedAccount &&
                    !(message is MailItem mailItem &&
                      (invocation == RuleInvocation.OnSend
                          ? OutgoingAccountMatchesScope(mailItem, rule.AccountId)
                          : AccountMatchesScope(mailItem.Account?.Configuration.ConfigurationUID, rule.AccountId))))
                {
                    continue;
                }

                Folder? folder = filterArgs.Folder;
                RuleResult result = ExecuteSieveRule(rule, message, accountManager.GetFolder, out MailItem? notificationMail, out List<ISieveAction> postProcessActions, ref folder);
                filterArgs.Folder = folder!;
                filterArgs.ActionsToProcess.AddRange(postProcessActions);

                if (result.Exception != null)
                {
                    errors.Add(new RuleExecutionException(result.Id, result.RuleName, result.Account, result.Exception));
                }

                // The later rules run on the copy or moved mail the rule left.
                if (notificationMail != null)
                {
                    filterArgs.NotificationMail = notificationMail;
                    message = notificationMail;
                }

                // A mail copied elsewhere without a keep is deleted where it came in; a sent one is
                // only saved in the copies.
                if (action == MailAction.Keep && result.Action.HasFlag(MailAction.Copied))
                {
                    action = invocation == RuleInvocation.OnSend ? MailAction.SaveOnly : MailAction.DeletePermanent;
                }

                if (result.TerminateProcessing)
                {
                    break;
                }
            }

            if (action != MailAction.Keep)
            {
                filterArgs.Action = action;
            }

            return errors;
        }

        /// <summary>
        /// Gets the periodic processing scope for the currently enabled user rules.
        /// </summary>
        /// <param name="specificAccountIds">The account ids that should be processed periodically when the scope is specific.</param>
        /// <returns>The periodic processing scope.</returns>
        public PeriodicProcessingScope GetPeriodicProcessingScope(out IReadOnlyCollection<string> specificAccountIds)
        {
            HashSet<string> scopedAccountIds = new HashSet<string>(StringComparer.Ordinal);
            bool hasPeriodicRule = false;
            bool hasUniversalRule = false;

            using Lock.Scope scope = ruleManipulationLock.EnterScope();

            foreach (LocalRule rule in ruleList.Values)
            {
                // Inactive rules and rules without the periodic flag do not affect the scope.
                if (!rule.Active ||
                    !rule.Invocation.HasFlag(RuleInvocation.Every10Minutes))
                {
                    continue;
                }

                hasPeriodicRule = true;

                // A specific-scope rule with a null account id still counts as periodic but adds
                // no ids. If all periodic rules are like that, the result is SpecificAccounts with
                // an empty set.
                if (rule.Scope == RuleScope.SpecifiedAccount)
                {
                    if (rule.AccountId is not null)
                    {
                        foreach (string accountId in ParseScopedAccountIds(rule.AccountId))
                        {
                            scopedAccountIds.Add(accountId);
                        }
                    }

                    continue;
                }

                // Any periodic rule not limited to specific accounts means all accounts are
                // processed, so collecting further ids is pointless.
                hasUniversalRule = true;
                break;
            }

            if (!hasPeriodicRule)
            {
                specificAccountIds = Array.Empty<string>();
                return PeriodicProcessingScope.None;
            }

            if (hasUniversalRule)
            {
                specificAccountIds = Array.Empty<string>();
                return PeriodicProcessingScope.AllAccounts;
            }

            specificAccountIds = scopedAccountIds;
            return PeriodicProcessingScope.SpecificAccounts;
        }

        private static string[] ParseScopedAccountIds(string? accountIds)
        {
            if (string.IsNullOrWhiteSpace(accountIds))
            {
                return Array.Empty<string>();
            }

            // Ids are stored comma-separated. Blank parts are dropped and entries are trimmed, so
            // "a, ,b " gives ["a", "b"].
            return accountIds.Split(',').Select(id => id.Trim()).Where(id => id.Length > 0).ToArray();
        }

        /// <summary>
        /// The name a rule gets by default: its preview as plain text. Folders are named by
        /// <paramref name="folderNames"/> (path to name) where it lists them, else by their
        /// current display name.
        /// </summary>
        private string GetDefaultRuleName(UIRule uiRule, IReadOnlyDictionary<string, string>? folderNames)
        {
            return uiRule.BuildDefaultName(null, accountManager.GetAccountById,
                path => folderNames != null && folderNames.TryGetValue(path, out string? name) ? name : accountManager.GetFolder(path)?.DisplayName,
                category => null);
        }

        private static bool AccountMatchesScope(string? currentAccountId, string? scopedAccountIds)
        {
            // A missing or blank account id never matches a scoped rule.
            if (string.IsNullOrWhiteSpace(currentAccountId))
            {
                return false;
            }

            return ParseScopedAccountIds(scopedAccountIds).Contains(currentAccountId, StringComparer.Ordinal);
        }

        /// <summary>
        /// The outgoing account matches either when its id is listed directly, or when a listed
        /// account's binding mail account has the current id. This way a rule scoped to the parent
        /// account also covers its sending sub-account.
        /// </summary>
        private bool OutgoingAccountMatchesScope(MailItem mailItem, string? scopedAccountIds)
        {
            string? currentAccountId = mailItem.Account?.Configuration.ConfigurationUID;
            if (string.IsNullOrWhiteSpace(currentAccountId))
            {
                return false;
            }

            foreach (string scopedAccountId in ParseScopedAccountIds(scopedAccountIds))
            {
                IAccount? scopedAccount = accountManager.GetAccountById(scopedAccountId);
                // Ids that no longer resolve to an account can still match by plain ordinal
                // comparison.
                if (scopedAccount is null)
                {
                    if (string.Equals(currentAccountId, scopedAccountId, StringComparison.Ordinal))
                    {
                        return true;
                    }

                    continue;
                }

                MailAccount scopedMailAccount = AccountUtils.GetBindingAccount<MailAccount>(scopedAccount);
                if (!string.Equals(currentAccountId, scopedAccountId, StringComparison.Ordinal) &&
                    !string.Equals(currentAccountId, scopedMailAccount?.Configuration.ConfigurationUID, StringComparison.Ordinal))
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        private void UpdateSieveCodeForRule(LocalRule rule)
        {
            // A rule without compose XML cannot be regenerated. Its existing code is stored again
            // under the current version, so the upgrade does not run again.
            if (string.IsNullOrWhiteSpace(rule.ComposeRuleXml))
            {
                rule.SetSieveCode(rule.SieveCode, UIRule.SieveCodeVersion);
                return;
            }

            UIRule uiRule = UIRule.Deserialize(rule.ComposeRuleXml, rule.Name);

            // Migrates rules saved before the account-scope change. The parent account id is
            // replaced by a sub-account id: the first send-capable account for rules invoked only
            // on sent mail, and otherwise the first synchronizable or POP3 account. If none is
            // found, the id stays as it was.
            if (rule.SieveCodeVersion < AccountScopeVersionChange &&
                rule.Scope == RuleScope.SpecifiedAccount &&
                rule.AccountId is not null &&
                accountManager.GetAccountById(rule.AccountId) is MailAccount mailAccount)
            {
                // This is an exact equality test, so a rule that runs on both sent and received
                // mail takes the receiving branch.
                if (rule.Invocation == RuleInvocation.OnSend)
                {
                    rule.AccountId = mailAccount.Accounts
                        .FirstOrDefault(a => a is ISendAccount<MailItem>)?
                        .Configuration.ConfigurationUID ?? rule.AccountId;
                }
                else
                {
                    rule.AccountId = mailAccount.Accounts
                        .FirstOrDefault(a => a is SynchronizableMailAccount or Pop3Account)?
                        .Configuration.ConfigurationUID ?? rule.AccountId;
                }

                // The new id is written into the compose XML as well, so that later
                // deserialization keeps it.
                uiRule.usingAccountData = rule.AccountId;
                rule.ComposeRuleXml = uiRule.Serialize();
            }

            rule.SetSieveCode(uiRule.ToSieve(SieveConversionOptions.EmExtensions), UIRule.SieveCodeVersion);
        }

        /// <summary>
        /// Loads the rule list from backed up data.
        /// </summary>
        private void LoadRulesList()
        {
            foreach (IRuleRepositoryItem ruleItem in ruleRepository.Find())
            {
                // first we need to upgrade the sieve code created by an older version
                LocalRule rule = new LocalRule(ruleRepository, ruleItem);
                // Rules are upgraded before they enter the list, so the list never holds code
                // older than the current sieve version.
                if (rule.SieveCodeVersion < UIRule.SieveCodeVersion)
                {
                    UpdateSieveCodeForRule(rule);
                }

                // then save it into list
                ruleList[ruleItem.Order] = rule;
            }
        }

        /// <summary>
        /// Calling this method ensures the rule name is unique within the current rule list.
        /// </summary>
        private string GetSafeName(string name)
        {
            // Line breaks are removed before the duplicate check, so the stored name is the one
            // that was compared.
            name = name.Replace("\r", string.Empty).Replace("\n", string.Empty);

            // check for the rule name.
            bool cycle = ruleList.Values.Any((rule) => rule.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));

            if (!cycle)
            {
                // no change since name is not duplicate..
                return name;
            }

            // there is duplicate name so change it..
            int nameSuffix = 1;
            string possibleName = string.Empty;
            while (cycle)
            {
                // The suffix grows until the name is free. If "Rule" and "Rule (1)" exist, the
                // result is "Rule (2)". The comparison ignores case using the current culture.
                possibleName = string.Format("{0} ({1})", name, nameSuffix++);

                // recheck the name for dup. with suffixed name.
                cycle = ruleList.Values.Any((rule) => rule.Name.Equals(possibleName, StringComparison.CurrentCultureIgnoreCase));
            }

            return possibleName;
        }

        /// <summary>
        /// Creates new rule and insert it into rule collection at the end
        /// </summary>
        /// <param name="name">Rule name</param>
        /// <param name="active">False if the rule is turned off, true is the rule is turned on.</param>
        /// <param name="invocation">When the rule should be processed.</param>
        /// <param name="sieveCode">The generated sieve code.</param>
        /// <param name="scope">Processing scope (current / all).</param>
        /// <param name="mailAccountId">The account id.</param>
        /// <param name="ruleType">The rule type.</param>
        /// <param name="composeRuleXml">The xml source for Compose Rule editor.</param>
        /// <param name="sieveCodeVersion">Rule creation version.</param>
        /// <returns>Created rule instance.</returns>
        public LocalRule CreateRule(string name, bool active, RuleInvocation invocation, string sieveCode, RuleScope scope, string? mailAccountId, RuleType ruleType, string? composeRuleXml, int sieveCodeVersion)
        {
            using Lock.Scope scope1 = ruleManipulationLock.EnterScope();

            // find index for new rule - currently at the end
            int index;
            if (ruleList.Count > 0)
            {
                // A new rule goes after the highest key, so keys 1, 4 and 7 give 8. An empty list
                // starts at 1.
                index = ruleList.Keys[ruleList.Count - 1] + 1;
            }
            else
            {
                index = 1;
            }

            RuleRepositoryItem ruleItem = new RuleRepositoryItem(GetSafeName(name), index, active, invocation, scope, ruleType, mailAccountId, sieveCode, composeRuleXml, sieveCodeVersion);
            // The wrapper is built over the item returned by the repository, not over the item
            // that was passed in.
            LocalRule rule = new LocalRule(ruleRepository, ruleRepository.Add(null, new[] { ruleItem }).First());
            // Rules created with older code are upgraded immediately, the same way as when
            // loading.
            if (rule.SieveCodeVersion < UIRule.SieveCodeVersion)
            {
                UpdateSieveCodeForRule(rule);
            }

            // and save it in our collection..
            ruleList[index] = rule;
            RuleAdded?.Invoke(this, new RuleEventArgs(rule));
            return rule;
        }

        /// <summary>
        /// Delete specified rule from the rules list
        /// </summary>
        /// <param name="rule">Rule to delete.</param>
        public void DeleteRule(LocalRule rule)
        {
            using Lock.Scope scope = ruleManipulationLock.EnterScope();

            // The rule is removed from storage before it is removed from the list, and both steps
            // happen under the lock.
            ruleRepository.Remove(null, new IRuleRepositoryItem[] { rule.ruleRepositoryItem });
            ruleList.RemoveAt(ruleList.IndexOfValue(rule));

            var invoker = RuleRemoved;
            if (invoker is null)
            {
                return;
            }
            invoker(this, new RuleEventArgs(rule));
        }

        /// <summary>
        /// Move rule order up
        /// </summary>
        /// <param name="rule">Rule to move the order.</param>
        public void IncreaseRuleOrder(LocalRule rule)
        {
            using Lock.Scope scope = ruleManipulationLock.EnterScope();

            int index = ruleList.IndexOfValue(rule);
            // When the rule is already first or is not in the list, nothing happens.
            if (index <= 0)
            {
                return;
            }

            // change order for rule before
            int actualKey = ruleList.Keys[index];
            int prevKey = ruleList.Keys[index - 1];

            // The values are swapped while the keys stay where they are. With keys 3 and 5, the
            // rule at 5 moves to 3 and the previous holder moves to 5.
            ruleList[actualKey] = ruleList[prevKey];
            ruleList[prevKey] = rule;

            // also save order into database..
            ruleList[actualKey].ruleRepositoryItem.Order = actualKey;
            rule.ruleRepositoryItem.Order = prevKey;

            // Only the "order" column is written, for both swapped rules in a single call.
            ruleRepository.Modify(null, new[] { ruleList[actualKey].ruleRepositoryItem, rule.ruleRepositoryItem }, new[] { "order" });

            var invoker = RuleChanged;
            if (invoker is null)
            {
                return;
            }

            invoker(this, new RuleEventArgs(rule));
        }

        /// <summary>
        /// Move rule order down
        /// </summary>
        /// <param name="rule">Rule to move the order.</param>
        public void DecreaseRuleOrder(LocalRule rule)
        {
            using Lock.Scope scope = ruleManipulationLock.EnterScope();

            int index = ruleList.IndexOfValue(rule);
            // When the rule is already last or is not in the list, nothing happens.
            if (index == -1 || index >= ruleList.Count - 1)
            {
                return;
            }

            // change order for rule after
            int actualKey = ruleList.Keys[index];
            int nextKey = ruleList.Keys[index + 1];

            ruleList[actualKey] = ruleList[nextKey];
            ruleList[nextKey] = rule;

            // also save order into database..
            ruleList[actualKey].ruleRepositoryItem.Order = actualKey;
            rule.ruleRepositoryItem.Order = nextKey;

            ruleRepository.Modify(null, new[] { ruleList[actualKey].ruleRepositoryItem, rule.ruleRepositoryItem }, new[] { "order" });

            var invoker = RuleChanged;
            if (invoker is null)
            {
                return;
            }

            invoker(this, new RuleEventArgs(rule));
        }

        /// <summary>
        /// Gets the rules list.
        /// </summary>
        public IEnumerable<LocalRule> GetRules()
        {
            using Lock.Scope scope = ruleManipulationLock.EnterScope();
            // A copy is returned so callers can iterate it after the lock is released.
            return new List<LocalRule>(ruleList.Values);
        }

        /// <summary>
        /// Create backup and copy it to a new data store
        /// </summary>
        /// <param name="targetDataStore">The target data store.</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="progressTracker">The progress tracker.</param>
        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
        }

        /// <summary>
        /// Gets database usage statistics.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        public IDictionary<string, string> GetStatistics(CancellationToken cancellationToken)
        {
            return ruleRepository.GetStatistics(cancellationToken);
        }

        /// <summary>
        /// Gets the total size of the backup.
        /// </summary>
        public long TotalSize => backupTool.TotalSize;

        /// <summary>
        /// Processes mail message.
        /// </summary>
        /// <param name="rule">The rule to execute.</param>
        /// <param name="mail">The mail to process.</param>
        /// <param name="getFolderByPath">Function to get the folder instance based on its path.</param>
        /// <param name="notificationMail">Mail notification or null. This parameter has a value only when the rule is file into action and it can be used to show, store to database or send to email.</param>
        /// <param name="postProcessActions">List of actions to perform after the mail is processed.</param>
        /// <param name="folder">The folder of the mail, updated to the destination folder.</param>
        /// <returns>The execution result.</returns>
        public RuleResult ExecuteSieveRule(ISieveRule rule, IMail mail, Func<string, Folder?> getFolderByPath, out MailItem? notificationMail, out List<ISieveAction> postProcessActions, ref Folder? folder)
        {
            // This method does not take the rule lock. It works only on the rule passed in and on
            // the mail.
            var interpreter = new SieveInterpreter(rule.SieveCode);
            var result = new RuleResult(rule.Id, rule.Name) { Account = ((rule as IceWarpSieveServerRule)?.Account) };

            notificationMail = null;
            postProcessActions = new List<ISieveAction>();

            MailItem? mailItem = mail as MailItem;
            bool redirected = false;

            // Add aliases to interpreter
            if (mailItem is not null)
            {
                if (mailItem.GetMailAccount() is MailAccount account)
                {
                    // The "aliases" list holds the account's own addresses. The "addressbook" test
                    // is true when any contact has that email.
                    interpreter.AddList("aliases", account.MailAddresses.Select(s => s.Address));
                    interpreter.AddListContainsCallback("addressbook", email =>
                        accountManager.FindContactByEmail(email).Any());
                }
            }

            try
            {
                // Actions are collected first. Post-processing actions are set aside and returned
                // to the caller instead of being performed here.
                var actions = new List<ISieveAction>(interpreter.Process(mail, out result.TerminateProcessing));

                var filteredActions = new List<ISieveAction>();
                foreach (var action in actions)
                {
                    if (TraceSwitches.FiltersTrace.TraceInfo)
                    {
                        Trace.WriteLine($"Action: {action}");
                    }

                    // Put post processing actions to the separate list
                    if (action is SkipNotificationAction or ExpandFolderAction or PlaySoundAction or ChangeSubjectAction)
                    {
                        postProcessActions.Add(action);
                    }
                    else
                    {
                        filteredActions.Add(action);
                    }
                }

                actions = filteredActions;

                // A single file-into action on mail that is not being sent becomes a move. The
                // folder parameter is updated to the destination.
                if ((actions.Count == 1) &&
                    (mailItem is not null) &&
                    !rule.Invocation.HasFlag(RuleInvocation.OnSend) &&
                    actions[0] is FileIntoAction fileIntoAction)
                {
                    notificationMail = fileIntoAction.PerformMove(folder, getFolderByPath);
                    folder = fileIntoAction.GetDestinationFolder(getFolderByPath);
                    result.Action = MailAction.Processed;
                }
                else
                {
                    var fileIntoAll = false;
                    string? toRemove = null;

                    // Is this mail (copy) affected by move to folder rule only?
                    result.Action = MailAction.Copied | MailAction.Processed;
                    // The result starts as copied and processed. A keep action lowers it to
                    // processed only.
                    foreach (var action in actions)
                    {
                        if (action is KeepAction)
                        {
                            result.Action = MailAction.Processed;
                        }
                        else if (action is FileIntoAction fileIntoCopyAction)
                        {
                            var message = fileIntoCopyAction.PerformCopy(getFolderByPath);
                            notificationMail = message ?? notificationMail;

                            // Records when a file-into action returned the action's own mail. In
                            // the first such case, the category of the source folder is
                            // remembered, unless the destination is an archive folder.
                            if (object.Equals(message, fileIntoCopyAction.mail))
                            {
                                fileIntoAll = true;
                                if (folder is null || !fileIntoCopyAction.IsArchiveDestination)
                                {
                                    toRemove ??= folder?.AssociatedCategoryName;
                                }
                            }

                            folder = fileIntoCopyAction.GetDestinationFolder(getFolderByPath);
                            // File-into actions are already carried out by PerformCopy, so Perform
                            // is skipped for them.
                            continue;
                        }
                        else if (action is RedirectAction)
                        {
                            redirected = true;
                        }

                        action.Perform(getFolderByPath);
                    }

                    if (result.Action.HasFlag(MailAction.Copied) && fileIntoAll)
                    {
                        result.Action = MailAction.Processed;

                        // Remove the category we're delivering the mail to
                        if (notificationMail is not null)
                        {
                            if (toRemove is string tag)
                            {
                                notificationMail.CategoryNames.Remove(tag);
                            }
                            else
                            {
                                notificationMail.CategoryNames.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.Action = MailAction.Keep;
                result.Exception = e;
            }

            // The forwarded flag is set whenever a redirect was reached, even if a later action
            // failed.
            if (redirected && mailItem is not null)
            {
                mailItem.Flags |= MailFlags.Forwarded;
                mailItem.ForwardDate = DateTime.UtcNow;
            }

            return result;
        }

        /// <summary>
        /// Called when the folder was renamed to update all rules accordingly.
        /// </summary>
        /// <param name="folder">The folder instance.</param>
        /// <param name="oldPath">Old folder path.</param>
        /// <param name="oldDisplayName">Old folder display name.</param>
        public void FolderRenamed(Folder folder, string oldPath, string oldDisplayName)
        {
            using Lock.Scope scope = ruleManipulationLock.EnterScope();

            // Only user rules that have compose XML are rewritten. Rules holding only sieve code
            // keep their folder references.
            foreach (LocalRule rule in ruleList.Values)
            {
                if (rule.Type != RuleType.Composed ||
                    rule.ComposeRuleXml is not string serializedRule)
                {
                    continue;
                }

                UIRule uiRule = UIRule.Deserialize(serializedRule, null);

                if (!HasFolderRenamed(uiRule, oldPath))
                {
                    continue;
                }

                // Check if the rule name is still having autogenerated name
                // If user had changed the rule name, do not overwrite it
                string defaultName = GetDefaultRuleName(uiRule, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { oldPath, oldDisplayName } });
                bool ruleNameIsAutogeneratedName = string.Equals(rule.Name, defaultName, StringComparison.OrdinalIgnoreCase);

                FolderRenamed(uiRule, oldPath, folder.Path ?? string.Empty);

                // Only update the default rule name if user has not changed it
                if (ruleNameIsAutogeneratedName)
                {
                    // Passing null means the current folder names are used to build the name.
                    rule.Name = GetDefaultRuleName(uiRule, null);
                }

                rule.SetSieveCode(uiRule.ToSieve(SieveConversionOptions.EmExtensions), UIRule.SieveCodeVersion);
                rule.ComposeRuleXml = uiRule.Serialize();
            }
        }

        private bool HasFolderRenamed(UIRule uiRule, string oldPath)
        {
            // Folder paths are compared exactly and case-sensitively, unlike tag names.
            if (uiRule.moveCopyToFolderData == oldPath ||
                uiRule.moveToFolderData == oldPath)
            {
                return true;
            }

            return false;
        }

        private void FolderRenamed(UIRule uiRule, string oldPath, string newPath)
        {
            if (uiRule.moveCopyToFolderData == oldPath)
            {
                uiRule.moveCopyToFolderData = newPath;
            }

            if (uiRule.moveToFolderData == oldPath)
            {
                uiRule.moveToFolderData = newPath;
            }
        }

        private bool HasTagRenamed(UIRule uiRule, string oldName)
        {
            // Tag names are compared ordinally and ignore case, across all four category lists.
            if (uiRule.addCategoriesData?.Any(c => oldName.Equals(c, StringComparison.OrdinalIgnoreCase)) == true ||
                uiRule.removeCategoriesData?.Any(c => oldName.Equals(c, StringComparison.OrdinalIgnoreCase)) == true ||
                uiRule.hideCategoriesData?.Any(c => oldName.Equals(c, StringComparison.OrdinalIgnoreCase)) == true ||
                uiRule.hasCategoryData?.Any(c => oldName.Equals(c, StringComparison.OrdinalIgnoreCase)) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// In each list only the first matching entry is replaced. A case-variant duplicate keeps
        /// its old name.
        /// </summary>
        private void TagRenamed(UIRule uiRule, string oldName, string newName)
        {
            if (uiRule.addCategoriesData is not null)
            {
                for (int i = 0; i < uiRule.addCategoriesData.Length; i++)
                {
                    if (oldName.Equals(uiRule.addCategoriesData[i], StringComparison.OrdinalIgnoreCase))
                    {
                        uiRule.addCategoriesData[i] = newName;
                        break;
                    }
                }
            }

            if (uiRule.removeCategoriesData is not null)
            {
                for (int i = 0; i < uiRule.removeCategoriesData.Length; i++)
                {
                    if (oldName.Equals(uiRule.removeCategoriesData[i], StringComparison.OrdinalIgnoreCase))
                    {
                        uiRule.removeCategoriesData[i] = newName;
                        break;
                    }
                }
            }

            if (uiRule.hideCategoriesData is not null)
            {
                for (int i = 0; i < uiRule.hideCategoriesData.Length; i++)
                {
                    if (oldName.Equals(uiRule.hideCategoriesData[i], StringComparison.OrdinalIgnoreCase))
                    {
                        uiRule.hideCategoriesData[i] = newName;
                        break;
                    }
                }
            }

            if (uiRule.hasCategoryData is not null)
            {
                for (int i = 0; i < uiRule.hasCategoryData.Length; i++)
                {
                    if (oldName.Equals(uiRule.hasCategoryData[i], StringComparison.OrdinalIgnoreCase))
                    {
                        uiRule.hasCategoryData[i] = newName;
                        break;
                    }
                }
            }
        }
    }
}
