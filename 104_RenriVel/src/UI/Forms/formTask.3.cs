/*
 * Fills the task editing form from a task and turns the form back into a task. LoadDataFromTask
 * copies summary, start and due times, status, reminders, recurrence, organizer, attendees and the
 * remaining fields into controls, keeps the loaded times in oldStart and oldEnd, and switches to
 * advanced mode when any extra field has content. The save paths read the description HTML from
 * the embedded browser through nested callbacks, then pass both strings to
 * SaveDataToTaskWithDescription. SaveDataToTask passes the form's task field by reference, while
 * the temp variants pass a fresh null local instead.
 */
using RenriVel.Accounts;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Mail;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Schedule;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using MimeKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Forms;

public partial class formTask : AccountHeaderFormWithToolbar
{
    private void LoadDataFromTask(ITask task)
    {
        // A null task leaves every control as it was.
        if(task == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(task.Summary))
        {
            // The title is prefixed only when there is a summary, e.g. "Report" gives "Report - "
            // followed by defaultTitle.
            Text = task.Summary + " - " + defaultTitle;
        }

        text_General_Subject.Text = task.Summary;

        // Recurring items keep start and duration on the recurrence, converted from the start time
        // zone; other items use their own local start and end.
        if (task.Type != RecurringItemType.Recurring)
        {
            // The old fields get the same values, keeping a copy of what was loaded next to the
            // editable Start and Due.
            oldStart = Start = task.StartLocal;

            // An occurrence or overridden occurrence with zero duration has no due time, so Due is
            // cleared to DateTime.MinValue instead of repeating the start.
            if ((task.Type == RecurringItemType.Occurrence || task.Type == RecurringItemType.Overridden) && task.Duration.Ticks == 0)
            {
                oldEnd = Due = DateTime.MinValue;
            }
            else
            {
                oldEnd = Due = task.EndLocal;
            }
        }
        else
        {
            // Assumes a recurring task always has a Recurrence; Due is then derived from it, e.g.
            // a 09:00 start and a one-hour duration give 10:00.
            oldStart = Start = TimeZoneConvert.ConvertTimeToLocalTimeZone(task.StartTimeZone, task.Recurrence!.RecurrenceStart);

            if (task.Recurrence.RecurrenceDuration.Ticks == 0)
            {
                oldEnd = Due = DateTime.MinValue;
            }
            else
            {
                oldEnd = Due = Start + task.Recurrence.RecurrenceDuration;
            }
        }
        StartTimezone = task.StartTimeZone;
        DueTimezone = task.EndTimeZone;

        numeric_General_Percent.Value = task.PercentComplete;

        // The form's own task field wins over the parameter when set; only otherwise is the status
        // worked out from the parameter.
        ScheduleStatus on = this.task?.UserStatus ?? ScheduleRole.GetUserStatus(task);

        // Indices follow the combo's item order; any status not listed, such as none, selects the
        // first entry.
        combo_General_Status.SelectedIndex = on switch
        {
            ScheduleStatus.Completed => 4,
            ScheduleStatus.InProcess => 1,
            ScheduleStatus.Cancelled => 2,
            ScheduleStatus.Deferred => 3,
            _ => 0,
        };

        // An organizer (or delegate) loses the last status entry, index 4, so this runs after the
        // selected index is set.
        if (ScheduleRole.GetScheduleUserRole((IScheduleObject)this.task ?? task, out var _, out var _) == ScheduleUserRole.Organizer)
        {
            combo_General_Status.Items.RemoveAt(4);
        }

        if (task.HasReminder)
        {
            // The reminder is start minus advance when both are known, e.g. 10:00 and 15 minutes
            // give 09:45; otherwise the task's next reminder time is used.
            var arg = task.StartLocal != DateTime.MinValue && task.ReminderAdvance.Ticks != -1L
                ? DateTimeUtils.DateTimeSafeSubtractTimeSpan(task.StartLocal, task.ReminderAdvance)
                : task.NextReminderLocal;
            safeSetDateTimePickerValue(date_General_ReminderDate, date_General_ReminderTime, arg);
        }
        else
        {
            // Both pickers are cleared together, so no date is left without a time.
            date_General_ReminderTime.NullableValue = date_General_ReminderDate.NullableValue = null;
        }

        LoadAdditionalReminders(task);

        if (editRecurrence)
        {
            // The recurrence control is filled only when recurrence editing is enabled for this
            // form.
            comboRecurrence.LoadData(task.Recurrence!, task.StartTimeZone);
        }

        // An address of just "mailto:" counts as no organizer. Type, role and part status come
        // from the matching attendee, else Individual, RequiredParticipant and NeedsAction.
        if (task.OrganizerAddress != null && task.OrganizerAddress.OriginalString != "mailto:")
        {
            var attendee = task.Attendees.FirstOrDefault((Attendee a) => a.AttendeeAddress.Equals(task.OrganizerAddress));
            organizer = new Attendee(task.OrganizerDisplayName ?? "", task.OrganizerAddress, attendee?.Type ?? new AttendeeType(StandardAttendeeType.Individual), attendee?.Role ?? new AttendeeRole(StandardAttendeeRole.RequiredParticipant), attendee?.PartStatus ?? new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), false, [], [], task.OrganizerSentBy);
        }
        else if (task.Attendees.Count > 0)
        {
            // Attendees without a usable organizer get a new organizer assigned.
            SetNewOrganizer();
        }

        text_General_Location.Text = task.Location;
        // Confidential items are also shown as private.
        check_Private.Checked = task.Class.Class == StandardScheduleClass.Private || task.Class.Class == StandardScheduleClass.Confidential;
        combo_General_Category.SetAccountAsSource(stripButtonTaskFolders_Folder.SelectedFolder?.Account, task.CategoryNames, ItemType.Mail);
        controlAttachments.LoadAttachments(task);

        // A new list is built, so adding or removing attendees in the form does not alter the
        // task's own collection.
        attendees = new List<Attendee>(task.Attendees);

        LoadAttendees();

        // The description is only stored here, with links replaced, for loading into the browser
        // later.
        descriptionToLoad = BaseTextHelpers.DetectAndReplaceLinks(task.Description);

        if (StringExtensions.NotNullOrEmpty(task.Location) || check_Private.Checked || combo_General_Category.SelectedItem != null || controlAttachments.ItemsCount > 0 || task.Attendees.Count > 0 || StringExtensions.NotNullOrEmpty(task.Description) || combo_General_Category.AllSelectedItems.Count > 0)
        {
            setFormMode(FormMode.Advanced);
        }
    }

    private void SaveDataToTask(Action<TaskItem> onSuccess)
    {
        // An unchanged task that already sits in a physical folder is handed straight to the
        // callback without being rebuilt.
        if (!Changed && task != null && task.Folder != null && task.Folder.IsPhysical)
        {
            Changed = false;
            onSuccess(task);
            return;
        }

        if (text_General_Description.Visible)
        {
            // The cleaned document HTML is requested only after the inner HTML arrives, so both
            // strings exist before saving.
            text_General_Description.WebBrowser.GetInnerHtml(delegate (string innerHtmlText)
            {
                text_General_Description.WebBrowser.GetCleanedDocumentHtml(delegate (string innerDocumentHtml)
                {
                    SaveDataToTaskWithDescription(innerHtmlText, innerDocumentHtml, onSuccess, true, ref task);
                });
            });
        }
        else
        {
            // With the description hidden, empty strings are saved in place of HTML.
            SaveDataToTaskWithDescription(string.Empty, string.Empty, onSuccess, true, ref task);
        }
    }

    private void SaveDataToTempTask(Action<TaskItem> onSuccess)
    {
        if (text_General_Description.Visible)
        {
            text_General_Description.WebBrowser.GetInnerHtml(delegate (string innerHtmlText)
            {
                text_General_Description.WebBrowser.GetCleanedDocumentHtml(delegate (string innerDocumentHtml)
                {
                    TaskItem? item = null;

                    // A null local is passed by reference, so the form's task field is never
                    // handed to the save.
                    SaveDataToTaskWithDescription(innerHtmlText, innerDocumentHtml, onSuccess, false, ref item);
                });
            });
        }
        else
        {
            TaskItem? item = null;

            SaveDataToTaskWithDescription(string.Empty, string.Empty, onSuccess, false, ref item);
        }
    }

    private void SaveDataToTempTask(Func<TaskItem, System.Threading.Tasks.Task> onSuccess)
    {
        // The async delegate becomes a plain Action, so nothing here waits for the returned task
        // to finish.
        SaveDataToTempTask(new Action<TaskItem>(async delegate (TaskItem item)
        {
            await onSuccess(item);
        }));
    }
}
