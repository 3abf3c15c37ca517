/*
 * Moves mail out of spam folders to either each account's Inbox or to per-item folders the caller
 * supplies, and then can remove the senders' addresses or domains from the blacklisted-sender user
 * rule. The constructor fixes a destination for each item and groups the items by their current
 * folder. ExecuteInternal moves each item through its source folder's MailItems and only
 * afterwards edits the rule. Undo is not offered: CanUndo is false and CreateUndo throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Filters.UserRules;
using RenriVel.Common.UI.Forms;
using RenriVel.Storage.Rule;

namespace RenriVel.UI.Commands
{
    public class MoveOutFromSpamCommand : CommandWithUndoBase
    {
        private readonly List<Storage.Application.Mail.MailItem> items;
        /// <summary>
        /// Destination per item. ExecuteInternal looks up every moved item here with the indexer,
        /// so each item needs an entry.
        /// </summary>
        private readonly Dictionary<Storage.Application.Mail.MailItem, Storage.Application.Folder> targetFolders;
        /// <summary>
        /// Items grouped by the folder they currently sit in, so each move is issued through that
        /// source folder's MailItems collection.
        /// </summary>
        private readonly List<IGrouping<Storage.Application.Folder, Storage.Application.Mail.MailItem>> itemsBySpamFolders;

        private readonly MoveToInboxType type;

        public override bool CanUndo => false;

        public override UndoManager.IUndoOperation CreateUndo()
        {
            throw new InvalidOperationException("This command does not support undo (yet)");
        }

        /// <summary>
        /// mode decides where targetFolders comes from. MoveToInbox builds it from account Inbox
        /// folders and ignores the passed dictionary. MoveToOriginalFolders requires the dictionary
        /// to be non-null and uses it as given.
        /// </summary>
        public MoveOutFromSpamCommand(IEnumerable<Storage.Application.Mail.MailItem> items, MoveToInboxType type,
            TargetLocation mode, Dictionary<Storage.Application.Mail.MailItem, Storage.Application.Folder> targetFolders, bool isUIThread,
            ILongOperationService longOperationService, string operationLocalizedName) : base(false, isUIThread, longOperationService, operationLocalizedName)
        {
            this.type = type;
            this.items = items.ToList();

            switch (mode)
            {
                case TargetLocation.MoveToInbox:

                    this.targetFolders = new Dictionary<Storage.Application.Mail.MailItem, Storage.Application.Folder>();

                    // Each AccountId group resolves its account once, from its first item. A group
                    // whose account or Inbox cannot be found gets no entries.
                    foreach (var g in items.GroupBy(m => m.AccountId))
                    {
                        MailAccount acc = AccountUtils.GetMailAccount(g.First());
                        if (acc != null)
                        {
                            Storage.Application.Folder archiveFolder = acc.GetSpecialFolder(Storage.Application.SpecialFolderType.Inbox);

                            if (archiveFolder != null)
                            {
                                foreach (Storage.Application.Mail.MailItem m in g)
                                {
                                    this.targetFolders[m] = archiveFolder;
                                }
                            }
                        }
                    }
                    break;

                case TargetLocation.MoveToOriginalFolders:

                    if (targetFolders == null)
                    {
                        throw new ArgumentNullException(nameof(targetFolders));
                    }

                    this.targetFolders = targetFolders;
                    break;
            }

            // Grouping is by Folder reference, so items from several spam folders form one group
            // per folder.
            itemsBySpamFolders = items.GroupBy(i => i.Folder).ToList();
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            if (items.Count > 0)
            {
                foreach (IGrouping<Storage.Application.Folder, Storage.Application.Mail.MailItem> g in itemsBySpamFolders)
                {
                    foreach (Storage.Application.Mail.MailItem m in g)
                    {
                        // Each item is moved on its own from its group's folder to its own
                        // destination, and every move receives the cancellation token.
                        g.Key.MailItems.Move(m, targetFolders[m], cancellationToken);
                    }
                }

                // Remove addresses from blacklist
                List<string> addressesForBlackListRemoval = new List<string>();

                // Addresses are lowercased to match the lowercased rule entries. With JustMove the
                // list stays empty, yet the rule is still rewritten below.
                if (type == MoveToInboxType.MoveAndRemoveBlacklistedEmail)
                {
                    addressesForBlackListRemoval = items.Select(item => item.Envelope.From.Address.ToLower()).ToList();
                }
                else if (type == MoveToInboxType.MoveAndRemoveBlacklistedDomain)
                {
                    foreach (Storage.Application.Mail.MailItem item in items)
                    {
                        int at = item.Envelope.From.Address.IndexOf('@');

                        if (at >= 0)
                        {
                            string domain = item.Envelope.From.Address.ToLower().Substring(at);
                            addressesForBlackListRemoval.Add(domain);
                        }
                    }
                }

                // Runs after all moves, so if a move throws, the rule is left untouched.
                RemoveAddressesFromBlacklistRule(addressesForBlackListRemoval);
            }
        }

        /// <summary>
        /// Edits only the first user rule of type BlacklistedSender and returns without change when
        /// none exists. The rule's sender list is lowercased and every given string is removed from
        /// it. The result is then written back as both Sieve code and compose XML.
        /// </summary>
        private static void RemoveAddressesFromBlacklistRule(List<string> addresses)
        {
            UIRule rule = null;

            LocalRule existingRule = null;

            foreach (LocalRule userRule in Program.MailFilterManager.UserRules.GetRules())
            {
                if (userRule.Type == RuleType.BlacklistedSender)
                {
                    existingRule = userRule;
                    rule = UIRule.Deserialize(userRule.ComposeRuleXml);
                    break;
                }
            }

            if (rule == null)
            {
                return;
            }

            List<string> addressesForBlackListRemove = new List<string>();

            // When the rule's fromPeople flag is off or its data is null, the list starts empty,
            // so the rule's sender data ends up as an empty array.
            if (rule.fromPeople && rule.fromPeopleData != null)
            {
                addressesForBlackListRemove.AddRange(rule.fromPeopleData.Select(str => str.ToLower()));
            }

            foreach (string address in addresses)
            {
                // List.Remove drops only the first match, so a value listed twice in the rule
                // keeps one copy. Values not in the list are ignored.
                addressesForBlackListRemove.Remove(address);
            }

            rule.fromPeopleData = addressesForBlackListRemove.ToArray();

            existingRule.SieveCode = rule.ToSieve();
            existingRule.ComposeRuleXml = rule.Serialize();
        }

        /// <summary>
        /// Values line up by position with MoveToSpamCommand.MoveToSpamType, which is cast to this
        /// enum when a spam undo is built.
        /// </summary>
        public enum MoveToInboxType
        {
            JustMove,
            MoveAndRemoveBlacklistedEmail,
            MoveAndRemoveBlacklistedDomain
        }

        public enum TargetLocation
        {
            MoveToInbox,
            MoveToOriginalFolders
        }
    }
}
