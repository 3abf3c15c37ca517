/*
 * Moves mail items into their account's spam folder, can mark unread items as read first, and can
 * add each sender's address or domain to a blacklist. Create or CreateAsync builds the command and
 * runs Init. Init groups the items by source folder, resolves each group's spam folder and fills
 * the lists and map that ExecuteInternal and CreateUndo read later. ExecuteInternal marks items as
 * read, then moves them, then blacklists. Blacklisted entries go either into the first local
 * Blacklist rule or, for accounts that can synchronize a server blacklist, into that list from a
 * background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.UserRules;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Rule;
using RenriVel.UI.UndoManager;

namespace RenriVel.UI.Commands
{
    /// <summary>
    /// Mark and move items from an account to that account's spam folder
    /// </summary>
    public partial class MoveToSpamCommand : CommandWithUndoBase
    {
        /// <summary>
        /// JustMove only moves. The other two values also call AddAddressesToBlackListRule, with
        /// the full sender address or with its domain part. CreateUndo casts this value to
        /// MoveOutFromSpamCommand.MoveToInboxType, so it is carried over by its numeric value.
        /// </summary>
        public enum MoveToSpamType
        {
            JustMove,
            MoveAndBlacklistEmail,
            MoveAndBlacklistDomain
        }

        /// <summary>
        /// Every item accepted by Init across all groups. Its count decides whether ExecuteInternal
        /// moves anything and whether undo is possible.
        /// </summary>
        private readonly List<MailItem> items = [];
        /// <summary>
        /// ExecuteInternal removes these items from their folders and then clears the list, even if
        /// the removal throws.
        /// </summary>
        private readonly List<MailItem> itemsForRemoval = [];
        /// <summary>
        /// One entry per accepted source folder with that folder's items, so each folder gets a
        /// single MoveRange call.
        /// </summary>
        private readonly List<(Folder, MailItem[])> itemsByFolders = [];
        /// <summary>
        /// Source folder mapped to its resolved spam folder. ExecuteInternal uses it to move items
        /// and the undo operation uses it to reverse the move.
        /// </summary>
        private readonly Dictionary<Folder, Folder> spamFoldersBySourceFolders = [];
        private readonly bool markAsRead;
        private readonly MoveToSpamType type;
        private readonly RuleManager userRules;
        /// <summary>
        /// Filled only when markAsRead is set, as a snapshot taken at the end of Init. It stays
        /// empty if Init returns early.
        /// </summary>
        private List<MailItem> unread = [];

        /// <inheritdoc />
        public override int ItemsToProcess => items.Count + itemsForRemoval.Count;

        /// <summary>
        /// Create a new <see cref="MoveToSpamCommand"/>
        /// </summary>
        /// <param name="items"><see cref="MailItem"/>s to move</param>
        /// <param name="canUndo">Whether the command can undo</param>
        /// <param name="markAsRead">Whether the item(s) will be marked as read</param>
        /// <param name="isUIThread">Is working in UI thread</param>
        /// <param name="longOperationService">Long operation service</param>
        /// <param name="userRules">Rule manager</param>
        /// <param name="noSpamFolderFound">
        /// The callback to invoke when no special spam folder can be found for the given items. The first argument is
        /// the account's name, the second is the account's configuration UID. The return value indicates whether the
        /// action should be canceled.
        /// </param>
        /// <returns>The new <see cref="MoveToSpamCommand"/></returns>
        public static MoveToSpamCommand Create(IEnumerable<MailItem> items, 
            bool canUndo, 
            bool markAsRead, 
            bool isUIThread, 
            ILongOperationService longOperationService,
            RuleManager userRules,
            MoveToSpamType type,
            Func<string, string, bool> noSpamFolderFound = null)
        {
            // The synchronous factory blocks on Init and passes only the synchronous callback.
            MoveToSpamCommand command = new MoveToSpamCommand(canUndo, markAsRead, isUIThread, longOperationService, userRules, type);
            command.Init(items, noSpamFolderFound: noSpamFolderFound).ConfigureAwait(false).GetAwaiter().GetResult();
            return command;
        }

        /// <summary>
        /// Create a new <see cref="MoveToSpamCommand"/>
        /// </summary>
        /// <param name="items"><see cref="MailItem"/>s to move</param>
        /// <param name="canUndo">Whether the command can undo</param>
        /// <param name="markAsRead">Whether the item(s) will be marked as read</param>
        /// <param name="isUIThread">Is working in UI thread</param>
        /// <param name="longOperationService">Long operation service</param>
        /// <param name="userRules">Rule manager</param>
        /// <param name="noSpamFolderFoundAsync">
        /// The callback to invoke when no special spam folder can be found for the given items. The first argument is
        /// the account's name, the second is the account's configuration UID. The return value indicates whether the
        /// action should be canceled.
        /// </param>
        /// <returns>The new <see cref="MoveToSpamCommand"/></returns>
        public static async Task<MoveToSpamCommand> CreateAsync(IEnumerable<MailItem> items, 
            bool canUndo, 
            bool markAsRead, 
            bool isUIThread, 
            ILongOperationService longOperationService,
            RuleManager userRules,
            MoveToSpamType type,
            Func<string, string, Task<bool>> noSpamFolderFoundAsync = null)
        {
            // Only the asynchronous callback is passed, so Init awaits it.
            MoveToSpamCommand command = new MoveToSpamCommand(canUndo, markAsRead, isUIThread, longOperationService, userRules, type);
            await command.Init(items, noSpamFolderFoundAsync: noSpamFolderFoundAsync).ConfigureAwait(false);
            return command;
        }

        /// <summary>
        /// Only stores settings. The item lists are filled by Init, so a usable command comes from
        /// Create or CreateAsync.
        /// </summary>
        private MoveToSpamCommand(bool canUndo, 
            bool markAsRead, 
            bool isUIThread, 
            ILongOperationService longOperationService,
            RuleManager userRules,
            MoveToSpamType type)
            : base(canUndo, isUIThread, longOperationService, UI_base.MovingItems)
        {
            this.markAsRead = markAsRead;
            this.type = type;
            this.userRules = userRules;
        }

        private async Task Init(IEnumerable<MailItem> items,
            Func<string, string, bool> noSpamFolderFound = null,
            Func<string, string, Task<bool>> noSpamFolderFoundAsync = null)
        {
            // Items that already sit in a spam folder are filtered out here, so they are neither
            // moved nor counted.
            foreach (IGrouping<Folder, MailItem> group in items
                .GroupBy(i => i.Folder)
                .Where(g => g.Key.SpecialType != SpecialFolderType.Spam))
            {
                Folder sourceFolder = group.Key;
                // The spam folder found here may belong to a different account than the source
                // folder.
                Folder spamFolder = sourceFolder.GetSpecialFolderWithFallback(SpecialFolderType.Spam, FolderType.Mail);
                // Without any spam folder the callback decides whether the action is canceled.
                if (spamFolder == null)
                {
                    var configuration = sourceFolder.Account.Configuration;
                    // The async callback wins when both are given. With no callback the result is
                    // false and only this group is skipped. A true result clears everything
                    // gathered from earlier groups and returns, so the command does nothing and
                    // CanUndo is false.
                    if (noSpamFolderFoundAsync != null ? await noSpamFolderFoundAsync(configuration.AccountName, configuration.ConfigurationUID).ConfigureAwait(false)
                        : noSpamFolderFound != null && noSpamFolderFound(configuration.AccountName, configuration.ConfigurationUID))
                    {
                        this.items.Clear();
                        this.itemsByFolders.Clear();
                        this.spamFoldersBySourceFolders.Clear();
                        return;
                    }
                    continue;
                }
                // A move across accounts is checked against the source account's permission. The
                // local-folders check applies when the target's configuration UID is "Local
                // Folders" or "Archive"; any other target uses the other-accounts check. A denied
                // group is skipped without any callback.
                if ((!ReferenceEquals(spamFolder.Account, sourceFolder.Account))
                    && ((spamFolder.Account.Configuration.ConfigurationUID == "Local Folders")
                        || (spamFolder.Account.Configuration.ConfigurationUID == "Archive")
                        ? !group.Key.Account.IsMoveOrCopyToLocalFoldersAllowed(ItemType.Mail)
                        : !group.Key.Account.IsMoveOrCopyToOtherAccountsAllowed(ItemType.Mail)))
                {
                    continue;
                }
                
                this.spamFoldersBySourceFolders[sourceFolder] = spamFolder;

                this.items.AddRange(group);
                this.itemsByFolders.Add((group.Key, group.ToArray()));
            }

            if (markAsRead)
            {
                // Taken from accepted items only, before anything moves.
                unread = this.items.Where(item => item.IsUnread).ToList();
            }
        }

        /// <inheritdoc />
        public override bool CanUndo => canUndo && (items.Count > 0);

        /// <inheritdoc />
        public override IUndoOperation CreateUndo()
        {
            // Guarding here keeps an undo from being built for an empty or non-undoable command.
            if (!CanUndo)
            {
                throw new InvalidOperationException("Cannot create undo");
            }

            return new MoveToSpamUndoOperation(
                items,
                spamFoldersBySourceFolders,
                (MoveOutFromSpamCommand.MoveToInboxType) type);
        }

        /// <inheritdoc />
        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            if (items.Count > 0)
            {
                // Runs before the move, while the items are still in their source folders.
                unread?.ForEachFolder((f, i) => f.MailItems.MarkAsRead(i));

                itemsByFolders.ForEach(g => g.Item1.MailItems.MoveRange(g.Item2, spamFoldersBySourceFolders[g.Item1], cancellationToken));
                
                // Blacklisting runs after the move and covers every moved item from every group.
                if (type == MoveToSpamType.MoveAndBlacklistEmail || type == MoveToSpamType.MoveAndBlacklistDomain)
                {
                    AddAddressesToBlackListRule(items, type, userRules);
                }
            }

            try
            {
                // The finally block empties the list even when RemoveRange throws or the token
                // cancels.
                itemsForRemoval.ForEachFolder((f, i) => f.GetItems<MailItem>().RemoveRange(i, cancellationToken));
            }
            finally
            {
                itemsForRemoval.Clear();
            }
        }

        public static void AddAddressesToBlackListRule(IEnumerable<MailItem> items, MoveToSpamType spamType, RuleManager userRules)
        {
            Dictionary<IServerBlackListAccount,List<string>> accounts = new Dictionary<IServerBlackListAccount, List<string>>();
            List<string> addresses = new List<string>();
            if (spamType == MoveToSpamType.MoveAndBlacklistEmail)
            {
                foreach (MailItem item in items)
                {
                    string address = item.Envelope.From.Address.ToLower();
                    IServerBlackListAccount slbaccount = AccountUtils.GetMailAccount(item)?.Accounts.OfType<IServerBlackListAccount>().FirstOrDefault();
                    if (slbaccount != null && slbaccount.CanSynchronizeBlackList)
                    {
                        if (!accounts.ContainsKey(slbaccount))
                        {
                            accounts[slbaccount] = new List<string>();
                        }
                        accounts[slbaccount].Add(address);
                    }
                    else
                    {
                        addresses.Add(address);
                    }
                }                
            }
            else if (spamType == MoveToSpamType.MoveAndBlacklistDomain)
            {
                foreach (MailItem item in items)
                {
                    // Addresses without '@' are skipped in domain mode. The index comes from the
                    // original address and is applied to its lowercased copy.
                    int index = item.Envelope.From.Address.IndexOf('@');
                    if (index >= 0)
                    {
                        string address = item.Envelope.From.Address.ToLower().Substring(index);
                        IServerBlackListAccount slbaccount = AccountUtils.GetMailAccount(item)?.Accounts.OfType<IServerBlackListAccount>().FirstOrDefault();
                        if (slbaccount != null && slbaccount.CanSynchronizeBlackList)
                        {
                            if (!accounts.ContainsKey(slbaccount))
                            {
                                accounts[slbaccount] = new List<string>();
                            }
                            accounts[slbaccount].Add(address);
                        }
                        else
                        {
                            addresses.Add(address);
                        }
                    }
                }               
            }
            else
            {
                // JustMove lands here. The command itself calls this method only for the two
                // blacklist values.
                throw new ArgumentOutOfRangeException(spamType.ToString());
            }

            //Local rule
            AddAddressesToBlacklistRule(addresses, userRules);

            //server rule
            if (accounts.Any())
            {
                // Fire and forget with error handling
                _ = Task.Run(async () => {
                    // Runs in the background without being awaited. For each account it reads the
                    // current list (null becomes empty), appends the new entries, removes exact
                    // duplicates and writes the list back. Any exception is swallowed, so a
                    // failure is never reported to the caller.
                    try
                    {
                        foreach (KeyValuePair<IServerBlackListAccount, List<string>> account in accounts)
                        {
                            List<string> blacklist = (await account.Key.GetBlackListAsync(CancellationToken.None).ConfigureAwait(false)) ?? [];
                            blacklist.AddRange(account.Value);
                            await account.Key.SetBlackListAsync(blacklist.Distinct().ToList(), CancellationToken.None).ConfigureAwait(false);
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Adds addresses to the first rule of type Blacklist. If there is none, it builds a new
        /// UIRule that moves mail to the special spam folder, skips notification and stops further
        /// processing.
        /// </summary>
        private static void AddAddressesToBlacklistRule(List<string> addresses, RuleManager userRules)
        {
            UIRule uiRule = null;
            LocalRule localRule = null;
            // The first Blacklist rule is the one edited.
            foreach (LocalRule rule in userRules.GetRules())
            {
                if (rule.Type == RuleType.Blacklist)
                {
                    localRule = rule;
                    // A null XML is passed as an empty string.
                    uiRule = UIRule.Deserialize(rule.ComposeRuleXml ?? string.Empty);
                    break;
                }
            }

            uiRule ??= new UIRule
                {
                    moveToFolder = true,
                    moveToFolderData = "special://Spam",
                    skipNotification = true,
                    terminateProcessing = true
                };

            // The sender match is switched on even for an existing rule that had it off.
            uiRule.fromPeople = true;

            List<string> addressList = [];
            if (uiRule.fromPeopleData != null)
            {
                // Existing entries are lowercased, so new lowercased addresses that differ only in
                // case are not added twice. The saved list is rewritten in lowercase.
                addressList.AddRange(uiRule.fromPeopleData.Select(str => str.ToLower()));
            }

            foreach (string s in addresses)
            {
                // Because matches are added to addressList as they are found, duplicates inside
                // the new addresses are dropped too.
                if (!addressList.Contains(s))
                {
                    addressList.Add(s);
                }
            }

            uiRule.fromPeopleData = addressList.ToArray();

            // With no Blacklist rule, a new one is created with the Blacklist type, run on receive
            // and scoped to all accounts. It carries the Sieve code and serialized XML from the
            // same UIRule.
            if (localRule == null)
            {
                userRules.CreateRule(
                    UI_base.Blacklist,
                    true,
                    RuleInvocation.OnReceive,
                    uiRule.ToSieve(),
                    RuleScope.AllAccounts,
                    null,
                    RuleType.Blacklist,
                    uiRule.Serialize(),
                    UIRule.SieveCodeVersion);
            }
            else
            {
                // An existing rule is switched back on, and its Sieve code and XML are both
                // rewritten from the same UIRule so they match.
                localRule.Active = true;
                localRule.SetSieveCode(uiRule.ToSieve(), UIRule.SieveCodeVersion);
                localRule.ComposeRuleXml = uiRule.Serialize();
            }
        }


    }
}
