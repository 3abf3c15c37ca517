/*
 * Converts parsed mail rules into user filter rules and registers them with the filter manager.
 * ImportRules walks each rule and builds a UIRule flag by flag, dispatching each element on its
 * runtime type to a Fill method. Each Fill method then picks fields by the element's numeric
 * identifier. The finished UIRule is turned into a Sieve script and a serialized form, and both
 * are passed to CreateRule. Folder targets are resolved through an optional callback supplied at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Filters;
using RenriVel.Filters.UserRules;
using RenriVel.Storage.Rule;


namespace RenriVel.Import.Pst.Rule
{
    internal class RuleImporter
    {
        private readonly MailFilterManager mailFilterManager;
        /// <summary>
        /// Maps a server name (possibly null) and a folder name to a folder path; it may be null,
        /// in which case folder names are used unchanged.
        /// </summary>
        private readonly Func<string, string, string> getFolderPath;

        public RuleImporter(MailFilterManager mailFilterManager, Func<string, string, string> getFolderPath)
        {
            this.mailFilterManager = mailFilterManager;
            this.getFolderPath = getFolderPath;
        }

        /// <summary>
        /// Creates one user rule per entry in rules.Rules, in list order; an empty list creates
        /// none. Elements whose type or identifier is not handled are skipped without error, so the
        /// created rule may carry fewer conditions or actions than the source.
        /// </summary>
        public void ImportRules(RulesHeader rules)
        {
            foreach (Rule rule in rules.Rules)
            {
                UIRule uiRule = new UIRule();
                uiRule.active = rule.Enabled;
                // Default invocation, kept unless a mandatory apply element says otherwise.
                uiRule.invocation = RuleInvocation.OnReceive;

                // If several apply elements exist, the last one decides; only AfterMessageSend
                // maps to Manual, and every other flag value resets to OnReceive.
                foreach (RuleElementData element in rule.MandatoryElements)
                {
                    if (element is ApplyRuleElementData applyRuleElementData)
                    {
                        uiRule.invocation = (applyRuleElementData.Flags == RuleElementFlag.AfterMessageSend) ? RuleInvocation.Manual : RuleInvocation.OnReceive;
                    }
                }

                // Conditions, actions and exceptions are handled in one pass, in that order.
                // Union, unlike Concat, skips an element equal under default equality to one
                // already seen. A later element with the same identifier overwrites the fields set
                // by an earlier one.
                List<RuleElementData> elements = rule.Conditions.Union(rule.Actions).Union(rule.Exceptions).ToList();

                foreach (RuleElementData data in elements)
                {
                    // The first matching case wins; element types not listed fall through with no
                    // effect.
                    switch (data)
                    {
                        case StringsListRuleElementData stringsListRuleElementData:
                            FillStringListRule(uiRule, stringsListRuleElementData);
                            break;
                        case SimpleRuleElementData simpleRuleElementData:
                            FillSimpleRule(uiRule, simpleRuleElementData);
                            break;
                        case SizeInSpecificRangeRuleElementData sizeInSpecificRangeRuleElementData:
                            FillSizeInSpecificRangeRule(uiRule, sizeInSpecificRangeRuleElementData);
                            break;
                        case PeopleOrPublicGroupListRuleElementData peopleOrPublicGroupListRuleElementData:
                            FillPeopleOrPublicGroupListRule(uiRule, peopleOrPublicGroupListRuleElementData);
                            break;
                        case ThroughAccountRuleElementData throughAccountRuleElementData:
                            FillThroughAccountRule(uiRule, throughAccountRuleElementData);
                            break;
                        case MoveToFolderRuleElementData moveToFolderRuleElementData:
                            FillMoveToFolderRule(uiRule, moveToFolderRuleElementData);
                            break;
                        case CategoriesListRuleElementData categoriesListRuleElementData:
                            FillCategoriesListRule(uiRule, categoriesListRuleElementData);
                            break;
                    }
                }

                // Every imported rule is created with these fixed values: scope across all
                // accounts, composed type and no file name.
                RuleScope scope = RuleScope.AllAccounts;
                RuleType type = RuleType.Composed;

                // Both the Sieve script and the serialized UIRule are stored, the latter together
                // with UIRule.SieveCodeVersion.
                string sieveScript = uiRule.ToSieve(RenriVel.Accounts.Rules.SieveConversionOptions.EmExtensions);
                string fileName = null;
                string contents = uiRule.Serialize();

                // Name and enabled state come straight from the source rule; the invocation is the
                // one chosen from the mandatory elements above.
                mailFilterManager.UserRules.CreateRule(
                        rule.Name,
                        rule.Enabled,
                        uiRule.invocation,
                        sieveScript,
                        scope,
                        fileName,
                        type,
                        contents,
                        UIRule.SieveCodeVersion);
            }
        }

        /// <summary>
        /// Each handled identifier turns on one word-match flag and copies the element's values
        /// into a new array for it; the handled identifiers from 505 upward set the unless variants
        /// instead. Unhandled identifiers leave the rule unchanged.
        /// </summary>
        private void FillStringListRule(UIRule rule, StringsListRuleElementData data)
        {
            switch (data.Identifier)
            {
                case 205:
                    rule.wordsInSubject = true;
                    rule.wordsInSubjectData = data.Values.ToArray();
                    break;
                case 206:
                    rule.wordsInBody = true;
                    rule.wordsInBodyData = data.Values.ToArray();
                    break;
                case 207:
                    rule.wordsInSubjectOrBody = true;
                    rule.wordsInSubjectOrBodyData = data.Values.ToArray();
                    break;
                case 232:
                    rule.wordsInHeader = true;
                    rule.wordsInHeaderData = data.Values.ToArray();
                    break;
                case 505:
                    rule.unlessWordsInSubject = true;
                    rule.unlessWordsInSubjectData = data.Values.ToArray();
                    break;
                case 506:
                    rule.unlessWordsInBody = true;
                    rule.unlessWordsInBodyData = data.Values.ToArray();
                    break;
                case 507:
                    rule.unlessWordsInSubjectOrBody = true;
                    rule.unlessWordsInSubjectOrBodyData = data.Values.ToArray();
                    break;
                case 531:
                    rule.unlessWordsInHeader = true;
                    rule.unlessWordsInHeaderData = data.Values.ToArray();
                    break;
            }
        }

        /// <summary>
        /// Flag-only elements: each handled identifier sets one boolean and carries no data.
        /// Identifiers listed with a bare break, such as 306 or 520, leave the rule as it is, the
        /// same outcome as an unknown identifier.
        /// </summary>
        private void FillSimpleRule(UIRule rule, SimpleRuleElementData data)
        {
            switch (data.Identifier)
            {
                case 200:
                    rule.meInTo = true;
                    break;
                case 201:
                    rule.sentOnlyToMe = true;
                    break;
                case 202:
                    rule.meNotInTo = true;
                    break;
                case 222:
                    rule.hasAttachment = true;
                    break;
                case 226:
                    rule.meInCc = true;
                    break;
                case 227:
                    rule.meInToOrCc = true;
                    break;
                case 301:
                    rule.deleteMail = true;
                    break;
                case 306:
                case 314:
                case 220:
                case 246:
                case 247:
                    break;
                case 322:
                    rule.terminateProcessing = true;
                    break;
                case 323:
                case 328:
                case 329:
                case 331:
                case 335:
                case 338:
                    break;
                case 330:
                    rule.permanentlyDeleteMail = true;
                    break;
                case 332:
                    rule.markAsRead = true;
                    break;
                case 500:
                    rule.unlessMeInTo = true;
                    break;
                case 501:
                    rule.unlessSentOnlyToMe = true;
                    break;
                case 502:
                    rule.unlessMeNotInTo = true;
                    break;
                case 522:
                    rule.unlessHasAttachment = true;
                    break;
                case 526:
                    rule.unlessMeInCc = true;
                    break;
                case 527:
                    rule.unlessMeInToOrCc = true;
                    break;
                case 520:
                case 538:
                    break;
            }
        }

        /// <summary>
        /// Copies both size bounds, for identifier 224 as a condition or 524 as an exception,
        /// converting each to int; any other identifier is ignored.
        /// </summary>
        private void FillSizeInSpecificRangeRule(UIRule composedRule, SizeInSpecificRangeRuleElementData data)
        {
            switch (data.Identifier)
            {
                case 224:
                    composedRule.withSize = true;
                    composedRule.withSizeMin = (int)data.MinSize;
                    composedRule.withSizeMax = (int)data.MaxSize;
                    break;
                case 524:
                    composedRule.unlessWithSize = true;
                    composedRule.unlessWithSizeMin = (int)data.MinSize;
                    composedRule.unlessWithSizeMax = (int)data.MaxSize;
                    break;
            }
        }

        /// <summary>
        /// Covers sender, recipient and forward targets, each as a flag plus the list built by
        /// GetMemberOrGroupData; that list is empty if no entry yields a usable name, and the flag
        /// is still set.
        /// </summary>
        private void FillPeopleOrPublicGroupListRule(UIRule rule, PeopleOrPublicGroupListRuleElementData data)
        {
            switch (data.Identifier)
            {
                case 203:
                    rule.fromPeople = true;
                    rule.fromPeopleData = GetMemberOrGroupData(data);
                    break;
                case 204:
                    rule.recipients = true;
                    rule.recipientsData = GetMemberOrGroupData(data);
                    break;
                case 503:
                    rule.unlessFromPeople = true;
                    rule.unlessFromPeopleData = GetMemberOrGroupData(data);
                    break;
                case 504:
                    rule.unlessRecipients = true;
                    rule.unlessRecipientsData = GetMemberOrGroupData(data);
                    break;
                case 302:
                    rule.forwardToPeople = true;
                    rule.forwardToPeopleData = GetMemberOrGroupData(data);
                    break;
                case 327:
                    rule.forwardToPeopleAsAttachment = true;
                    rule.forwardToPeopleAsAttachmentData = GetMemberOrGroupData(data);
                    break;
            }
        }

        private void FillMoveToFolderRule(UIRule rule, MoveToFolderRuleElementData data)
        {
            // The store's server name is passed on only when the folder entry carries a non-empty
            // database GUID; otherwise null is passed.
            string serverName = data.StoreEntryId.ServerShortName;

            if (data.FolderEntryId.DatabaseGuid == Guid.Empty)
            {
                serverName = null;
            }

            // Falls back to the raw folder name when there is no callback or it returns null; for
            // example, with no callback and FolderName "Archive", the move target becomes
            // "Archive".
            string folderPath = getFolderPath?.Invoke(serverName, data.FolderName) ?? data.FolderName;

            // Identifier 300 sets the move target and 313 the copy target; both use the same
            // resolved path.
            switch (data.Identifier)
            {
                case 300:
                    rule.moveToFolder = true;
                    rule.moveToFolderData = folderPath;
                    break;
                case 313:
                    rule.moveCopyToFolder = true;
                    rule.moveCopyToFolderData = folderPath;
                    break;
            }
        }

        /// <summary>
        /// Only identifier 307 is handled; it sets the add-categories flag and copies the category
        /// names.
        /// </summary>
        private void FillCategoriesListRule(UIRule rule, CategoriesListRuleElementData data)
        {
            switch (data.Identifier)
            {
                case 307:
                    rule.addCategories = true;
                    rule.addCategoriesData = data.Categories.ToArray();
                    break;
            }
        }

        /// <summary>
        /// Resolves each entry to a single string and drops null or empty results, keeping input
        /// order.
        /// </summary>
        private string[] GetMemberOrGroupData(PeopleOrPublicGroupListRuleElementData data)
        {
            return data.Values.Select(GetMemberOfGroup)
                              .Where(s => !string.IsNullOrEmpty(s))
                              .ToArray();
        }

        /// <summary>
        /// Entries with address type "EX" always use the display name; others prefer a non-empty
        /// email address and fall back to the display name. A missing display name yields an empty
        /// string, which GetMemberOrGroupData then removes.
        /// </summary>
        private string GetMemberOfGroup(PropertyValueArray propertyValue)
        {
            if (propertyValue.AddressType == "EX")
            {
                return propertyValue.DisplayName ?? string.Empty;
            }

            if (!propertyValue.EmailAddress.IsNullOrEmpty())
            {
                return propertyValue.EmailAddress;
            }

            return propertyValue.DisplayName ?? string.Empty;
        }

        /// <summary>
        /// Only identifier 238 is handled, copying the account name as the required account.
        /// </summary>
        private void FillThroughAccountRule(UIRule rule, ThroughAccountRuleElementData data)
        {
            switch (data.Identifier)
            {
                case 238:
                    rule.usingAccount = true;
                    rule.usingAccountData = data.AccountName;
                    break;
            }
        }
    }
}
