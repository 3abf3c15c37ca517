/*
 * Handles reminder notifications for mail, events, tasks and grouped schedule reminders. For each
 * reminder it either builds a popup form or a notification visual, or opens the reminder manager
 * window instead. Actions come back in one of two ways: with the Notification object, or with a
 * '#'-separated item id string built in GetVisual. An id string is split to find the item again
 * through the account folder caches. Dismiss, snooze or open is then applied to the found item.
 * Only one grouped notification is kept at a time, in lastGroupNotification, so a newer group
 * replaces the one on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Forms;
using RenriVel.Mail;
using RenriVel.Reminders;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.UI.Forms;
using RenriVel.UI.Forms.NotificationForms;
using IScheduleObject = RenriVel.Schedule.IScheduleObject;

namespace RenriVel.UI.Notifications
{
	internal class NewMailsCount
	{
		public int Value { get; set; }
	}

	public class ScheduleObjectReminderNotificationHandler : INotificationHandler
	{
		public Type NotificationFormType => typeof(FormMailReminderNotification);

		public virtual string DisplayName => Resources.UI.Notifications.Reminder;

		/// <summary>
		/// Uses the runtime type name, so a subclass gets its own settings key.
		/// </summary>
		public string SettingsName => GetType().Name;

		public string DefaultSoundPath => "ding.wav";

		public bool DefaultShowPopup => true;

		public bool DefaultPlaySound => true;

		public bool DefaultShowNotifyIcon => false;

		public NotificationPriorty Priority => NotificationPriorty.Highest;

		public bool IsForcedPopup => false;

		public event NotificationEventHandler NotificationHandled;

		public bool IgnoreProtocolActivation => true;

		/// <summary>
		/// These prefixes are the first '#' field of ids made in GetVisual and read back in
		/// PerformAction(string, ...).
		/// </summary>
		private const string itemIdTypeMail = "MAIL";
		private const string itemIdTypeEvent = "EVENT";
		private const string itemIdTypeTask = "TASK";

		public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
		{
			// Anything that is not a ReminderItem gets no form.
			if (!(notification?.Item is ReminderItem reminderItem))
				return null;

			// Events, tasks and groups get no popup here; the reminder manager window shows them
			// instead.
			if (reminderItem.Item is EventItem || reminderItem.Item is TaskItem || reminderItem.Item is List<IScheduleObject>)
			{
				InvokeReminderManagerForm();
				return null;
			}
			else
			{
				FormMailReminderNotification formMailReminderNotification = new FormMailReminderNotification()
				{
					Title = reminderItem.Title,
					Content = reminderItem.ReminderDetail,
					HandCursorOverText = true,
					AutoHide = false
				};
				formMailReminderNotification.TitleClick += notificationForm_Click;
				formMailReminderNotification.ContentClick += notificationForm_Click;
				// Uses the sender's CurrentNotification, so dismiss applies to whatever
				// notification the form is showing at that moment.
				formMailReminderNotification.Dismiss += (object sender, EventArgs e) => PerformAction(((FormMailReminderNotification)sender).CurrentNotification, DismissAction);
				if (!string.IsNullOrWhiteSpace(reminderItem.ReminderAdditionalDetail))
					formMailReminderNotification.Content += Environment.NewLine + reminderItem.ReminderAdditionalDetail;

				return formMailReminderNotification;
			}
		}

		private void notificationForm_Click(object sender, EventArgs e)
		{
			// An empty action is neither dismiss nor snooze, so the mail or schedule item form is
			// opened.
			PerformAction(((FormGenericNotification)sender).CurrentNotification, string.Empty);
		}

		public IEnumerable<NotificationVisual> GetVisual(Notification n)
		{
			if (n?.Item is not ReminderItem reminderItem)
				yield break;

			// With the reminder window setting on, a single schedule reminder yields no visual and
			// the window opens instead.
			if (reminderItem.ReminderType == ReminderType.ScheduleItem && Program.Settings.ReminderShowReminderWindow)
			{
				InvokeReminderManagerForm();
				yield break;
			}

			var visual = NotificationVisual.WithAppLogo();
			var scheduleObjects = reminderItem.Item as List<IScheduleObject>;
			// The group path is also taken when a group is still on screen, so a single reminder
			// folds into it. The old group is removed first, which keeps only one on screen.
			if (scheduleObjects != null || lastGroupNotification != null)
			{
				if (lastGroupNotification != null)
					Notifier.Instance.GetPresenter().RemoveNotification(this, lastGroupNotification);

				lastGroupNotification = n;
				int nText = 0;
				visual.Scenario = NotificationScenario.GroupedReminder;
				// The count comes from the reminder manager, not from the list length.
				visual.Caption = string.Format(Resources.UI.Notifications.YouHaveNewReminders, Program.ReminderManager.NumberOfShownItems);
				visual.ItemId = "SCHEDULEGROUP";
				if (scheduleObjects != null)
				{
					for (int i = 0; i < scheduleObjects.Count; i++)
					{
						var so = scheduleObjects[i];
						if (i == 0)
							visual.Text = so.Summary;
						else if (i == 1)
							visual.AdditionalText = so.Summary;
					}
					// Example: five objects and NumberOfShownItems of 7 give two summaries and an
					// attribution count of 5. A single reminder joining an existing group gives
					// nText 1, so the count is 6.
					nText = Math.Min(2, scheduleObjects.Count);
				}
				else
				{
					visual.Text = reminderItem.Title;
					nText = 1;
				}
				visual.AttributionText = string.Format(Resources.UI.Notifications.NewRemindersAndMore, Program.ReminderManager.NumberOfShownItems - nText);
				yield return visual;
				yield break;
			}

			visual.Caption = reminderItem.Title;
			visual.Text = reminderItem.ReminderDetail;
			if (!string.IsNullOrWhiteSpace(reminderItem.ReminderAdditionalDetail))
				visual.AdditionalText = reminderItem.ReminderAdditionalDetail;

			if (reminderItem.ReminderType == ReminderType.ScheduleItem)
			{
				visual.Scenario = NotificationScenario.Reminder;
				if (reminderItem.Item is EventItem eventItem)
				{
					// The format is EVENT#account#uid, plus #RecurrenceIdUtc for occurrences. That
					// last part lets CreateFilteredFolderFromItemId query one occurrence.
					visual.ItemId = $"{itemIdTypeEvent}#{eventItem.AccountId}#{eventItem.ComponentUid}";
					if (eventItem.Type == RecurringItemType.Occurrence)
						visual.ItemId += $"#{eventItem.RecurrenceIdUtc}";
				}
				if (reminderItem.Item is TaskItem taskItem)
				{
					visual.ItemId = $"{itemIdTypeTask}#{taskItem.AccountId}#{taskItem.ComponentUid}";
					if (taskItem.Type == RecurringItemType.Occurrence)
						visual.ItemId += $"#{taskItem.RecurrenceIdUtc}";
				}
			}
			else
			{
				visual.Scenario = NotificationScenario.ReminderSystemActivated;
				// Every non-schedule reminder is cast to MailItem here. The additional id falls
				// back to the item itself when AdditionalItem is null.
				visual.ItemId = $"MAIL#{((Storage.Application.Mail.MailItem)reminderItem.Item).GetPersistentId()}";
				visual.AdditionalItemId = $"MAIL#{((Storage.Application.Mail.MailItem)(reminderItem.AdditionalItem ?? reminderItem.Item)).GetPersistentId()}";
			}

			yield return visual;
		}

		public bool IsCompatibleAccount(IAccount account)
		{
			// Only a null account matches, since reminders are not bound to one account.
			return account == null;
		}

		public virtual bool IsCompatibleObject(Notification n)
		{
			// Only schedule-item reminders count as compatible; subclasses may override.
			return n.IsContentOfType(typeof(ReminderItem)) &&
					n.Item is ReminderItem reminderItem &&
					reminderItem.ReminderType == ReminderType.ScheduleItem;
		}

		public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null)
		{
			if (n?.Item is not ReminderItem reminderItem)
				return;

			switch (reminderItem.Item)
			{
				case EventItem eventItem:
					// Ghost items return early, so NotificationHandled is not raised for them.
					if (eventItem.IsGhost)
						return;
					ExecuteActionSchedule(action, eventItem, param);
					break;
				case TaskItem taskItem:
					if (taskItem.IsGhost)
						return;
					ExecuteActionSchedule(action, taskItem, param);
					break;
				case Storage.Application.Mail.MailItem m:
					if (m.IsGhost)
						return;
					// The item itself is what gets opened, but dismissal clears AdditionalItem
					// when it is set.
					ExecuteActionMail(action, m, (Storage.Application.Mail.MailItem)(reminderItem.AdditionalItem ?? reminderItem.Item));
					break;
				case List<IScheduleObject> so:
					// Clearing the tracked group lets the next single reminder show on its own.
					lastGroupNotification = null;
					InvokeReminderManagerForm();
					break;
			}
			// Raised for every case that did not return early, including item types that no case
			// matched.
			NotificationHandled?.Invoke(this, new NotificationEventArgs(this, n));
		}

		public void PerformAction(string itemId, string action, string data = null, string param = null)
		{
			// Group ids carry no account or uid, so they only reopen the reminder manager.
			if (itemId == "SCHEDULEGROUP")
			{
				lastGroupNotification = null;
				InvokeReminderManagerForm();
				return;
			}
			var tmp = itemId.Split('#');
			// Mail ids must have exactly two parts. Event and task ids pass the whole string on,
			// with param used as snooze minutes.
			if (tmp[0] == itemIdTypeMail && tmp.Length == 2)
				PerformActionMail(action, tmp[1]);
			if (tmp[0] == itemIdTypeEvent)
				PerformActionEvent(action, itemId, param);
			if (tmp[0] == itemIdTypeTask)
				PerformActionTask(action, itemId, param);
		}

		private void PerformActionMail(string action, string messageId)
		{
			var q = new MessageIdQuery(RenriVel.Mail.MessageId.FromEncodedString(messageId));
			// Only mail accounts are searched. Every match across accounts gets
			// the action, so the same message id in two accounts is handled twice.
			foreach (var ac in Program.AccountManager.AccountsWithFolders.Where(a => (a.AccountType & AccountType.Mail) != 0))
			{
				// Only the first match in each account is used.
				var mailItem = ac.FolderCache.AllItemFolder.CreateFilteredFolder(q, false).MailItems.FirstOrDefault();
				if (mailItem != null)
					ExecuteActionMail(action, mailItem, mailItem);
			}
		}

		private static Folder CreateFilteredFolderFromItemId(string itemId)
		{
			var tmp = itemId.Split('#');
			// Ids with fewer than three parts find nothing, and no action runs.
			if (tmp.Length < 3)
				return null;
			string accountId = tmp[1];
			string uid = tmp[2];
			DateTime? recurrenceId = null;
			// A missing or unparsable fourth part falls back to querying by uid alone.
			if (tmp.Length > 3 && DateTime.TryParse(tmp[3], out DateTime recVal))
				recurrenceId = recVal;
			var account = Program.AccountManager.GetAccountById(accountId) as IAccountWithFolder;
			// An unknown id, or an account without folders, ends the lookup.
			if (account == null)
				return null;

			var q = recurrenceId == null ? new UidQuery(uid) : new UidQuery(uid, recurrenceId.Value);
			return account.FolderCache.AllItemFolder.CreateFilteredFolder(q, false);
		}

		private void PerformActionEvent(string action, string itemId, string snoozeMinutes)
		{
			var folder = CreateFilteredFolderFromItemId(itemId);
			if (folder != null)
			{
				var ei = folder.EventItems.FirstOrDefault();
				if (ei != null)
					ExecuteActionSchedule(action, ei, snoozeMinutes);
			}
		}

		private void PerformActionTask(string action, string itemId, string snoozeMinutes)
		{
			var folder = CreateFilteredFolderFromItemId(itemId);
			if (folder != null)
			{
				var ti = folder.TaskItems.FirstOrDefault();
				if (ti != null)
					ExecuteActionSchedule(action, ti, snoozeMinutes);
			}
		}

		private void ExecuteActionMail(string action, Storage.Application.Mail.MailItem mailItem, Storage.Application.Mail.MailItem dismissMailItem)
		{
			// Any action other than dismiss, snooze included, opens the mail form.
			if (action == DismissAction)
				dismissMailItem.ClearNotifications();
			else
				formMail.ShowMailForm(mailItem);
		}

		private void ExecuteActionSchedule(string action, IScheduleObject item, string snoozeMinutes)
		{
			switch (action)
			{
				case DismissAction:
					// The item is hidden from the reminder manager first. The reminder itself is
					// dismissed only if the item has one.
					Program.ReminderManager.HideScheduleItem(item);
					if (item.HasReminder)
						item.DismissReminder();
					break;
				case SnoozeAction:
					TimeSpan snoozeTimeSpan;
					// Example: "15" gives 15 minutes, and "90" gives 1:30 because TimeSpan carries
					// overflow into hours. Null or non-numeric input uses the settings default,
					// which is stored as ticks.
					if (snoozeMinutes == null || !int.TryParse(snoozeMinutes, out int sm))
						snoozeTimeSpan = TimeSpan.FromTicks(Program.Settings.ReminderFormDefaultSnoozeInterval);
					else
						snoozeTimeSpan = new TimeSpan(0, sm, 0);
					item.SnoozeReminder(snoozeTimeSpan);
					break;
				default:
					// Opening an item also hides it from the reminder manager before its form is
					// shown.
					Program.ReminderManager.HideScheduleItem(item);
					if (item is EventItem ei)
						formEvent.ShowEventForm(ei, formEvent.InitialFocus.General, null, null);
					else if (item is TaskItem ti)
						formTask.ShowTaskForm(ti, null, null, formTask.FocusedUIItem.Unset);
					break;
			}
		}


		public const string SnoozeAction = "SNOOZE";
		public const string DismissAction = "DISMISS";
		private Notification lastGroupNotification;

		private static void InvokeReminderManagerForm()
		{
			// Showing the window is posted through Marshalling onto InvokeForm rather than called
			// directly.
			Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, new Action(() =>
			{
				DesktopReminderManager.ShowForm();
			}));
		}

		public bool ShouldPlaySound(object notification)
		{
			// Sound is allowed for every notification, whatever its content.
			return true;
		}

		public void Uninitialize()
		{
		}
	}
}
