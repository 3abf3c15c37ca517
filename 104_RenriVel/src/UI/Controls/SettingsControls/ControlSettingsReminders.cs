/*
 * A settings page for reminders. It loads three reminder flags from Program.Settings into
 * checkboxes, enables each one only if ServerSettings allows editing it, and copies them back on
 * save. Two buttons set a default reminder lead time, one for event folders and one for task
 * folders. Each button counts the current defaults to preselect the most common one, shows
 * FormSetTimespan, and applies the choice either to every folder or to the folders the user
 * selected. If any folder update fails, one warning is shown after all updates have been
 * attempted.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Task;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.SettingsControls
{
    public partial class ControlSettingsReminders : ControlSettingsBase
    {
        public ControlSettingsReminders()
        {
            InitializeComponent();
        }

        #region Methods

        public override void LoadSettings()
        {
            // Checked comes from the stored value. Enabled asks ServerSettings by property name,
            // and nameof keeps that lookup key in step with the property.
            check_Reminders_NoSystemNotification.Checked = Program.Settings.ReminderShowReminderWindow;
            check_Reminders_NoSystemNotification.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(
                              nameof(Program.Settings.ReminderShowReminderWindow));

            check_Reminders_AlwaysOnTop.Checked = Program.Settings.ReminderReminderWindowOnTop;
            check_Reminders_AlwaysOnTop.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(
                              nameof(Program.Settings.ReminderReminderWindowOnTop));

            check_Reminders_DismissPastReminders.Checked = Program.Settings.ReminderDismissPastReminders;
            check_Reminders_DismissPastReminders.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(
                              nameof(Program.Settings.ReminderDismissPastReminders));
        }

        /// <summary>
        /// Copies every checkbox back regardless of Enabled, so a disabled box writes back the
        /// value LoadSettings put in it.
        /// </summary>
        public override void SaveSettingsInternal()
        {
            Program.Settings.ReminderShowReminderWindow = check_Reminders_NoSystemNotification.Checked;
            Program.Settings.ReminderReminderWindowOnTop = check_Reminders_AlwaysOnTop.Checked;
            Program.Settings.ReminderDismissPastReminders = check_Reminders_DismissPastReminders.Checked;
        }

        /// <summary>
        /// Builds the map handed to the base class: one entry keyed "Reminders" holding the
        /// controls listed below.
        /// </summary>
        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            var allowedControls = new Dictionary<string, Control[]>();

            allowedControls.Add("Reminders", new Control[]
            {
                this.check_Reminders_AlwaysOnTop,
                this.check_Reminders_AlwaysOnTop,
                this.check_Reminders_DismissPastReminders
            });

            return allowedControls;
        }

        #endregion Methods

        /// <summary>
        /// Collects all event folders and counts how often each DefaultReminderAdvance occurs, so
        /// the dialog opens on the most common value.
        /// </summary>
        private void button_Calendar_SetReminderAdvance_Click(object sender, EventArgs e)
        {
            // determine most used value by folders
            var folders = Program.AccountManager.AllFolders(FolderType.Event);

            var dict = new Dictionary<TimeSpan, int>();

            // Distinct keeps a folder listed more than once from being counted twice.
            foreach (var folder in folders.Distinct())
            {
                var advance = folder.DefaultReminderAdvance;

                if (!dict.ContainsKey(advance))
                    dict[advance] = 1;
                else
                    dict[advance]++;
            }

            // Example: defaults of 15, 15 and 30 minutes give {15m:2, 30m:1}, so 15m is
            // preselected. With no folders it falls back to TimeSpan.Zero. On a tie, the first key
            // in dictionary order wins, because OrderByDescending keeps equal items in their
            // original order.
            TimeSpan preselected = dict.Any() ? dict.OrderByDescending(x => x.Value).First().Key : TimeSpan.Zero;

            // enable all by default
            bool enable = true;

            // The using declaration disposes the form when the method returns, after the warning
            // has been shown.
            using var form = new FormSetTimespan(TimespanFormType.ReminderAdvance, preselected);

            if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Otherwise only the folders picked in the dialog are updated. A null selection
                // changes nothing and leaves enable true.
                if (form.SetForAllFolders == true)
                {
                    foreach (var folder in folders)
                    {
                        // The &= operator always evaluates its right side, so every folder is
                        // still attempted after an earlier one fails.
                        enable &= TryUpdateDefaultReminderAdvance(folder, form.SelectedTimespan);
                    }
                }
                else if (form.SelectedFolders != null)
                {
                    foreach (var folder in form.SelectedFolders)
                    {
                        enable &= TryUpdateDefaultReminderAdvance(folder, form.SelectedTimespan);
                    }
                }
            }

            // A cancelled dialog leaves enable true, so the warning appears only after at least
            // one failed update.
            if (!enable)
            {
                MessageBox.Show(
                    ParentForm,
                    RenriVel.Resources.UI.Forms.WarningSomeFoldersReadOnly,
                    RenriVel.Resources.UI.Forms.SomethingWasntSynchronized,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Only OperationException is turned into false. Any other exception from the setter
        /// propagates to the caller.
        /// </summary>
        internal static bool TryUpdateDefaultReminderAdvance(Folder folder, TimeSpan value)
        {
            try
            {
                folder.DefaultReminderAdvance = value;
            }
            catch (OperationException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works like the calendar handler, but for task folders and their TaskReminderAdvance
        /// values.
        /// </summary>
        private void button_Task_SetReminderAdvance_Click(object sender, EventArgs e)
        {
            // determine most used value by folders
            var folders = Program.AccountManager.AllFolders(FolderType.Task);

            var dict = new Dictionary<TaskReminderAdvance, int>();

            foreach (var folder in folders.Distinct())
            {
                var advance = folder.DefaultTaskReminderAdvance;

                if (!dict.ContainsKey(advance))
                    dict[advance] = 1;
                else
                    dict[advance]++;
            }

            // This mirrors the calendar case. With no task folders it falls back to
            // TaskReminderAdvance.None, and ties resolve by dictionary order.
            TaskReminderAdvance preselected = dict.Any() ? dict.OrderByDescending(x => x.Value).First().Key : TaskReminderAdvance.None;

            // enable all by default
            bool enable = true;

            // Uses the same dialog in task mode. The chosen value is read from
            // SelectedTaskReminderAdvance rather than SelectedTimespan.
            using var form = new FormSetTimespan(TimespanFormType.TaskReminderAdvance, preselected);
            if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                if (form.SetForAllFolders == true)
                {
                    foreach (var folder in folders)
                    {
                        enable &= TryUpdateDefaultTaskReminderAdvance(folder, form.SelectedTaskReminderAdvance);
                    }
                }
                else if (form.SelectedFolders != null)
                {
                    foreach (var folder in form.SelectedFolders)
                    {
                        enable &= TryUpdateDefaultTaskReminderAdvance(folder, form.SelectedTaskReminderAdvance);
                    }
                }
            }

            if (!enable)
            {
                MessageBox.Show(
                    ParentForm,
                    RenriVel.Resources.UI.Forms.WarningSomeFoldersReadOnly,
                    RenriVel.Resources.UI.Forms.SomethingWasntSynchronized,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Task counterpart of TryUpdateDefaultReminderAdvance: it returns false when the setter
        /// throws OperationException, and true otherwise.
        /// </summary>
        internal static bool TryUpdateDefaultTaskReminderAdvance(Folder folder, TaskReminderAdvance value)
        {
            try
            {
                folder.DefaultTaskReminderAdvance = value;
            }
            catch (OperationException)
            {
                return false;
            }

            return true;
        }
    }
}
