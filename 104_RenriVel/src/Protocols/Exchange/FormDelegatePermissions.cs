/*
 * Shows a modal dialog for one delegate, with a combo box for each delegate folder offering four
 * permission levels and a check box for meeting copies. The constructor reads the delegate's
 * current values into the controls. The OK click writes them back into the same DelegateUser
 * object the caller passed in, so the caller sees changes only after OK.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Forms;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Windows.Forms;

namespace RenriVel.Protocols.Exchange
{
    /// <summary>
    /// Edits the folder permissions of one Exchange delegate (calendar, tasks, inbox, contacts,
    /// notes) and whether the delegate receives copies of meeting messages. OK writes the choices
    /// into the delegate user; Cancel leaves it unchanged.
    /// </summary>
    internal class FormDelegatePermissions : BorderlessBaseForm
    {
        /// <summary>Only these four levels are offered.</summary>
        private static readonly DelegateFolderPermissionLevel[] levels =
        {
            DelegateFolderPermissionLevel.None, DelegateFolderPermissionLevel.Reviewer, DelegateFolderPermissionLevel.Author, DelegateFolderPermissionLevel.Editor
        };

        /// <summary>
        /// Changed in place by the OK click; the form keeps no copy of the original values.
        /// </summary>
        private readonly DelegateUser user;
        private readonly ComboBox comboCalendar, comboTasks, comboInbox, comboContacts, comboNotes;
        private readonly CheckBox checkReceiveCopies;

        public FormDelegatePermissions(DelegateUser user)
        {
            this.user = user;

            var table = new TableLayoutPanelEx { ColumnCount = 2, Dock = DockStyle.Fill, AutoSize = true, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));

            // The header falls back from display name to SMTP address, and to empty text when the
            // delegate has neither.
            var name = new Label { Text = user.UserId?.DisplayName ?? user.UserId?.PrimarySmtpAddress ?? string.Empty, AutoSize = true, Margin = new Padding(3, 3, 3, 9) };
            table.Controls.Add(name, 0, 0);
            table.SetColumnSpan(name, 2);

            // Each call appends one row; with the name in row 0, the five folders take rows 1 to 5
            // in this order.
            comboCalendar = AddLevelRow(table, "Calendar", user.Permissions.CalendarFolderPermissionLevel);
            comboTasks = AddLevelRow(table, "Tasks", user.Permissions.TasksFolderPermissionLevel);
            comboInbox = AddLevelRow(table, "Inbox", user.Permissions.InboxFolderPermissionLevel);
            comboContacts = AddLevelRow(table, "Contacts", user.Permissions.ContactsFolderPermissionLevel);
            comboNotes = AddLevelRow(table, "Notes", user.Permissions.NotesFolderPermissionLevel);

            checkReceiveCopies = new CheckBox { Text = "Receives copies of meeting-related messages sent to me", AutoSize = true, Checked = user.ReceiveCopiesOfMeetingMessages };
            // RowCount is 6 after the folder rows, so the check box goes to row 6 and the buttons
            // to row 7.
            table.Controls.Add(checkReceiveCopies, 0, table.RowCount++);
            table.SetColumnSpan(checkReceiveCopies, 2);

            var buttonOk = new ControlButton { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            var buttonCancel = new ControlButton { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
            // The click handler runs before the button's DialogResult closes the form, so the
            // choices are written by the time ShowDialog returns OK.
            buttonOk.Click += buttonOk_Click;
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);
            table.Controls.Add(buttons, 0, table.RowCount++);
            table.SetColumnSpan(buttons, 2);

            Text = "Delegate permissions";
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(table);
        }

        private static ComboBox AddLevelRow(TableLayoutPanelEx table, string folderName, DelegateFolderPermissionLevel level)
        {
            // RowCount is still 0 after the name label was placed in row 0, so the first folder
            // row is forced to 1. Later rows use the count left by the previous call, e.g. 2 after
            // Calendar.
            int row = table.RowCount == 0 ? 1 : table.RowCount;
            // DropDownList allows only the listed items, so no typed text can reach GetLevel.
            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, FormattingEnabled = true };
            foreach (DelegateFolderPermissionLevel l in levels)
                combo.Items.Add(l);
            // The items stay enum values and only their shown text is formatted, so SelectedItem
            // can be read back as a level.
            combo.Format += (s, e) => e.Value = GetName((DelegateFolderPermissionLevel)e.ListItem);
            // A level outside the four offered (Custom) shows no selection and is kept on OK.
            combo.SelectedIndex = Array.IndexOf(levels, level);
            table.Controls.Add(new Label { Text = folderName, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            table.Controls.Add(combo, 1, row);
            table.RowCount = row + 1;
            return combo;
        }

        /// <summary>
        /// Labels the four offered levels; any other value is shown by its enum name.
        /// </summary>
        private static string GetName(DelegateFolderPermissionLevel level) => level switch
        {
            DelegateFolderPermissionLevel.None => "None",
            DelegateFolderPermissionLevel.Reviewer => "Reviewer (can read items)",
            DelegateFolderPermissionLevel.Author => "Author (can read and create items)",
            DelegateFolderPermissionLevel.Editor => "Editor (can read, create and modify items)",
            _ => level.ToString()
        };

        /// <summary>
        /// With no selection SelectedItem is null, and the current level is returned unchanged.
        /// </summary>
        private static DelegateFolderPermissionLevel GetLevel(ComboBox combo, DelegateFolderPermissionLevel current)
            => combo.SelectedItem is DelegateFolderPermissionLevel level ? level : current;

        /// <summary>
        /// All five levels and the meeting-copy flag are written, even those the user left alone.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            user.Permissions.CalendarFolderPermissionLevel = GetLevel(comboCalendar, user.Permissions.CalendarFolderPermissionLevel);
            user.Permissions.TasksFolderPermissionLevel = GetLevel(comboTasks, user.Permissions.TasksFolderPermissionLevel);
            user.Permissions.InboxFolderPermissionLevel = GetLevel(comboInbox, user.Permissions.InboxFolderPermissionLevel);
            user.Permissions.ContactsFolderPermissionLevel = GetLevel(comboContacts, user.Permissions.ContactsFolderPermissionLevel);
            user.Permissions.NotesFolderPermissionLevel = GetLevel(comboNotes, user.Permissions.NotesFolderPermissionLevel);
            user.ReceiveCopiesOfMeetingMessages = checkReceiveCopies.Checked;
        }
    }
}
