/*
 * Turns the rows of the rule editor into a composed rule, checks them and saves the result to one
 * of three places: the server of the account, the caller's draft, or the local user rule store.
 * BuildAction and BuildException each set one flag and its data on a UIRule. SaveRule first runs
 * ValidateRows, then BuildComposedRule, then picks a save branch. For server accounts the form
 * closes later, from the long-operation callback; for local rules button_Save_Click closes it
 * straight away. The other helpers swap value controls, look up which conditions, actions and
 * exceptions an account type allows, size the form and add new rows.
 */
using RenriVel.Accounts.Rules;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Filters;
using RenriVel.Filters.UserRules;
using RenriVel.Import;
using RenriVel.UI.Controls.TextBox;
using System;
using System.Collections.Generic;
using RenriVel.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
#pragma warning disable WFO5001
#pragma warning disable WFO5002
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public partial class FormEditRule : BorderlessBaseForm
    {
        /// <summary>
        /// Sets the flag for one action type on the rule and, where the action takes data, stores
        /// the value. Single-value actions keep only value[0] and ignore any further elements.
        /// Move, copy and sound fall back to an empty string when value is null or empty, but
        /// prefix, postfix and note store null in that case. List actions (forward, tags) store the
        /// array as given. An action type with no case leaves the rule unchanged. A second call for
        /// the same type overwrites its data.
        /// </summary>
        internal static void BuildAction(UIRule rule, ActionType actionType, string[] value)
        {
            switch (actionType)
            {
                case ActionType.MoveToFolder:
                    rule.moveToFolder = true;
                    // For example, value ["Inbox/Archive", "x"] stores "Inbox/Archive", and value
                    // null stores string.Empty.
                    rule.moveToFolderData = value?.FirstOrDefault() ?? string.Empty;
                    break;
                case ActionType.CopyToFolder:
                    rule.moveCopyToFolder = true;
                    rule.moveCopyToFolderData = value?.FirstOrDefault() ?? string.Empty;
                    break;
                case ActionType.DeleteMessage:
                    rule.deleteMail = true;
                    break;
                case ActionType.MarkAsRead:
                    rule.markAsRead = true;
                    break;
                case ActionType.MarkAsFlagged:
                    rule.markAsFlagged = true;
                    break;
                case ActionType.Pin:
                    rule.pin = true;
                    break;
                case ActionType.ForwardTo:
                    rule.forwardToPeople = true;
                    rule.forwardToPeopleData = value;
                    break;
                case ActionType.StopProcessing:
                    rule.terminateProcessing = true;
                    break;
                case ActionType.MoveToJunk:
                    rule.moveToJunk = true;
                    break;
                case ActionType.AddTag:
                    rule.addCategories = true;
                    rule.addCategoriesData = value;
                    break;
                case ActionType.RemoveTag:
                    rule.removeCategories = true;
                    rule.removeCategoriesData = value;
                    break;
                case ActionType.HideTag:
                    rule.hideCategories = true;
                    rule.hideCategoriesData = value;
                    break;
                case ActionType.PlaySound:
                    rule.playSound = true;
                    rule.playSoundData = value?.FirstOrDefault() ?? string.Empty;
                    break;
                case ActionType.PermanentlyDeleteMessage:
                    rule.permanentlyDeleteMail = true;
                    break;
                case ActionType.ForwardToAsAttachment:
                    rule.forwardToPeopleAsAttachment = true;
                    rule.forwardToPeopleAsAttachmentData = value;
                    break;
                case ActionType.PrefixSubject:
                    rule.prefixSubject = true;
                    rule.prefixSubjectData = value?.FirstOrDefault();
                    break;
                case ActionType.PostfixSubject:
                    rule.postfixSubject = true;
                    rule.postfixSubjectData = value?.FirstOrDefault();
                    break;
                case ActionType.Archive:
                    rule.archive = true;
                    break;
                case ActionType.AddNote:
                    rule.addNote = true;
                    rule.addNoteData = value?.FirstOrDefault();
                    break;
                case ActionType.SkipNotification:
                    rule.skipNotification = true;
                    break;
            }
        }

        /// <summary>
        /// Sets the exception flag and its data for one exception row. Most text exceptions pass
        /// the current data and the newly encoded values to MergeValues, so each further row of the
        /// same type is combined with the rows already applied. The operator chooses between a flag
        /// with no data (the "my name" and "only to me" cases) and an address list. Exception types
        /// with no case leave the rule unchanged.
        /// </summary>
        internal static void BuildException(UIRule rule, ExceptionType exceptionType, OperatorType operatorType, string[] value)
        {
            switch (exceptionType)
            {
                case ExceptionType.Subject:
                    rule.unlessWordsInSubject = true;
                    rule.unlessWordsInSubjectData = MergeValues(rule.unlessWordsInSubjectData, EncodeValues(value, operatorType));
                    break;

                case ExceptionType.From:
                    rule.unlessFromPeople = true;
                    rule.unlessFromPeopleData = MergeValues(rule.unlessFromPeopleData, EncodeValues(value, operatorType));
                    break;

                case ExceptionType.To:
                    // ContainsMyName and DoesntContainMyName set only a flag and ignore value;
                    // every other operator is treated as an address match and encoded into the To
                    // data.
                    if (operatorType == OperatorType.ContainsMyName)
                    {
                        rule.unlessMeInTo = true;
                    }
                    else if (operatorType == OperatorType.DoesntContainMyName)
                    {
                        rule.unlessMeNotInTo = true;
                    }
                    else
                    {
                        rule.unlessToPeople = true;
                        rule.unlessToPeopleData = MergeValues(rule.unlessToPeopleData, EncodeValues(value, operatorType));
                    }

                    break;

                case ExceptionType.CC:
                    // Only ContainsMyName has a flag of its own here; any other operator,
                    // including DoesntContainMyName, goes to the CC address data.
                    if (operatorType == OperatorType.ContainsMyName)
                    {
                        rule.unlessMeInCc = true;
                    }
                    else
                    {
                        rule.unlessCcPeople = true;
                        rule.unlessCcPeopleData = MergeValues(rule.unlessCcPeopleData, EncodeValues(value, operatorType));
                    }

                    break;

                case ExceptionType.RecipientsToOrCc:
                    if (operatorType == OperatorType.ContainsMyName)
                    {
                        rule.unlessMeInToOrCc = true;
                    }
                    else if (operatorType == OperatorType.IsSentOnlyToMe)
                    {
                        rule.unlessSentOnlyToMe = true;
                    }
                    else
                    {
                        rule.unlessRecipients = true;
                        rule.unlessRecipientsData = MergeValues(rule.unlessRecipientsData, EncodeValues(value, operatorType));
                    }

                    break;

                case ExceptionType.Body:
                    rule.unlessWordsInBody = true;
                    rule.unlessWordsInBodyData = MergeValues(rule.unlessWordsInBodyData, EncodeValues(value, operatorType));
                    break;

                case ExceptionType.SubjectOrBody:
                    rule.unlessWordsInSubjectOrBody = true;
                    rule.unlessWordsInSubjectOrBodyData = MergeValues(rule.unlessWordsInSubjectOrBodyData, EncodeValues(value, operatorType));
                    break;

                case ExceptionType.Header:
                    rule.unlessWordsInHeader = true;
                    // Unlike the other text exceptions, this data is assigned directly and is not
                    // passed through MergeValues, so it replaces any header data set earlier.
                    rule.unlessWordsInHeaderData = EncodeValues(value, operatorType);
                    break;

                case ExceptionType.Size:
                    // The flag is set even when the value cannot be parsed. In that case, or for
                    // an operator other than GreaterThan or LessThan, neither bound changes.
                    rule.unlessWithSize = true;
                    string sizeStr = value?.FirstOrDefault() ?? string.Empty;
                    if (int.TryParse(sizeStr, out int sizeVal))
                    {
                        if (operatorType == OperatorType.GreaterThan)
                        {
                            // For example, "500" with GreaterThan sets the minimum to 500, and
                            // with LessThan sets the maximum to 500. Only the first element of
                            // value is read.
                            rule.unlessWithSizeMin = sizeVal;
                        }
                        else if (operatorType == OperatorType.LessThan)
                        {
                            rule.unlessWithSizeMax = sizeVal;
                        }
                    }

                    break;

                case ExceptionType.HasAttachment:
                    // Both flags are assigned on every call, so exactly one is true for
                    // HasAttachment or NoAttachment, and both are false for any other operator.
                    rule.unlessHasAttachment = operatorType == OperatorType.HasAttachment;
                    rule.unlessHasNoAttachment = operatorType == OperatorType.NoAttachment;
                    break;
            }
        }

        /// <summary>
        /// Returns false when nothing was saved and the form should stay open. For an account it
        /// returns true as soon as the save operation is queued, and the form closes only when that
        /// operation succeeds. For drafts and local rules the save is done when it returns, and
        /// button_Save_Click closes the form.
        /// </summary>
        private bool SaveRule()
        {
            // Validation runs before the rule is built, so BuildComposedRule only ever sees rows
            // that passed ValidateRows.
            string validationError = ValidateRows();
            if (validationError != null)
            {
                MessageBox.Show(this, validationError,
                    Resources.UI.Forms.CannotSaveRule, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            UIRule composedRule = BuildComposedRule();
            // A blank name is replaced by a generated one before saving, and it is also written
            // back to the name box so the user sees what was stored.
            if (string.IsNullOrWhiteSpace(composedRule.name))
            {
                composedRule.name = composedRule.BuildDefaultName(this.account, Program.AccountManager.GetAccountById,
                    path => Program.AccountManager.GetFolder(path)?.DisplayName, RenriVel.UI.Categories.CommonOperations.LocalizeCategoryName);
                this.text_Name.Text = composedRule.name;
            }

            // This optional hook can change the composed rule after the name is settled and before
            // any branch serializes or converts it.
            prepareRuleForSave?.Invoke(composedRule);

            if (account != null)
            {
                // Converts the composed rule to the account's server rule, using existingRule when
                // editing. A null result stops the save and keeps the form open.
                IRule serverRule = RenriVel.UI.Rules.Common.ConvertComposedRuleToServerRule(
                    this,
                    this.existingRule,
                    composedRule,
                    account);

                if (serverRule == null)
                {
                    return false;
                }

                if (serverRule != null)
                {
                    serverRule.Name = composedRule.name;
                    serverRule.Active = composedRule.active;

                    // The context is captured here, on the UI thread, because the operation lambda
                    // may run elsewhere. Post then sends the close steps back to this context. If
                    // there is no context, the form does not close after success.
                    SynchronizationContext uiContext = SynchronizationContext.Current;

                    Program.LongOperationService.InitOperation(
                        Resources.UI.Forms.SaveRule,
                        cancellationToken =>
                    {
                        var result = account.SetRule(serverRule, cancellationToken);

                        if (result.CompletionStatus == RenriVel.Commands.CompletionStatus.RanToCompletion)
                        {
                            uiContext?.Post(_ =>
                            {
                                // Both flags are cleared before Close so that no unsaved-changes
                                // prompt appears for a rule that was just saved.
                                this.suppressClosePrompt = true;
                                this.anythingChanged = false;
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                            }, null);
                        }
                        else
                        {
                            MessageBox.Show(this, result.Exception?.Message ?? Resources.UI.Forms.UnknownError,
                                Resources.UI.Forms.CannotSaveRule, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    });
                }
            }
            else if (this.saveDraftOnly)
            {
                // Draft mode writes nothing to storage. The caller reads EditedRule, or the
                // updated sourceUiRule, after the form closes.
                EditedRule = composedRule;
                // Copy composed rule properties back into the original UIRule so the caller gets the result
                if (sourceUiRule != null)
                {
                    // Only these header fields are copied back onto sourceUiRule; its other fields
                    // are left as they were.
                    sourceUiRule.name = composedRule.name;
                    sourceUiRule.active = composedRule.active;
                    sourceUiRule.invocation = composedRule.invocation;
                    sourceUiRule.dataEntered = composedRule.dataEntered;
                    sourceUiRule.matchAnyConditions = composedRule.matchAnyConditions;
                    sourceUiRule.usingAccount = composedRule.usingAccount;
                    sourceUiRule.usingAccountData = composedRule.usingAccountData;
                }
            }
            else
            {
                // An existing local rule is updated in place: its XML, its Sieve code and the
                // Sieve code version are all replaced. A rule that is not a LocalRule, including a
                // null existingRule, creates a new user rule instead.
                if (this.existingRule is LocalRule localRule)
                {
                    localRule.Name = composedRule.name;
                    localRule.Active = composedRule.active;
                    localRule.Invocation = composedRule.invocation;
                    // Without a specific account, an edited rule takes its scope from
                    // GetUnspecifiedLocalRuleScope, while a new rule always gets AllAccounts.
                    localRule.Scope = composedRule.usingAccount
                        ? RenriVel.Storage.Rule.RuleScope.SpecifiedAccount
                        : GetUnspecifiedLocalRuleScope();
                    localRule.AccountId = composedRule.usingAccount ? composedRule.usingAccountData : null;
                    localRule.Type = RenriVel.Storage.Rule.RuleType.Composed;
                    localRule.ComposeRuleXml = composedRule.Serialize();
                    localRule.SetSieveCode(
                        composedRule.ToSieve(SieveConversionOptions.EmExtensions),
                        UIRule.SieveCodeVersion);
                }
                else
                {
                    // Both the serialized composed rule and its Sieve translation are stored,
                    // together with UIRule.SieveCodeVersion.
                    Program.MailFilterManager.UserRules.CreateRule(
                        composedRule.name,
                        composedRule.active,
                        composedRule.invocation,
                        composedRule.ToSieve(SieveConversionOptions.EmExtensions),
                        composedRule.usingAccount
                            ? RenriVel.Storage.Rule.RuleScope.SpecifiedAccount
                            : RenriVel.Storage.Rule.RuleScope.AllAccounts,
                        composedRule.usingAccount ? composedRule.usingAccountData : null,
                        RenriVel.Storage.Rule.RuleType.Composed,
                        composedRule.Serialize(),
                        UIRule.SieveCodeVersion);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the message for the first problem found, or null when every row passes. Checks
        /// run in this order: condition rows (missing value, then bad contact), the action count,
        /// action rows, then exception rows. Zero conditions or zero exceptions are accepted, but a
        /// rule needs at least one action. Contact address validity is only checked on condition
        /// rows.
        /// </summary>
        private string ValidateRows()
        {
            foreach (var row in this.conditionRows)
            {
                if (IsRowValueMissing(row.ValueControl))
                {
                    // The message names the row through the text of the selected item in its
                    // combo, or shows nothing there if no item is selected.
                    return string.Format(Resources.UI.Forms.ARequiredValueForTheRule, row.ConditionCombo.SelectedItem?.ToString());
                }

                var invalidContactValueError = GetInvalidContactValueError(row.ValueControl);
                if (invalidContactValueError != null)
                {
                    return invalidContactValueError;
                }
            }

            if (this.actionRows.Count == 0)
            {
                return Resources.UI.Forms.FormRuleManagerErrorRuleHasNoAction;
            }

            foreach (var actionRow in this.actionRows)
            {
                if (IsRowValueMissing(actionRow.ValueControl))
                {
                    return string.Format(Resources.UI.Forms.ARequiredValueForTheRule2, actionRow.ActionCombo.SelectedItem?.ToString());
                }
            }

            foreach (var exceptionRow in this.exceptionRows)
            {
                if (IsRowValueMissing(exceptionRow.ValueControl))
                {
                    return string.Format(Resources.UI.Forms.ARequiredValueForTheRule3, exceptionRow.ExceptionCombo.SelectedItem?.ToString());
                }
            }

            return null;
        }

        /// <summary>
        /// A null control means the row needs no value, so it is never reported as missing. Each
        /// control kind has its own test: blank text for text boxes, no folder for the folder
        /// picker, and no selection for the classification and category combos. Control types not
        /// listed here count as filled.
        /// </summary>
        private static bool IsRowValueMissing(Control valueControl)
        {
            if (valueControl == null)
            {
                return false;
            }

            if (valueControl is Controls.TextBox.ControlContactTextBox contactTextBox)
            {
                return string.IsNullOrWhiteSpace(contactTextBox.Text);
            }

            if (valueControl is RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBox)
            {
                return string.IsNullOrWhiteSpace(textBox.Text);
            }

            // Covers value controls that wrap a ControlTextBox rather than being one; their inner
            // text is tested in the same way.
            if (TryGetNestedTextBox(valueControl, out RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox nestedTextBox))
            {
                return string.IsNullOrWhiteSpace(nestedTextBox.Text);
            }

            if (valueControl is UI.Controls.ControlTextBoxSelectFolder selectFolderTextBox)
            {
                return selectFolderTextBox.SelectedFolder == null;
            }

            if (valueControl is UI.Controls.SettingsControls.ComboBoxMailClassification classificationCombo)
            {
                return !classificationCombo.SelectedItems.Any();
            }

            if (valueControl is UI.Controls.ComboBoxCategory categoryCombo)
            {
                return categoryCombo.AllSelectedItemsNotNull.Count == 0;
            }

            return false;
        }

        /// <summary>
        /// Returns an error only when a contact box shows non-blank text that GetRowValue turns
        /// into no values. For example, typed text that yields an empty array produces
        /// ValueIsNotAValidEmail with the trimmed text. Controls that are not contact boxes, and
        /// empty boxes, return null, because emptiness is checked by IsRowValueMissing.
        /// </summary>
        private static string GetInvalidContactValueError(Control valueControl)
        {
            if (!(valueControl is Controls.TextBox.ControlContactTextBox contactTextBox))
            {
                return null;
            }

            string displayedValue = (contactTextBox.Text ?? string.Empty).Trim();
            if (string.IsNullOrWhiteSpace(displayedValue))
            {
                return null;
            }

            var contactValues = GetRowValue(valueControl);
            if (contactValues == null || contactValues.Length == 0)
            {
                return string.Format(Resources.UI.Forms.ValueIsNotAValidEmail, displayedValue);
            }

            return null;
        }
    
        /// <summary>
        /// Takes the control out of the panel if it is there and disposes it. It always returns
        /// null so a caller can clear its field in the same assignment.
        /// </summary>
        private static Control RemoveValueControl(TableLayoutPanel panel, Control valueControl)
        {
            if (valueControl == null)
            {
                return null;
            }

            if (panel.Controls.Contains(valueControl))
            {
                panel.Controls.Remove(valueControl);
            }

            valueControl.Dispose();
            return null;
        }

        /// <summary>
        /// Returns the control that is now in use, which callers must store, because newControl is
        /// disposed when the current control is kept. A current control of the same type is reused
        /// as it is, so its contents survive a change of operator. A control of a different type is
        /// replaced, carrying its text over when preserveValue is set. A negative rowIndex builds
        /// or keeps the control without putting it in the panel.
        /// </summary>
        private Control SetOrReuseValueControl(TableLayoutPanel panel, Control currentControl, Control newControl, int rowIndex, int column, bool preserveValue = true)
        {
            if (currentControl?.GetType() == newControl.GetType())
            {
                // Reuse existing control — update properties in-place
                if (currentControl is RuleAddressTextBox existingAddressControl
                    && newControl is RuleAddressTextBox newAddressControl)
                {
                    // The only property carried onto a reused control is the address match type;
                    // the new control's other settings are dropped when it is disposed.
                    existingAddressControl.MatchType = newAddressControl.MatchType;
                }

                newControl.Dispose();

                if (rowIndex >= 0 && !panel.Controls.Contains(currentControl))
                {
                    panel.Controls.Add(currentControl, column, rowIndex);
                }

                return currentControl;
            }

            if (preserveValue)
            {
                // The text is copied before the old control is disposed, because afterwards it can
                // no longer be read.
                CopyTextBetweenTextBoxes(currentControl, newControl);
            }

            if (currentControl != null)
            {
                if (panel.Controls.Contains(currentControl))
                {
                    panel.Controls.Remove(currentControl);
                }

                currentControl.Dispose();
            }

            // A fresh control gets the same margin, docking, theme and change tracking that reused
            // controls already have. TrackValueControlChanges is called only here, so each control
            // is hooked up once.
            newControl.Margin = ScaleUtils.Scale(this, new Padding(3));
            newControl.Dock = DockStyle.Top;
            UI.Themes.ThemeSetter.SetThemeForControl(newControl);
            TrackValueControlChanges(newControl);

            if (rowIndex >= 0)
            {
                panel.Controls.Add(newControl, column, rowIndex);
            }

            return newControl;
        }

        /// <summary>
        /// Does nothing unless both controls are ControlTextBox instances. For example, switching
        /// from a folder picker to a text box carries nothing over. A contact box source gives its
        /// text with distribution lists expanded, so the target gets the individual addresses.
        /// </summary>
        private static void CopyTextBetweenTextBoxes(Control sourceControl, Control targetControl)
        {
            if (!(sourceControl is RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox sourceTextBox)
                || !(targetControl is RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox targetTextBox))
            {
                return;
            }

            targetTextBox.Text = sourceTextBox is UI.Controls.TextBox.ControlContactTextBox contactTextBox
                ? contactTextBox.GetTextWithExpandedDistributionLists()
                : sourceTextBox.Text;
        }

        private static bool IsAddressConditionType(ConditionType ct)
        {
            return ct is ConditionType.From or ConditionType.To or ConditionType.CC
                or ConditionType.RecipientsToOrCc;
        }

        /// <summary>
        /// True when both types are address conditions or both are not. For example, From and To
        /// give true, Subject and Body give true, and From and Subject give false.
        /// </summary>
        private static bool IsSameConditionFamily(ConditionType a, ConditionType b)
        {
            return IsAddressConditionType(a) == IsAddressConditionType(b);
        }

        /// <summary>
        /// Lists the conditions, actions and exceptions the account type can save, and caches the
        /// result in cachedRuleEditorOptions on first use. The arms are tested in order, so the
        /// ZaltaVexSettingsAccount arm with the when clause must come before the plain one. A null
        /// or unlisted account falls through to the last arm, which allows every value of the three
        /// enums.
        /// </summary>
        private RuleEditorOptions GetOptionsForAccount()
        {
            return this.cachedRuleEditorOptions ??= this.account switch
            {
                // IceWarp
                Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccount icewarp when icewarp.SupportsSentToMeRules => new RuleEditorOptions(
                    supportedConditions:
                    [
                        ConditionType.Subject,
                        ConditionType.From,
                        ConditionType.To,
                        ConditionType.CC,
                        ConditionType.RecipientsToOrCc,
                        ConditionType.Body,
                        ConditionType.Size,
                        ConditionType.Attachment,
                    ],
                    supportedActions:
                    [
                        ActionType.MoveToFolder,
                        ActionType.CopyToFolder,
                        ActionType.PermanentlyDeleteMessage,
                        ActionType.ForwardTo,
                        ActionType.MarkAsRead,
                        ActionType.MarkAsFlagged,
                        ActionType.StopProcessing,
                    ],
                    supportedExceptions: []),
                // IceWarp (does not support sent-to-me)
                Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccount => new RuleEditorOptions(
                    supportedConditions:
                    [
                        ConditionType.Subject,
                        ConditionType.From,
                        ConditionType.Body,
                        ConditionType.Size,
                        ConditionType.Attachment,
                    ],
                    supportedActions:
                    [
                        ActionType.MoveToFolder,
                        ActionType.CopyToFolder,
                        ActionType.PermanentlyDeleteMessage,
                        ActionType.ForwardTo,
                        ActionType.MarkAsRead,
                        ActionType.StopProcessing,
                    ],
                    supportedExceptions: []),
                // Exchange Server
                Protocols.Exchange.ExchangeAccount or
                // Office 365
                Protocols.MSGraph.MSGraphAccount => new RuleEditorOptions(
                    supportedConditions:
                    [
                        ConditionType.Subject,
                        ConditionType.From,
                        ConditionType.To,
                        ConditionType.CC,
                        ConditionType.RecipientsToOrCc,
                        ConditionType.Body,
                        ConditionType.WordsInSubjectOrBody,
                        ConditionType.Size,
                        ConditionType.Attachment,
                    ],
                    supportedActions:
                    [
                        ActionType.MoveToFolder,
                        ActionType.CopyToFolder,
                        ActionType.DeleteMessage,
                        ActionType.PermanentlyDeleteMessage,
                        ActionType.MarkAsRead,
                        ActionType.AddTag,
                        ActionType.ForwardTo,
                        ActionType.ForwardToAsAttachment,
                        ActionType.StopProcessing,
                    ],
                    supportedExceptions:
                    [
                        ExceptionType.Subject,
                        ExceptionType.From,
                        ExceptionType.To,
                        ExceptionType.CC,
                        ExceptionType.RecipientsToOrCc,
                        ExceptionType.Body,
                        ExceptionType.SubjectOrBody,
                        ExceptionType.Header,
                        ExceptionType.Size,
                        ExceptionType.HasAttachment,
                    ]),
                // Gmail
                Protocols.Gdata.GdataSettingsAccount => new RuleEditorOptions(
                    supportedConditions:
                    [
                        ConditionType.Subject,
                        ConditionType.From,
                        ConditionType.To,
                        ConditionType.WordsInSubjectOrBody,
                        ConditionType.Attachment,
                    ],
                    supportedActions:
                    [
                        ActionType.MoveToFolder,
                        ActionType.CopyToFolder,
                        ActionType.DeleteMessage,
                        ActionType.ForwardTo,
                        ActionType.MarkAsRead,
                        ActionType.MarkAsFlagged,
                    ],
                    supportedExceptions: [])
                {
                    EditableName = false,
                },
                _ => new RuleEditorOptions(
                    Enum.GetValues<ConditionType>(),
                    Enum.GetValues<ActionType>(),
                    Enum.GetValues<ExceptionType>()),
            };
        }

        /// <summary>
        /// Only rules with no account (local rules) can switch between matching all and matching
        /// any condition.
        /// </summary>
        private bool SupportsConditionMatchMode()
        {
            return this.account == null;
        }

        private void ApplyMatchConditionEnabledState()
        {
            bool supportsMatchMode = SupportsConditionMatchMode();
            this.label_Match.Enabled = supportsMatchMode;
            this.panel_Match.Enabled = supportsMatchMode;

            // Where match mode is not supported, the form is forced to "match all" as well as
            // being disabled, so a loaded "match any" setting cannot stay selected.
            if (!supportsMatchMode)
            {
                this.radio_MatchAll.Checked = true;
            }
        }

        /// <summary>
        /// These three checks look up the cached options, so they give the same answer for the
        /// whole life of the form.
        /// </summary>
        private bool IsConditionSupportedByServer(ConditionType ct)
        {
            return GetOptionsForAccount().SupportedConditions.Contains(ct);
        }

        private bool IsActionSupportedByServer(ActionType at)
        {
            return GetOptionsForAccount().SupportedActions.Contains(at);
        }

        private bool IsExceptionSupportedByServer(ExceptionType et)
        {
            return GetOptionsForAccount().SupportedExceptions.Contains(et);
        }

        /// <summary>
        /// Returns default(T) when nothing is selected or the selected item is not a ComboItem of
        /// T. For enums, that is the value whose underlying number is 0.
        /// </summary>
        private static T GetSelectedValue<T>(Common.UI.Controls.ComboBoxWithDataGrid combo)
        {
            return combo.SelectedItem is ComboItem<T> item ? item.Value : default;
        }

        /// <summary>
        /// Selects the first item whose value equals value. If none matches, it falls back to the
        /// first item. If the combo is empty, the selection is not changed.
        /// </summary>
        private static void SelectComboItemByValue<T>(Common.UI.Controls.ComboBoxWithDataGrid combo, T value)
        {
            for (int i = 0; i < combo.Items.Count; i++)
            {
                if (combo.Items[i] is ComboItem<T> item && EqualityComparer<T>.Default.Equals(item.Value, value))
                {
                    combo.SelectedIndex = i;
                    return;
                }
            }

            if (combo.Items.Count > 0)
            {
                combo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sets the client height so that at most 3 condition rows, 1 action row and 1 exception
        /// row are shown, with any more reached by scrolling. The full heights of the three panels
        /// are taken off the main layout's preferred height and the shorter heights are added back.
        /// For example, a preferred height of 600 with row heights of 200, 100 and 50 and shorter
        /// heights of 90, 30 and 30 gives 600 - 350 + 150 = 400, plus the buttons panel.
        /// </summary>
        private void AdjustFormHeightForVisibleRows()
        {
            if (this.scrollPanel_Content == null)
            {
                return;
            }

            // Calculate the expanded height (all rows visible)
            int expandedConditionsHeight = GetRowsHeight(this.panel_Conditions);
            int expandedActionsHeight = GetRowsHeight(this.panel_Actions);
            int expandedExceptionsHeight = GetRowsHeight(this.panel_Exceptions);

            // Calculate the collapsed height (only a limited number of rows visible)
            int collapsedConditionsHeight = GetVisibleRowsHeight(this.panel_Conditions, 3);
            int collapsedActionsHeight = GetVisibleRowsHeight(this.panel_Actions, 1);
            int collapsedExceptionsHeight = GetVisibleRowsHeight(this.panel_Exceptions, 1);

            int minHeight = this.tableLayout_Main.PreferredSize.Height - expandedConditionsHeight - expandedActionsHeight - expandedExceptionsHeight + collapsedConditionsHeight + collapsedActionsHeight + collapsedExceptionsHeight;
            this.ClientSize = new Size(this.ClientSize.Width, minHeight + this.panel_Buttons.Height);
        }

        /// <summary>
        /// Sums every row, including zero-height ones, which add nothing to the total.
        /// </summary>
        private static int GetRowsHeight(TableLayoutPanel table)
        {
            return table.GetRowHeights().Sum();
        }

        /// <summary>
        /// Hidden rows (height 0) are skipped. When there are fewer visible rows than
        /// maxVisibleRows, the missing ones are counted at the height of the last visible row, so
        /// the space reserved stays the same as rows are added. For example, heights [30, 0, 28]
        /// with a maximum of 3 give 30 + 28 + 28 = 86. No visible rows give 0.
        /// </summary>
        private static int GetVisibleRowsHeight(TableLayoutPanel table, int maxVisibleRows)
        {
            var visibleHeights = table.GetRowHeights().Where(height => height > 0).ToArray();
            if (visibleHeights.Length == 0)
            {
                return 0;
            }

            int height = visibleHeights.Take(maxVisibleRows).Sum();
            if (visibleHeights.Length < maxVisibleRows)
            {
                height += visibleHeights[^1] * (maxVisibleRows - visibleHeights.Length);
            }

            return height;
        }

        /// <summary>
        /// The new row gets the first condition type, in enum order, that no existing row has
        /// selected. When every type is already in use it falls back to Subject, so duplicates are
        /// possible.
        /// </summary>
        private void linkLabel_AddCondition_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HashSet<ConditionType> usedConditions = this.conditionRows
                .Select(r => GetSelectedValue<ConditionType>(r.ConditionCombo))
                .ToHashSet();

            ConditionType newCt = ConditionType.Subject;
            foreach (ConditionType ct in Enum.GetValues<ConditionType>())
            {
                if (!usedConditions.Contains(ct))
                {
                    newCt = ct;
                    break;
                }
            }

            AddConditionRow(newCt, null);
        }

        /// <summary>
        /// Picks the first action type, in enum order, that no row uses yet, falling back to
        /// MoveToFolder when all are taken.
        /// </summary>
        private void linkLabel_AddAction_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HashSet<ActionType> usedActions = this.actionRows
                .Select(r => GetSelectedValue<ActionType>(r.ActionCombo))
                .ToHashSet();

            ActionType newAt = ActionType.MoveToFolder;
            foreach (ActionType at in Enum.GetValues<ActionType>())
            {
                if (!usedActions.Contains(at))
                {
                    newAt = at;
                    break;
                }
            }

            AddActionRow(newAt);
        }

        /// <summary>
        /// Picks the first exception type, in enum order, that no row uses yet, falling back to
        /// Subject when all are taken.
        /// </summary>
        private void linkLabel_AddException_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HashSet<ExceptionType> usedExceptions = this.exceptionRows
                .Select(r => GetSelectedValue<ExceptionType>(r.ExceptionCombo))
                .ToHashSet();

            ExceptionType newEt = ExceptionType.Subject;
            foreach (ExceptionType et in Enum.GetValues<ExceptionType>())
            {
                if (!usedExceptions.Contains(et))
                {
                    newEt = et;
                    break;
                }
            }

            AddExceptionRow(newEt, null);
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // A false result means validation, conversion or the save failed and the form
                // stays open for correction.
                if (!SaveRule())
                {
                    return;
                }
                
                // Only local and draft saves close here. For an account, SaveRule has queued the
                // server save, and its callback closes the form when that save succeeds.
                if (this.account == null)
                {
                    this.suppressClosePrompt = true;
                    this.anythingChanged = false;
                    this.DialogResult = DialogResult.OK;
                    this.Close();

                    // Don't show a "Saving..." message here because this operation is very quick.
                    // The user experience should be more or less the same as if the OK button was pressed.
                }
            }
            catch (Exception ex)
            {
                // Errors thrown while saving are shown to the user instead of being passed on, and
                // the form stays open.
                MessageBox.Show(this, ex.Message, Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
