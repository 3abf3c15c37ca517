/*
 * Turns the rows of the rule editor into a rule and fills newly added rows from stored values.
 * AddActionRowWithData and AddExceptionRowWithData first create a row, then write a stored string
 * into its value control. BuildComposedRule goes through every condition, action and exception row
 * in turn. It reads each value control through GetRowValue and passes the strings to
 * BuildCondition, BuildAction or BuildException, which set flags and data arrays on a fresh
 * UIRule. String conditions are tagged with their match mode by EncodeValues, and repeated rows of
 * the same condition type build up through MergeValues. Dates use one fixed invariant yyyy-MM-dd
 * format both when written and when read back.
 */
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Contact;
using RenriVel.Filters.UI;
using RenriVel.Filters.UserRules;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application;
using RenriVel.UI;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DateTimePicker = RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker;
using MatchType = RenriVel.Filters.UI.MatchType;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Form for editing a rule using a condition and action row system similar to other email clients.
    /// </summary>
    public partial class FormEditRule : BorderlessBaseForm
    {
        /// <summary>
        /// Adds an action row of the given type, then writes a stored value into the row's value
        /// control. A null value, or a row type with no value control, leaves the row as
        /// AddActionRow created it. The type checks below run in order, and only the first match is
        /// filled.
        /// </summary>
        internal void AddActionRowWithData(ActionType actionType, string? value = null)
        {
            // Layout stays suspended while the row is both added and filled, so the panel lays out
            // once when ResumeLayout runs at the end.
            panel_Actions.SuspendLayout();

            // AddActionRow appends to actionRows, which is why the row to fill can be taken from
            // the end of that list.
            AddActionRow(actionType);

            // The new row is the last one added
            ActionRow row = actionRows[^1];
            if (value != null && row.ValueControl != null)
            {
                // For move and copy actions the stored value is a folder key resolved through the
                // account manager. An empty string clears the selection without doing a lookup.
                if (row.ValueControl is ControlTextBoxSelectFolder textBoxSelectFolder && (actionType == ActionType.MoveToFolder || actionType == ActionType.CopyToFolder))
                {
                    textBoxSelectFolder.SelectedFolder = !String.IsNullOrEmpty(value) ? Program.AccountManager.GetFolder(value) : null;
                }
                else if (row.ValueControl is ControlButton button && (actionType == ActionType.MoveToFolder || actionType == ActionType.CopyToFolder))
                {
                    // The raw value is kept in Tag even when no folder resolves, so the key
                    // survives. The caption shows the folder's display name if one is found,
                    // otherwise the raw value. An empty value leaves the caption unchanged.
                    button.Tag = value;
                    Folder? folder = !String.IsNullOrEmpty(value) ? Program.AccountManager.GetFolder(value) : null;
                    if (folder != null)
                    {
                        button.Text = folder.DisplayName;
                    }
                    else if (!String.IsNullOrEmpty(value))
                    {
                        button.Text = value;
                    }
                }
                else if (row.ValueControl is RuleScopeCategoryComboBox scopeCategoryCombo)
                {
                    // Stored category names are comma separated. For example "Work, ,Home" is
                    // trimmed, its empty entries are dropped, and it becomes the two names Work
                    // and Home.
                    scopeCategoryCombo.SetSelectedCategoryNames(value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray());
                }
                else if (row.ValueControl is ComboBoxCategory categoryCombo)
                {
                    // Uses the same comma splitting as the scope combo above, and assigns the
                    // names as the combo's visible selection.
                    categoryCombo.VisibleSelectedItems = value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray().Cast<string>().ToList();
                }
                else if (row.ValueControl is TableLayoutPanel panel && panel.Controls.OfType<ControlTextBox>().FirstOrDefault() is ControlTextBox nestedTextBox)
                {
                    nestedTextBox.Text = value;
                }
                else if (row.ValueControl is ControlTextBox textBox)
                {
                    textBox.Text = value;
                }
            }

            panel_Actions.ResumeLayout();
        }

        /// <summary>
        /// Adds an exception row with the given type and operator, then puts a non-null value into
        /// its text box. Any other kind of value control is left as AddExceptionRow created it.
        /// </summary>
        internal void AddExceptionRowWithData(ExceptionType exceptionType, OperatorType operatorType, string? value)
        {
            // As with actions, layout is suspended across both adding and filling the row.
            panel_Exceptions.SuspendLayout();

            AddExceptionRow(exceptionType, operatorType);

            // The new row is the last one added
            ExceptionRow row = exceptionRows[^1];
            if (value != null && row.ValueControl != null)
            {
                if (row.ValueControl is ControlTextBox textBox)
                {
                    textBox.Text = value;
                }
                else if (row.ValueControl is ControlContactTextBox contactTextBox)
                {
                    contactTextBox.Text = value;
                }
            }

            panel_Exceptions.ResumeLayout();
        }

        /// <summary>
        /// Builds a new UIRule from the current state of the controls rather than changing
        /// composedRule in place. The original rule is read only to keep its account scope. The
        /// result is always active, and its conditions, actions and exceptions follow the order of
        /// the rows.
        /// </summary>
        internal UIRule BuildComposedRule()
        {
            UIRule original = composedRule;

            UIRule rule = new UIRule();

            rule.name = text_Name.Text;
            rule.active = true;

            // Match-any is only honoured when SupportsConditionMatchMode allows it. Otherwise the
            // flag stays false even if the radio button is checked.
            rule.matchAnyConditions = SupportsConditionMatchMode() && radio_MatchAny.Checked;

            WhenOption[] selectedWhenOptions = [.. combo_When.SelectedOptions.OfType<WhenOption>()];
            // Every checked When option is passed on, so several options combine into one
            // invocation value.
            rule.invocation = WhenOptionsToInvocation(selectedWhenOptions);

            IEnumerable<IAccount> selectedScopeAccounts = GetSelectedScopeAccounts();
            IEnumerable<IAccount> allScopeAccounts = GetScopeAccounts().Accounts;

            // Account scope has three outcomes. If the user left the checkboxes untouched and the
            // original rule had a scope, that scope is copied verbatim. With three accounts of
            // which two are checked, the two configuration UIDs are stored. With all three
            // checked, or none, usingAccount stays false.
            if (!scopeChangedByUser && original.usingAccount)
            {
                // User did not change the account scope checkboxes, so preserve the original rule's account scope as-is
                rule.usingAccount = true;
                rule.usingAccountData = original.usingAccountData;
            }
            else if (selectedScopeAccounts.Any() && selectedScopeAccounts.Count() < allScopeAccounts.Count())
            {
                // Only one or some accounts are selected rather than all, so encode those account configuration IDs in the rule
                rule.usingAccount = true;
                // The UIDs are joined by a bare comma with no spaces, for example "uidA,uidB".
                rule.usingAccountData = String.Join(',', selectedScopeAccounts.Select(a => a.Configuration.ConfigurationUID));
            }
            // If all accounts are selected or none at all, leave usingAccount false so the rule applies to all accounts

            // Build conditions from all visible condition rows
            foreach (ConditionRow condRow in conditionRows)
            {
                // Rows are applied in list order. For most string conditions a second row of the
                // same type merges its values into the first, while Header and some flag pairs are
                // overwritten by the later row.
                ConditionType condType = GetSelectedValue<ConditionType>(condRow.ConditionCombo);
                OperatorType operatorType = GetSelectedValue<OperatorType>(condRow.OperatorCombo);
                string[]? value = GetRowValue(condRow.ValueControl);

                BuildCondition(rule, condType, operatorType, value);
            }

            // Build actions from all visible action rows
            foreach (ActionRow actRow in actionRows)
            {
                // Each action row contributes its selected type and the values read from its
                // control, and BuildAction applies them to the same rule.
                ActionType actType = GetSelectedValue<ActionType>(actRow.ActionCombo);
                string[]? value = GetRowValue(actRow.ValueControl);

                BuildAction(rule, actType, value);
            }

            // Build exceptions from all visible exception rows
            foreach (ExceptionRow exceptRow in exceptionRows)
            {
                // Exception rows are read the same way as condition rows, with an operator, and
                // passed to BuildException.
                ExceptionType exceptType = GetSelectedValue<ExceptionType>(exceptRow.ExceptionCombo);

                OperatorType operatorType = GetSelectedValue<OperatorType>(exceptRow.OperatorCombo);
                string[]? value = GetRowValue(exceptRow.ValueControl);

                BuildException(rule, exceptType, operatorType, value);
            }

            rule.dataEntered = true;

            return rule;
        }

        /// <summary>
        /// Reads a string value from a condition or action value control.
        /// </summary>
        /// <param name="valueControl">Value control.</param>
        /// <returns>The value.</returns>
        private static string[]? GetRowValue(Control? valueControl)
        {
            // The contact box is checked first. Distribution lists are expanded, and each parsed
            // entry is reduced to its bare address, so display names are not kept.
            if (valueControl is ControlContactTextBox contactTextBox)
            {
                return [.. MailAddressCollection.FromDisplay(contactTextBox.GetTextWithExpandedDistributionLists()).Select(a => a.Address)];
            }
            else if (valueControl is RenriVel.UI.Controls.SettingsControls.ComboBoxMailClassification mailClassificationCombo)
            {
                MailClassification[] selectedItems = [.. mailClassificationCombo.SelectedItems];
                // An empty selection returns null rather than an empty array, so the caller sees
                // no value at all.
                if (selectedItems.Length == 0)
                {
                    return null;
                }
                // Classifications are written by their enum names. BuildCondition turns them back
                // into values with Enum.TryParse.
                return [.. selectedItems.Select(c => c.ToString())];
            }
            else if (valueControl is ComboBoxCategory categoryCombo)
            {
                ReadOnlyCollection<string> allCategories = categoryCombo.AllSelectedItemsNotNull;
                // An empty category list also maps to null.
                if (allCategories.Count == 0)
                {
                    return null;
                }
                return [.. allCategories];
            }
            else if (valueControl is ControlTextBoxSelectFolder textBoxSelectFolder && textBoxSelectFolder.SelectedFolder?.Path != null)
            {
                return [textBoxSelectFolder.SelectedFolder.Path];
            }
            else if (valueControl is DateTimePicker dateTimePicker)
            {
                // Only the date part is kept, in yyyy-MM-dd form, so TryParseSerializedDate can
                // read it back.
                return [SerializeDate(dateTimePicker.Value)];
            }
            else if (valueControl is ControlNumericUpDown numeric)
            {
                // The invariant culture keeps the number's text stable whatever the UI culture is.
                return [numeric.Value.ToString(CultureInfo.InvariantCulture)];
            }
            else if (valueControl is ControlTextBox textBox)
            {
                // The text is split on the box's own SeparatorChars, then trimmed, with empty
                // entries removed. With ',' as a separator, "a, b,,c" gives a, b and c. Empty text
                // gives an empty array, not null.
                return textBox.Text.Split(textBox.SeparatorChars).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            }
            else if (TryGetNestedTextBox(valueControl, out ControlTextBox? nested))
            {
                // Unlike a plain text box, a wrapped text box returns its whole text as one value
                // without splitting it.
                return [nested.Text];
            }

            return null;
        }

        /// <summary>
        /// Looks only at the panel's direct children and takes the first ControlTextBox among them.
        /// A control that is not a TableLayoutPanel, including null, gives false.
        /// </summary>
        private static bool TryGetNestedTextBox(Control valueControl, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out ControlTextBox? textBox)
        {
            textBox = valueControl is not TableLayoutPanel panel ? null : panel.Controls.OfType<ControlTextBox>().FirstOrDefault();
            return textBox != null;
        }

        /// <summary>
        /// Maps a UI operator selection to a <see cref="MatchType"/> for string conditions.
        /// </summary>
        /// <param name="operatorType">UI operator.</param>
        /// <returns>The match type.</returns>
        private static MatchType GetStringMatchOperator(OperatorType operatorType)
        {
            // Has and Is both map to ExactMatch, and DoesntHave and Isnt both map to NotExactMatch. Any
            // operator not listed, including Contains, falls back to Contains.
            return operatorType switch
            {
                OperatorType.Has => MatchType.ExactMatch,
                OperatorType.DoesntHave => MatchType.NotExactMatch,
                OperatorType.Is => MatchType.ExactMatch,
                OperatorType.Isnt => MatchType.NotExactMatch,
                OperatorType.DoesntContain => MatchType.DoesntContain,
                OperatorType.BeginsWith => MatchType.StartsWith,
                OperatorType.EndsWith => MatchType.EndsWith,
                _ => MatchType.Contains,
            };
        }

        /// <summary>
        /// Groups comparison condition values by the operator they must be serialized with,
        /// so multiple values are saved as one value per operator group instead of just the first value.
        /// </summary>
        /// <param name="values">Encoded condition values.</param>
        /// <param name="defaultOperator">Operator used for encoded values that do not correspond to an operator.</param>
        /// <param name="exactMatchOperator">Operator to use when grouping exact match values.</param>
        /// <param name="notExactMatchOperator">Operator to use when grouping not exact match values.</param>
        /// <returns>The grouped values along with the operator each group must be serialized with.</returns>
        private static IEnumerable<(OperatorType ConditionOperator, string Value)> SplitDataRowsByOperator(string[] values, OperatorType defaultOperator = OperatorType.Contains, OperatorType exactMatchOperator = OperatorType.Is, OperatorType notExactMatchOperator = OperatorType.Isnt)
        {
            // Each stored value carries its own match mode. Values are grouped by the operator
            // that mode maps back to, and each group is joined with ", " so it fills one row. For
            // example, "a" and "b" as Contains plus "c" as ExactMatch give (Contains, "a, b") and
            // (exactMatchOperator, "c").
            return values.Select(v => UIRule.DecodeValue(v)).GroupBy(v => v.matchType switch
            {
                MatchType.Contains => OperatorType.Contains,
                MatchType.DoesntContain => OperatorType.DoesntContain,
                MatchType.ExactMatch => exactMatchOperator,
                MatchType.NotExactMatch => notExactMatchOperator,
                MatchType.StartsWith => OperatorType.BeginsWith,
                MatchType.EndsWith => OperatorType.EndsWith,
                _ => defaultOperator,
            }, v => v.value).Select(g => new ValueTuple<OperatorType, string>(g.Key, String.Join(", ", g)));
        }

        /// <summary>
        /// A null input stays null. Otherwise every value is tagged with the one match type derived
        /// from the operator. For example BeginsWith tags each value as StartsWith.
        /// </summary>
        private static string[]? EncodeValues(string[]? values, OperatorType operatorType)
        {
            if (values == null)
            {
                return null;
            }

            MatchType matchType = GetStringMatchOperator(operatorType);
            return [.. values.Select(v => UIRule.EncodeValue(v, matchType))];
        }

        /// <summary>
        /// Drops the time of day and writes the date in a culture-independent form that round-trips
        /// through TryParseSerializedDate.
        /// </summary>
        private static string SerializeDate(DateTime date)
        {
            return date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text must match yyyy-MM-dd exactly. Null or any other layout returns false and
        /// leaves parsed at its default.
        /// </summary>
        private static bool TryParseSerializedDate(string? value, out DateTime parsed)
        {
            return DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed);
        }

        /// <summary>
        /// If either side is null or empty, the other side is returned unchanged, and that result
        /// may itself be null. Otherwise both are combined and duplicates removed, so ["a","b"] and
        /// ["b","c"] give the values a, b and c.
        /// </summary>
        private static string[]? MergeValues(string[]? existingValues, string[]? newValues)
        {
            if (existingValues == null || existingValues.Length == 0)
            {
                return newValues;
            }

            if (newValues == null || newValues.Length == 0)
            {
                return existingValues;
            }

            return [.. existingValues.Concat(newValues).Distinct()];
        }

        /// <summary>
        /// Applies one condition row to the rule. List-based conditions set their flag and merge
        /// encoded values with any earlier rows of the same type. Flag-only operators set a flag
        /// and ignore the value.
        /// </summary>
        internal static void BuildCondition(UIRule rule, ConditionType conditionType, OperatorType operatorType, string[]? value)
        {
            switch (conditionType)
            {
                case ConditionType.Subject:
                    rule.wordsInSubject = true;
                    rule.wordsInSubjectData = MergeValues(rule.wordsInSubjectData, EncodeValues(value, operatorType));
                    break;
                case ConditionType.From:
                    // The my-name and address-book operators only set a flag. Any other operator
                    // stores the addresses with the match mode that operator maps to.
                    if (operatorType == OperatorType.ContainsMyName)
                    {
                        rule.meInFrom = true;
                    }
                    else if (operatorType == OperatorType.DoesntContainMyName)
                    {
                        rule.meNotInFrom = true;
                    }
                    else if (operatorType == OperatorType.IsInAddressBook)
                    {
                        rule.fromInAddressBook = true;
                    }
                    else if (operatorType == OperatorType.IsntInAddressBook)
                    {
                        rule.fromNotInAddressBook = true;
                    }
                    else
                    {
                        rule.fromPeople = true;
                        rule.fromPeopleData = MergeValues(rule.fromPeopleData, EncodeValues(value, operatorType));
                    }
                    break;
                case ConditionType.To:
                    if (operatorType == OperatorType.ContainsMyName)
                    {
                        rule.meInTo = true;
                    }
                    else if (operatorType == OperatorType.DoesntContainMyName)
                    {
                        rule.meNotInTo = true;
                    }
                    else if (operatorType == OperatorType.IsInAddressBook)
                    {
                        rule.toInAddressBook = true;
                    }
                    else if (operatorType == OperatorType.IsntInAddressBook)
                    {
                        rule.toNotInAddressBook = true;
                    }
                    else
                    {
                        rule.toPeople = true;
                        rule.toPeopleData = MergeValues(rule.toPeopleData, EncodeValues(value, operatorType));
                    }
                    break;
                case ConditionType.CC:
                    if (operatorType == OperatorType.ContainsMyName)
                    {
                        rule.meInCc = true;
                    }
                    else if (operatorType == OperatorType.DoesntContainMyName)
                    {
                        rule.meNotInCc = true;
                    }
                    else if (operatorType == OperatorType.IsInAddressBook)
                    {
                        rule.ccInAddressBook = true;
                    }
                    else if (operatorType == OperatorType.IsntInAddressBook)
                    {
                        rule.ccNotInAddressBook = true;
                    }
                    else
                    {
                        rule.ccPeople = true;
                        rule.ccPeopleData = MergeValues(rule.ccPeopleData, EncodeValues(value, operatorType));
                    }
                    break;
                case ConditionType.Body:
                    rule.wordsInBody = true;
                    rule.wordsInBodyData = MergeValues(rule.wordsInBodyData, EncodeValues(value, operatorType));
                    break;
                case ConditionType.Header:
                    rule.wordsInHeader = true;
                    // This uses plain assignment instead of MergeValues, so the last Header row
                    // replaces the values of earlier ones.
                    rule.wordsInHeaderData = EncodeValues(value, operatorType);
                    break;
                case ConditionType.Attachment:
                    // Both flags are assigned together, so the matching one becomes true and the
                    // other false. Any other operator clears both. A later Attachment row
                    // overrides an earlier one.
                    rule.hasNoAttachment = operatorType == OperatorType.NoAttachment;
                    rule.hasAttachment = operatorType == OperatorType.HasAttachment;
                    break;
                case ConditionType.Importance:
                    // Operators other than IsHigh and IsLow leave both importance flags unchanged.
                    if (operatorType == OperatorType.IsHigh)
                    {
                        rule.isImportant = true;
                    }
                    else if (operatorType == OperatorType.IsLow)
                    {
                        rule.isLowImportance = true;
                    }
                    break;
                case ConditionType.Size:
                    // withSize is set even when the value is missing or not a whole number; in
                    // that case no limit is written. int.TryParse here uses the current culture.
                    // For example GreaterThan with 100 sets withSizeMin to 100.
                    rule.withSize = true;
                    string? sizeValue = value?.FirstOrDefault();
                    if (sizeValue != null && int.TryParse(sizeValue, out int size))
                    {
                        if (operatorType == OperatorType.GreaterThan)
                        {
                            rule.withSizeMin = size;
                        }
                        else if (operatorType == OperatorType.LessThan)
                        {
                            rule.withSizeMax = size;
                        }
                    }
                    break;
                case ConditionType.Status:
                    rule.isRead = operatorType == OperatorType.IsRead;
                    rule.isUnread = operatorType == OperatorType.IsUnread;
                    break;
                case ConditionType.Date:
                    rule.withDate = true;
                    // withDate is set first. A date is stored only if the value is in the exact
                    // serialized format and the operator is one of the four handled here.
                    if (TryParseSerializedDate(value?.FirstOrDefault(), out DateTime dt))
                    {
                        if (operatorType == OperatorType.Is)
                        {
                            rule.withDateIs = dt;
                        }
                        else if (operatorType == OperatorType.Isnt)
                        {
                            rule.withDateIsNot = dt;
                        }
                        else if (operatorType == OperatorType.IsBefore)
                        {
                            rule.withDateBefore = dt;
                        }
                        else if (operatorType == OperatorType.IsAfter)
                        {
                            rule.withDateAfter = dt;
                        }
                    }
                    break;
                case ConditionType.AgeInDays:
                    rule.withAgeInDays = true;
                    string? ageValue = value?.FirstOrDefault();
                    // Is sets both bounds to the same age. GreaterThan keeps the larger minimum,
                    // so after "> 7" a later "> 3" still leaves 7. LessThan treats -1 as no
                    // maximum yet: "< 30" gives 30, and a later "< 10" narrows it to 10.
                    if (ageValue != null && int.TryParse(ageValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int age))
                    {
                        if (operatorType == OperatorType.Is)
                        {
                            rule.withAgeInDaysMin = age;
                            rule.withAgeInDaysMax = age;
                        }
                        else if (operatorType == OperatorType.GreaterThan)
                        {
                            rule.withAgeInDaysMin = Math.Max(rule.withAgeInDaysMin, age);
                        }
                        else if (operatorType == OperatorType.LessThan)
                        {
                            rule.withAgeInDaysMax = rule.withAgeInDaysMax == -1 ? age : Math.Min(rule.withAgeInDaysMax, age);
                        }
                    }
                    break;
                case ConditionType.Invitation:
                    // As with Status, the matching flag becomes true and the other false, so a
                    // later Invitation row replaces an earlier one.
                    rule.isInvitation = operatorType == OperatorType.IsInvitation;
                    rule.isNotInvitation = operatorType == OperatorType.IsNotInvitation;
                    break;
                case ConditionType.RecipientsToOrCc:
                    if (operatorType == OperatorType.ContainsMyName)
                    {
                        rule.meInToOrCc = true;
                    }
                    else if (operatorType == OperatorType.DoesntContainMyName)
                    {
                        rule.meNotInToOrCc = true;
                    }
                    else if (operatorType == OperatorType.IsInAddressBook)
                    {
                        rule.toOrCcInAddressBook = true;
                    }
                    else if (operatorType == OperatorType.IsntInAddressBook)
                    {
                        rule.toOrCcNotInAddressBook = true;
                    }
                    else if (operatorType == OperatorType.IsSentOnlyToMe)
                    {
                        rule.sentOnlyToMe = true;
                    }
                    else
                    {
                        rule.recipients = true;
                        rule.recipientsData = MergeValues(rule.recipientsData, EncodeValues(value, operatorType));
                    }
                    break;
                case ConditionType.WordsInSubjectOrBody:
                    rule.wordsInSubjectOrBody = true;
                    rule.wordsInSubjectOrBodyData = MergeValues(rule.wordsInSubjectOrBodyData, EncodeValues(value, operatorType));
                    break;
                case ConditionType.Tag:
                    rule.hasCategory = true;
                    rule.hasCategoryData = MergeValues(rule.hasCategoryData, EncodeValues(value, operatorType));
                    break;
                case ConditionType.Category:
                    // Names that fail to parse become the enum default and are dropped, along with
                    // any name that parses to that default value.
                    MailClassification[]? categories = value != null
                        ? [.. value
                            .Select(s => Enum.TryParse<MailClassification>(s, out MailClassification mc) ? mc : default)
                            .Where(mc => mc != default)]
                        : null;
                    rule.hasClassification = true;
                    // DoesntHave fills doesntHaveClassificationData, and any other operator fills
                    // hasClassificationData. hasClassification is set true in both cases.
                    if (operatorType == OperatorType.DoesntHave)
                    {
                        // The existing array is turned into names, merged with the new names, then
                        // parsed back. The result is null only when MergeValues returns null.
                        rule.doesntHaveClassificationData = MergeValues(rule.doesntHaveClassificationData?.Select(c => c.ToString()).ToArray(),
                            categories?.Select(c => c.ToString()).ToArray()) != null
                            ? [.. MergeValues(rule.doesntHaveClassificationData?.Select(c => c.ToString()).ToArray(),
                                categories?.Select(c => c.ToString()).ToArray())!
                                .Select(s => Enum.TryParse<MailClassification>(s, out MailClassification mc) ? mc : default)
                                .Where(mc => mc != default)]
                            : null;
                    }
                    else
                    {
                        // The same merge-and-parse sequence as the DoesntHave branch, applied to
                        // hasClassificationData.
                        rule.hasClassificationData = MergeValues(rule.hasClassificationData?.Select(c => c.ToString()).ToArray(),
                            categories?.Select(c => c.ToString()).ToArray()) != null
                            ? [.. MergeValues(rule.hasClassificationData?.Select(c => c.ToString()).ToArray(),
                                categories?.Select(c => c.ToString()).ToArray())!
                                .Select(s => Enum.TryParse<MailClassification>(s, out MailClassification mc) ? mc : default)
                                .Where(mc => mc != default)]
                            : null;
                    }
                    break;
            }
        }
    }
}
