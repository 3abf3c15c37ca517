/*
 * Nested helper types for the rule editor form. They cover category combo boxes scoped to a set of
 * accounts, option items, a multi-select account combo box, a record of which condition, action
 * and exception kinds an editor allows, and the enums that name those kinds.
 * GetSharedCategoryNames finds the regular category names that every distinct account has in
 * common. ScopeComboBoxWithOptions rebuilds its text whenever its caption settings change and
 * shows a configured caption once every row is selected. Option items store their payload in
 * Value, so selected accounts or timing choices can be read back from it.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.Filters;
using RenriVel.Filters.UI;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace RenriVel.UI.Forms
{
    public partial class FormEditRule : BorderlessBaseForm
    {
        private partial class RuleScopeCategoryComboBox : ComboBoxCategory
        {
            /// <summary>
            /// Returns the regular, non-empty category names found in every distinct account,
            /// compared case-insensitively. For example, accounts with {Work, Home} and {work,
            /// Travel} give {Work}.
            /// </summary>
            private static HashSet<string> GetSharedCategoryNames(IEnumerable<IAccount> accounts, ItemType parentType)
            {
                // Null accounts are dropped, and accounts sharing a ConfigurationUID are kept
                // once, so the same configuration is not intersected twice.
                var scopedAccounts = accounts
                    .Where(static account => account != null)
                    .DistinctBy(static account => account.Configuration.ConfigurationUID)
                    .ToArray();

                // With no usable accounts, an empty set is returned rather than null.
                if (scopedAccounts.Length == 0)
                    return new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                // Null marks that no account has been processed yet. The first account's set seeds
                // the intersection, because starting from an empty set would always give an empty
                // result.
                HashSet<string> sharedCategoryNames = null;

                foreach (var account in scopedAccounts)
                {
                    // Each account is queried on its own with an empty string array. Only Regular
                    // entries that have a name are counted, so NoCategory and other special
                    // entries never reach the result.
                    var categoryNames = CommonOperations
                        .GetUICategories(parentType, Array.Empty<string>(), [account]).ToList()
                        .Where(static category => category.Type == UICategory.UICategoryType.Regular &&
                                                 !string.IsNullOrEmpty(category.CategoryName))
                        .Select(static category => category.CategoryName)
                        .ToHashSet(StringComparer.OrdinalIgnoreCase);

                    // Intersect keeps the spelling from the running set, so {"Work", "Home"}
                    // intersected with {"work"} stays {"Work"}. The result is rebuilt as a
                    // case-insensitive set for the next account.
                    sharedCategoryNames = sharedCategoryNames == null
                        ? categoryNames
                        : sharedCategoryNames.Intersect(categoryNames, StringComparer.OrdinalIgnoreCase).ToHashSet(StringComparer.OrdinalIgnoreCase);
                }

                return sharedCategoryNames ?? new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Wraps a bare category name as a checkable item. Id and DisplayName are the same
            /// string, and the item is always enabled.
            /// </summary>
            private sealed class TransientCategoryItem : IUICheckableItem
            {
                public TransientCategoryItem(string name)
                {
                    Id = name;
                    DisplayName = name;
                }

                public UICheckState State { get; set; }
                public string Id { get; }
                public string DisplayName { get; }
                public bool Enabled => true;
            }

            /// <summary>
            /// A fixed entry whose Id is the literal "__custom__" and whose label is the localized
            /// Custom text followed by an ellipsis. Code reading selections can tell it apart from
            /// real categories by that Id.
            /// </summary>
            private sealed class CustomCategoryOptionItem : IUICheckableItem
            {
                public UICheckState State { get; set; }
                public string Id => "__custom__";
                public string DisplayName => RenriVel.Resources.UI.Forms.Custom + "…";
                public bool Enabled => true;
            }
        }

        /// <summary>
        /// Shows the same category list as its base, except that the NoCategory entry is removed
        /// after each reload.
        /// </summary>
        private class RuleActionCategoryComboBox : RuleScopeCategoryComboBox
        {
            public RuleActionCategoryComboBox(IEnumerable<IAccount> accounts, ItemType parentType)
                : base(accounts, parentType, null, true)
            {
            }

            public override void ReloadSource()
            {
                // The base reload runs first because it fills items, which RemoveSelectNoneOption
                // then edits. Reversing the order would let the reload bring the entry back.
                base.ReloadSource();
                RemoveSelectNoneOption();
            }

            /// <summary>
            /// Items may be null before anything is loaded, and the null-conditional turns that
            /// case into a no-op.
            /// </summary>
            private void RemoveSelectNoneOption()
            {
                // Only the first NoCategory entry is removed.
                var selectNoneItem = items?.OfType<UICategory>().FirstOrDefault(static item => item.Type == UICategory.UICategoryType.NoCategory);

                if (selectNoneItem != null)
                    items.Remove(selectNoneItem);
            }
        }

        /// <summary>
        /// Pairs a WhenOption with caller-supplied display text. The value is boxed into Value and
        /// read back through WhenOptionValue, whose cast fails if Value later holds another type.
        /// </summary>
        private class WhenOptionItem : ComboBoxWithOptions.OptionItem
        {
            private readonly string displayText;

            public WhenOptionItem(WhenOption value, string displayText, bool selected = false)
            {
                Value = value;
                this.displayText = displayText;
                Selected = selected;
            }

            public override string DisplayText => displayText;
            public WhenOption WhenOptionValue => (WhenOption)Value;
        }

        /// <summary>
        /// Value is set to the account itself, so the selected options of ScopeComboBoxWithOptions
        /// are IAccount instances.
        /// </summary>
        private class ScopeOptionItem : ComboBoxWithOptions.OptionItem
        {
            public ScopeOptionItem(IAccount account, bool selected = false)
            {
                Account = account;
                Value = account;
                Selected = selected;
            }

            public IAccount Account { get; }
            public override string DisplayText => Account.Configuration.AccountName;
        }

        /// <summary>
        /// Adds the protocol name in parentheses, so account "Home" with protocol "IMAP" shows
        /// "Home (IMAP)".
        /// </summary>
        private class ScopeOptionItemWithProtocol(IAccount account, bool selected = false) : ScopeOptionItem(account, selected)
        {
            public override string DisplayText => Account.Configuration.AccountName + " (" + Account.Configuration.ProtocolName + ")";
        }

        private class ScopeComboBoxWithOptions : RenriVel.Common.UI.Controls.ComboBoxWithOptions
        {
            /// <summary>
            /// Stays empty until ConfigureAllAccountsCaption sets it, so an unconfigured box shows
            /// blank text when every row is selected.
            /// </summary>
            private string allAccountsText = string.Empty;
            private bool showAllAccountsCaption = true;

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            internal bool ShowAllAccountsCaption
            {
                get => showAllAccountsCaption;
                set
                {
                    // Assigning the current value returns early and skips the text refresh.
                    if (showAllAccountsCaption == value)
                        return;

                    showAllAccountsCaption = value;
                    SetTextFromFocusedItem();
                }
            }

            internal void ConfigureAllAccountsCaption(string value)
            {
                allAccountsText = value;
                SetTextFromFocusedItem();
            }

            /// <summary>
            /// Text is empty when no accounts are selected. It is the configured caption when the
            /// caption is enabled and the selected count equals the grid row count; otherwise it
            /// joins the account names. With 3 rows, selecting A and B gives "A, B", while
            /// selecting all 3 gives allAccountsText.
            /// </summary>
            protected override void SetTextFromFocusedItem()
            {
                var accounts = SelectedOptions.OfType<RenriVel.Accounts.IAccount>().ToArray();

                if (accounts.Length == 0)
                {
                    Text = string.Empty;
                    return;
                }

                Text = showAllAccountsCaption && accounts.Length == DataGrid.ItemsCount
                    ? allAccountsText
                    : string.Join(", ", accounts.Select(static a => a.Configuration.AccountName));
            }
        }

        /// <summary>
        /// Describes what one rule editor permits. The constructor copies each sequence into a
        /// HashSet, which drops duplicates and separates the sets from the caller's collections.
        /// EditableName defaults to true and can only be set in an object initializer.
        /// </summary>
        private class RuleEditorOptions
        {
            public bool EditableName { get; init; } = true;

            public RuleEditorOptions(
                IEnumerable<ConditionType> supportedConditions,
                IEnumerable<ActionType> supportedActions,
                IEnumerable<ExceptionType> supportedExceptions)
            {
                SupportedConditions = supportedConditions.ToHashSet();
                SupportedActions = supportedActions.ToHashSet();
                SupportedExceptions = supportedExceptions.ToHashSet();
            }

            public HashSet<ConditionType> SupportedConditions { get; }
            public HashSet<ActionType> SupportedActions { get; }
            public HashSet<ExceptionType> SupportedExceptions { get; }
        }

        /// <summary>
        /// Condition kinds that RuleEditorOptions.SupportedConditions can list.
        /// </summary>
        internal enum ConditionType
        {
            Subject,
            From,
            To,
            CC,
            Body,
            Header,

            Date,
            AgeInDays,
            Attachment,
            Tag,
            Category,
            Importance,
            Size,
            Invitation,
            Status,
            WordsInSubjectOrBody,
            RecipientsToOrCc
        }

        /// <summary>
        /// Action kinds that RuleEditorOptions.SupportedActions can list.
        /// </summary>
        internal enum ActionType
        {
            MoveToFolder,
            CopyToFolder,
            DeleteMessage,
            PermanentlyDeleteMessage,
            MarkAsRead,
            MarkAsFlagged,
            Pin,
            ForwardTo,
            ForwardToAsAttachment,
            StopProcessing,
            MoveToJunk,
            AddTag,
            RemoveTag,
            HideTag,
            PlaySound,
            PrefixSubject,
            PostfixSubject,
            Archive,
            AddNote,
            SkipNotification
        }

        /// <summary>
        /// Exception kinds, a separate and smaller set than the conditions, which includes
        /// SubjectOrBody and HasAttachment.
        /// </summary>
        internal enum ExceptionType
        {
            Subject,
            From,
            To,
            CC,

            RecipientsToOrCc,
            Body,
            SubjectOrBody,
            Header,

            Size,
            HasAttachment
        }

        /// <summary>
        /// Comparison operators, ranging from text matches to address book checks, state tests and
        /// date or numeric comparisons.
        /// </summary>
        internal enum OperatorType
        {
            Contains,
            DoesntContain,
            Is,
            Isnt,

            Has,
            DoesntHave,
            BeginsWith,
            EndsWith,

            IsInAddressBook,
            IsntInAddressBook,

            ContainsMyName,
            DoesntContainMyName,
            HasAttachment,
            NoAttachment,
            IsHigh,
            IsLow,
            IsNormal,
            IsInvitation,
            IsNotInvitation,
            IsRead,
            IsUnread,
            IsSentOnlyToMe,
            IsMeInToOrCc,

            IsBefore,
            IsAfter,
            GreaterThan,
            LessThan
        }

        /// <summary>
        /// When a rule runs; WhenOptionItem pairs each value with display text.
        /// </summary>
        private enum WhenOption
        {
            OnReceive,
            OnSend,
            Every10Minutes,
            ManuallyRun,
            Archiving
        }
    }
}
