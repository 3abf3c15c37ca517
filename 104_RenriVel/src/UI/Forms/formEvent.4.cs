/*
 * Checks the event form's fields and writes them into a calendar item, then optionally stores that
 * item in the chosen folder. In full editing mode it either updates the item passed by reference
 * or builds a new draft item. It validates dates, target folder and recurrence, then copies text,
 * visibility, reminders, organizer, attendees, categories and attachments. In attendee mode only
 * the user's own reply and a few personal fields change. Folder callbacks are detached while
 * saving to a folder and reattached in the finally block when the form is still marked changed.
 * onSuccess runs only when no early return or caught exception stops the method.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Schedule;
using RenriVel.UI.Controls;
using RenriVel.VObject;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	public partial class formEvent : AccountHeaderFormWithToolbar
	{
		/// <summary>
		/// The ref parameter lets a newly composed item replace the caller's reference, so
		/// onSuccess and the caller see the same object.
		/// </summary>
		private void SaveDataToEventWithDescription(string innerHtmlText, string innerDocumentHtml, Action<EventItem> onSuccess, bool saveToFolder, ref EventItem? evnt)
		{
			try
			{

				// The plain-text form is used both to decide which HTML to keep and as the source
				// for escaping below.
				string text = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(innerHtmlText, false);
				// When converting to plain text leaves the string unchanged, the body has no
				// markup and the inner text is kept as is; otherwise the full document HTML is
				// kept. For example "Lunch" yields "Lunch" and keeps the inner text, while
				// "<b>Lunch</b>" yields "Lunch" and keeps the document HTML.
				string descriptionHtml = innerHtmlText == text ? innerHtmlText : innerDocumentHtml;

				if (!SupportsHtml)
				{
					// Without HTML support the description becomes escaped plain text, so any
					// formatting is dropped.
					descriptionHtml = HtmlConversion.HtmlConversion.HtmlEscape(text);
				}

				if (saveToFolder)
				{
					// Callbacks stay detached for the whole save; the finally block reattaches
					// them only while Changed is still true.
					DetachFolderCallbacks();
				}

				DateTime start;
				DateTime end;

				if (displayMode == DisplayMode.Full)
				{
					// The picker's minimum value stands for an empty field and is mapped to
					// default, which makes the order check below skip it.
					start = DateTime.SpecifyKind(Start, DateTimeKind.Unspecified);
					start = start == DateTimePicker.MinimumDateTime ? default : start;

					end = DateTime.SpecifyKind(End, DateTimeKind.Unspecified);
					end = end == DateTimePicker.MinimumDateTime ? default : end;

					TimeZoneInfo startTimezone = StartTimezone;
					TimeZoneInfo endTimezone = EndTimezone;

					if (start != default && end != default)
					{
						// Both ends are converted to the local zone before comparing, because they
						// may use different zones. A start of 10:00 at UTC+2 is 08:00 UTC, and an
						// end of 09:30 at UTC+0 is 09:30 UTC, so this passes even though 10:00 is
						// later on the clock.
						if (TimeZoneConvert.ConvertTimeToLocalTimeZone(startTimezone, start) > TimeZoneConvert.ConvertTimeToLocalTimeZone(endTimezone, end))
						{
							MessageBox.Show(this, UI_base.TheEndDateYouEnteredOccurs, Application.ProductName.EnsureNotNull(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}

					if (saveToFolder)
					{
						if (stripButtonEventFolders_Folder.SelectedFolder == null)
						{
							// With no folder chosen, the default calendar is used; if there is
							// none either, the save stops without a message.
							stripButtonEventFolders_Folder.SelectedFolder = UIUtils.GetDefaultFolderCalendar();

							if (stripButtonEventFolders_Folder.SelectedFolder == null)
							{
								return;
							}
						}

						if (stripButtonEventFolders_Folder.SelectedFolder.IsGhost)
						{
							MessageBox.Show(this, UI_base.CannotSaveItemIntoSpecifiedFolder, Resources.UI.Forms.FolderHasBeenDeleted, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							// After the warning, the selector is reset to the form's own folder if
							// it still physically exists, else to the default calendar, and the
							// user must save again.
							stripButtonEventFolders_Folder.SelectedFolder = folder != null && folder.IsPhysical ? folder : UIUtils.GetDefaultFolderCalendar();
							return;
						}
					}

					// Recurrence fields are validated only when the user touched them; a failed
					// check aborts the save.
					if (comboRecurrence.Changed && !comboRecurrence.CheckRecurrenceFields(true))
					{
						return;
					}

					if (controlAttendeeTextBox.Text.Length > 0)
					{
						// Text still typed in the attendee box is converted before the attendee
						// list is read below.
						controlAttendeeTextBox.ConvertTextIntoAttendees();
					}

					// A null list becomes empty so the attendee loops and the composer always get
					// a collection.
					attendees ??= new List<Attendee>();

					ScheduleTransparency transparency = ShowAsIndexToTransparency(combo_General_ShowAs.SelectedIndex);

					if (evnt != null)
					{
						evnt.BeginUpdate();

						bool allDay = evnt.IsAllDay();
						// Read before StartTimeZone is overwritten below; a zone change forces the
						// recurrence rule to be resaved in the new zone.
						bool timeZoneChanged = !evnt.StartTimeZone.Equals(startTimezone);

						// Only switching a timed event to all-day makes both zones floating; an
						// event that was already all-day keeps the zones chosen on the form.
						if (check_General_AllDay.Checked && allDay != check_General_AllDay.Checked)
						{
							startTimezone = endTimezone = TimeZoneConvert.Floating;
						}

						evnt.StartTimeZone = startTimezone;
						evnt.EndTimeZone = endTimezone;

						if (editRecurrence && (comboRecurrence.Changed | timeZoneChanged))
						{
							comboRecurrence.SaveRecurrenceRule(evnt.Recurrence, evnt.StartTimeZone);
						}

						// An Until of DateTime.MinValue means the series has no end date and skips
						// this check. Otherwise the end date must not fall before the event's
						// start expressed in UTC.
						if (editRecurrence && evnt.Recurrence.Frequency != RecurrenceFrequency.NoRecurrence && evnt.Recurrence.Until > DateTime.MinValue && evnt.Recurrence.Until < TimeZoneConvert.ConvertTimeToUtc(evnt.Start, startTimezone))
						{
							MessageBox.Show(this, Resources.UI.Forms.EventRecurrenceUntilBeforeStart, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return;
						}

						// A series takes its times from its recurrence rule, saved above.
						if (evnt.Type != RecurringItemType.Recurring)
						{
							evnt.Start = start;
							evnt.End = end;
						}

						evnt.Summary = text_General_Summary.Text;
						evnt.Location = text_General_Location.Text;

						if (DescriptionChanged && evnt.Description != descriptionHtml)
						{
							evnt.Description = descriptionHtml;
						}

						if (stripButtonEventFolders_Folder.SelectedFolder?.Account is Protocols.Gdata.GdataCalendarAccount)
						{
							// Google calendars use a three-way visibility list: index 0 maps to
							// None, 1 to Public and any other index to Private. Other accounts use
							// the private checkbox.
							evnt.Class = combo_Google_Visibility.SelectedIndex == 0 ? new ScheduleClass(StandardScheduleClass.None) : combo_Google_Visibility.SelectedIndex == 1 ? new ScheduleClass(StandardScheduleClass.Public) : new ScheduleClass(StandardScheduleClass.Private);
						}
						else
						{
							evnt.Class = check_General_Private.Checked ? new ScheduleClass(StandardScheduleClass.Private) : new ScheduleClass(StandardScheduleClass.Public);
						}

						evnt.Transparency = transparency;

						// The current primary reminder is read before ReminderAdvance is
						// reassigned, so it can be checked against the collection afterwards.
						ScheduleReminder? primary = evnt.ScheduleReminders.GetPrimaryDisplayReminder();

						evnt.ReminderAdvance = combo_General_Reminder.SelectedAdvance;
						if (combo_General_Reminder.SelectedAdvance.Ticks != -1)
						{
							//	Keep using the current primary if it's still present, otherwise pick a
							//	representative for SaveAdditionalReminders.
							if (primary == null || !evnt.ScheduleReminders.Contains(primary))
							{
								primary = evnt.ScheduleReminders.GetPrimaryDisplayReminder();
							}
						}
						SaveAdditionalReminders(evnt, primary);

						// Organizer fields are copied only when the scheduling page changed and an
						// organizer exists.
						if (SchedulingChanged && organizer != null)
						{
							evnt.OrganizerDisplayName = organizer.DisplayName;
							evnt.OrganizerAddress = organizer.AttendeeAddress;
							evnt.OrganizerSentBy = organizer.SentBy;
						}

						if (stripButton_OnlineMeeting.Checked && menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount.Checked)
						{
							AddOnlineMeetingAttendee();
						}

						// For a CalDAV draft the attendee list is rebuilt from scratch, every
						// entry with the client schedule agent.
						if (evnt.Flags.HasFlag(ScheduleObjectFlags.DraftMessage) && folder?.Account is Protocols.CalDav.CalDavAccount)
						{
							evnt.Attendees.Clear();

							foreach (Attendee attendee in attendees.Select(a => a.WithScheduleAgent(ScheduleAgent.Client)).ToList())
							{
								evnt.Attendees.Add(attendee);
							}
						}
						else if (SchedulingChanged)
						{
							// oldAttendees is the event's own collection, so adds and removes
							// below change the event directly, while attendeesToDelete is a
							// separate working copy.
							ICollection<Attendee> oldAttendees = evnt.Attendees;
							ICollection<Attendee> attendeesToDelete = new List<Attendee>(evnt.Attendees);

							// Each form attendee is matched against the copy; a match is removed
							// from the copy, and an unmatched one is added. With old {A, B} and
							// form {B, C}, B matches, C is added, and A remains in the copy and is
							// removed, giving {B, C}.
							foreach (Attendee attendee in attendees)
							{
								bool attendeeAlreadyExists = false;

								foreach (Attendee oldAttendee in attendeesToDelete)
								{
									if (Equals(oldAttendee, attendee))
									{
										attendeeAlreadyExists = true;
										// Removing inside the loop is followed at once by break,
										// so the enumeration never continues over the changed
										// list.
										attendeesToDelete.Remove(oldAttendee);
										break;
									}
								}

								if (!attendeeAlreadyExists)
								{
									Attendee newAttendee = attendee;

									if (folder?.Account is Protocols.CalDav.CalDavAccount)
									{
										//	For CalDAV attendee entries require schedule agent client, otherwise
										//	server won't create invitation (cached organizer/schedule status object?)
										newAttendee = attendee.WithScheduleAgent(ScheduleAgent.Client);
									}

									oldAttendees.Add(newAttendee);
								}
							}

							foreach (Attendee attendeeToDelete in attendeesToDelete)
							{
								oldAttendees.Remove(attendeeToDelete);
							}
						}

						// Categories are replaced wholesale from the combo's selection, with null
						// entries skipped.
						evnt.CategoryNames.Clear();

						foreach (string? category in combo_General_Category.AllSelectedItems.Where(i => i != null).Cast<string>())
						{
							evnt.CategoryNames.Add(category);
						}

						try
						{
							// An attachment failure only warns; the rest of the save continues.
							controlAttachments.SaveAttachments(evnt);
						}
						catch
						{
							MessageBox.Show(this, Resources.UI.Forms.OneOrMoreAttachmentEvent, Resources.UI.Forms.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}

						if (!ScheduleOnlineMeeting(evnt, stripButtonEventFolders_Folder.SelectedFolder))
						{
							// A failed online-meeting setup reverts every change made since
							// BeginUpdate and aborts the save.
							evnt.EndUpdateWithRevert();
							return;
						}
						else
						{
							evnt.EndUpdate();
						}

						if (saveToFolder)
						{
							// An item already stored is moved when another folder was picked. An
							// item not yet stored first runs the pending save action once, clears
							// it, then is added to the selected folder.
							if (evnt.Folder.IsPhysical)
							{
								if (folder != stripButtonEventFolders_Folder.SelectedFolder && stripButtonEventFolders_Folder.SelectedFolder != null)
								{
									folder.EventItems.Move(evnt, stripButtonEventFolders_Folder.SelectedFolder);
								}
							}
							else
							{
								saveAction?.Invoke();
								saveAction = null;

								stripButtonEventFolders_Folder.SelectedFolder?.EventItems.Add(evnt);
							}
						}
					}
					else
					{
						// The two times are ordered so the composer gets the earlier one as start:
						// start 15:00 with end 14:00 becomes 14:00 to 15:00.
						DateTime startUtc = start < end ? start : end;
						DateTime endUtc = start < end ? end : start;

						if (check_General_AllDay.Checked)
						{
							startTimezone = endTimezone = TimeZoneConvert.Floating;
						}

						// A new item follows the folder picked in the toolbar, and an existing
						// organizer is then reset for that folder.
						if (folder != stripButtonEventFolders_Folder.SelectedFolder && stripButtonEventFolders_Folder.SelectedFolder != null)
						{
							folder = stripButtonEventFolders_Folder.SelectedFolder;

							if (organizer != null)
							{
								SetNewOrganizer();
							}
						}

						if (stripButton_OnlineMeeting.Checked && menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount.Checked)
						{
							AddOnlineMeetingAttendee();
						}

						if (folder?.Account is Protocols.CalDav.CalDavAccount)
						{
							// For CalDAV every attendee of a new item gets the client schedule
							// agent.
							attendees = attendees.Select(a => a.WithScheduleAgent(ScheduleAgent.Client)).ToList();
						}

						ScheduleClass @class;

						if (stripButtonEventFolders_Folder.SelectedFolder?.Account is Protocols.Gdata.GdataCalendarAccount)
						{
							@class = combo_Google_Visibility.SelectedIndex == 0 ? new ScheduleClass(StandardScheduleClass.None) : combo_Google_Visibility.SelectedIndex == 1 ? new ScheduleClass(StandardScheduleClass.Public) : new ScheduleClass(StandardScheduleClass.Private);
						}
						else
						{
							@class = check_General_Private.Checked ? new ScheduleClass(StandardScheduleClass.Private) : new ScheduleClass(StandardScheduleClass.Public);
						}

						// Start and end go in as wall-clock times with Unspecified kind plus their
						// UTC equivalents in their own zones. Organizer details are passed only
						// when scheduling changed.
						IEvent draftEvent = new EventComposer(null, null, DateTime.UtcNow, DateTime.SpecifyKind(startUtc, DateTimeKind.Unspecified), TimeZoneConvert.ConvertTimeToUtc(startUtc, startTimezone),
							startTimezone, DateTime.SpecifyKind(endUtc, DateTimeKind.Unspecified), TimeZoneConvert.ConvertTimeToUtc(endUtc, endTimezone), endTimezone, ScheduleStatus.Confirmed,
							text_General_Summary.Text, descriptionHtml, text_General_Location.Text, null, combo_General_Category.AllSelectedItems.Where(i => i != null).Cast<string>().ToList(), attendees,
							SchedulingChanged && organizer != null ? organizer.DisplayName : string.Empty, SchedulingChanged && organizer != null ? organizer.AttendeeAddress : null,
							@class, transparency, combo_General_Reminder.SelectedAdvance, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, startTimezone, null);
						draftEvent.OrganizerSentBy = organizer?.SentBy;

						//	Build ScheduleReminders from the edited controls (the primary
						//	ReminderAdvance plus any additional reminders)
						ScheduleReminder primaryReminder = draftEvent.ScheduleReminders.GetPrimaryDisplayReminder()
							?? draftEvent.ScheduleReminders.SyncPrimaryDisplayReminderFromLegacy(draftEvent.ReminderAdvance, draftEvent.NextReminder);
						SaveAdditionalReminders(draftEvent, primaryReminder);

						// The next reminder time is computed from the current local time.
						draftEvent.UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Any);

						try
						{
							controlAttachments.SaveAttachments(draftEvent);
						}
						catch
						{
							MessageBox.Show(this, Resources.UI.Forms.OneOrMoreAttachmentEvent, Resources.UI.Forms.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}

						EventItem newEvent = new EventItem(draftEvent, false);
						newEvent.Flags |= ScheduleObjectFlags.DraftMessage;

						// this.evnt is the form's field, distinct from the ref parameter; whether
						// it was set is recorded before the parameter is replaced.
						bool selectedEventChanged = this.evnt != null;
						evnt = newEvent;

						// The rule is written when the user changed recurrence or the form already
						// held an event.
						if ((editRecurrence && comboRecurrence.Changed) | selectedEventChanged)
						{
							comboRecurrence.SaveRecurrenceRule(newEvent.Recurrence, startTimezone);
						}

						if (editRecurrence && evnt.Recurrence.Frequency != RecurrenceFrequency.NoRecurrence && evnt.Recurrence.Until > DateTime.MinValue && evnt.Recurrence.Until < TimeZoneConvert.ConvertTimeToUtc(evnt.Start, startTimezone))
						{
							MessageBox.Show(this, Resources.UI.Forms.EventRecurrenceUntilBeforeStart, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return;
						}

						// No revert is needed here, because the new item has not been stored yet.
						if (!ScheduleOnlineMeeting(newEvent, folder))
						{
							return;
						}

						try
						{
							if (saveToFolder)
							{
								folder.EventItems.Add(newEvent);
							}
						}
						catch (Exception ex) when (ex is Storage.Application.OperationException || ex is System.IO.IOException)
						{
							// On a storage failure the caller's reference is cleared, a partly
							// stored item (nonzero Oid) is removed again, and Changed stays true
							// so callbacks are reattached and the form stays dirty.
							evnt = null;

							if (newEvent.DataObject.Oid != 0)
							{
								folder.EventItems.Remove(newEvent);
							}

							MessageBox.Show(this, ex.Message, Controls_base.ItemSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							Changed = true;
							return;
						}
					}
				}
				else if (displayMode == DisplayMode.Attendee)
				{
					if (saveToFolder)
					{
						// Same deleted-folder check as in full mode, but an unset folder is
						// tolerated here.
						if (stripButtonEventFolders_Folder.SelectedFolder?.IsGhost ?? false)
						{
							MessageBox.Show(this, UI_base.CannotSaveItemIntoSpecifiedFolder, Resources.UI.Forms.FolderHasBeenDeleted, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							stripButtonEventFolders_Folder.SelectedFolder = folder != null && folder.IsPhysical ? folder : UIUtils.GetDefaultFolderCalendar();
							return;
						}
					}

					// The reply keeps the attendee's identity and takes the status chosen in the
					// participation combo.
					Attendee newAttendee = attendee!.WithPartStatus(new AttendeePartStatus(combo_ReadOnly_ParticipationStatus.Status));

					// Declining an invitation that was still awaiting a reply removes the event
					// from the folder instead of saving the reply.
					if (saveToFolder && attendee.PartStatus.PartStatus == StandardAttendeePartStatus.NeedsAction && newAttendee.PartStatus.PartStatus == StandardAttendeePartStatus.Declined)
					{
						folder.EventItems.Remove(evnt);
					}
					else
					{
						evnt.BeginUpdate();

						// Only a non-recurring item gets times from the form; a series keeps those
						// from its rule.
						if (evnt.Type != RecurringItemType.Recurring)
						{
							start = DateTime.SpecifyKind(Start, DateTimeKind.Unspecified);
							start = start == DateTimePicker.MinimumDateTime ? default : start;

							end = DateTime.SpecifyKind(End, DateTimeKind.Unspecified);
							end = end == DateTimePicker.MinimumDateTime ? default : end;

							TimeZoneInfo startTimeZone = StartTimezone;
							TimeZoneInfo endTimeZone = EndTimezone;

							if (start != default && end != default)
							{
								if (TimeZoneConvert.ConvertTimeToLocalTimeZone(startTimeZone, start) > TimeZoneConvert.ConvertTimeToLocalTimeZone(endTimeZone, end))
								{
									MessageBox.Show(this, UI_base.TheEndDateYouEnteredOccurs, Application.ProductName ?? string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									return;
								}
							}

							bool allDay = evnt.IsAllDay();

							if (check_General_AllDay.Checked && allDay != check_General_AllDay.Checked)
							{
								startTimeZone = endTimeZone = TimeZoneConvert.Floating;
							}

							evnt.StartTimeZone = startTimeZone;
							evnt.EndTimeZone = endTimeZone;

							evnt.Start = start;
							evnt.End = end;
						}

						ISchedulingAccount? account;

						// The SentBy address is added only when the user's own attendee entry,
						// found through a scheduling account, is the one being answered.
						if (evnt.GetScheduleUserRole(out account, out Attendee? myAttendee) == ScheduleUserRole.Attendee && Equals(myAttendee, attendee) && account != null)
						{
							newAttendee = newAttendee.WithSentBy(account.SentByAddress);
						}

						evnt.ReminderAdvance = combo_General_Reminder.SelectedAdvance;
						evnt.CategoryNames.Clear();

						foreach (string? category in combo_General_Category.AllSelectedItems.Where(i => i != null).Cast<string>())
						{
							evnt.CategoryNames.Add(category);
						}

						evnt.Transparency = ShowAsIndexToTransparency(combo_General_ShowAs.SelectedIndex);
						evnt.Class = check_General_Private.Checked ? new ScheduleClass(StandardScheduleClass.Private) : new ScheduleClass(StandardScheduleClass.Public);
						// The old attendee entry is replaced by the one carrying the new status.
						evnt.Attendees.Remove(attendee);
						evnt.Attendees.Add(newAttendee);

						evnt.EndUpdate();

						// A stored item is moved when a different folder was picked.
						if (saveToFolder && evnt.Folder.IsPhysical && folder != stripButtonEventFolders_Folder.SelectedFolder)
						{
							if (stripButtonEventFolders_Folder.SelectedFolder != null)
							{
								folder.EventItems.Move(evnt, stripButtonEventFolders_Folder.SelectedFolder);
							}
							else
							{
								stripButtonEventFolders_Folder.SelectedFolder?.EventItems.Add(evnt);
							}
						}
					}
				}

				if (saveToFolder)
				{
					// Clearing Changed after a successful folder save also stops the finally block
					// from reattaching callbacks.
					Changed = false;
				}
			}
			catch (Storage.Application.OperationException ex)
			{
				// Storage errors are shown and end the method without calling onSuccess.
				MessageBox.Show(this, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				if (Changed & saveToFolder)
				{
					AttachFolderCallbacks();
				}
			}

			// onSuccess receives the ref value, which is the newly composed item when one was
			// created.
			onSuccess(evnt);
		}
	}
}
