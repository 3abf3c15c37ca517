/*
 * Moves messages out of their current folders, then optionally strips their senders from
 * blacklists. The constructor fixes a target folder for each message: either each account's inbox
 * or the caller's map. It also groups the messages by the folder they sit in now. ExecuteInternal
 * moves each message from its group's folder to its target, re-marks the unread list, and removes
 * sender addresses or domains. Senders whose account can synchronize a server blacklist go to the
 * server in the background; all others are removed from the first local Blacklist rule. Undo is
 * not supported, so SetUndoIfPossibleAndExecute resets the undo history instead of storing an
 * operation.
 */
using RenriVel.UI.UndoManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Storage.Application;
using System.Threading;
using RenriVel.Storage.Application.Mail;
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.UserRules;
using RenriVel.Storage.Rule;

namespace RenriVel.UI.Commands
{
    /// <summary>
    /// Moves messages out of the spam folders to the inbox or to given target folders, optionally removing the senders
    /// (addresses or domains) from the black list.
    /// </summary>
    public class MoveOutFromSpamCommand : CommandWithUndoBase
    {
        /// <summary>
        /// Initializes a new instance of the MoveOutFromSpamCommand class
        /// </summary>
        /// <param name="items">Messages, that should be moved in this command</param>
        /// <param name="type">Move type</param>
        /// <param name="isUIThread">Indicate that if comman is executed on UI thread or on another thread</param>
        /// <param name="longOperationService">Long operation service - if operation in not on UI thread, and this service is initialized, progress dialog will be shown automatically.</param>
        /// <param name="operationLocalizedName">Localized name of the operation, to be shown in the dialog</param>
        public MoveOutFromSpamCommand(IEnumerable<RenriVel.Storage.Application.Mail.MailItem> items, List<RenriVel.Storage.Application.Mail.MailItem> unread, MoveToInboxType type, TargetLocation mode, Dictionary<MailItem, Folder> targetFolders, bool isUIThread, ILongOperationService longOperationService, RenriVel.Filters.UserRules.RuleManager userRules,
            string operationLocalizedName)
            : base(false, isUIThread, longOperationService, operationLocalizedName)
        {
            this.unread = unread;
            this.type = type;
            this.userRules = userRules;
            this.items = items.ToList();
            // In MoveToInbox mode the targetFolders argument is ignored and may be null; in the
            // other mode it must be non-null or the constructor throws.
            if (mode == TargetLocation.MoveToInbox)
            {
                this.targetFolders = new();
                foreach (var g in this.items.GroupBy(m => m.AccountId))
                {
                    // Messages are grouped by AccountId, so the first message's account stands for
                    // the whole group; if no account or inbox is found, that group's messages get
                    // no entry in targetFolders.
                    var mailAccount = g.First().GetMailAccount();
                    var inbox = mailAccount?.GetSpecialFolder(SpecialFolderType.Inbox, true);

                    if (inbox != null)
                    {
                        foreach (var item in g)
                            this.targetFolders[item] = inbox;
                    }
                }
            }
            else
            {
                this.targetFolders = targetFolders ?? throw new ArgumentNullException(nameof(targetFolders));
            }
            // Each group's key is the folder the messages are in now; ExecuteInternal calls Move
            // on that folder's MailItems.
            itemsBySpamFolders = this.items.GroupBy(i => i.Folder).ToList();
        }

        private readonly List<RenriVel.Storage.Application.Mail.MailItem> items;
        private readonly Dictionary<MailItem, Folder> targetFolders;
        private readonly List<IGrouping<Folder, RenriVel.Storage.Application.Mail.MailItem>> itemsBySpamFolders;
        private readonly List<RenriVel.Storage.Application.Mail.MailItem> unread;
        private readonly MoveToInboxType type;
        private readonly RenriVel.Filters.UserRules.RuleManager userRules;

        public enum TargetLocation
        {
            MoveToInbox,
            MoveToOriginalFolders
        }

        public enum MoveToInboxType
        {
            JustMove = 0,
            MoveAndRemoveBlacklistedEmail = 1,
            MoveAndRemoveBlacklistedDomain = 2
        }

        /// <summary>
        /// Indicate of undo operation is possible
        /// </summary>
        public override bool CanUndo
        {
            // The base constructor also receives canUndo false, so undo is off both ways and
            // CreateUndo is never reached from SetUndoIfPossibleAndExecute.
            get { return false; }
        }

        public override IUndoOperation CreateUndo()
        {
            throw new InvalidOperationException("This command does not support undo (yet)");
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            // With no messages, nothing is moved or marked, and no blacklist is touched.
            if (items.Count > 0)
            {
                foreach (var g in itemsBySpamFolders)
                {
                    foreach (var item in g)
                    {
                        g.Key.MailItems.Move(item, targetFolders[item], cancellationToken);
                    }
                }

                // This runs only after every move has been requested, so the unread marks are set
                // after the moves.
                unread?.ForEachFolder((f, i) => f.MailItems.MarkAsUnread(i));

                RemoveItemsFromBlackList();
            }
        }

        private void RemoveItemsFromBlackList()
        {
            // Maps each server-synchronizing blacklist account to the lower-cased values to drop
            // from it; values for other accounts collect in nonaccountaddresses.
            var accounts = new Dictionary<IServerBlackListAccount, List<string>>();
            var nonaccountaddresses = new List<string>();
            if (type == MoveToInboxType.MoveAndRemoveBlacklistedEmail)
            {
                foreach (var mailItem in items)
                {
                    string toRemove = mailItem.Envelope.From.Address.ToLower();
                    // Only the first IServerBlackListAccount of the message's mail account is
                    // considered, and it must report CanSynchronizeBlackList to be used.
                    var account = AccountUtils.GetMailAccount(mailItem).Accounts.OfType<IServerBlackListAccount>().FirstOrDefault();
                    if (account != null && account.CanSynchronizeBlackList)
                    {
                        if (!accounts.ContainsKey(account))
                            accounts[account] = new List<string>();
                        accounts[account].Add(toRemove);
                    }
                    else
                    {
                        nonaccountaddresses.Add(toRemove);
                    }
                }
            }
            else if (type == MoveToInboxType.MoveAndRemoveBlacklistedDomain)
            {
                foreach (var mailItem in items)
                {
                    int indexOfAt = mailItem.Envelope.From.Address.IndexOf('@');
                    if (indexOfAt >= 0)
                    {
                        string toRemove = mailItem.Envelope.From.Address.ToLower().Substring(indexOfAt);
                        var account = AccountUtils.GetMailAccount(mailItem).Accounts.OfType<IServerBlackListAccount>().FirstOrDefault();
                        if (account != null && account.CanSynchronizeBlackList)
                        {
                            if (!accounts.ContainsKey(account))
                                accounts[account] = new List<string>();
                            accounts[account].Add(toRemove);
                        }
                        else
                        {
                            nonaccountaddresses.Add(toRemove);
                        }
                    }
                }
            }
            else if (type == MoveToInboxType.JustMove)
            {
                // JustMove leaves both blacklists untouched.
                return;
            }
            else
                throw new ArgumentOutOfRangeException(type.ToString());

            // Local removal runs synchronously, before any server update starts.
            if (nonaccountaddresses.Any())
            {
                RemoveAddressesFromBlacklistRule(nonaccountaddresses);
            }

            if (accounts.Any())
            {
                // This is started and not awaited, so server blacklists are updated after the
                // command returns. Any exception, including a failed fetch or save for one
                // account, is swallowed and stops the remaining accounts.
                Task.Run(async () =>
                {
                    try
                    {
                        foreach (var account in accounts)
                        {
                            // Each account's list is fetched, trimmed and written back whole; the
                            // saved list is passed through Distinct first.
                            var list = await account.Key.GetBlackListAsync(CancellationToken.None).ConfigureAwait(false);
                            foreach (var item in account.Value)
                                list.Remove(item);
                            await account.Key.SetBlackListAsync(list.Distinct().ToList(), CancellationToken.None).ConfigureAwait(false);
                        }
                    }
                    catch
                    {
                        // just eat it
                    }
                });
            }
        }

        private void RemoveAddressesFromBlacklistRule(List<string> addresses)
        {
            // Stays null when no rule has type Blacklist, in which case the method returns without
            // changing anything.
            UIRule ruleHolder = null;
            LocalRule toCompose = null;
            // Only the first Blacklist rule is edited. Without one, nothing is removed locally.
            foreach (var rule in userRules.GetRules())
            {
                if (rule.Type == RuleType.Blacklist)
                {
                    toCompose = rule;
                    // A null ComposeRuleXml is deserialized as an empty string.
                    ruleHolder = UIRule.Deserialize(rule.ComposeRuleXml ?? String.Empty, null);
                    break;
                }
            }

            if (ruleHolder == null)
                return;

            var ret = new List<string>();
            if (ruleHolder.fromPeople && ruleHolder.fromPeopleData != null)
            {
                // The existing entries are lower-cased before removal, so they match the
                // lower-cased addresses passed in. If fromPeople is off or has no data, ret starts
                // empty and the rule's fromPeopleData ends up as an empty array.
                ret.AddRange(ruleHolder.fromPeopleData.Select(str => str.ToLower()));
            }
            foreach (var address in addresses)
                ret.Remove(address);

            ruleHolder.fromPeopleData = ret.ToArray();

            // Both the sieve code and the serialized XML are regenerated from the same edited
            // ruleHolder, so the two forms stay in step.
            toCompose.SetSieveCode(ruleHolder.ToSieve(), UIRule.SieveCodeVersion);
            toCompose.ComposeRuleXml = ruleHolder.Serialize();
        }
    }
}
