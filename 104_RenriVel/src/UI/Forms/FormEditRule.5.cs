/*
 * Fills the rule editor from a stored rule and resets it to an empty state. deserializeComposeRule
 * builds composedRule from existingRule. LoadRule then calls Clear and LoadFromRule, which push
 * composedRule's name, match mode, when-options, scope and flag/data pairs into condition, action
 * and exception rows. Rows are created through the AddXxxRowWithData helpers, which add a row and
 * then fill its value control from a string. Layout is suspended around each batch,
 * suppressScopeRefresh is held true while the when-options and scope combo are rebuilt, and
 * ResetChangeTracking runs last so the loaded state becomes the baseline for change detection.
 */
using RenriVel.Accounts.Rules;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Common.UI.Themes;
using RenriVel.Filters.UserRules;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Rule;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using System.Globalization;

namespace RenriVel.UI.Forms
{
    public partial class FormEditRule : BorderlessBaseForm
    {
        /// <summary>
        /// Sets up an exception row for a given type. It selects the exception in the first combo,
        /// fills the operator combo with the operators allowed for that type and shows or hides
        /// that combo. If the type has no operators, no operator is selected and the value control
        /// is left as it is. Otherwise the requested operator is selected, or the first one when
        /// none is given. The value control is rebuilt only after that, so it sees the final
        /// operator selection.
        /// </summary>
        private void InitializeExceptionRow(ExceptionRow row, ExceptionType exceptionType, OperatorType? operatorType = default)
        {
            SelectComboItemByValue(row.ExceptionCombo, exceptionType);

            var operators = GetOperatorsForException(exceptionType);
            SetComboItems(row.OperatorCombo, operators);

            UpdateExceptionOperatorComboVisibility(row, operators);

            if (operators.Count > 0)
            {
                if (operatorType.HasValue)
                {
                    SelectComboItemByValue(row.OperatorCombo, operatorType.Value);
                }
                else
                {
                    row.OperatorCombo.SelectedIndex = 0;
                }

                UpdateExceptionValueControl(row, exceptionType);
            }
        }

        /// <summary>
        /// Takes one exception row out of the table layout and closes the gap it leaves. The row
        /// must still be in exceptionRows when this runs, because RowCount is set to
        /// exceptionRows.Count - 1. For example, with three rows and rowIndex 1, controls in row 2
        /// move to row 1, row style 1 is removed and RowCount becomes 2.
        /// </summary>
        private void RemoveExceptionRowControls(ExceptionRow row, int rowIndex)
        {
            panel_Exceptions.SuspendLayout();

            panel_Exceptions.Controls.Remove(row.ExceptionCombo);
            panel_Exceptions.Controls.Remove(row.OperatorCombo);
            // A row may have no value control (for example an exception that takes no value), so
            // it is removed only when present.
            if (row.ValueControl != null)
                panel_Exceptions.Controls.Remove(row.ValueControl);
            panel_Exceptions.Controls.Remove(row.RemoveButton);

            // SetRow only changes a cell position and does not add or remove controls, so changing
            // it inside this loop is fine.
            foreach (Control ctrl in panel_Exceptions.Controls)
            {
                int ctrlRow = panel_Exceptions.GetRow(ctrl);
                if (ctrlRow > rowIndex)
                    panel_Exceptions.SetRow(ctrl, ctrlRow - 1);
            }

            // The guard skips the style removal when the panel has fewer row styles than rows,
            // which would otherwise throw.
            if (rowIndex < panel_Exceptions.RowStyles.Count)
                panel_Exceptions.RowStyles.RemoveAt(rowIndex);

            panel_Exceptions.RowCount = exceptionRows.Count - 1;
            panel_Exceptions.ResumeLayout();
        }

        private static bool IsExceptionWithoutValue(ExceptionType exceptionType)
        {
            // HasAttachment is the only exception type that takes no value.
            return exceptionType is ExceptionType.HasAttachment;
        }

        /// <summary>
        /// Builds composedRule from existingRule, then copies the active flag and name. For a
        /// LocalRule it also keeps the scope and account id. usingAccount is true only for
        /// RuleScope.SpecifiedAccount, so any other scope is loaded as all accounts.
        /// </summary>
        private void deserializeComposeRule()
        {
            composedRule = UIRule.CreateFromComposer(existingRule, Program.ErrorReporterFactory);
            composedRule.active = existingRule.Active;
            composedRule.name = existingRule.Name;

            if (existingRule is LocalRule localRule)
            {
                loadedLocalRuleScope = localRule.Scope;
                composedRule.usingAccount = localRule.Scope == RuleScope.SpecifiedAccount;
                composedRule.usingAccountData = localRule.AccountId;
            }

            // The rule starts with dataEntered false, so nothing counts as typed by the user yet.
            composedRule.dataEntered = false;
        }

        /// <summary>
        /// Copies composedRule into the form controls. The caller must set composedRule first, and
        /// the rows are expected to be empty, since every Load* method only adds rows.
        /// </summary>
        private void LoadFromRule()
        {
            scopeChangedByUser = false;
            text_Name.Text = composedRule.name;
            // When match mode isn't supported, All is forced so the radios never show an
            // unsupported Any choice.
            if (SupportsConditionMatchMode())
            {
                radio_MatchAny.Checked = composedRule.matchAnyConditions;
                radio_MatchAll.Checked = !composedRule.matchAnyConditions;
            }
            else
            {
                radio_MatchAll.Checked = true;
            }

            SuspendLayout();
            scrollPanel_Content.SuspendLayout();
            // Held true while the when-options and scope combo are rebuilt. The finally block
            // lowers it even if either call throws.
            suppressScopeRefresh = true;

            try
            {
                SetWhenOptions(CreateWhenOptions(InvocationToWhenOptions(composedRule.invocation)));
                // A rule without an account restriction shows every account as selected. Otherwise
                // the saved usingAccountData is parsed into the selected ids.
                InitializeScopeCombo(!composedRule.usingAccount ?
                    GetAllScopeAccountIds() :
                    ParseScopeAccountIds(composedRule.usingAccountData));
            }
            finally
            {
                suppressScopeRefresh = false;
            }

            // Rows are loaded after the scope is set. Conditions, actions and exceptions are each
            // filled in a fixed order decided by the flags, not by the order the user first
            // entered them.
            LoadConditionsFromRule(composedRule);
            LoadActionsFromRule(composedRule);
            LoadExceptionsFromRule(composedRule);
            scrollPanel_Content.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>
        /// Puts the editor back to a new, empty rule. It removes every row, clears the name, sets
        /// the scope to all accounts, selects match-all and default when-options, and rebuilds the
        /// scope combo. The panels resume layout in the reverse order they were suspended.
        /// </summary>
        internal void Clear()
        {
            SuspendLayout();
            scrollPanel_Content.SuspendLayout();
            panel_Conditions.SuspendLayout();
            panel_Actions.SuspendLayout();
            panel_Exceptions.SuspendLayout();

            // Each loop runs over an array copy, so it still works if the remove call changes the
            // row list.
            foreach (ConditionRow row in conditionRows.ToArray())
                RemoveConditionRow(row);

            foreach (ActionRow row in actionRows.ToArray())
                RemoveActionRow(row);

            foreach (ExceptionRow row in exceptionRows.ToArray())
                RemoveExceptionRow(row);

            text_Name.Text = string.Empty;
            loadedLocalRuleScope = RuleScope.AllAccounts;
            
            // Replaces composedRule with a fresh UIRule. Any caller that wants a specific rule
            // must assign it after calling Clear, as LoadRule does.
            composedRule = new UIRule();
            scopeChangedByUser = false;

            if (SupportsConditionMatchMode())
            {
                radio_MatchAll.Checked = true;
                radio_MatchAny.Checked = false;
            }

            suppressScopeRefresh = true;

            try
            {
                SetWhenOptions(CreateWhenOptions(GetDefaultWhenOptions()));
                InitializeScopeCombo();
            }
            finally
            {
                suppressScopeRefresh = false;
            }

            UpdateSectionLabelVisibility();
            panel_Exceptions.ResumeLayout();
            panel_Actions.ResumeLayout();
            panel_Conditions.ResumeLayout();
            scrollPanel_Content.ResumeLayout();
            ResumeLayout();
            // Run last, so the cleared form itself is the baseline and is not reported as changed.
            ResetChangeTracking();
        }

        /// <summary>
        /// Clear must come first because it replaces composedRule. Assigning uiRule afterwards
        /// keeps it from being overwritten. ResetChangeTracking runs again after loading, so the
        /// rows and values just filled in don't count as user edits.
        /// </summary>
        internal void LoadRule(UIRule uiRule)
        {
            Clear();
            composedRule = uiRule;

            LoadFromRule();
            ResetChangeTracking();
        }

        /// <summary>
        /// Turns each set condition flag of the rule into one or more condition rows. Flags with
        /// text lists are split into rows by SplitDataRowsByOperator. Flag-only conditions get a
        /// row with a fixed operator and no value. A list flag whose data is null adds nothing.
        /// </summary>
        private void LoadConditionsFromRule(UIRule rule)
        {
            panel_Conditions.SuspendLayout();

            var defaultOperator = OperatorType.Contains;
            var exactOperator = OperatorType.Is;
            var notExactOperator = OperatorType.Isnt;

            if (rule.wordsInSubject && rule.wordsInSubjectData != null)
                AddConditionRowsFromData(ConditionType.Subject, rule.wordsInSubjectData, defaultOperator, exactOperator, notExactOperator);
            if (rule.fromPeople && rule.fromPeopleData != null)
                AddConditionRowsFromData(ConditionType.From, rule.fromPeopleData, defaultOperator, exactOperator, notExactOperator);
            if (rule.toPeople && rule.toPeopleData != null)
                AddConditionRowsFromData(ConditionType.To, rule.toPeopleData, defaultOperator, exactOperator, notExactOperator);
            if (rule.ccPeople && rule.ccPeopleData != null)
                AddConditionRowsFromData(ConditionType.CC, rule.ccPeopleData, defaultOperator, exactOperator, notExactOperator);
            if (rule.recipients && rule.recipientsData != null)
                AddConditionRowsFromData(ConditionType.RecipientsToOrCc, rule.recipientsData, defaultOperator, exactOperator, notExactOperator);
            if (rule.wordsInBody && rule.wordsInBodyData != null)
                AddConditionRowsFromData(ConditionType.Body, rule.wordsInBodyData, defaultOperator, exactOperator, notExactOperator);
            if (rule.wordsInHeader && rule.wordsInHeaderData != null)
                AddConditionRowsFromData(ConditionType.Header, rule.wordsInHeaderData, defaultOperator, exactOperator, notExactOperator);

            if (rule.hasAttachment)
                AddConditionRowWithData(ConditionType.Attachment, OperatorType.HasAttachment, null);
            if (rule.hasNoAttachment)
                AddConditionRowWithData(ConditionType.Attachment, OperatorType.NoAttachment, null);
            if (rule.fromInAddressBook)
                AddConditionRowWithData(ConditionType.From, OperatorType.IsInAddressBook, null);
            if (rule.fromNotInAddressBook)
                AddConditionRowWithData(ConditionType.From, OperatorType.IsntInAddressBook, null);
            if (rule.toInAddressBook)
                AddConditionRowWithData(ConditionType.To, OperatorType.IsInAddressBook, null);
            if (rule.toNotInAddressBook)
                AddConditionRowWithData(ConditionType.To, OperatorType.IsntInAddressBook, null);
            if (rule.ccInAddressBook)
                AddConditionRowWithData(ConditionType.CC, OperatorType.IsInAddressBook, null);
            if (rule.ccNotInAddressBook)
                AddConditionRowWithData(ConditionType.CC, OperatorType.IsntInAddressBook, null);
            if (rule.toOrCcInAddressBook)
                AddConditionRowWithData(ConditionType.RecipientsToOrCc, OperatorType.IsInAddressBook, null);
            if (rule.toOrCcNotInAddressBook)
                AddConditionRowWithData(ConditionType.RecipientsToOrCc, OperatorType.IsntInAddressBook, null);

            if (rule.isImportant)
                AddConditionRowWithData(ConditionType.Importance, OperatorType.IsHigh, null);
            if (rule.isLowImportance)
                AddConditionRowWithData(ConditionType.Importance, OperatorType.IsLow, null);

            if (rule.isInvitation)
                AddConditionRowWithData(ConditionType.Invitation, OperatorType.IsInvitation, null);
            if (rule.isNotInvitation)
                AddConditionRowWithData(ConditionType.Invitation, OperatorType.IsNotInvitation, null);

            if (rule.sentOnlyToMe)
                AddConditionRowWithData(ConditionType.RecipientsToOrCc, OperatorType.IsSentOnlyToMe, null);
            if (rule.meInToOrCc)
                AddConditionRowWithData(ConditionType.RecipientsToOrCc, OperatorType.ContainsMyName, null);
            if (rule.meNotInToOrCc)
                AddConditionRowWithData(ConditionType.RecipientsToOrCc, OperatorType.DoesntContainMyName, null);

            if (rule.wordsInSubjectOrBody && rule.wordsInSubjectOrBodyData != null)
                AddConditionRowsFromData(ConditionType.WordsInSubjectOrBody, rule.wordsInSubjectOrBodyData, defaultOperator, exactOperator, notExactOperator);

            // Tags use Has both as the default and as the exact operator, and DoesntHave for the
            // negated form, since a tag match has no "contains" meaning.
            if (rule.hasCategory && rule.hasCategoryData != null)
                AddConditionRowsFromData(ConditionType.Tag, rule.hasCategoryData, OperatorType.Has, OperatorType.Has, OperatorType.DoesntHave);

            // Classifications are joined into one comma-separated value and shown as a single row.
            // AddConditionRowWithData splits that value back into items. The has and doesn't-have
            // lists both depend on the one hasClassification flag, and an empty list adds no row.
            if (rule.hasClassification && rule.hasClassificationData?.Any() == true)
                AddConditionRowWithData(ConditionType.Category, OperatorType.Has, string.Join(",", rule.hasClassificationData.Select(c => c.ToString())));
            if (rule.hasClassification && rule.doesntHaveClassificationData?.Any() == true)
                AddConditionRowWithData(ConditionType.Category, OperatorType.DoesntHave, string.Join(",", rule.doesntHaveClassificationData.Select(c => c.ToString())));

            if (rule.meInTo)
                AddConditionRowWithData(ConditionType.To, OperatorType.ContainsMyName, null);
            if (rule.meInCc)
                AddConditionRowWithData(ConditionType.CC, OperatorType.ContainsMyName, null);
            if (rule.meInFrom)
                AddConditionRowWithData(ConditionType.From, OperatorType.ContainsMyName, null);
            if (rule.meNotInCc)
                AddConditionRowWithData(ConditionType.CC, OperatorType.DoesntContainMyName, null);
            if (rule.meNotInTo)
                AddConditionRowWithData(ConditionType.To, OperatorType.DoesntContainMyName, null);
            if (rule.meNotInFrom)
                AddConditionRowWithData(ConditionType.From, OperatorType.DoesntContainMyName, null);

            if (rule.withSize)
            {
                // -1 marks an unset bound. Each bound that is set becomes its own row. For
                // example, min 100 and max -1 give one GreaterThan row with "100" and no LessThan
                // row.
                if (rule.withSizeMin != -1)
                    AddConditionRowWithData(ConditionType.Size, OperatorType.GreaterThan, rule.withSizeMin.ToString());
                if (rule.withSizeMax != -1)
                    AddConditionRowWithData(ConditionType.Size, OperatorType.LessThan, rule.withSizeMax.ToString());
            }

            if (rule.isRead)
                AddConditionRowWithData(ConditionType.Status, OperatorType.IsRead, null);
            if (rule.isUnread)
                AddConditionRowWithData(ConditionType.Status, OperatorType.IsUnread, null);

            // Each date value that is set becomes a separate row, written with SerializeDate so
            // that TryParseSerializedDate can read it back into the date picker.
            if (rule.withDate)
            {
                if (rule.withDateIs.HasValue)
                    AddConditionRowWithData(ConditionType.Date, OperatorType.Is, SerializeDate(rule.withDateIs.Value));
                if (rule.withDateIsNot.HasValue)
                    AddConditionRowWithData(ConditionType.Date, OperatorType.Isnt, SerializeDate(rule.withDateIsNot.Value));
                if (rule.withDateBefore.HasValue)
                    AddConditionRowWithData(ConditionType.Date, OperatorType.IsBefore, SerializeDate(rule.withDateBefore.Value));
                if (rule.withDateAfter.HasValue)
                    AddConditionRowWithData(ConditionType.Date, OperatorType.IsAfter, SerializeDate(rule.withDateAfter.Value));
            }

            if (rule.withAgeInDays)
            {
                // Negative values mean unset. Equal bounds collapse into one Is row: min 7 and max
                // 7 give Is "7". Min 3 and max 10 give GreaterThan "3" plus LessThan "10". Values
                // are formatted with the invariant culture.
                if (rule.withAgeInDaysMin >= 0 && rule.withAgeInDaysMax >= 0 && rule.withAgeInDaysMin == rule.withAgeInDaysMax)
                {
                    AddConditionRowWithData(ConditionType.AgeInDays, OperatorType.Is, rule.withAgeInDaysMin.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    if (rule.withAgeInDaysMin >= 0)
                        AddConditionRowWithData(ConditionType.AgeInDays, OperatorType.GreaterThan, rule.withAgeInDaysMin.ToString(CultureInfo.InvariantCulture));
                    if (rule.withAgeInDaysMax >= 0)
                        AddConditionRowWithData(ConditionType.AgeInDays, OperatorType.LessThan, rule.withAgeInDaysMax.ToString(CultureInfo.InvariantCulture));
                }
            }

            panel_Conditions.ResumeLayout();
        }

        /// <summary>
        /// Adds one action row per set action flag. List data (forward recipients and tags) is
        /// joined with ", " into a single row value. Actions whose data is null are skipped even
        /// when their flag is set.
        /// </summary>
        private void LoadActionsFromRule(UIRule rule)
        {
            panel_Actions.SuspendLayout();

            if (rule.moveToFolder)
                AddActionRowWithData(ActionType.MoveToFolder, rule.moveToFolderData);

            if (rule.moveCopyToFolder)
                AddActionRowWithData(ActionType.CopyToFolder, rule.moveCopyToFolderData);

            if (rule.deleteMail)
                AddActionRowWithData(ActionType.DeleteMessage);

            if (rule.markAsRead)
                AddActionRowWithData(ActionType.MarkAsRead);

            if (rule.markAsFlagged)
                AddActionRowWithData(ActionType.MarkAsFlagged);

            if (rule.pin)
                AddActionRowWithData(ActionType.Pin);

            if (rule.forwardToPeople && rule.forwardToPeopleData != null)
                AddActionRowWithData(ActionType.ForwardTo, string.Join(", ", rule.forwardToPeopleData));

            if (rule.terminateProcessing)
                AddActionRowWithData(ActionType.StopProcessing);

            if (rule.moveToJunk)
                AddActionRowWithData(ActionType.MoveToJunk);

            if (rule.addCategories && rule.addCategoriesData != null)
                AddActionRowWithData(ActionType.AddTag, string.Join(", ", rule.addCategoriesData));

            if (rule.playSound && rule.playSoundData != null)
                AddActionRowWithData(ActionType.PlaySound, rule.playSoundData);

            if (rule.permanentlyDeleteMail)
                AddActionRowWithData(ActionType.PermanentlyDeleteMessage);

            if (rule.forwardToPeopleAsAttachment && rule.forwardToPeopleAsAttachmentData != null)
                AddActionRowWithData(ActionType.ForwardToAsAttachment, string.Join(", ", rule.forwardToPeopleAsAttachmentData));

            if (rule.removeCategories && rule.removeCategoriesData != null)
                AddActionRowWithData(ActionType.RemoveTag, string.Join(", ", rule.removeCategoriesData));

            if (rule.hideCategories && rule.hideCategoriesData != null)
                AddActionRowWithData(ActionType.HideTag, string.Join(", ", rule.hideCategoriesData));

            if (rule.prefixSubject && rule.prefixSubjectData != null)
                AddActionRowWithData(ActionType.PrefixSubject, rule.prefixSubjectData);

            if (rule.postfixSubject && rule.postfixSubjectData != null)
                AddActionRowWithData(ActionType.PostfixSubject, rule.postfixSubjectData);

            if (rule.archive)
                AddActionRowWithData(ActionType.Archive);

            if (rule.addNote && rule.addNoteData != null)
                AddActionRowWithData(ActionType.AddNote, rule.addNoteData);

            if (rule.skipNotification)
                AddActionRowWithData(ActionType.SkipNotification);

            // If the rule produced no action rows, a default MoveToFolder row is added so the
            // action section is never empty.
            if (actionRows.Count == 0)
                AddActionRow(ActionType.MoveToFolder);

            panel_Actions.ResumeLayout();
        }

        /// <summary>
        /// Adds exception rows from the rule's "unless" flags. Text exceptions on subject, body,
        /// subject-or-body and header split their data with Contains as the default operator.
        /// Address exceptions (From, To, CC, recipients) use Is as the default.
        /// </summary>
        private void LoadExceptionsFromRule(UIRule rule)
        {
            panel_Exceptions.SuspendLayout();

            if (rule.unlessWordsInSubject && rule.unlessWordsInSubjectData != null)
                AddExceptionRowsFromData(ExceptionType.Subject, rule.unlessWordsInSubjectData);

            if (rule.unlessFromPeople && rule.unlessFromPeopleData != null)
                AddExceptionRowsFromData(ExceptionType.From, rule.unlessFromPeopleData, OperatorType.Is);

            if (rule.unlessToPeople && rule.unlessToPeopleData != null)
                AddExceptionRowsFromData(ExceptionType.To, rule.unlessToPeopleData, OperatorType.Is);
            if (rule.unlessMeInTo)
                AddExceptionRowWithData(ExceptionType.To, OperatorType.ContainsMyName, null);
            if (rule.unlessMeNotInTo)
                AddExceptionRowWithData(ExceptionType.To, OperatorType.DoesntContainMyName, null);

            if (rule.unlessCcPeople && rule.unlessCcPeopleData != null)
                AddExceptionRowsFromData(ExceptionType.CC, rule.unlessCcPeopleData, OperatorType.Is);
            if (rule.unlessMeInCc)
                AddExceptionRowWithData(ExceptionType.CC, OperatorType.ContainsMyName, null);

            if (rule.unlessRecipients && rule.unlessRecipientsData != null)
                AddExceptionRowsFromData(ExceptionType.RecipientsToOrCc, rule.unlessRecipientsData, OperatorType.Is);
            if (rule.unlessMeInToOrCc)
                AddExceptionRowWithData(ExceptionType.RecipientsToOrCc, OperatorType.ContainsMyName, null);
            if (rule.unlessSentOnlyToMe)
                AddExceptionRowWithData(ExceptionType.RecipientsToOrCc, OperatorType.IsSentOnlyToMe, null);

            if (rule.unlessWordsInBody && rule.unlessWordsInBodyData != null)
                AddExceptionRowsFromData(ExceptionType.Body, rule.unlessWordsInBodyData);

            if (rule.unlessWordsInSubjectOrBody && rule.unlessWordsInSubjectOrBodyData != null)
                AddExceptionRowsFromData(ExceptionType.SubjectOrBody, rule.unlessWordsInSubjectOrBodyData);

            if (rule.unlessWordsInHeader && rule.unlessWordsInHeaderData != null)
                AddExceptionRowsFromData(ExceptionType.Header, rule.unlessWordsInHeaderData);

            if (rule.unlessWithSize)
            {
                if (rule.unlessWithSizeMin != -1)
                    AddExceptionRowWithData(ExceptionType.Size, OperatorType.GreaterThan, rule.unlessWithSizeMin.ToString());
                if (rule.unlessWithSizeMax != -1)
                    AddExceptionRowWithData(ExceptionType.Size, OperatorType.LessThan, rule.unlessWithSizeMax.ToString());

                // A size exception with both bounds unset still gets a row, with Is and no value,
                // so the flag isn't lost in the editor.
                if (rule.unlessWithSizeMin == -1 && rule.unlessWithSizeMax == -1)
                    AddExceptionRowWithData(ExceptionType.Size, OperatorType.Is, null);
            }

            // Both attachment exceptions share the HasAttachment exception type and differ only in
            // their operator.
            if (rule.unlessHasAttachment)
                AddExceptionRowWithData(ExceptionType.HasAttachment, OperatorType.HasAttachment, null);

            if (rule.unlessHasNoAttachment)
                AddExceptionRowWithData(ExceptionType.HasAttachment, OperatorType.NoAttachment, null);

            panel_Exceptions.ResumeLayout();
        }

        /// <summary>
        /// SplitDataRowsByOperator turns each entry into an operator and value pair, using the
        /// three given operators. One condition row is added per pair. A null array must be
        /// filtered out by the caller, as every call site here does.
        /// </summary>
        private void AddConditionRowsFromData(ConditionType conditionType, string[] data, OperatorType defaultOperator = OperatorType.Contains, OperatorType exactMatchOperator = OperatorType.Is, OperatorType notExactMatchOperator = OperatorType.Isnt)
        {
            foreach (var (operatorType, value) in SplitDataRowsByOperator(data, defaultOperator, exactMatchOperator, notExactMatchOperator))
                AddConditionRowWithData(conditionType, operatorType, value);
        }

        /// <summary>
        /// Only the default operator is passed, so any exact-match operator comes from
        /// SplitDataRowsByOperator's own defaults. One exception row is added per pair.
        /// </summary>
        private void AddExceptionRowsFromData(ExceptionType exceptionType, string[] data, OperatorType defaultOperator = OperatorType.Contains)
        {
            foreach (var (operatorType, value) in SplitDataRowsByOperator(data, defaultOperator))
                AddExceptionRowWithData(exceptionType, operatorType, value);
        }

        /// <summary>
        /// Adds a condition row and fills its value control from a string. The value control is
        /// matched by type in the order written, and the first type that matches wins. A null
        /// value, or a row without a value control, leaves the control at its default.
        /// </summary>
        internal void AddConditionRowWithData(ConditionType conditionType, OperatorType operatorType, string? value)
        {
            panel_Conditions.SuspendLayout();
            
            AddConditionRow(conditionType, operatorType);

            // Reads the row just created, which relies on AddConditionRow appending to
            // conditionRows.
            var lastRow = conditionRows[^1];
            
            if (value != null && lastRow.ValueControl != null)
            {
                if (lastRow.ValueControl is RenriVel.UI.Controls.SettingsControls.ComboBoxMailClassification comboBoxMailClassification)
                {
                    // Splits on commas, trims, drops empty parts and parses each part as a
                    // MailClassification. Unparsable names map to Missing and are then filtered
                    // out. So "A, ,Bad" keeps only A, provided A is a valid name.
                    comboBoxMailClassification.SelectedItems = [.. value!
                        .Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray()
                        .Select(s => Enum.TryParse<MailClassification>(s, out var mc) ? mc : MailClassification.Missing)
                        .Where(mc => mc != MailClassification.Missing)];
                }
                else if (lastRow.ValueControl is RuleScopeCategoryComboBox ruleScopeCategoryComboBox)
                {
                    // Category names are passed as trimmed, non-empty strings with no further
                    // check.
                    ruleScopeCategoryComboBox.SetSelectedCategoryNames(value
                        .Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray());
                }
                else if (lastRow.ValueControl is ComboBoxCategory comboBoxCategory)
                {
                    // Same split and trim as above. Cast<string> only keeps the type the
                    // collection expression expects.
                    comboBoxCategory.VisibleSelectedItems = [.. value
                        .Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray()
                        .Cast<string>()];
                }
                else if (lastRow.ValueControl is ControlNumericUpDown numericControl && decimal.TryParse(value, out var numVal))
                {
                    // decimal.TryParse uses the current culture. If parsing fails, this branch
                    // doesn't match, the later checks run, and a numeric control is left unset.
                    numericControl.Value = numVal;
                }
                else if (lastRow.ValueControl is RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker dateControl && TryParseSerializedDate(value, out var dateVal))
                {
                    // The value must be in SerializeDate's format. If it can't be parsed, the
                    // picker keeps its default date.
                    dateControl.Value = dateVal;
                }
                else if (lastRow.ValueControl is ControlContactTextBox contactControl)
                {
                    // Contact boxes are checked before the general text box, so a contact box gets
                    // its value through this branch.
                    contactControl.Text = value;
                }
                else if (lastRow.ValueControl is ControlTextBox textControl)
                {
                    textControl.Text = value;
                }
            }

            panel_Conditions.ResumeLayout();
        }
    }
}
