/*
 * Moves mail into the spam folder that matches each item's source folder and, on request, adds the
 * senders' addresses or domains to the blacklisted-sender user rule, creating that rule when
 * absent. The constructor drops items already in a Spam folder, groups by source folder and
 * resolves one spam folder per source. ExecuteInternal moves each group with one MoveRange call
 * and then updates the rule. The public static AddAddressesToBlackListRule can also be called on
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Rule;
using RenriVel.Filters.UserRules;

namespace RenriVel.UI.Commands
{
    public class MoveToSpamCommand : CommandWithUndoBase
    {
        private readonly List<Storage.Application.Mail.MailItem> items;
        private readonly List<IGrouping<Storage.Application.Folder, Storage.Application.Mail.MailItem>> itemsByFolders;

        /// <summary>
        /// Maps each source folder to its spam folder, resolved with GetSpecialFolderWithFallback.
        /// ExecuteInternal and the undo operation both use this map.
        /// </summary>
        private readonly Dictionary<Folder, Folder> spamFoldersBySourceFolders;

        private readonly MoveToSpamType type;

        public MoveToSpamCommand(IEnumerable<Storage.Application.Mail.MailItem> items, bool canUndo, bool isUIThread, ILongOperationService longOperationService,
            MoveToSpamType type) : base(canUndo, isUIThread, longOperationService, Resources.UI.Forms.MovingItems)
        {
            // Only applicable for non-spam items
            this.items = items.Where(item => item != null && item.Folder != null
                && item.Folder.SpecialType != Storage.Application.SpecialFolderType.Spam).ToList();

            itemsByFolders = items.GroupBy(m => m.Folder).ToList();

            // Keys come from the same grouping as itemsByFolders, so every group in
            // ExecuteInternal finds its spam folder.
            spamFoldersBySourceFolders = items.GroupBy(m => m.Folder).ToDictionary(g => g.Key,
                g => g.Key.GetSpecialFolderWithFallback(Storage.Application.SpecialFolderType.Spam));
            this.type = type;
        }

        public enum MoveToSpamType
        {
            JustMove,
            MoveAndBlacklistEmail,
            MoveAndBlacklistDomain
        }

        /// <summary>
        /// Undo needs both the constructor flag and at least one item that survived the Spam
        /// filter.
        /// </summary>
        public override bool CanUndo => canUndo && items.Count > 0;

        public override UndoManager.IUndoOperation CreateUndo()
        {
            if (!CanUndo)
            {
                throw new InvalidOperationException("Cannot create undo");
            }

            // The cast relies on both enums matching by position: JustMove, then the email case,
            // then the domain case, numbered 0, 1 and 2 in each.
            return new UndoManager.MoveToSpamUndoOperation(items, spamFoldersBySourceFolders, (MoveOutFromSpamCommand.MoveToInboxType)type);
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            if (items.Count > 0)
            {
                itemsByFolders.ForEach(g => g.Key.MailItems.MoveRange(g, spamFoldersBySourceFolders[g.Key], cancellationToken));

                // Rule changes follow the moves, so they are not reached if a move throws.
                if (type == MoveToSpamType.MoveAndBlacklistEmail || type == MoveToSpamType.MoveAndBlacklistDomain)
                {
                    AddAddressesToBlackListRule(items, type);
                }
            }
        }
        public static void AddAddressesToBlackListRule(IEnumerable<Storage.Application.Mail.MailItem> items, MoveToSpamType spamType)
        {
            if (spamType == MoveToSpamType.MoveAndBlacklistEmail)
            {
                AddAddressesToBlacklistRule(items.Select(item => item.Envelope.From.Address.ToLower()).ToList());
            }
            else if (spamType == MoveToSpamType.MoveAndBlacklistDomain)
            {
                List<string> domains = new List<string>();

                foreach (Storage.Application.Mail.MailItem item in items)
                {
                    int at = item.Envelope.From.Address.IndexOf('@');

                    if (at >= 0)
                    {
                        string domain = item.Envelope.From.Address.ToLower().Substring(at);
                        domains.Add(domain);
                    }
                }

                AddAddressesToBlacklistRule(domains);
            }
            else
            {
                throw new ArgumentOutOfRangeException(spamType.ToString());
            }
        }

        /// <summary>
        /// Uses the first BlacklistedSender rule. If none exists, it builds a new rule that moves
        /// matches to the special Spam folder, skips notification and stops further processing.
        /// </summary>
        private static void AddAddressesToBlacklistRule(List<string> addresses)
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
                rule = new UIRule();
                rule.moveToFolder = true;
                rule.moveToFolderData = "special://Spam";
                rule.skipNotification = true;
                rule.terminateProcessing = true;
            }

            // fromPeople is forced on even for an existing rule, so its sender list takes effect.
            rule.fromPeople = true;

            List<string> addressesForBlackList = new List<string>();

            // Existing entries are lowercased first, then a new value is appended only when it is
            // not already present, so one call never adds the same value twice.
            if (rule.fromPeopleData != null)
            {
                addressesForBlackList.AddRange(rule.fromPeopleData.Select(str => str.ToLower()));
            }

            foreach (string address in addresses)
            {
                if (!addressesForBlackList.Contains(address))
                {
                    addressesForBlackList.Add(address);
                }
            }

            rule.fromPeopleData = addressesForBlackList.ToArray();

            // A new rule is registered as active, primary and account-scoped, named by the
            // Blacklist resource. An existing rule is set active again and its Sieve code and XML
            // are replaced.
            if (existingRule == null)
            {
                Program.MailFilterManager.UserRules.CreateRule(Resources.UI.Forms.Blacklist, true, RuleInvocation.Primary, rule.ToSieve(),
                    RuleScope.Account, null, RuleType.BlacklistedSender, rule.Serialize());
            }
            else
            {
                existingRule.Active = true;
                existingRule.SieveCode = rule.ToSieve();
                existingRule.ComposeRuleXml = rule.Serialize();
            }
        }
    }
}
