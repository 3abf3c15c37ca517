/*
 * Edits one quick action: a name, a keyboard shortcut and an ordered list of actions shown in a
 * three-column grid. The public constructor wraps each stored action in a UIAction, which caches
 * the text shown in the value column. Toolbar buttons, command keys and drag-and-drop all change
 * the shared actions list and then call RefreshQuickAction, which rebinds the grid, picks the
 * selection and re-enables the buttons. The static GetActionData opens the dialog that fits an
 * action type and returns its new data, or null when nothing should change. Saving checks the
 * name, the list and VerifyActions, then updates the quick action passed in or creates a new one.
 */
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Filters.UI;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.QuickActions;
using RenriVel.QuickActions.Classification;
using RenriVel.RestoreState;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.SettingsControls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Shortcuts;
using RenriVel.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Forms;

/// <summary>
/// Represents a form for quick action
/// </summary>
public class formQuickAction : BorderlessBaseFormWithToolbar
{
    #region Fields

    /// <summary>
    /// The quick action
    /// </summary>
    private readonly QuickActions.IQuickAction? quickAction;

    /// <summary>
    /// The actions
    /// </summary>
    protected readonly List<IUIAction> actions = new List<IUIAction>();

    /// <summary>
    /// The main shortcuts
    /// </summary>
    private readonly List<Shortcuts.Shortcut> mainShortcuts = new List<Shortcuts.Shortcut>();

    /// <summary>
    /// The last shortcut string
    /// </summary>
    private string lastShortcutString = string.Empty;

    /// <summary>
    /// The icon column
    /// </summary>
    private readonly DataGridColumn iconColumn;

    /// <summary>
    /// The action type column
    /// </summary>
    private readonly DataGridColumn actionTypeColumn;

    /// <summary>
    /// The action value column
    /// </summary>
    private readonly DataGridColumn actionValueColumn;

    /// <summary>
    /// The last shortcut used
    /// </summary>
    private int lastShortcutUsed;

    /// <summary>
    /// The row index at which the drop delimiter line is drawn.
    /// </summary>
    private int dragDropDelimiterLine = -1;

    /// <summary>
    /// The scaled16
    /// </summary>
    private int scaled16;

    /// <summary>
    /// The components
    /// </summary>
    private IContainer components;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="formQuickAction"/> class.
    /// </summary>
    protected formQuickAction()
        : base()
    {
        // InitializeComponent must run first, because every following line sets properties on the
        // strip buttons and grid that it creates.
        InitializeComponent();

        // stripButton_ActionButton is the save button; InitializeComponent wires its Click to
        // stripButton_SaveAndClose_Click.
        stripButton_ActionButton.ImageList = MultiResImageResources.Save;
        stripButton_Add.ImageList = MultiResImageResources.New;
        stripButton_Edit.ImageList = MultiResImageResources.Edit;
        stripButton_Delete.ImageList = MultiResImageResources.Trash;
        stripButton_MoveUp.ImageList = MultiResImageResources.Up;
        stripButton_MoveDown.ImageList = MultiResImageResources.Down;

        // The icon column has a fixed width of 24 and uses custom image binding; its images come
        // from dataGridQuickActions_CellNeedImage, which handles the grid's CellNeedImage event.
        iconColumn = new DataGridColumn(string.Empty, string.Empty, 24) { UseFixedWidth = true, UseBindingImages = true, UseCustomBinding = true, ContentVerticalAlign = VerticalAlignment.Center };

        actionTypeColumn = new DataGridColumn(string.Empty, 200)
        {
            PreferredWidth = 50,
            Text = Resources.UI.Forms.QuickActionType,
            EditMode = EditModeType.ReadOnly
        };
        // Read-only column showing the action's name, which UIAction computes once from its
        // ActionType in its constructor.
        actionTypeColumn.SetBinding<IUIAction>(item => item.ActionName);

        actionValueColumn = new DataGridColumn(string.Empty, 50)
        {
            Text = Resources.UI.Forms.QuickActionValue,
            EditMode = EditModeType.ReadOnly
        };
        // Bound to ActionValueDisplay rather than ActionData, so the grid shows names and texts
        // instead of raw GUIDs, enum numbers or arrays.
        actionValueColumn.SetBinding<IUIAction>(item => item.ActionValueDisplay);

        // Columns are set before any data source is bound; RefreshQuickAction binds the rows later
        // from OnLoad.
        SetDatagridColumns();

        // The designer skips shortcut lookup, DPI scaling, resource icons and the drag handlers,
        // which need the running application.
        if (!UIUtils.DesignMode)
        {
            // Only shortcuts whose invariant group name, trimmed and compared without case, is
            // "General" are kept; the shortcut box's KeyDown rejects any key that one of them
            // uses.
            this.mainShortcuts = ShortcutManager.GetAllShortcuts().Where(s => s.GroupNameInvariant.Trim().Equals("General", StringComparison.OrdinalIgnoreCase)).ToList();

            // Icon edge length in pixels at this form's DPI, passed to GetSuitableImageForSize
            // when the grid asks for row images.
            this.scaled16 = ScaleUtils.Scale(this, 16);

            Icon = Properties.Resources.icon_quickaction;
            IconLight = Properties.Resources.icon_quickaction_white;

            // Drag handlers implement row reordering and the drop marker; the grid's AllowDrop is
            // turned on in InitializeComponent.
            dataGridQuickActions.AfterPaint += dataGridQuickActions_AfterPaint;
            dataGridQuickActions.ItemDrag += dataGridQuickActions_ItemDrag;
            dataGridQuickActions.DragDrop += dataGridQuickActions_DragDrop;
            dataGridQuickActions.DragEnter += dataGridQuickActions_DragEnter;
            dataGridQuickActions.DragOver += dataGridQuickActions_DragOver;
            dataGridQuickActions.DragLeave += dataGridQuickActions_DragLeave;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="formQuickAction"/> class.
    /// </summary>
    public formQuickAction(QuickActions.IQuickAction? quickAction)
        : this()
    {
        // With null the form creates a new quick action: the list and both boxes stay empty,
        // lastShortcutUsed stays 0, and SaveQuickAction takes its create branch.
        if (quickAction != null)
        {
            this.quickAction = quickAction;

            // Each UIAction keeps the Action it wraps, and SaveQuickAction unwraps these same
            // Action objects in list order.
            this.actions = quickAction.Actions.Select(a => new UIAction(a)).ToList<IUIAction>();

            controlTextBox_Name.Text = this.quickAction.Name;

            // A stored shortcut is shown only when ShortcutManager accepts it as a sequence;
            // otherwise the box stays empty and lastShortcutUsed stays 0.
            string? shortcutString = ShortcutManager.GetSequenceString(this.quickAction.Shortcut, out bool valid);
            if (valid)
            {
                // lastShortcutString must be set too, because the TextChanged handler puts that
                // string back into the box on every change.
                controlTextBox_Shortcut.Text = lastShortcutString = shortcutString;
                lastShortcutUsed = this.quickAction.Shortcut;
            }
        }
    }

    /// <summary>
    /// Called after the form moved to a display of another DPI.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    protected override void OnDpiChanged(EventArgs e)
    {
        // The base handles the DPI change first; the icon size is then computed again for the new
        // display.
        base.OnDpiChanged(e);

        this.scaled16 = ScaleUtils.Scale(this, 16);
    }

    #endregion Constructors

    #region Public Static Methods

    /// <summary>
    /// Gets the action data.
    /// </summary>
    /// <param name="actionType">Type of the action.</param>
    /// <param name="existingData">The existing data.</param>
    /// <param name="parent">Parent</param>
    /// <returns>Any</returns>
    public static object? GetActionData(ActionType actionType, object? existingData, IWin32Window parent)
    {
        // Every branch either returns the new data for actionType or falls through to the final
        // return null, which callers treat as no change; so cancelling, an invalid choice or an
        // unhandled action type all give null.
        if (actionType == ActionType.MoveToFolder || actionType == ActionType.CopyToFolder)
        {
            // existingData is a folder path; its string form is resolved through the account
            // manager so the dialog can preselect that folder.
            using (var dialog = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions
            {
                Folder = Program.AccountManager.GetFolder(existingData?.ToString()),
                FolderType = FolderType.Mail,
                DefaultTypeOnly = true,
                ShowArchive = true,
            }))
            {
                // A folder flagged NoSelect is refused the same way as a cancel, so only
                // selectable folders are stored, by path.
                if (dialog.ShowDialog(parent) == DialogResult.OK &&
                    dialog.SelectedFolder != null &&
                    !dialog.SelectedFolder.Flags.HasFlag(FolderFlags.NoSelect))
                {
                    return dialog.SelectedFolder.Path;
                }
            }
        }
        else if (actionType == ActionType.MoveToJunk)
        {
            // Stored data may be a number or an enum name; a number is cast directly, a name is
            // parsed ignoring case, and anything else keeps the enum's default value.
            MoveToSpamCommand.MoveToSpamType defaultSelect = default;

            if (Int32.TryParse(existingData?.ToString(), out int intValue))
            {
                defaultSelect = (MoveToSpamCommand.MoveToSpamType)intValue;
            }
            else if (Enum.TryParse(existingData?.ToString(), true, out MoveToSpamCommand.MoveToSpamType parsedValue))
            {
                defaultSelect = parsedValue;
            }

            using FormMoveToJunkTypeSelector formMoveToJunkTypeSelector = new FormMoveToJunkTypeSelector
            {
                SelectedType = defaultSelect
            };

            if (formMoveToJunkTypeSelector.ShowDialog(parent) == DialogResult.OK)
            {
                // Returned as an int, the same form that the Int32.TryParse branch above reads
                // back.
                return (int)formMoveToJunkTypeSelector.SelectedType;
            }
        }
        else if (actionType == ActionType.AddToAddress ||
                 actionType == ActionType.AddCCAddress ||
                 actionType == ActionType.AddBccAddress)
        {
            // Address actions store a string array; null starts an empty editor, and any other
            // type returns null without showing a dialog.
            string[] selectedAddresses;
            if (existingData is null)
                selectedAddresses = Array.Empty<string>();
            else if (existingData is string[] strSelectedAddresses)
                selectedAddresses = strSelectedAddresses;
            else
                return null;

            RuleFromAddressUIConfiguration configuration = new RuleFromAddressUIConfiguration
            {
                AllowedMatchType = Array.Empty<RenriVel.Filters.UI.MatchType>()
            };

            using var addressEditor = new wizardRuleFormAddressSelector(selectedAddresses, configuration);
            // The editor is titled with the action's name so the user can tell To, CC and Bcc
            // apart.
            addressEditor.Text = ActionTypeConvert.GetActionName(actionType);

            // Confirming with an empty address list counts as a cancel and returns null.
            if (addressEditor.ShowDialog(parent) == DialogResult.OK &&
                addressEditor.Addresses.Length > 0)
            {
                return addressEditor.Addresses;
            }
        }
        else if (actionType == ActionType.AddQuickText ||
                 actionType == ActionType.UseSignature)
        {
            // Quick texts and signatures share this branch; only the list that supplies the
            // dropdown differs.
            IEnumerable<Snippet> dataList = actionType == ActionType.AddQuickText ?
                Program.Snippets.QuickTexts :
                Program.Snippets.Signatures;
            // Stored data is a GUID written as text; null becomes Guid.Empty before the lookup,
            // and a missing snippet passes null as the preselected item.
            Guid existingGuid = existingData != null ? Guid.Parse(existingData.ToString()!) : Guid.Empty;
            Snippet? snippet = dataList.FirstOrDefault(qt => qt.UniqueId == existingGuid);

            using var formSnippetSelector = new wizardRuleFormDropdownSelector();
            // The dropdown lists the snippets by name, but the value returned is the chosen
            // snippet's UniqueId, which RefreshDisplayValue later turns back into a name.
            formSnippetSelector.SetDataSource(dataList.OrderBy(s => s.Name), snippet);

            if (formSnippetSelector.ShowDialog(parent) == DialogResult.OK)
            {
                return formSnippetSelector.GetSelectedItem<Snippet>()?.UniqueId;
            }
        }
        else if (actionType == ActionType.UseTemplate)
        {
            TemplateList templates = Program.Templates;
            // Same GUID lookup as for snippets, using the global template list.
            Guid existingGuid = existingData != null ? Guid.Parse(existingData.ToString()!) : Guid.Empty;
            Template? template = templates.FirstOrDefault(qt => qt.UniqueId == existingGuid);

            using var templateSelector = new wizardRuleFormDropdownSelector();
            templateSelector.SetDataSource(templates.OrderBy(t => t.Name), template);

            if (templateSelector.ShowDialog(parent) == DialogResult.OK)
            {
                // Returns the chosen template's UniqueId, or null if nothing was selected.
                return templateSelector.GetSelectedItem<Template>()?.UniqueId;
            }
        }
        else if (actionType == ActionType.Tag ||
                 actionType == ActionType.Untag)
        {
            // Category actions also store a string array; null gives an empty selection and any
            // other type returns null at once.
            string[] selectedCategories;
            if (existingData is null)
                selectedCategories = Array.Empty<string>();
            else if (existingData is string[] strSelectedCategories)
                selectedCategories = strSelectedCategories;
            else
                return null;

            using var formSelectCategories = new wizardRuleFormCategorySelector(null, selectedCategories, ItemType.Mail, false);

            if (formSelectCategories.ShowDialog(parent) == DialogResult.OK)
            {
                var selectedCategoryNames = formSelectCategories.SelectedCategoryNames.ToArray();

                // An empty selection is returned as null, so the caller keeps the previous data.
                return selectedCategoryNames.Any() ? selectedCategoryNames : null;
            }
        }
        else if (actionType == ActionType.Classification)
        {
            // Every MailClassification value except None is offered.
            using var formNewClassificationSelector = new FormNewClassificationSelector(
                Enum.GetValues<MailClassification>().Except(new[] { MailClassification.None }).ToArray());

            // Earlier settings are restored only from a ClassificationQuickActionData with a
            // non-negative classification; otherwise the dialog opens with similar lookup off and
            // adding to custom rules on.
            if (existingData is ClassificationQuickActionData classificationData &&
                classificationData.Classification >= 0)
            {
                formNewClassificationSelector.SelectedClassification = classificationData.Classification;
                formNewClassificationSelector.LookupAllSimilar = classificationData.LookupAllSimilar;
                // The stored flag is the opposite of the checkbox: DoNotAddRules is true when
                // AddToCustomRules is false.
                formNewClassificationSelector.AddToCustomRules = !classificationData.DoNotAddRules;
            }
            else
            {
                formNewClassificationSelector.LookupAllSimilar = false;
                formNewClassificationSelector.AddToCustomRules = true;
            }

            // The dialog's flags are nullable; null LookupAllSimilar becomes false and null
            // AddToCustomRules becomes true, which stores DoNotAddRules as false.
            if (formNewClassificationSelector.ShowDialog(parent) == DialogResult.OK &&
                formNewClassificationSelector.SelectedClassification >= 0)
            {
                return new ClassificationQuickActionData
                {
                    Classification = formNewClassificationSelector.SelectedClassification,
                    LookupAllSimilar = formNewClassificationSelector.LookupAllSimilar ?? false,
                    DoNotAddRules = !(formNewClassificationSelector.AddToCustomRules ?? true)
                };
            }
        }
        else if (actionType == ActionType.AddNote)
        {
            using FormAddNoteActionSelector formAddNoteActionSelector = new FormAddNoteActionSelector();

            // Previous note settings are restored only from AddNoteQuickActionData; a new note
            // action starts with Existing set to Ask.
            if (existingData is AddNoteQuickActionData value)
            {
                formAddNoteActionSelector.Note = value.Text;
                formAddNoteActionSelector.OpenForm = value.OpenForm;
                formAddNoteActionSelector.Existing = value.Existing;
            }
            else
                formAddNoteActionSelector.Existing = AddNoteActionExistingNote.Ask;

            if (formAddNoteActionSelector.ShowDialog(parent) == DialogResult.OK)
            {
                // A result needs either non-blank text or OpenForm; blank text is stored as null
                // Text, so an action that only opens the form keeps no text.
                if (!string.IsNullOrWhiteSpace(formAddNoteActionSelector.Note) ||
                    formAddNoteActionSelector.OpenForm)
                {
                    return new AddNoteQuickActionData
                    {
                        Text = !string.IsNullOrWhiteSpace(formAddNoteActionSelector.Note) ? formAddNoteActionSelector.Note : null,
                        OpenForm = formAddNoteActionSelector.OpenForm,
                        Existing = formAddNoteActionSelector.Existing
                    };
                }
            }
        }
        else if (actionType == ActionType.SetReplyToAddress)
        {
            // Loops until a valid address is entered or the prompt is cancelled; each retry opens
            // a new input box with the last entered text.
            string currentValue = existingData?.ToString() ?? string.Empty;

            bool invalidAddress = false;
            do
            {
                // Reset at the top of each pass, so a cancelled prompt ends the loop and the
                // method returns null.
                invalidAddress = false;

                using FormInputBox formCustomField = new FormInputBox(Resources.UI.Forms.EnterEmailAddress, Resources.UI.Forms.EnterReplyToAddress, currentValue);
                if (formCustomField.ShowDialog(parent) == DialogResult.OK)
                {
                    currentValue = formCustomField.Result;
                    // The text must contain at least one match for the address pattern and also
                    // parse through MailAddress.TryCreateFromDisplay; the parsed address's string
                    // form is what is returned.
                    invalidAddress = HtmlConversion.HtmlConversion.EmailOnlyWithoutStartAndEndRegex.Matches(formCustomField.Result).Count == 0;

                    MailAddress.TryCreateFromDisplay(formCustomField.Result, out var parsedAddress);

                    if (invalidAddress || parsedAddress == null)
                    {
                        Common.UI.MessageBox.Show(
                            parent,
                            Resources.UI.Forms.TheAddressYouEnteredIsInvalid,
                            Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        return parsedAddress.ToString();
                    }
                }
            } while (invalidAddress == true);
        }
        else if (actionType == ActionType.Snooze)
        {
            // One text per SnoozeOptions value, in Enum.GetValues order; the value returned is the
            // position of the chosen text in this list.
            List<string> dropdownContents = Enum.GetValues<RenriVel.Reminders.Common.SnoozeOptions>()
                .Select(v => RenriVel.Reminders.Common.GetSnoozeText(v)).ToList();

            using wizardRuleFormDropdownSelector formDropDownselector = new();
            // Existing data is cast to SnoozeOptions so the matching text can be preselected; null
            // preselects nothing.
            formDropDownselector.SetDataSource(dropdownContents, existingData is not null ? RenriVel.Reminders.Common.GetSnoozeText((RenriVel.Reminders.Common.SnoozeOptions)existingData) : null);

            if (formDropDownselector.ShowDialog(parent) == DialogResult.OK)
            {
                string selectedValue = formDropDownselector.GetSelectedItem<string>();

                if (selectedValue != null)
                {
                    // The stored value is the list index of the chosen text, e.g. the third text
                    // gives 2.
                    return dropdownContents.IndexOf(selectedValue);
                }
            }
        }
        else if (actionType == ActionType.SetWatchForNotReplied)
        {
            // None is left out of the list, so positions are shifted by one against the full enum.
            List<string> dropdownContents = Enum.GetValues<RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions>()
                .Except([RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.None]).Select(v => RenriVel.Reminders.Common.GetWatchForNotRepliedText(v)).ToList();

            using wizardRuleFormDropdownSelector formDropDownselector = new();
            formDropDownselector.SetDataSource(dropdownContents, existingData is not null ? RenriVel.Reminders.Common.GetWatchForNotRepliedText((RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions)existingData) : null);

            if (formDropDownselector.ShowDialog(parent) == DialogResult.OK)
            {
                string selectedValue = formDropDownselector.GetSelectedItem<string>();

                if (selectedValue != null)
                {
                    // The +1 makes up for the removed None entry: choosing the first listed text
                    // returns 1.
                    return (dropdownContents.IndexOf(selectedValue) + 1);
                }
            }
        }
        else if (actionType == ActionType.AddAttachment)
        {
            using OpenFileDialog formOpenFile = new OpenFileDialog
            {
                RestoreDirectory = true,
                CheckFileExists = true,
                CheckPathExists = true,
                Multiselect = false
            };

            // Only InvalidOperationException from opening or reading the file is caught and shown
            // as an error message.
            try
            {
                if (formOpenFile.ShowDialog() == DialogResult.OK)
                {
                    // Multiselect is off, so FileNames holds the single chosen file.
                    string? pathName = formOpenFile.FileNames.First();

                    if (pathName != null)
                    {
                        // The whole file is read into memory now; the attachment keeps only the
                        // file name and bytes, not the path.
                        return new QuickActions.ActionAttachment(
                            Path.GetFileName(pathName),
                            File.ReadAllBytes(pathName)
                        );
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Common.UI.MessageBox.Show(parent,
                    string.Format(Resources.UI.Forms.OpeningFilesFailed, ex.Message),
                    Resources.UI.Forms.OpeningFilesFailedCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        else if (actionType == ActionType.SendDelayed)
        {
            // Options are sorted by numeric value and the two lowest are skipped; options and
            // dropdownContents stay index-aligned, which the return below relies on.
            var options = Enum.GetValues<SendLaterOption>().OrderBy(i => (int)i).Skip(2).ToList();
            var dropdownContents = options.Select(formSendMail.GetSendLaterText).ToList();

            using wizardRuleFormDropdownSelector formDropDownselector = new();
            formDropDownselector.SetDataSource(dropdownContents, existingData is not null ? formSendMail.GetSendLaterText((SendLaterOption)existingData) : null);

            if (formDropDownselector.ShowDialog(parent) == DialogResult.OK)
            {
                var selectedValue = formDropDownselector.GetSelectedItem<string>();

                if (selectedValue != null)
                {
                    // The list position maps back to the enum, e.g. choosing the second text
                    // returns (int)options[1].
                    return (int)options[dropdownContents.IndexOf(selectedValue)];
                }
            }
        }
        else if (actionType == ActionType.AddSubject)
        {
            // Plain-text subject; null data starts the input box empty.
            string? currentValue = existingData?.ToString() ?? string.Empty;

            using FormInputBox formCustomField = new(Resources.UI.Forms.QuickActionsSubjectDescription, Resources.UI.Forms.QuickActionsSubject, currentValue);
            if (formCustomField.ShowDialog(parent) == DialogResult.OK)
            {
                return formCustomField.Result;
            }
        }
        else if (actionType == ActionType.AddBody)
        {
            // Body is edited as HTML and returned as the editor's Html.
            string? currentValue = existingData?.ToString() ?? string.Empty;

            using var form = new FormHtmlEditor(currentValue);

            if (form.ShowDialog(parent) == DialogResult.OK)
            {
                return form.Html;
            }
        }
        else if (actionType == ActionType.SetImportance)
        {
            // One text per MailImportance value, in Enum.GetValues order; the index of the chosen
            // text is returned.
            List<string> dropdownContents = Enum.GetValues<MailImportance>().Select(MailEnvelope.MailImportanceToString).ToList();

            using wizardRuleFormDropdownSelector formDropDownselector = new();
            formDropDownselector.SetDataSource(dropdownContents, existingData is not null ? MailEnvelope.MailImportanceToString((MailImportance)existingData) : null);

            if (formDropDownselector.ShowDialog(parent) == DialogResult.OK)
            {
                string selectedValue = formDropDownselector.GetSelectedItem<string>();

                if (selectedValue != null)
                {
                    return dropdownContents.IndexOf(selectedValue);
                }
            }
        }

        // Reached on cancel, on refused input, and for action types that have no editor here.
        return null;
    }

    #endregion Public Static Methods

    #region Protected Methods

    /// <summary>
    /// After the base theme is applied, the waiting control, which shares the grid's table cell, is
    /// given the grid's background.
    /// </summary>
    protected override void setTheme(Common.UI.Themes.IColorTheme theme)
    {
        base.setTheme(theme);
        this.controlWaiting.BackColor = dataGridQuickActions.BackColor;
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Form.Load" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // Focus starts in the name box; RefreshQuickAction then binds the list built by the
        // constructor and selects its first row.
        ActiveControl = controlTextBox_Name;

        RefreshQuickAction();
    }

    /// <summary>
    /// Processes a dialog key.
    /// </summary>
    /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
    /// <returns>
    /// true if the key was processed by the control; otherwise, false.
    /// </returns>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        // Escape closes without saving; nothing done since the form opened is written by
        // SaveQuickAction.
        if (keyData == Keys.Escape)
        {
            Close();
            return true;
        }

        // Return runs the same path as the save button, so the form closes only when validation
        // succeeds.
        if (keyData == Keys.Return)
        {
            stripButton_SaveAndClose_Click(this, new EventArgs());
            return true;
        }

        return base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// Processes a command key.
    /// </summary>
    /// <param name="msg">A <see cref="T:System.Windows.Forms.Message" />, passed by reference, that represents the Win32 message to process.</param>
    /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
    /// <returns>
    /// true if the character was processed by the control; otherwise, false.
    /// </returns>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Select-all and Delete act on the grid's rows, and returning true marks the key as
        // handled.
        if (keyData.IsSelectAll())
        {
            dataGridQuickActions.SelectAll();
            return true;
        }

        if (keyData.Compat() == Keys.Delete)
        {
            DeleteActions();
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Try to save quick action
    /// </summary>
    /// <returns>
    /// <c>true</c> if <see cref="RenriVel.QuickActions.QuickAction"/> was successfully validated
    /// and save, false otherwise
    /// </returns>
    private bool SaveQuickAction()
    {
        // Checks run in order: non-blank name, at least one action, then VerifyActions; each
        // failure shows a message and returns false so the form stays open.
        if (string.IsNullOrWhiteSpace(this.controlTextBox_Name.Text))
        {
            Common.UI.MessageBox.Show(
                this,
                Resources.UI.Forms.QuickActionsEmptyName,
                Resources.UI.Forms.QuickActionsEmptyName);

            return false;
        }

        if (actions.Any() == false)
        {
            Common.UI.MessageBox.Show(
                this,
                Resources.UI.Forms.QuickActionsNoAction,
                Resources.UI.Forms.ErrorTitle);

            return false;
        }

        // Only UIAction items carry an Action, so this turns the displayed rows back into the
        // model list in the current order.
        List<QuickActions.Action> newActions = actions.OfType<UIAction>().Select(a => a.Action).ToList();

        // A null description means the actions passed; otherwise it is appended to the error
        // message.
        string? errorDescription = QuickActions.QuickAction.VerifyActions(newActions);

        if (errorDescription != null)
        {
            Common.UI.MessageBox.Show(
                this,
                Resources.UI.Forms.QuickActionExecutionErrorDescription + " " + errorDescription,
                Resources.UI.Forms.QuickActionExecutionErrorTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

            return false;
        }

        // An existing quick action is updated in place: name, shortcut and the whole action list
        // are replaced.
        if (this.quickAction != null)
        {
            this.quickAction.Name = this.controlTextBox_Name.Text;
            this.quickAction.Shortcut = this.lastShortcutUsed;
            this.quickAction.Actions = newActions;
        }
        else
        {
            // Checked before creating, so isFirst is true only when no quick action existed until
            // now.
            bool isFirst = !Program.QuickActionsManager.GetQuickActions().Any();

            Program.QuickActionsManager.CreateQuickAction(
                this.controlTextBox_Name.Text,
                lastShortcutUsed,
                newActions);

            if (isFirst)
            {
                // After the first quick action is created, the main form is asked to show its
                // quick actions toolbar button.
                UIUtils.FindMainForm()?.ShowQuickActionsToolstripButton();
            }
        }

        return true;
    }

    /// <summary>
    /// Removes every selected action and selects the row just above the first removed row that has
    /// one; e.g. deleting B from [A, B, C] leaves A selected.
    /// </summary>
    private void DeleteActions()
    {
        IUIAction? nextSelect = null;

        // The selection is copied with ToList before anything is removed from actions.
        foreach (IUIAction selected in dataGridQuickActions.SelectedItems.OfType<IUIAction>().ToList())
        {
            var index = actions.IndexOf(selected);
            if (index > -1)
            {
                // A removed row at index 0 has no row above it, so if nothing else sets
                // nextSelect, RefreshQuickAction falls back to the first row.
                if (nextSelect is null && index > 0)
                {
                    nextSelect = actions[index - 1];
                }

                actions.RemoveAt(index);
            }
        }

        RefreshQuickAction(nextSelect);
    }

    /// <summary>
    /// Refreshes the quick action.
    /// </summary>
    protected void RefreshQuickAction(IUIAction? select = null)
    {
        // Rebinds the grid to a new BindableList over actions after each change, inside
        // BeginUpdate and EndUpdate so the grid updates once.
        dataGridQuickActions.BeginUpdate();
        dataGridQuickActions.SetDataSource(new BindableList<IUIAction>(this.actions));
        if (select == null)
        {
            dataGridQuickActions.SelectFirst();
        }
        else
        {
            // Setting FocusedItem too matters: the move handlers read FocusedIndex, and the
            // drag-drop loop depends on the moved item staying focused after each step.
            dataGridQuickActions.SelectedItems = new[] { select };
            dataGridQuickActions.FocusedItem = select;
        }

        dataGridQuickActions.EnsureVisible();
        dataGridQuickActions.EndUpdate();
        // Selection may have changed, so the toolbar buttons are checked again.
        UpdateButtons();
    }

    /// <summary>
    /// Handles the Click event of the stripButton_SaveAndClose control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void stripButton_SaveAndClose_Click(object sender, EventArgs e)
    {
        // The form closes only if SaveQuickAction validated and stored the data.
        if (SaveQuickAction())
        {
            Close();
        }
    }

    /// <summary>
    /// Handles the Click event of the stripButton_Add control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void stripButton_Add_Click(object sender, EventArgs e)
    {
        // The new action goes right after the focused row, or at the end when no row is focused;
        // e.g. focus on index 1 inserts at 2.
        using (formQuickActionSelectAction form = new formQuickActionSelectAction())
        {
            if (form.ShowDialog() == DialogResult.OK && form.SelectedActionWithData != null)
            {
                UIAction newAction = new UIAction(form.SelectedActionWithData);
                if (dataGridQuickActions.FocusedIndex == -1)
                {
                    this.actions.Add(newAction);
                }
                else
                {
                    this.actions.Insert(dataGridQuickActions.FocusedIndex + 1, newAction);
                }

                // The new row is selected and focused so it can be edited or moved at once.
                RefreshQuickAction(newAction);
            }
        }
    }
    /// <summary>
    /// Handles the Click event of the stripButton_Edit control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void stripButtonEdit_Click(object sender, EventArgs e)
    {
        // Only a UIAction whose type needs data opens an editor; others do nothing, which makes a
        // double-click on them harmless.
        if (dataGridQuickActions.FocusedItem != null)
        {
            UIAction? action = dataGridQuickActions.FocusedItem as UIAction;

            if (action != null && action.RequiresActionData)
            {
                object? newData = GetActionData(action.ActionType, action.ActionData, this);

                // A null result means cancel or refused input, so the current data stays.
                if (newData != null)
                {
                    // The ActionData setter writes into the wrapped Action and recomputes
                    // ActionValueDisplay.
                    action.ActionData = newData;
                }
            }
        }
    }

    /// <summary>
    /// Handles the Click event of the stripButton_Delete control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void stripButtonDelete_Click(object sender, EventArgs e)
    {
        DeleteActions();
    }

    /// <summary>
    /// Handles the Click event of the stripButton_MoveUp control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void stripButtonMoveUp_Click(object sender, EventArgs e)
    {
        // Swaps the focused action with the one above it, e.g. index 2 swaps places 1 and 2 and
        // then focuses place 1; UpdateButtons turns this button off for the first row.
        var index = dataGridQuickActions.FocusedIndex;
        (actions[index - 1], actions[index]) = (actions[index], actions[index - 1]);
        RefreshQuickAction(actions[index - 1]);
    }

    /// <summary>
    /// Handles the Click event of the stripButton_MoveDown control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void stripButtonMoveDown_Click(object sender, EventArgs e)
    {
        // Swaps the focused action with the one below it and focuses it at its new place; the
        // button is turned off for the last row.
        var index = dataGridQuickActions.FocusedIndex;
        (actions[index + 1], actions[index]) = (actions[index], actions[index + 1]);
        RefreshQuickAction(actions[index + 1]);
    }

    /// <summary>
    /// Handles the FocusedIndexChanged event of the dataGridQuickActions control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="DataGridFocusedIndexChangedEventArgs"/> instance containing the event data.</param>
    private void dataGridQuickActions_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
    {
        // Focus decides which move buttons apply, so buttons are updated on every focus change.
        UpdateButtons();
    }

    /// <summary>
    /// Updates the buttons.
    /// </summary>
    private void UpdateButtons()
    {
        // Button rules: Delete needs any selection; Edit needs exactly one selected action that
        // requires data; Move Up and Move Down need exactly one selection and a focused row that
        // is not first or last, comparing by reference.
        object? focusedItem = dataGridQuickActions.FocusedItem;
        var selectedItems = dataGridQuickActions.SelectedItems.ToList();
        var items = dataGridQuickActions.DataSource;

        // With an empty list nothing is selected, so every button here is off.
        stripButton_Delete.Enabled = items != null && selectedItems.Count > 0;
        stripButton_Edit.Enabled = items != null && selectedItems.Count == 1 && ((selectedItems[0] as IUIAction)?.RequiresActionData ?? false) == true;
        stripButton_MoveUp.Enabled = items != null && selectedItems.Count == 1 && items.Count > 0 && items[0] != focusedItem;
        stripButton_MoveDown.Enabled = items != null && selectedItems.Count == 1 && items.Count > 0 && items[items.Count - 1] != focusedItem;
    }

    /// <summary>
    /// Handles the CellDoubleClicked event of the dataGridQuickActions control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    private void dataGridQuickActions_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
    {
        // Double-click does the same as the Edit button, which ignores actions without data.
        stripButtonEdit_Click(sender, e);
    }

    /// <summary>
    /// Handles the CellNeedImage event of the dataGridQuickActions control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    private void dataGridQuickActions_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
    {
        // Supplies the icon for each row from its action type, at the scaled 16-pixel size.
        if (e.BoundObject is IUIAction action)
        {
            // The second argument says whether the cell's background is dark: the focus colour for
            // the focused row while the grid has focus, otherwise the grid's background colour.
            e.Value = formQuickActionSelectAction.GetActionIcon(action.ActionType)?.GetSuitableImageForSize(new Size(scaled16, scaled16),
                e.RowIndex == dataGridQuickActions.FocusedRow && dataGridQuickActions.Focused ? dataGridQuickActions.FocusedItemBackColor.IsDarkColor() : dataGridQuickActions.BackColor.IsDarkColor());
        }
    }

    /// <summary>
    /// Row type the grid binds to; protected so derived forms can read the actions list and pass
    /// items to RefreshQuickAction.
    /// </summary>
    protected interface IUIAction
    {
        string ActionName { get; }

        string ActionValueDisplay { get; }

        QuickActions.ActionType ActionType { get; }

        object? ActionData { get; }

        /// <summary>
        /// Decides whether Edit and double-click can open an editor for the row.
        /// </summary>
        bool RequiresActionData { get; }
    }

    /// <summary>
    /// Wraps one Action and caches its display text; the cache is refreshed only in the constructor
    /// and the ActionData setter, so changes made straight on Action.ActionData are not shown.
    /// </summary>
    private class UIAction : IUIAction
    {
        public string ActionName { get; init; }

        public QuickActions.Action Action { get; init; }

        /// <summary>
        /// Gets the string displayed in UI for action value.
        /// </summary>
        public string ActionValueDisplay { get; private set; } = string.Empty;

        public QuickActions.ActionType ActionType => Action.ActionType;

        public object? ActionData
        {
            get => Action.ActionData;
            set
            {
                Action.ActionData = value;
                RefreshDisplayValue();
            }
        }

        /// <summary>
        /// True when the action type is in ActionTypeConvert.RequiresActionData.
        /// </summary>
        public bool RequiresActionData => ActionTypeConvert.RequiresActionData.Contains(ActionType);

        public UIAction(QuickActions.Action action)
        {
            this.Action = action;
            this.ActionName = ActionTypeConvert.GetActionName(action.ActionType);
            RefreshDisplayValue();
        }

        /// <summary>
        /// Branch order matters: Snooze and watch-for-not-replied come before the string-array
        /// case, and any remaining string array, such as addresses or categories, is joined with
        /// ';', e.g. ["x", "y"] shows "x;y".
        /// </summary>
        private void RefreshDisplayValue()
        {
            if (ActionType == ActionType.UseSignature ||
                ActionType == ActionType.AddQuickText)
            {
                // Same GUID lookup as GetActionData; a snippet that no longer exists shows an
                // empty string.
                Guid existingGuid = ActionData != null ? Guid.Parse(ActionData.ToString()!) : Guid.Empty;
                Snippet? snippet = (ActionType == ActionType.AddQuickText ?
                    Program.Snippets.QuickTexts :
                    Program.Snippets.Signatures)
                    .FirstOrDefault(qt => qt.UniqueId == existingGuid);

                this.ActionValueDisplay = snippet?.Name ?? string.Empty;
            }
            else if (ActionType == ActionType.UseTemplate)
            {
                Guid existingGuid = ActionData != null ? Guid.Parse(ActionData.ToString()!) : Guid.Empty;
                Template? template = Program.Templates.FirstOrDefault(qt => qt.UniqueId == existingGuid);

                this.ActionValueDisplay = template?.Name ?? string.Empty;
            }
            else if (ActionType == ActionType.Snooze && ActionData != null)
            {
                // The stored data is cast directly to the enum to get its text.
                this.ActionValueDisplay = RenriVel.Reminders.Common.GetSnoozeText((RenriVel.Reminders.Common.SnoozeOptions)ActionData);
            }
            else if (ActionType == ActionType.SetWatchForNotReplied && ActionData != null)
            {
                this.ActionValueDisplay = RenriVel.Reminders.Common.GetWatchForNotRepliedText((RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions)ActionData);
            }
            else if (ActionData is string[] strData)
            {
                this.ActionValueDisplay = string.Join(';', strData);
            }
            else if (ActionType == ActionType.SendDelayed && ActionData != null)
            {
                this.ActionValueDisplay = formSendMail.GetSendLaterText((RenriVel.Settings.SendLaterOption)ActionData);
            }
            else if (ActionType == ActionType.MoveToFolder || ActionType == ActionType.CopyToFolder)
            {
                // A folder path is shown by the folder's display name, or empty if the account
                // manager cannot find it.
                this.ActionValueDisplay = Program.AccountManager.GetFolder(ActionData?.ToString())?.DisplayName ?? string.Empty;
            }
            else if (ActionType == ActionType.MoveToJunk && ActionData != null)
            {
                // Only the two blacklist variants have texts; any other MoveToJunk value shows an
                // empty string.
                this.ActionValueDisplay = ((MoveToSpamCommand.MoveToSpamType)ActionData) switch
                {
                    MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail => QuickActions.Resources.Base.ActionMoveToJunkBlacklistEmail,
                    MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain => QuickActions.Resources.Base.ActionMoveToJunkBlacklistDomain,
                    _ => string.Empty
                };
            }
            else if (ActionType == ActionType.Classification && ActionData is ClassificationQuickActionData actionData)
            {
                this.ActionValueDisplay = actionData.ToString();
            }
            else if (ActionType == ActionType.AddNote && ActionData is AddNoteQuickActionData note)
            {
                this.ActionValueDisplay = note.ToString();
            }
            else if (ActionType == ActionType.SetImportance && ActionData != null)
            {
                this.ActionValueDisplay = MailEnvelope.MailImportanceToString((MailImportance)ActionData);
            }
            else
            {
                // Fallback for plain values such as subject, body or reply-to text: the data's own
                // string form, or empty for null.
                this.ActionValueDisplay = ActionData?.ToString() ?? string.Empty;
            }
        }
    }

    #endregion Private Methods

    #region Controls

    protected RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGridQuickActions;
    /// <summary>
    /// Sits in the same table cell as the grid, at column 0 row 1, spanning four columns.
    /// </summary>
    private ControlWaiting controlWaiting;
    protected TableLayoutPanelEx tableLayout_Main;
    protected RightAlignedLabel label_Name;
    protected RightAlignedLabel label_Shortcut;
    protected ControlTextBox controlTextBox_Name;
    protected ControlTextBox controlTextBox_Shortcut;
    private ControlMainToolStripButton stripButton_Add;
    private ControlMainToolStripButton stripButton_Edit;
    private ControlMainToolStripButton stripButton_Delete;
    private ControlMainToolStripButton stripButton_MoveUp;
    private ControlMainToolStripButton stripButton_MoveDown;
    /// <summary>
    /// Restores the form's location under the settings path "formQuickAction"; it is created in
    /// components, so Dispose releases it.
    /// </summary>
    private RealPosition realPosition;

    /// <summary>
    /// Any change to the box is replaced with lastShortcutString, so the box shows only what
    /// KeyDown accepted; code that sets Text must update lastShortcutString first or the change is
    /// undone.
    /// </summary>
    private void controlTextBox_Shortcut_TextChanged(object sender, TextChangedEventArgs e)
    {
        this.controlTextBox_Shortcut.Text = this.lastShortcutString;
    }

    private void controlTextBox_Shortcut_KeyDown(object sender, KeyEventArgs e)
    {
        // KeyData includes the modifier flags, so the stored shortcut is the key together with
        // Ctrl, Shift or Alt.
        int enumValue = (int)e.KeyData;

        // A key used by another quick action is refused; the check by reference lets a quick
        // action keep its own shortcut.
        IQuickAction? otherQuickAction = ControlSettingsShortcuts.IsKeystrokeInUseInQuickActions(enumValue);

        if (otherQuickAction != null && otherQuickAction != this.quickAction)
        {
            Common.UI.MessageBox.Show(this,
                string.Format(Resources.UI.Shortcuts.ErrorDuplicateShortcutQuickAction, otherQuickAction.Name),
                Resources.UI.Shortcuts.ErrorDuplicateShortcutTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

            return;
        }

        // A general shortcut's key is its Data, or its DefaultData when Data is 0.
        var found = this.mainShortcuts.FirstOrDefault(s => (s.Data != 0 ? s.Data : s.DefaultData) == enumValue);

        if (found != null)
        {
            Common.UI.MessageBox.Show(this,
                string.Format(Resources.UI.Shortcuts.ErrorDuplicateShortcut, found.Name),
                Resources.UI.Shortcuts.ErrorDuplicateShortcutTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

            return;
        }

        // A category shortcut counts as that key plus Control, so a category whose shortcut is D1
        // blocks Ctrl+D1.
        CategoryItem? foundCategory = Program.CategoryManager.GetInstanceList().FirstOrDefault(category => (category.Shortcut | (int)Keys.Control) == enumValue);

        if (foundCategory != null)
        {
            Common.UI.MessageBox.Show(this,
                string.Format(Resources.UI.Shortcuts.ErrorDuplicateShortcutTag, foundCategory.Name),
                Resources.UI.Shortcuts.ErrorDuplicateShortcutTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

            return;
        }

        string? shortcutText = ShortcutManager.GetSequenceString(enumValue, out bool valid);

        // Only a valid sequence replaces the stored shortcut; every refused case returns or falls
        // through without changing it.
        if (valid)
        {
            this.lastShortcutUsed = enumValue;
            this.controlTextBox_Shortcut.Text = this.lastShortcutString = shortcutText;
        }
        else
        {
            // Pressing Ctrl, Shift or Alt alone on the way to a chord gives an invalid sequence,
            // so the warning is shown only for other keys.
            if (!IsModifierOrNone(e.KeyCode))
            {

                Common.UI.MessageBox.Show(this,
                    Resources.UI.Shortcuts.ErrorNotAllowedShortcut3,
                    Resources.UI.Shortcuts.ErrorNotAllowedShortcutTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }
    }

    private void controlTextBox_Shortcut_KeyUp(object sender, KeyEventArgs e)
    {
        // Backspace without modifiers, or Delete, clears the shortcut; 0 is the value stored for
        // no shortcut.
        if (e.KeyData == Keys.Back ||
            RenriVel.Common.UI.KeysExtensions.Compat(e.KeyData) == Keys.Delete)
        {
            this.lastShortcutUsed = 0;
            this.controlTextBox_Shortcut.Text = this.lastShortcutString = string.Empty;
        }
    }

    private bool IsModifierOrNone(Keys code)
    {
        // Keys.Menu is the Alt key, so Ctrl, Shift, Alt and None are the keys that count as no key
        // yet.
        return code == Keys.None || code is Keys.ShiftKey or Keys.ControlKey or Keys.Menu;
    }

    /// <summary>
    /// Sets the datagrid columns.
    /// </summary>
    private void SetDatagridColumns()
    {
        // Clears all columns first, so calling this again leaves exactly the icon, type and value
        // columns, in that order.
        dataGridQuickActions.BeginUpdate();
        dataGridQuickActions.Columns.Clear();
        dataGridQuickActions.Columns.Add(iconColumn);
        dataGridQuickActions.Columns.Add(actionTypeColumn);
        dataGridQuickActions.Columns.Add(actionValueColumn);
        dataGridQuickActions.EndUpdate();
    }


    /// <summary>
    /// Builds the controls; the grid and the waiting control share table cell (0, 1), the shortcut
    /// box gets its TextChanged, KeyDown and KeyUp handlers, and the form turns on KeyPreview.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(formQuickAction));
        stripButton_Add = new ControlMainToolStripButton();
        stripButton_Edit = new ControlMainToolStripButton();
        stripButton_Delete = new ControlMainToolStripButton();
        stripButton_MoveUp = new ControlMainToolStripButton();
        stripButton_MoveDown = new ControlMainToolStripButton();
        realPosition = new RealPosition(components);
        dataGridQuickActions = new ControlDataGrid();
        controlWaiting = new ControlWaiting();
        tableLayout_Main = new TableLayoutPanelEx();
        label_Name = new RightAlignedLabel();
        label_Shortcut = new RightAlignedLabel();
        controlTextBox_Name = new ControlTextBox();
        controlTextBox_Shortcut = new ControlTextBox();
        toolStrip_Center.SuspendLayout();
        panel_Content.SuspendLayout();
        realPosition.BeginInit();
        tableLayout_Main.SuspendLayout();
        SuspendLayout();
        // 
        // stripButton_ActionButton
        // 
        resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
        stripButton_ActionButton.Click += stripButton_SaveAndClose_Click;
        // 
        // toolStrip_Center
        // 
        toolStrip_Center.Controls.Add(stripButton_Add);
        toolStrip_Center.Controls.Add(stripButton_Edit);
        toolStrip_Center.Controls.Add(stripButton_Delete);
        toolStrip_Center.Controls.Add(stripButton_MoveUp);
        toolStrip_Center.Controls.Add(stripButton_MoveDown);
        toolStrip_Center.Items.Add(stripButton_Add);
        toolStrip_Center.Items.Add(stripButton_Edit);
        toolStrip_Center.Items.Add(stripButton_Delete);
        toolStrip_Center.Items.Add(stripButton_MoveUp);
        toolStrip_Center.Items.Add(stripButton_MoveDown);
        resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
        // 
        // panel_Content
        // 
        panel_Content.Controls.Add(tableLayout_Main);
        resources.ApplyResources(panel_Content, "panel_Content");
        // 
        // stripButton_Add
        // 
        resources.ApplyResources(this.stripButton_Add, "stripButton_Add");
        this.stripButton_Add.Name = "stripButton_Add";
        this.stripButton_Add.Click += new System.EventHandler(this.stripButton_Add_Click);
        // 
        // stripButton_Edit
        // 
        resources.ApplyResources(this.stripButton_Edit, "stripButton_Edit");
        this.stripButton_Edit.Name = "stripButton_Edit";
        this.stripButton_Edit.Click += new System.EventHandler(this.stripButtonEdit_Click);
        // 
        // stripButton_Delete
        // 
        resources.ApplyResources(this.stripButton_Delete, "stripButton_Delete");
        this.stripButton_Delete.Name = "stripButton_Delete";
        this.stripButton_Delete.Click += new System.EventHandler(this.stripButtonDelete_Click);
        // 
        // stripButton_MoveUp
        // 
        resources.ApplyResources(this.stripButton_MoveUp, "stripButton_MoveUp");
        this.stripButton_MoveUp.Name = "stripButton_MoveUp";
        this.stripButton_MoveUp.Style = ButtonDisplayStyle.Image;
        this.stripButton_MoveUp.Click += new System.EventHandler(this.stripButtonMoveUp_Click);
        // 
        // stripButton_MoveDown
        // 
        resources.ApplyResources(this.stripButton_MoveDown, "stripButton_MoveDown");
        this.stripButton_MoveDown.Name = "stripButton_MoveDown";
        this.stripButton_MoveDown.Style = ButtonDisplayStyle.Image;
        this.stripButton_MoveDown.Click += new System.EventHandler(this.stripButtonMoveDown_Click);
        // 
        // realPosition
        // 
        this.realPosition.Parent = this;
        this.realPosition.SettingsPath = "formQuickAction";
        // 
        // dataGridQuickActions
        // 
        this.dataGridQuickActions.AutomaticallyResizeColumnsToFit = true;
        resources.ApplyResources(this.dataGridQuickActions, "dataGridQuickActions");
        this.dataGridQuickActions.BorderStyle = BorderStyle.FixedSingle;
        this.tableLayout_Main.SetColumnSpan(this.dataGridQuickActions, 4);
        this.dataGridQuickActions.EditableMode = ControlDataGrid.EditableModeType.Nothing;
        this.dataGridQuickActions.FullRowSelect = true;
        this.dataGridQuickActions.AllowDrop = true;
        this.dataGridQuickActions.Name = "dataGridQuickActions";
        this.dataGridQuickActions.FocusedIndexChanged += dataGridQuickActions_FocusedIndexChanged;
        this.dataGridQuickActions.CellDoubleClicked += dataGridQuickActions_CellDoubleClicked;
        this.dataGridQuickActions.CellNeedImage += dataGridQuickActions_CellNeedImage;
        // 
        // controlWaiting
        // 
        this.tableLayout_Main.SetColumnSpan(this.controlWaiting, 4);
        resources.ApplyResources(this.controlWaiting, "controlWaiting");
        this.controlWaiting.Name = "controlWaiting";
        this.controlWaiting.ShowInAutomationContentView = false;
        this.controlWaiting.TabStop = false;
        // 
        // tableLayout_Main
        // 
        resources.ApplyResources(this.tableLayout_Main, "tableLayout_Main");
        this.tableLayout_Main.Controls.Add(this.dataGridQuickActions, 0, 1);
        this.tableLayout_Main.Controls.Add(this.controlWaiting, 0, 1);
        this.tableLayout_Main.Controls.Add(this.label_Name, 0, 0);
        this.tableLayout_Main.Controls.Add(this.label_Shortcut, 2, 0);
        this.tableLayout_Main.Controls.Add(this.controlTextBox_Name, 1, 0);
        this.tableLayout_Main.Controls.Add(this.controlTextBox_Shortcut, 3, 0);
        this.tableLayout_Main.Name = "tableLayout_Main";
        // 
        // label_Name
        // 
        resources.ApplyResources(this.label_Name, "label_Name");
        this.label_Name.Name = "label_Name";
        // 
        // label_Shortcut
        // 
        resources.ApplyResources(this.label_Shortcut, "label_Shortcut");
        this.label_Shortcut.Name = "label_Shortcut";
        // 
        // controlTextBox_Name
        // 
        resources.ApplyResources(this.controlTextBox_Name, "controlTextBox_Name");
        this.controlTextBox_Name.Name = "controlTextBox_Name";
        // 
        // controlTextBox_Shortcut
        // 
        resources.ApplyResources(this.controlTextBox_Shortcut, "controlTextBox_Shortcut");
        this.controlTextBox_Shortcut.Name = "controlTextBox_Shortcut";
        this.controlTextBox_Shortcut.TextChanged += new System.EventHandler<TextChangedEventArgs>(this.controlTextBox_Shortcut_TextChanged);
        this.controlTextBox_Shortcut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlTextBox_Shortcut_KeyDown);
        this.controlTextBox_Shortcut.KeyUp += new System.Windows.Forms.KeyEventHandler(this.controlTextBox_Shortcut_KeyUp);
        // 
        // formQuickAction
        // 
        resources.ApplyResources(this, "$this");
        this.DrawHorizontalLine = false;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "formQuickAction";
        this.realPosition.SetRestoreLocation(this, true);
        this.ShowIcon = false;
        this.SizeGripStyle = SizeGripStyle.Hide;
        this.toolStrip_Center.ResumeLayout(false);
        this.toolStrip_Center.PerformLayout();
        this.panel_Content.ResumeLayout(false);
        this.realPosition.EndInit();
        this.tableLayout_Main.ResumeLayout(false);
        this.tableLayout_Main.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion Controls

    #region Public Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Disposing components also disposes realPosition, which was created inside it.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Handles the ItemDrag event for the quick action list.
    /// </summary>
    /// <param name="sender">The sending object.</param>
    /// <param name="e">The event arguments.</param>
    private void dataGridQuickActions_ItemDrag(object sender, DataGridItemDragEventArgs e)
    {
        // Copy the selected item to be draged.
        var selected = dataGridQuickActions.SelectedItems.OfType<IUIAction>().ToList();
        // Only a single selected action can be dragged, and the action object itself is the drag
        // data.
        if (selected.Count != 1)
            return;

        // Clears any marker left over from an earlier drag before the drag starts.
        this.dragDropDelimiterLine = -1;
        dataGridQuickActions.DoDragDrop(selected.First(), DragDropEffects.Move);
    }

    /// <summary>
    /// Handle the dragenter on the quick action list.
    /// </summary>
    /// <param name="sender">The sending object.</param>
    /// <param name="e">The event arguments.</param>
    private void dataGridQuickActions_DragEnter(object sender, DragEventArgs e)
    {
        // The data is read in its first offered format; only an IUIAction enables Move, so other
        // drags keep no effect and DragOver ignores them.
        object dragData = e.Data.GetData(e.Data.GetFormats()[0]);

        // If the user has dragged a quick action item and is about to drop it.
        if (dragData is IUIAction)
        {
            e.Effect = e.AllowedEffect; // Move.
        }
    }

    /// <summary>
    /// Handle the dragover on the quick action list.
    /// </summary>
    /// <param name="sender">The sending object.</param>
    /// <param name="e">The event arguments.</param>
    private void dataGridQuickActions_DragOver(object sender, DragEventArgs e)
    {
        if (e.Effect == e.AllowedEffect)
        {
            // Drag coordinates are in screen pixels and are converted to the grid's client space
            // before finding the row.
            var mouse = dataGridQuickActions.PointToClient(new Point(e.X, e.Y));

            var index = dataGridQuickActions.GetRow(mouse);
            // Outside the rows, a point above the grid marks position 0 and any other point marks
            // RowCount, meaning after the last row.
            if (index == -1)
                index = mouse.Y < 0 ? 0 : dataGridQuickActions.RowCount;

            // The grid is repainted only when the marker moves to a different row, not on every
            // mouse move.
            if (this.dragDropDelimiterLine != index)
            {
                this.dragDropDelimiterLine = index;
                this.dataGridQuickActions.Invalidate();
            }
        }
    }

    /// <summary>
    /// Handle the paint event for the quick action list drop zone.
    /// </summary>
    /// <param name="sender">The sending object.</param>
    /// <param name="e">The event arguments.</param>
    private void dataGridQuickActions_AfterPaint(object sender, PaintEventArgs e)
    {
        // A marker at RowCount is drawn at the bottom of the last row; any other index is drawn at
        // the top of that row.
        if (this.dragDropDelimiterLine >= 0)
        {
            int y;
            if (dragDropDelimiterLine == dataGridQuickActions.RowCount)
            {
                var rect = dataGridQuickActions.GetRowBoundaries(dragDropDelimiterLine - 1);
                y = rect.Bottom - 1;
            }
            else
            {
                var rect = dataGridQuickActions.GetRowBoundaries(dragDropDelimiterLine);
                y = rect.Y;
            }

            // A negative y skips drawing the marker.
            if (y >= 0)
            {
                var oldSmoothingMode = e.Graphics.SmoothingMode;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                int width = ScaleUtils.Scale(this, 2);
                int diameter = width * 3;
                // At the top edge the line is moved down so the circle, three times the line width
                // across, is not clipped.
                if (y == 0)
                {
                    y += diameter - 1;
                }

                using Pen color = new Pen(ForeColor, width);
                // If the scaled width is 2, the circle is 6 across, spans x 3 to 9, and the line
                // runs from x 9 to the right edge, centred 1.5 pixels above y.
                e.Graphics.DrawLine(color, diameter + diameter / 2, y - width / 2 - 0.5f, DisplayRectangle.Right, y - width / 2 - 0.5f);
                e.Graphics.DrawEllipse(color, new RectangleF(diameter / 2, y - diameter / 2 - width / 2 - 0.5f, diameter, diameter));
                // The graphics smoothing mode is put back so later painting is not affected.
                e.Graphics.SmoothingMode = oldSmoothingMode;
            }
        }
    }

    /// <summary>
    /// Handle the dragleave event for the quick action list.
    /// </summary>
    /// <param name="sender">The sending object.</param>
    /// <param name="e">The event arguments.</param>
    private void dataGridQuickActions_DragLeave(object sender, EventArgs e)
    {
        // Leaving the grid hides the marker and repaints.
        this.dragDropDelimiterLine = -1;
        dataGridQuickActions.Invalidate();
    }

    /// <summary>
    /// Handle the drop event for the quick action list.
    /// </summary>
    /// <param name="sender">The sending object.</param>
    /// <param name="e">The event arguments.</param>
    private void dataGridQuickActions_DragDrop(object sender, DragEventArgs e)
    {
        // Clean up any delimiter state.
        this.dragDropDelimiterLine = -1;

        // The drop point is converted from screen to grid coordinates, as in DragOver.
        var mousePosition = dataGridQuickActions.PointToClient(new Point(e.X, e.Y));

        // Calculate where the item should end up in the list.
        var newIndex = dataGridQuickActions.GetRow(mousePosition);
        // A drop outside every row means after the last row.
        if (newIndex < 0)
            newIndex = dataGridQuickActions.RowCount;

        // Get the item to place in the list.
        var dragData = NullabilityExtensions.EnsureNotNull(e.Data.GetData(e.Data.GetFormats()[0]) as IUIAction);
        // DataSource wraps the actions list, so this index is also the item's place in actions.
        var replaceIndex = dataGridQuickActions.DataSource.IndexOf(dragData);

        // Check if the place to be moved to is the same as before and ignore.
        if (newIndex == replaceIndex + 1 || newIndex == replaceIndex)
        {
            // Nothing to be moved, nevermind.
            dataGridQuickActions.Invalidate();
            // Dropping on its own row or just below it would leave the order unchanged, e.g. a
            // last item dropped after the end.
            return;
        }

        // process the move the item to the correct position in the list.
        if (replaceIndex > newIndex)
        {
            // Moving up takes one swap per row crossed, e.g. an item at 4 dropped on row 1 takes
            // three MoveUp calls; each call works on the focused row, which RefreshQuickAction
            // keeps on the dragged item.
            for (int ii = newIndex; ii < replaceIndex; ++ii)
            {
                this.stripButtonMoveUp_Click(this, new EventArgs());
            }
        }
        else if (replaceIndex < newIndex)
        {
            // Moving down stops one short, because the marker shows a place above the target row,
            // e.g. in [A, B, C, D, E] B dropped on row 4 takes two MoveDown calls and ends just
            // above E.
            for (int ii = newIndex; ii > replaceIndex + 1; --ii)
            {
                this.stripButtonMoveDown_Click(this, new EventArgs());
            }
        }

        // Repaints so the drop marker cleared above disappears.
        dataGridQuickActions.Invalidate();
    }
    #endregion Public Methods
}
