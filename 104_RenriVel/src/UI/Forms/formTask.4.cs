/*
 * Copies the contents of a task editing form into a task item and, optionally, stores it in a
 * folder; it also maps the form's date pickers to task dates and reacts when the edited task is
 * removed from its folder. SaveDataToTaskWithDescription validates the dates, the recurrence and
 * the target folder before it changes anything. It then either updates the passed task in place or
 * composes a new draft task and hands that back through the ref parameter. While saving to a
 * folder, folder callbacks are detached and reattached in a finally block. Start and Due turn
 * picker dates into date-only values, and Due is stored as an exclusive end (midnight after the
 * chosen day).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.VObject;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.DateTimePicker;
using static RenriVel.Resources.UI.Forms;
using RenriVel.Attachments;
using RenriVel.Accounts;
using RenriVel.Schedule.TimeZone;
using RenriVel.Common.UI;
using RenriVel.Protocols.CalDav;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.HtmlConversion;
using VObject = RenriVel.VObject;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	public partial class formTask : AccountHeaderFormWithToolbar
	{
		/// <summary>
		/// The task parameter selects the mode: non-null updates that item, null builds a new
		/// TaskItem and assigns it back. Every validation failure returns early, so onSuccess is
		/// called only when the whole save got through.
		/// </summary>
		private void SaveDataToTaskWithDescription(string innerHtmlText,
			string innerDocumentHtml, System.Action<TaskItem> onSuccess, bool saveToFolder, ref TaskItem task)
		{
			try
			{
				var plainText = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(innerHtmlText, false);
				// If converting the HTML fragment to plain text leaves it unchanged, it holds no
				// markup and is kept as it is; otherwise the full document HTML is stored.
				var htmlDescription = innerHtmlText == plainText ? innerHtmlText : innerDocumentHtml;

				if (!this.SupportsHtml)
				{
					// Without HTML support, the plain text is HTML-escaped, so the description
					// stays HTML-safe text.
					htmlDescription = HtmlConversion.HtmlConversion.HtmlEscape(plainText);
				}

				// Detaching happens before validation, and the finally block runs even on the
				// early returns below, so reattachment depends only on anythingChanged.
				if (saveToFolder)
				{
					// Detach folder callbacks
					this.DetachFolderCallbacks();
				}

				var start = this.Start;
				var due = this.Due;

				// A default value means an empty picker, so the order check runs only when both
				// dates are set. Because Due is exclusive, start on day 10 with the due picker on
				// day 10 gives 10 00:00 versus 11 00:00 and passes.
				if (start != default && due != default && start > due)
				{
					MessageBox.Show(this, UI_base.TheDueDateYouEnteredOccurs,
							Application.ProductName.EnsureNotNull(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// Check if recurring task contains start time.
				if (this.comboRecurrence.PreviewRule.Frequency != RecurrenceFrequency.NoRecurrence
					&& start == default)
				{
					MessageBox.Show(this, RecurringTaskMustHaveValidStartValue,
						Application.ProductName.EnsureNotNull(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// Only accounts that flag RequireDueDateWithStartDate reject a start date with no
				// due date.
				if (start != default && due == default
					&& this.UnsupportedFields.HasFlag(UnsupportedFields.RequireDueDateWithStartDate))
				{
					MessageBox.Show(this, TaskWithStartDateRequiresDueDate,
							Application.ProductName.EnsureNotNull(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				if (saveToFolder)
				{
					if (this.stripButtonTaskFolders_Folder.SelectedFolder == null)
					{
						// With no folder selected, the default task folder is used; if none
						// exists, the save stops without a message.
						this.stripButtonTaskFolders_Folder.SelectedFolder = UIUtils.GetDefaultFolderTask();
						if (this.stripButtonTaskFolders_Folder.SelectedFolder == null)
						{
							return;
						}
					}

					if (this.stripButtonTaskFolders_Folder.SelectedFolder.IsGhost)
					{
						MessageBox.Show(this, UI_base.CannotSaveItemIntoSpecifiedFolder,
							FolderHasBeenDeleted,
							MessageBoxButtons.OK, MessageBoxIcon.Error);

						// After the error, the selection falls back to the form's own folder if it
						// is physical, otherwise to the default folder, and the save stops so the
						// user can retry.
						this.stripButtonTaskFolders_Folder.SelectedFolder = this.folder is { IsPhysical: true }
							? this.folder : UIUtils.GetDefaultFolderTask();
						return;
					}
				}

				if (this.comboRecurrence.Changed)
				{
					if (!this.comboRecurrence.CheckRecurrenceFields(true))
					{
						return;
					}
				}

				// Groups the field changes below until EndUpdate further down.
				if (task != null)
				{
					task.BeginUpdate();
				}

				// Index 0, or any index not listed, maps to NoStatus; for example index 4 gives
				// Completed.
				var userStatus = combo_General_Status.SelectedIndex switch
				{
					1 => ScheduleStatus.InProcess,
					2 => ScheduleStatus.Cancelled,
					3 => ScheduleStatus.Deferred,
					4 => ScheduleStatus.Completed,
					_ => ScheduleStatus.NoStatus,
				};
				// The status is written back only when it differs, so an unchanged combo leaves
				// the stored status alone.
				var UserStatusChanged = task != null && userStatus != task.UserStatus;

				if (this.controlAttendeeTextBox.Text.Length > 0)
				{
					// Text still typed in the attendee box is turned into attendees before the
					// attendee list is read below.
					this.controlAttendeeTextBox.ConvertTextIntoAttendees();
				}

				if (task != null)
				{
					if (task.Type == RecurringItemType.Occurrence
						|| task.Type == RecurringItemType.Overridden)
					{
						if (start == default)
						{
							MessageBox.Show(this, RecurringTaskOccurrenceMustHaveValidStartValue,
								Application.ProductName.EnsureNotNull(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}

					if (this.editRecurrence && this.comboRecurrence.Changed)
					{
						this.comboRecurrence.SaveRecurrenceRule(task.Recurrence, task.StartTimeZone);
					}

					if (this.startEndChanged)
					{
						// A recurring master keeps its own Start and End; only its time zones
						// follow the form.
						if (task.Type != RecurringItemType.Recurring)
						{
							task.Start = this.Start;
							task.End = this.Due;
						}
						task.StartTimeZone = this.StartTimezone;
						task.EndTimeZone = this.DueTimezone;
					}

					task.Summary = this.text_General_Subject.Text;
					task.Description = htmlDescription;
					task.Location = this.text_General_Location.Text;
					task.Class = check_Private.Checked ? new ScheduleClass(StandardScheduleClass.Private) : new ScheduleClass(StandardScheduleClass.Public);

					// Categories are rebuilt from the combo each time, and null entries are
					// skipped.
					task.CategoryNames.Clear();
					foreach (var item in this.combo_General_Category.AllSelectedItems)
					{
						if (item != null)
						{
							task.CategoryNames.Add(item);
						}
					}

					// Taken before the reminder fields change, so the previous primary reminder
					// can be handed to SaveAdditionalReminders.
					var existingReminder = task.ScheduleReminders.GetPrimaryDisplayReminder();

					if (this.date_General_ReminderDate.HasValue)
					{
						var reminderDateTime = this.ReminderRaw;

						//When values are null, RenriVel does treat task as without reminder, but without null value, RenriVel assumes it has reminder set.
						if (start == default)
						{
							task.HasReminder = false;
							task.NextReminderLocal = reminderDateTime;
						}
						else if (task.Type == RecurringItemType.Recurring)
						{
							// The advance is measured from the recurrence start in local time: a
							// start at 09:00 with a reminder at 08:45 gives an advance of 15
							// minutes.
							task.ReminderAdvance = task.RecurrenceIdTimeZone.ConvertTimeToLocalTimeZone(task.Recurrence!.RecurrenceStart) - reminderDateTime;
						}
						else
						{
							task.ReminderAdvance = task.StartLocal - reminderDateTime;
						}
					}
					else
					{
						task.HasReminder = false;
					}

					// If the reminder steps above replaced the primary reminder or created one, it
					// is read again.
					if (this.date_General_ReminderDate.HasValue && (existingReminder == null || !task.ScheduleReminders.Contains(existingReminder)))
					{
						existingReminder = task.ScheduleReminders.GetPrimaryDisplayReminder();
					}

					// Additional reminders are based on the recurrence start for a recurring
					// master and on the task's local start otherwise.
					this.SaveAdditionalReminders(task, start,
						task.Type == RecurringItemType.Recurring
							? task.RecurrenceIdTimeZone.ConvertTimeToLocalTimeZone(task.Recurrence!.RecurrenceStart) : task.StartLocal, existingReminder);

					if (this.schedulingChanged)
					{
						if (this.organizer != null)
						{
							task.OrganizerDisplayName = this.organizer.DisplayName;
							task.OrganizerAddress = this.organizer.AttendeeAddress;
							task.OrganizerSentBy = this.organizer.SentBy;
						}
					}

					if (UserStatusChanged)
					{
						task.UserStatus = userStatus;
					}

					// decimal.ToInt32 truncates toward zero, so 42.9 would become 42.
					task.PercentComplete = decimal.ToInt32(this.numeric_General_Percent.Value);

					// Ensures the attendee loops below never enumerate null.
					this.attendees ??= new List<Attendee>()
					;

					if (task.Folder.Account is ISchedulingAccount schedulingAccount
						&& schedulingAccount.SentByAddress != null)
					{
						// When the current user is an attendee, their entry is swapped for a copy
						// carrying the account's sent-by address.
						var scheduleUserRole = task.GetScheduleUserRole(out var caldavAccount, out var attendee);
						if (scheduleUserRole == ScheduleUserRole.Attendee && caldavAccount != null)
						{
							var newCuAttendee = attendee.WithSentBy(caldavAccount.SentByAddress);
							task.Attendees.Remove(attendee);
							task.Attendees.Add(newCuAttendee);
						}
					}

					if (task.Flags.HasFlag(ScheduleObjectFlags.DraftMessage)
						&& this.folder?.Account is RenriVel.Protocols.CalDav.CalDavAccount)
					{
						// For a draft in a CalDAV account, the attendees are replaced outright by
						// the form's list, with each one's schedule agent set to Client.
						task.Attendees.Clear();

						foreach (var a in this.attendees.Select(a => a.WithScheduleAgent(RenriVel.Schedule.Attendee.ScheduleAgent.Client)).ToList())
						{
							task.Attendees.Add(a);
						}
					}
					else if (schedulingChanged)
					{
						// Otherwise the attendees are diffed: removedAttendees starts as a copy of
						// the current attendees, and each one matched on the form is struck off
						// it. Task {A,B} with form {B,C} adds C and then removes A.
						var taskAttendees = task.Attendees;
						var removedAttendees = new List<Attendee>(task.Attendees);

						foreach (var attendee in this.attendees)
						{
							var found = false;

							foreach (var removedAttendee in removedAttendees)
							{
								if (object.Equals(removedAttendee, attendee))
								{
									found = true;
									// Breaking right after removing from the list being enumerated
									// keeps the foreach from going on over a modified collection.
									removedAttendees.Remove(removedAttendee);
									break;
								}
							}

							if (!found)
							{
								var newAttendee = attendee;

								if (this.folder?.Account is RenriVel.Protocols.CalDav.CalDavAccount)
								{
									newAttendee = attendee.WithScheduleAgent(RenriVel.Schedule.Attendee.ScheduleAgent.Client);
								}

								taskAttendees.Add(newAttendee);
							}
						}

						foreach (var removedAttendee in removedAttendees)
						{
							taskAttendees.Remove(removedAttendee);
						}
					}

					try
					{
						// An attachment failure only shows a warning; the save goes on.
						this.controlAttachments.SaveAttachments(task);
					}
					catch
					{
						MessageBox.Show(this, OneOrMoreAttachmentTask,
							AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}

					task.EndUpdate();

					if (saveToFolder)
					{
						// Check if task belongs to a folder
						if (this.task.Folder.IsPhysical)
						{
							// Move task if a different folder is selected
							if (this.folder != this.stripButtonTaskFolders_Folder.SelectedFolder
								&& this.stripButtonTaskFolders_Folder.SelectedFolder != null)
							{
								this.folder.TaskItems.Move(this.task, this.stripButtonTaskFolders_Folder.SelectedFolder);
							}
						}
						else
						{
							this.saveAction?.Invoke();
							this.saveAction = null;

							this.stripButtonTaskFolders_Folder.SelectedFolder?.TaskItems.Add(this.task);
						}
					}
				}
				else
				{
					//When values are null, RenriVel does treat task as without reminder, but without null value, RenriVel assumes it has reminder set.
					var advance = new TimeSpan(-1);
					// A -1 tick advance and a default UTC time stand for no reminder. Without a
					// start date, only the absolute UTC reminder time is filled in.
					DateTime reminderDateUtc = default;

					if (this.date_General_ReminderDate.HasValue)
					{
						var reminderDateTime = this.ReminderRaw;

						if (start == default)
						{
							reminderDateUtc = reminderDateTime.ConvertTimeToUtc(TimeZoneInfo.Local);
						}
						else
						{
							advance = this.StartLocal - reminderDateTime;
						}
					}

					if (this.folder?.Account is RenriVel.Protocols.CalDav.CalDavAccount)
					{
						this.attendees = this.attendees.Select(a => a.WithScheduleAgent(RenriVel.Schedule.Attendee.ScheduleAgent.Client)).ToList();
					}

					// Start and due are passed both as unspecified wall times and as UTC converted
					// through their own time zones. The completion time is now for Completed and
					// DateTime.MaxValue otherwise.
					ITask newTask = new TaskComposer(null, null, DateTime.UtcNow,
						DateTime.SpecifyKind(start, DateTimeKind.Unspecified), start.ConvertTimeToUtc(this.StartTimezone), this.StartTimezone,
						DateTime.SpecifyKind(due, DateTimeKind.Unspecified), due.ConvertTimeToUtc(this.DueTimezone), this.DueTimezone,
						userStatus == ScheduleStatus.Completed ? DateTime.UtcNow : DateTime.MaxValue, decimal.ToInt32(this.numeric_General_Percent.Value),
						userStatus, this.text_General_Subject.Text, htmlDescription,
						this.text_General_Location.Text, null, new List<string>(this.combo_General_Category.AllSelectedItems.Where((i) => i != null).Cast<string>()),
						this.attendees, this.schedulingChanged && this.organizer != null ? this.organizer.DisplayName : string.Empty,
						this.schedulingChanged && this.organizer != null ? this.organizer.AttendeeAddress : null,
						check_Private.Checked ? new ScheduleClass(StandardScheduleClass.Private) : new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque,
						advance, reminderDateUtc, default, default,
						TimeZoneInfo.Local, null)
					{
						OrganizerSentBy = this.schedulingChanged ? this.organizer?.SentBy : null,
					};

					// If the composer produced no primary display reminder, one is derived from
					// the legacy advance and next-reminder values.
					var displayReminder = newTask.ScheduleReminders.GetPrimaryDisplayReminder()
						?? newTask.ScheduleReminders.SyncPrimaryDisplayReminderFromLegacy(newTask.ReminderAdvance, newTask.NextReminder);

					this.SaveAdditionalReminders(newTask, start, StartLocal, displayReminder);

					if (start != default)
					{
						// The next reminder is calculated only when there is a start to count back
						// from.
						newTask.UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Start);
					}

					try
					{
						this.controlAttachments.SaveAttachments(newTask);
					}
					catch
					{
						MessageBox.Show(this, OneOrMoreAttachmentTask,
							AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}

					var newMslTask = new TaskItem(newTask);
					// Newly composed tasks are marked as drafts.
					newMslTask.Flags |= ScheduleObjectFlags.DraftMessage;

					// The caller's variable, and onSuccess, receive the new item.
					task = newMslTask;

					if (this.editRecurrence && this.comboRecurrence.Changed)
					{
						this.comboRecurrence.SaveRecurrenceRule(newMslTask.Recurrence, this.StartTimezone);
					}

					if (reminderDateUtc != default)
					{
						// A reminder set without a start date overrides NextReminder with its
						// absolute UTC time.
						newMslTask.NextReminder = reminderDateUtc;
					}
					
					if (saveToFolder)
					{
						if (this.folder != this.stripButtonTaskFolders_Folder.SelectedFolder
							&& this.stripButtonTaskFolders_Folder.SelectedFolder != null)
						{
							// The selected folder becomes the form's folder for later saves.
							this.folder = this.stripButtonTaskFolders_Folder.SelectedFolder;
						}

						try
						{
							this.folder?.TaskItems.Add(newMslTask);
						}
						catch (OperationException ex)
						{
							// A nonzero Oid means the item was stored before the failure, so it is
							// removed again. Changed is set back so the form still counts as
							// unsaved.
							if (newMslTask.DataObject.Oid != 0)
							{
								this.folder?.TaskItems.Remove(newMslTask);
							}

							MessageBox.Show(this, ex.Message,
								Controls_base.AttachmentSavingFailed,
								MessageBoxButtons.OK, MessageBoxIcon.Error);

							this.Changed = true;
							return;
						}
					}
				}

				if (saveToFolder)
				{
					// Saving without a folder leaves the form marked as changed.
					Changed = false;
				}
			}
			catch (OperationException ex)
			{
				// An OperationException from any step shows a warning and skips onSuccess; other
				// exceptions propagate.
				MessageBox.Show(this, ex.Message,
					ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				// Runs on every exit, early returns included; when anythingChanged is false, the
				// callbacks detached above are not reattached here.
				if (this.anythingChanged & saveToFolder)
				{
					// Attach folder callbacks
					this.AttachFolderCallbacks();
				}
			}

			onSuccess(task!);
		}

		private DateTime Start
		{
			get
			{
				// Only the date part is kept, as Unspecified kind; an empty picker yields default,
				// which the save code treats as no start.
				return this.date_General_StartDate.HasValue ? DateTime.SpecifyKind(this.date_General_StartDate.Value.Date, DateTimeKind.Unspecified) : default;
			}
			set
			{
				if (value != default)
				{
					this.safeSetDateTimePickerValue(this.date_General_StartDate, null, value);
				}
				else
				{
					this.date_General_StartDate.NullableValue = default;
				}

				this.storeLastSuccessfulDuration();
			}
		}

		/// <summary>
		/// Reads Start as a time in the start time zone and converts it to local time.
		/// </summary>
		private DateTime StartLocal => this.StartTimezone.ConvertTimeToLocalTimeZone(this.Start);

		private DateTime Due
		{
			get
			{
				// The due date is an exclusive end: picker day D becomes midnight at the start of
				// D+1.
				return this.date_General_DueDate.HasValue ? DateTime.SpecifyKind(this.date_General_DueDate.Value.Date.AddDays(1), DateTimeKind.Unspecified) : default;
			}
			set
			{
				if (value != default)
				{
					// This undoes the getter: midnight of D+1 minus one second falls on day D,
					// whose date goes back into the picker.
					this.safeSetDateTimePickerValue(this.date_General_DueDate, null, value.AddSeconds(-1).Date);
				}
				else
				{
					this.date_General_DueDate.NullableValue = default;
				}

				this.storeLastSuccessfulDuration();
			}
		}

		private DateTime DueLocal
		{
			get
			{
				return this.DueTimezone.ConvertTimeToLocalTimeZone(this.Due);
			}
			set
			{
				// Converts the local value into the due time zone before it passes through the Due
				// setter.
				this.Due = TimeZoneInfo.Local.ConvertTimeToTimeZone(value, this.DueTimezone);
			}
		}

		/// <summary>
		/// Combines the date of one picker with the time of day of the other; it reads Value
		/// directly, so callers check that the reminder date HasValue first.
		/// </summary>
		private DateTime ReminderRaw => DateTime.SpecifyKind(this.date_General_ReminderDate.Value.Date + this.date_General_ReminderTime.Value.TimeOfDay, DateTimeKind.Unspecified);

		private void Folder_RemoveItems(object sender, ItemEventArgs<TaskItem> e)
		{
			// The removal event is handled on the form's thread through SafeBeginInvoke. The form
			// is flagged as deleted when its task or that task's parent item is among the removed
			// items, and validity is checked at once only when the form is visible.
			this.SafeBeginInvoke(new Action(() =>
			{
				if (e.Items.Contains(this.task) || (this.task.ParentItem != null
					&& e.Items.Contains(this.task.ParentItem as TaskItem)))
				{
					this.itemDeleted = true;

					if (this.Visible)
					{
						this.CheckItemValidity();
					}
				}
			}));
		}
	}
}
