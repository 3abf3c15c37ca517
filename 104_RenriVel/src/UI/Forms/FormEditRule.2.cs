/*
 * Builds the choice lists for the rule editor and converts trigger selections to and from
 * `RuleInvocation` flags. `GetDefaultWhenOptions` picks the initial trigger selection, and
 * `WhenOptionsToInvocation` folds a selection back into one flags value, with `OnReceive` as the
 * fallback when nothing maps. The condition, operator, action and exception lists hold `ComboItem`
 * entries, each pairing an enum value with a localized label. Server support checks filter the
 * condition, action and exception lists. Every list is cached in a form field after its first
 * build, so later calls return the same list instance instead of a new one.
 */
using RenriVel.Accounts.Rules;
using RenriVel.Collections;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.MSGraph;
using RenriVel.Resources;
using RenriVel.Storage.Rule;

namespace RenriVel.UI.Forms
{
    using UI = RenriVel.Resources.UI;

    public partial class FormEditRule : BorderlessBaseForm
    {
        /// <summary>
        /// Chooses the trigger options preselected in the editor.
        /// </summary>
        private IEnumerable<WhenOption> GetDefaultWhenOptions()
        {
            // With an account set, the result is one element holding `WhenOption`'s zero value,
            // and `defaultInvocation` is ignored.
            if (account != null)
                return [default(WhenOption)];

            // Without an account, the options come from `defaultInvocation`. If none of its
            // checked flags are set, the sequence falls back to the single option `OnReceive`.
            return InvocationToWhenOptions(defaultInvocation).DefaultIfEmpty(WhenOption.OnReceive);
        }

        /// <summary>
        /// Lazy iterator: the flags are tested only when the caller enumerates. Options are yielded
        /// in this fixed order, whatever order the flags were combined in. For example, `Manual |
        /// OnReceive` yields `OnReceive`, then `ManuallyRun`. Flags with no matching check here
        /// produce no option.
        /// </summary>
        private static IEnumerable<WhenOption> InvocationToWhenOptions(RuleInvocation invocation)
        {
            if (invocation.HasFlag(RuleInvocation.OnReceive))
                yield return WhenOption.OnReceive;

            if (invocation.HasFlag(RuleInvocation.OnSend))
                yield return WhenOption.OnSend;

            if (invocation.HasFlag(RuleInvocation.Every10Minutes))
                yield return WhenOption.Every10Minutes;

            if (invocation.HasFlag(RuleInvocation.Manual))
                yield return WhenOption.ManuallyRun;

            if (invocation.HasFlag(RuleInvocation.OnArchive))
                yield return WhenOption.Archiving;
        }

        /// <summary>
        /// Inverse of `InvocationToWhenOptions`: each selected option ORs its flag into the result.
        /// Duplicate options are harmless because OR is idempotent.
        /// </summary>
        private static RuleInvocation WhenOptionsToInvocation(IEnumerable<WhenOption> options)
        {
            RuleInvocation result = default;

            foreach (var option in options)
            {
                // An unrecognized option maps to the default value and so adds no bit.
                result |= option switch
                {
                    WhenOption.OnReceive => RuleInvocation.OnReceive,
                    WhenOption.OnSend => RuleInvocation.OnSend,
                    WhenOption.Every10Minutes => RuleInvocation.Every10Minutes,
                    WhenOption.ManuallyRun => RuleInvocation.Manual,
                    WhenOption.Archiving => RuleInvocation.OnArchive,
                    _ => default
                };
            }

            // An empty or fully unrecognized selection never yields an empty invocation; it
            // becomes `OnReceive`. For example, `[OnSend, Archiving]` gives `OnSend | OnArchive`,
            // while `[]` gives `OnReceive`.
            return result == default ? RuleInvocation.OnReceive : result;
        }

        /// <summary>
        /// Builds the condition-type list. The call order below is the order entries appear in, and
        /// unsupported types are left out, so the list can be shorter than the calls or even empty.
        /// </summary>
        private BindableList<object> CreateConditionItems()
        {
            BindableList<object> items = [];

            // Local function that appends to the captured `items` list only after the server
            // support check passes.
            void AddCondition(ConditionType ct, string label)
            {
                if (IsConditionSupportedByServer(ct))
                    items.Add(new ComboItem<ConditionType>(ct, label));
            }

            AddCondition(ConditionType.Subject, UI_base.Subject);
            AddCondition(ConditionType.WordsInSubjectOrBody, UI.Rules.ConditionSubjectOrBody);
            AddCondition(ConditionType.From, UI_base.From);
            AddCondition(ConditionType.To, UI_base.To);
            AddCondition(ConditionType.CC, UI_base.Cc);
            AddCondition(ConditionType.RecipientsToOrCc, UI.Rules.ConditionRecipientsToOrCc);
            AddCondition(ConditionType.Body, UI_base.Body);
            AddCondition(ConditionType.Header, UI.Rules.ConditionHeader);
            AddCondition(ConditionType.Date, UI_base.Date);
            AddCondition(ConditionType.AgeInDays, UI.Rules.ConditionAgeInDays);
            AddCondition(ConditionType.Attachment, UI_base.Attachment);
            AddCondition(ConditionType.Tag, UI_base.Tag);
            // The `Category` condition is labelled with the `Classification` resource string.
            AddCondition(ConditionType.Category, UI_base.Classification);
            AddCondition(ConditionType.Importance, UI.Rules.ConditionImportance);
            AddCondition(ConditionType.Size, UI.Rules.ConditionSizeInKB);
            AddCondition(ConditionType.Invitation, UI.Rules.ConditionInvitation);
            AddCondition(ConditionType.Status, UI_base.Status);

            return items;
        }

        /// <summary>
        /// Returns the condition list, building it on the first call.
        /// </summary>
        private BindableList<object> GetConditionItems()
        {
            // `??=` assigns only while the field is null, so the support checks run once and every
            // later call returns the same instance.
            return cachedConditionItems ??= CreateConditionItems();
        }

        /// <summary>
        /// Returns the operator choices valid for one condition type. Results are cached in
        /// `cachedOperatorItems`, keyed by condition type alone.
        /// </summary>
        private BindableList<object> GetOperatorsForCondition(ConditionType conditionType)
        {
            // On a cache hit the earlier list is returned as is, including any account-dependent
            // choice made when it was built.
            if (cachedOperatorItems.TryGetValue(conditionType, out var cached))
                return cached;

            BindableList<object> list = [];

            switch (conditionType)
            {
                // This guarded case must come before the plain `Subject` case: switch sections are
                // tried in order, and the unguarded `Subject` case would otherwise match first.
                // For Exchange or Graph accounts, `Subject` offers only `Contains`.
                case ConditionType.Subject when account is ExchangeAccount or MSGraphAccount:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains));
                    break;

                case ConditionType.Subject:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContain, UI.Rules.OperatorDoesntContain));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Is, UI.Rules.OperatorIs));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Isnt, UI.Rules.OperatorIsnt));
                    list.Add(new ComboItem<OperatorType>(OperatorType.BeginsWith, UI.Rules.OperatorBeginsWith));
                    list.Add(new ComboItem<OperatorType>(OperatorType.EndsWith, UI.Rules.OperatorEndsWith));
                    break;

                case ConditionType.Body:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContain, UI.Rules.OperatorDoesntContain));
                    break;

                case ConditionType.Header:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContain, UI.Rules.OperatorDoesntContain));
                    break;

                // `From`, `To` and `CC` share one list of ten operators, covering text matching,
                // address-book membership and the user's own name.
                case ConditionType.From:
                case ConditionType.To:
                case ConditionType.CC:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Is, UI.Rules.OperatorIs));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Isnt, UI.Rules.OperatorIsnt));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContain, UI.Rules.OperatorDoesntContain));
                    list.Add(new ComboItem<OperatorType>(OperatorType.BeginsWith, UI.Rules.OperatorBeginsWith));
                    list.Add(new ComboItem<OperatorType>(OperatorType.EndsWith, UI.Rules.OperatorEndsWith));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsInAddressBook, UI.Rules.OperatorIsInAddressBook));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsntInAddressBook, UI.Rules.OperatorIsntInAddressBook));
                    list.Add(new ComboItem<OperatorType>(OperatorType.ContainsMyName, UI.Rules.OperatorContainsMyName));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContainMyName, UI.Rules.OperatorDoesntContainMyName));
                    break;

                // Same ten operators as the sender/recipient case, plus `IsSentOnlyToMe`, for
                // eleven entries.
                case ConditionType.RecipientsToOrCc:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Is, UI.Rules.OperatorIs));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Isnt, UI.Rules.OperatorIsnt));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContain, UI.Rules.OperatorDoesntContain));
                    list.Add(new ComboItem<OperatorType>(OperatorType.BeginsWith, UI.Rules.OperatorBeginsWith));
                    list.Add(new ComboItem<OperatorType>(OperatorType.EndsWith, UI.Rules.OperatorEndsWith));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsInAddressBook, UI.Rules.OperatorIsInAddressBook));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsntInAddressBook, UI.Rules.OperatorIsntInAddressBook));
                    list.Add(new ComboItem<OperatorType>(OperatorType.ContainsMyName, UI.Rules.OperatorContainsMyName));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContainMyName, UI.Rules.OperatorDoesntContainMyName));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsSentOnlyToMe, UI.Rules.OperatorContainsOnlyMyName));
                    break;

                // The item values are the attachment-specific operators, even though the labels
                // are the generic has/doesn't-have strings.
                case ConditionType.Attachment:
                    list.Add(new ComboItem<OperatorType>(OperatorType.HasAttachment, UI.Rules.OperatorHas));
                    list.Add(new ComboItem<OperatorType>(OperatorType.NoAttachment, UI.Rules.OperatorDoesntHave));
                    break;

                case ConditionType.Tag:
                case ConditionType.Category:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Has, UI.Rules.OperatorHas));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntHave, UI.Rules.OperatorDoesntHave));
                    break;

                case ConditionType.Importance:
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsHigh, UI.Rules.OperatorIsHigh));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsLow, UI.Rules.OperatorIsLow));
                    break;

                // Reuses the generic is/isn't labels, but stores the invitation-specific operators
                // as the values.
                case ConditionType.Invitation:
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsInvitation, UI.Rules.OperatorIs));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsNotInvitation, UI.Rules.OperatorIsnt));
                    break;

                case ConditionType.Status:
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsRead, UI.Rules.OperatorIsRead));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsUnread, UI.Rules.OperatorIsUnread));
                    break;

                case ConditionType.WordsInSubjectOrBody:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains));
                    list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContain, UI.Rules.OperatorDoesntContain));
                    break;

                case ConditionType.Date:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Is, UI.Rules.OperatorIs));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Isnt, UI.Rules.OperatorIsnt));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsBefore, UI.Rules.OperatorIsBefore));
                    list.Add(new ComboItem<OperatorType>(OperatorType.IsAfter, UI.Rules.OperatorIsAfter));
                    break;

                case ConditionType.Size:
                    list.Add(new ComboItem<OperatorType>(OperatorType.GreaterThan, UI.Rules.OperatorIsGreaterThan));
                    list.Add(new ComboItem<OperatorType>(OperatorType.LessThan, UI.Rules.OperatorIsLessThan));
                    break;

                // Unlike `Size`, age in days also allows an exact match (`Is`), giving three
                // entries.
                case ConditionType.AgeInDays:
                    list.Add(new ComboItem<OperatorType>(OperatorType.GreaterThan, UI.Rules.OperatorIsGreaterThan));
                    list.Add(new ComboItem<OperatorType>(OperatorType.LessThan, UI.Rules.OperatorIsLessThan));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Is, UI.Rules.OperatorIs));
                    break;

                // Any condition type not listed above falls back to `Is` and `Isnt`.
                default:
                    list.Add(new ComboItem<OperatorType>(OperatorType.Is, UI.Rules.OperatorIs));
                    list.Add(new ComboItem<OperatorType>(OperatorType.Isnt, UI.Rules.OperatorIsnt));
                    break;
            }

            // Stored before returning, so the next request for this type is served from the cache.
            cachedOperatorItems[conditionType] = list;
            return list;
        }

        /// <summary>
        /// Returns the operator choices for an exception type. Some types reuse the condition
        /// operator lists; others build their own lists, which are cached in
        /// `cachedExceptionOperatorItems`.
        /// </summary>
        private BindableList<object> GetOperatorsForException(ExceptionType exceptionType)
        {
            if (cachedExceptionOperatorItems.TryGetValue(exceptionType, out var cached))
                return cached;

            // The delegating cases below return the exact list instance cached for the matching
            // condition type. They store nothing in the exception cache, so both combos share one
            // list, and an Exchange or Graph `Subject` exception also gets only `Contains`.
            switch (exceptionType)
            {
                case ExceptionType.Subject:
                    return GetOperatorsForCondition(ConditionType.Subject);

                case ExceptionType.Body:
                    return GetOperatorsForCondition(ConditionType.Body);

                case ExceptionType.SubjectOrBody:
                    return GetOperatorsForCondition(ConditionType.WordsInSubjectOrBody);

                case ExceptionType.Header:
                    return GetOperatorsForCondition(ConditionType.Header);

                case ExceptionType.Size:
                    return GetOperatorsForCondition(ConditionType.Size);

                // `HasAttachment` reuses the `Attachment` condition operators, so it offers both
                // the has and the doesn't-have choices.
                case ExceptionType.HasAttachment:
                    return GetOperatorsForCondition(ConditionType.Attachment);

                // Sender and recipient exceptions start from six text operators; address-book
                // operators are not offered here.
                case ExceptionType.From:
                case ExceptionType.To:
                case ExceptionType.CC:
                    {
                        BindableList<object> list = [
                            new ComboItem<OperatorType>(OperatorType.Is, UI.Rules.OperatorIs),
                            new ComboItem<OperatorType>(OperatorType.Isnt, UI.Rules.OperatorIsnt),
                            new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains),
                            new ComboItem<OperatorType>(OperatorType.DoesntContain, UI.Rules.OperatorDoesntContain),
                            new ComboItem<OperatorType>(OperatorType.BeginsWith, UI.Rules.OperatorBeginsWith),
                            new ComboItem<OperatorType>(OperatorType.EndsWith, UI.Rules.OperatorEndsWith)
                        ];

                        // `To` and `CC` add `ContainsMyName`, so `From` ends with 6 entries and
                        // `CC` with 7.
                        if (exceptionType is ExceptionType.To or ExceptionType.CC)
                            list.Add(new ComboItem<OperatorType>(OperatorType.ContainsMyName, UI.Rules.OperatorContainsMyName));

                        // Only `To` adds `DoesntContainMyName`, bringing it to 8 entries.
                        if (exceptionType is ExceptionType.To)
                            list.Add(new ComboItem<OperatorType>(OperatorType.DoesntContainMyName, UI.Rules.OperatorDoesntContainMyName));

                        // Cached per exception type, so `To` and `CC` each keep their own
                        // separately built list.
                        cachedExceptionOperatorItems[exceptionType] = list;
                        return list;
                    }

                // The combined recipients exception offers the six text operators plus
                // `ContainsMyName` and `IsSentOnlyToMe`, for 8 entries. Unlike the condition
                // version, it has no address-book or `DoesntContainMyName` choices.
                case ExceptionType.RecipientsToOrCc:
                    {
                        BindableList<object> list =
                        [
                            new ComboItem<OperatorType>(OperatorType.Is, UI.Rules.OperatorIs),
                            new ComboItem<OperatorType>(OperatorType.Isnt, UI.Rules.OperatorIsnt),
                            new ComboItem<OperatorType>(OperatorType.Contains, UI.Rules.OperatorContains),
                            new ComboItem<OperatorType>(OperatorType.DoesntContain, UI.Rules.OperatorDoesntContain),
                            new ComboItem<OperatorType>(OperatorType.BeginsWith, UI.Rules.OperatorBeginsWith),
                            new ComboItem<OperatorType>(OperatorType.EndsWith, UI.Rules.OperatorEndsWith),
                            new ComboItem<OperatorType>(OperatorType.ContainsMyName, UI.Rules.OperatorContainsMyName),
                            new ComboItem<OperatorType>(OperatorType.IsSentOnlyToMe, UI.Rules.OperatorContainsOnlyMyName)
                        ];

                        cachedExceptionOperatorItems[exceptionType] = list;
                        return list;
                    }
            }

            // Any exception type not handled above gets a new empty list on each call, and nothing
            // is cached for it.
            return [];
        }

        /// <summary>
        /// Builds the action list in the order of the calls below, leaving out actions that fail
        /// the server support check.
        /// </summary>
        private BindableList<object> CreateActionItems()
        {
            BindableList<object> items = [];

            // Same filtering pattern as the condition list, checked against
            // `IsActionSupportedByServer`.
            void AddAction(ActionType at, string label)
            {
                if (IsActionSupportedByServer(at))
                    items.Add(new ComboItem<ActionType>(at, label));
            }

            AddAction(ActionType.MoveToFolder, UI.Rules.ActionMoveToFolder);
            AddAction(ActionType.CopyToFolder, UI.Rules.ActionCopyToFolder);
            AddAction(ActionType.DeleteMessage, UI.Rules.ActionDeleteMessage);
            AddAction(ActionType.PermanentlyDeleteMessage, UI.Rules.ActionPermanentlyDeleteMessage);
            AddAction(ActionType.MarkAsRead, UI.Rules.ActionMarkAsRead);
            AddAction(ActionType.MarkAsFlagged, UI.Rules.ActionMarkAsFlagged);
            // `Pin` takes its label from the shared base resources rather than the rule-specific
            // set.
            AddAction(ActionType.Pin, UI_base.Pin);
            AddAction(ActionType.ForwardTo, UI.Rules.ActionForwardTo);
            AddAction(ActionType.ForwardToAsAttachment, UI.Rules.ActionForwardToAsAttachment);
            AddAction(ActionType.StopProcessing, UI.Rules.ActionStopProcessing);
            AddAction(ActionType.MoveToJunk, UI.Rules.ActionMoveToJunk);
            AddAction(ActionType.AddTag, UI.Rules.ActionAddTag);
            AddAction(ActionType.RemoveTag, UI.Rules.ActionRemoveTag);
            AddAction(ActionType.HideTag, UI.Rules.ActionHideTag);
            AddAction(ActionType.PlaySound, UI.Rules.ActionPlaySound);
            AddAction(ActionType.PrefixSubject, UI.Rules.ActionAddTextBeforeSubject);
            AddAction(ActionType.PostfixSubject, UI.Rules.ActionAddTextAfterSubject);
            AddAction(ActionType.Archive, UI.Rules.ActionArchive);
            AddAction(ActionType.AddNote, UI.Rules.ActionAddNote);
            AddAction(ActionType.SkipNotification, UI.Rules.ActionSkipNotification);

            return items;
        }

        /// <summary>
        /// Returns the action list, building it once and caching it in `cachedActionItems`.
        /// </summary>
        private BindableList<object> GetActionItems()
        {
            // As with the conditions, the list is built only while the field is null and then
            // reused.
            return cachedActionItems ??= CreateActionItems();
        }

        /// <summary>
        /// Builds the exception-type list, filtered by server support. It has ten candidates, fewer
        /// than the conditions.
        /// </summary>
        private BindableList<object> CreateExceptionItems()
        {
            BindableList<object> items = [];

            // Appends an entry only when `IsExceptionSupportedByServer` accepts the type.
            void AddException(ExceptionType et, string label)
            {
                if (IsExceptionSupportedByServer(et))
                    items.Add(new ComboItem<ExceptionType>(et, label));
            }

            AddException(ExceptionType.Subject, UI_base.Subject);
            AddException(ExceptionType.From, UI_base.From);
            AddException(ExceptionType.To, UI_base.To);
            AddException(ExceptionType.CC, UI_base.Cc);
            // Recipients and header exceptions reuse the condition labels, while subject-or-body
            // has its own exception label.
            AddException(ExceptionType.RecipientsToOrCc, UI.Rules.ConditionRecipientsToOrCc);
            AddException(ExceptionType.Body, UI_base.Body);
            AddException(ExceptionType.SubjectOrBody, UI.Rules.ExceptionSubjectOrBody);
            AddException(ExceptionType.Header, UI.Rules.ConditionHeader);
            AddException(ExceptionType.Size, UI_base.Size);
            AddException(ExceptionType.HasAttachment, UI_base.Attachment);

            return items;
        }

        /// <summary>
        /// Returns the exception list, building it on the first call.
        /// </summary>
        private BindableList<object> GetExceptionItems()
        {
            // After the first call, the cached instance in `cachedExceptionItems` is returned
            // without repeating the support checks.
            return cachedExceptionItems ??= CreateExceptionItems();
        }
    }
}
