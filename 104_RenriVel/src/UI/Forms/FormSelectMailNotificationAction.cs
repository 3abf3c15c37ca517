/*
 * Lets the user pick one action for a mail notification from a fixed set of quick action types,
 * plus a custom entry that bundles several actions under one title. The inherited selector shows
 * the filtered list. When a chosen type needs data, GetActionData opens a type-specific dialog,
 * and the static GetAction turns the type and its data into a MailNotificationAction. The custom
 * entry opens FormCustomAction, a quick action editor. Each step added there is chosen with a
 * fresh instance of this form that offers neither snooze nor the custom entry, so custom actions
 * cannot hold snoozes or other custom actions.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Categories;
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.QuickActions;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Commands;
using RenriVel.UI.Mail.Notifications;
using static RenriVel.Reminders.Common;

namespace RenriVel.UI.Forms;

public partial class FormSelectMailNotificationAction : formQuickActionSelectAction
{
    /// <summary>
    /// Marks the custom entry. Each override below checks for this value first and passes every
    /// other type to the base selector.
    /// </summary>
    private const ActionType CustomActionType = (ActionType)(-666);

    // Account required for categories.
    private readonly MailAccount mailAccount;

    /// <summary>
    /// The actions a mail notification can offer: the simple ones on the message, the ones that
    /// ask for their data, and a custom one made of quick action steps.
    /// </summary>
    private static readonly ActionType[] notificationActionTypes =
    {
        ActionType.CreateReply, ActionType.CreateReplyAll, ActionType.CreateForward,
        ActionType.Archive, ActionType.Delete, ActionType.DeletePermanently, ActionType.MoveToJunk,
        ActionType.MoveToFolder, ActionType.CopyToFolder, ActionType.Tag, ActionType.AddNote,
        ActionType.Flag, ActionType.Unflag, ActionType.Pin, ActionType.Unpin,
        ActionType.MarkAsRead, ActionType.MarkAsUnread, ActionType.SetWatchForReply, ActionType.SetWatchForNotReplied,
        ActionType.Snooze, CustomActionType
    };

    /// <param name="withSnooze">Whether snoozing is offered.</param>
    /// <param name="usedTypes">The actions the notification has already, which are not offered again.</param>
    /// <param name="mailAccount">The account whose categories and folders the actions use.</param>
    public FormSelectMailNotificationAction(bool withSnooze, IEnumerable<ActionType> usedTypes, MailAccount? mailAccount)
        : base(notificationActionTypes.Except(usedTypes ?? Enumerable.Empty<ActionType>())
            .Where(type => withSnooze || type != ActionType.Snooze).ToList())
    {
        // The base form receives notificationActionTypes minus usedTypes (null counts as none),
        // and also minus Snooze when withSnooze is false. For example, usedTypes {Archive} with
        // withSnooze false leaves 19 of the 21 entries.
        this.mailAccount = mailAccount;
    }

    /// <param name="withSnooze">Whether snoozing is offered.</param>
    /// <param name="usedType">The action that is not offered.</param>
    /// <param name="mailAccount">The account whose categories and folders the actions use.</param>
    public FormSelectMailNotificationAction(bool withSnooze, ActionType usedType, MailAccount? mailAccount)
        : this(withSnooze, new[] { usedType }, mailAccount)
    {
    }

    protected override bool RequiresActionData(ActionType actionType)
    {
        // The custom entry always needs data, so picking it leads to GetActionData and then to the
        // FormCustomAction editor.
        return actionType == CustomActionType ||
               base.RequiresActionData(actionType);
    }

    protected override UIAction? GetAction(ActionType action)
    {
        // The custom entry is built here with its own title; the base form supplies every other
        // type and may return null.
        if (action == CustomActionType)
            return new UIAction(CustomActionType, UI_base.MailNotificationActionCustomTitle, Resources.UI.Forms.Other);

        return base.GetAction(action);
    }

    protected override ImageList? GetActionIcon(UIAction action)
    {
        if (action.ActionType == CustomActionType)
            return MultiResImageResources.QuickAction;

        return base.GetActionIcon(action);
    }

    public MailNotificationAction? SelectedMailNotificationAction
    {
        get
        {
            // Returns null when nothing is selected. Otherwise the result comes from the static
            // GetAction, which is also null when the data does not have the shape that type
            // expects.
            if (SelectedActionWithData == null)
                return null;

            return GetAction(SelectedActionWithData.ActionType, SelectedActionWithData.ActionData);
        }
    }

    /// <summary>
    /// Creats an Notification Action based on the Action type and data.
    /// </summary>
    public static MailNotificationAction? GetAction(ActionType type, object? data)
    {
        // Each type that carries data accepts only particular data shapes, and anything else falls
        // through to the null at the end. A type not listed here becomes a
        // SimpleMailNotificationAction whatever its data.
        if (type == ActionType.AddNote)
        {
            if (data is AddNoteQuickActionData d)
                return new AddNoteMailNotificationAction(d);
        }

        else if (type == ActionType.MoveToJunk)
        {
            // MoveToJunk accepts either the enum value itself or its integer form, which is cast
            // back to the enum.
            if (data is MoveToSpamCommand.MoveToSpamType t)
                return new MoveToSpamMailNotificationAction(t);

            if (data is int i)
                return new MoveToSpamMailNotificationAction((MoveToSpamCommand.MoveToSpamType) i);
        }

        else if (type == ActionType.Tag)
        {
            // The array is copied into a set ordered by CategoryComparer.Instance, so items that
            // the comparer treats as equal are kept once.
            if (data is CategoryItem[] items)
                return new TagMailNotificationAction(new SortedSet<CategoryItem>(items, CategoryComparer.Instance));
        }

        else if (type == ActionType.Snooze)
        {
            // The integer is the 1-based position that GetActionData returns, so 0 or less gives
            // null.
            if (data is int i && i > 0)
                return new SnoozeMailNotificationAction((SnoozeOptions) i);
        }

        else if (type == ActionType.MoveToFolder)
        {
            if (data is Folder f)
                return new MoveToFolderMailNotificationAction(f);
        }

        else if (type == ActionType.CopyToFolder)
        {
            if (data is Folder f)
                return new CopyToFolderMailNotificationAction(f);
        }

        else if (type == CustomActionType)
        {
            if (data is CustomActionData d)
                return new CustomMailNotificationAction(d.Title, d.Actions);
        }

        else
        {
            return new SimpleMailNotificationAction(type);
        }

        return null;
    }

    protected override object? GetActionData(ActionType actionType, object? existingData, IWin32Window? owner = null)
    {
        if (actionType == ActionType.MoveToFolder ||
            actionType == ActionType.CopyToFolder)
        {
            var options = new formSelectFolder.FormSelectFolderOptions()
            {
                Folder = existingData as Folder,

                FolderType = FolderType.Mail,

                DefaultTypeOnly = true,

                ShowArchive = true
            };

            using var form = new formSelectFolder(options);
            // A folder is returned only after OK, when one is selected and it is not virtual;
            // otherwise control reaches the null at the end.
            if (form.ShowDialog(this) == DialogResult.OK && form.SelectedFolder != null && !form.SelectedFolder.Flags.HasFlag(FolderFlags.Virtual))
                return form.SelectedFolder;
        }

        else if (actionType == ActionType.Snooze)
        {
            // Create options list from enum.
            var options = Enum.GetValues<SnoozeOptions>()
                              .Where(s => s != SnoozeOptions.Never)
                              .Cast<SnoozeOptions>()
                              .Select(v => v.GetSnoozeText())
                              .ToList();

            using var form = new wizardRuleFormDropdownSelector();
            // The existing snooze value, if any, is preselected by its display text.
            form.SetDataSource(options, existingData != null ? ((SnoozeOptions) existingData).GetSnoozeText() : null);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                var selected = form.GetSelectedItem<string>();
                // Adding one makes the result 1-based: the first listed option returns 1, which
                // passes GetAction's i > 0 test. An item not found gives -1 + 1 = 0, which
                // GetAction rejects.
                if (selected != null)
                    return options.IndexOf(selected) + 1;
            }
        }

        else if (actionType == ActionType.Tag)
        {
            // The selector is seeded with the names of the categories already chosen, when the
            // existing data is a category sequence.
            using var form = new wizardRuleFormCategorySelector(mailAccount, true, existingData is IEnumerable<CategoryItem> c ? c.Select(ci => ci.Name) : null, ItemType.Mail);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                var items = form.SelectedCategoryItems.ToArray();
                // An empty selection returns null instead of an empty array, so a Tag action
                // always has at least one category.
                return items.Any() ? items : null;
            }
        }

        else if (actionType == CustomActionType)
        {
            // The editor receives this form so it can reuse the account and GetActionData; NewData
            // stays null unless the editor is saved.
            using var form = new FormCustomAction(this, existingData as CustomActionData);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                return form.NewData;
            }
        }

        else
        {
            // All other types, including AddNote, get their data from the base selector.
            return base.GetActionData(actionType, existingData, owner);
        }

        // Reached when a dialog above is cancelled or gives nothing usable; null means no action
        // data.
        return null;
    }

    /// <summary>
    /// Reuses the quick action editor to build an ordered list of notification actions. Each step
    /// is kept as a UIAction wrapper in the inherited actions list.
    /// </summary>
    private class FormCustomAction : formQuickAction
    {
        // Account required for categories.
        private readonly MailAccount mailAccount;

        /// <summary>
        /// Used when editing a step, so the step's data dialog is the same one the parent form
        /// shows.
        /// </summary>
        private readonly FormSelectMailNotificationAction parentForm;

        public CustomActionData? NewData { get; private set; }

        public FormCustomAction(FormSelectMailNotificationAction parentForm, CustomActionData? existingData)
        {
            this.parentForm = parentForm;

            // Set some defaults.
            Text = UI_base.MailNotificationActionCustomTitle;
            // The shortcut field does not apply to a custom notification action, so it is hidden
            // and the name box spans its three columns.
            label_Shortcut.Visible = false;
            controlTextBox_Shortcut.Visible = false;
            tableLayout_Main.SetColumnSpan(controlTextBox_Name, 3);

            mailAccount = parentForm.mailAccount;

            controlTextBox_Name.Text = existingData?.Title ?? string.Empty;
            if (existingData != null)
            {
                // Each saved step is wrapped again so the grid can show it and edit its data.
                foreach (var action in existingData.Actions)
                {
                    var a = new UIAction(action);
                    actions.Add(a);
                }
            }
        }

        protected override void stripButton_Add_Click(object? sender, EventArgs e)
        {
            // withSnooze is false and the custom type is excluded, so steps can be neither snoozes
            // nor nested custom actions. UIAction would throw NotSupportedException on a nested
            // custom action.
            using var form = new FormSelectMailNotificationAction(false, CustomActionType, mailAccount);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                var action = form.SelectedMailNotificationAction;
                if (action != null)
                {
                    var newUIAction = new UIAction(action);

                    // A new step goes right after the focused row, or at the end when no row has
                    // focus. For example, with row 2 focused it is inserted at index 3.
                    if (dataGridQuickActions.FocusedIndex == -1)
                        actions.Add(newUIAction);
                    else
                        actions.Insert(dataGridQuickActions.FocusedIndex + 1, newUIAction);

                    RefreshQuickAction(newUIAction);
                }
            }
        }

        protected override void stripButtonEdit_Click(object? sender, EventArgs e)
        {
            if (dataGridQuickActions.FocusedItem == null) return;
            int index = dataGridQuickActions.FocusedIndex;
            // Both a focused item and a valid index are needed, because the edited step is put
            // back at that same index.
            if (index < 0) return;

            if (dataGridQuickActions.FocusedItem is UIAction act)
            {
                var type = act.ActionType;
                // Custom steps cannot be edited here, and steps without data, such as the simple
                // ones, have nothing to edit.
                if (type == CustomActionType)
                    return;

                var data = act.ActionData;
                if (data == null)
                    return;

                // The step's current data seeds the same dialog the parent form uses; a cancelled
                // dialog returns null and leaves the step unchanged.
                var newData = parentForm.GetActionData(type, data, this);
                if (newData != null)
                {
                    var action = GetAction(type, newData);
                    if (action != null)
                    {
                        // Removing the step and inserting its replacement at the same index keeps
                        // the step in its place in the list.
                        actions.Remove(act);
                        var uiAction = new UIAction(action);
                        actions.Insert(index, uiAction);
                        RefreshQuickAction(uiAction);
                    }
                }
            }
        }

        protected override void stripButton_SaveAndClose_Click(object? sender, EventArgs e)
        {
            // Saving needs a non-blank name and at least one step; otherwise an error is shown and
            // the editor stays open.
            if (string.IsNullOrWhiteSpace(controlTextBox_Name.Text))
            {
                RenriVel.Common.UI.MessageBox.Show(this, UI_base.MailNotificationActionCustomNoName, Resources.UI.Forms.ErrorTitle);
                return;
            }

            if (actions.Count == 0)
            {
                RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.QuickActionsNoAction, Resources.UI.Forms.ErrorTitle);
                return;
            }

            // The name is stored trimmed, and the steps are the wrapped actions in grid order.
            NewData = new CustomActionData(controlTextBox_Name.Text.Trim(),
                                           actions.OfType<UIAction>().Select(a => a.Action));
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Wraps a MailNotificationAction for the grid and recovers its type and data, so the step
        /// can be edited with the same dialogs that created it.
        /// </summary>
        private class UIAction : IUIAction
        {
            public string ActionName { get; }

            public string ActionValueDisplay { get; }

            public ActionType ActionType { get; }

            public object? ActionData { get; }

            /// <summary>
            /// True only when data could be recovered from the action, which lets the edit button
            /// skip simple actions.
            /// </summary>
            public bool RequiresActionData => ActionData != null;

            public MailNotificationAction Action { get; }

            public UIAction(MailNotificationAction action)
            {
                Action = action;

                ActionName = action.Title;
                ActionValueDisplay = action.Subtitle ?? string.Empty;

                // An action without an ActionType cannot be shown here and throws.
                ActionType = action.ActionType ?? throw new NotImplementedException();

                // Each data-carrying action is mapped back to the shape GetActionData takes as
                // existing data. An AddNote action gets a new data object built from its fields,
                // and simple actions get null.
                ActionData = action switch
                {
                    SnoozeMailNotificationAction sa => sa.Snooze,
                    MoveToSpamMailNotificationAction sa => sa.Type,
                    TagMailNotificationAction ta => ta.CategoryItems,
                    AddNoteMailNotificationAction an => new AddNoteQuickActionData() { Text = an.Text, Existing = an.Existing, OpenForm = an.OpenForm },
                    MoveToFolderMailNotificationAction ma => ma.Folder,
                    CopyToFolderMailNotificationAction ca => ca.Folder,
                    CustomMailNotificationAction => throw new NotSupportedException(),
                    _ => null,
                };
            }
        }
    }

    /// <summary>
    /// Represents a custom notification action, call <see cref="FormSelectMailNotificationAction.GetAction" /> to
    /// convert into <see cref="CustomMailNotificationAction" />.
    /// </summary>
    public record CustomActionData(string Title, IEnumerable<MailNotificationAction> Actions);
}
