using RenriVel.Protocols.Gdata;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    public partial class formEvent : AccountHeaderFormWithToolbar
    {
        private void LoadDataFromEvent(IEvent evnt)
        {
            // An organizer address of just "mailto:" carries no address and is treated as no
            // organizer.
            if (evnt.OrganizerAddress != null && evnt.OrganizerAddress.OriginalString != "mailto:")
            {
                // Type, role and status come from the matching attendee entry when there is one.
                // Otherwise they default to individual, optional and needs-action.
                Attendee organizerAsAttendee = evnt.Attendees.FirstOrDefault(a => UriCompare.UriEquals(a.AttendeeAddress, evnt.OrganizerAddress));
                organizer = new Attendee(
                    evnt.OrganizerDisplayName ?? string.Empty,
                    evnt.OrganizerAddress,
                    organizerAsAttendee?.Type ?? new AttendeeType(StandardAttendeeType.Individual),
                    organizerAsAttendee?.Role ?? new AttendeeRole(StandardAttendeeRole.OptionalParticipant),
                    organizerAsAttendee?.PartStatus ?? new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction),
                    false,
                    [],
                    [],
                    evnt.OrganizerSentBy);
            }
            else if (evnt.Attendees.Count > 0)
            {
                // With attendees but no organizer, a new organizer is set so the attendee list
                // still has an owner.
                SetNewOrganizer();
            }
            attendees.AddRange(evnt.Attendees.ToList());
            // reminder handling
            if (evnt.HasReminder)
            {
                // the DateTime portion of the next reminder on repeating events is empty
                if (evnt.ReminderAdvance.Ticks != -1)
                {
                    combo_General_Reminder.SelectedAdvance = evnt.ReminderAdvance;
                }
                else
                {
                    // When ReminderAdvance is -1 ticks, the advance is worked out from the next
                    // reminder. For example, a 10:00 start with a next reminder at 09:45 in the
                    // start time zone gives 15 minutes.
                    combo_General_Reminder.SelectedAdvance = evnt.Start - TimeZoneConvert.ConvertTimeFromUtc(evnt.NextReminder, evnt.StartTimeZone);
                }
            }

            LoadAdditionalReminders(evnt);
            descriptionToLoad = BaseTextHelpers.DetectAndReplaceLinks(evnt.Description);
            if (!string.IsNullOrEmpty(evnt.Summary))
            {
                Text = evnt.Summary + " - " + defaultTitle;
            }
            controlAttachments.LoadAttachments(evnt);
            // An online meeting URI with the "zaltavik" scheme is not shown as a link.
            if (evnt.OnlineMeetingUri != null && evnt.OnlineMeetingUri.Scheme != "zaltavik")
            {
                LinkLabelOnlineMeeting.Text = evnt.OnlineMeetingUri.AbsoluteUri;
            }
            // Both Private and Confidential tick the private box, but only Private maps to
            // visibility index 2. Confidential falls to index 0.
            check_General_Private.Checked = evnt.Class.Class == StandardScheduleClass.Private || evnt.Class.Class == StandardScheduleClass.Confidential;
            if(evnt.Class.Class == StandardScheduleClass.Private)
            {
                combo_Google_Visibility.SelectedIndex = 2;
            }
            else if(evnt.Class.Class == StandardScheduleClass.Public)
            {
                combo_Google_Visibility.SelectedIndex = 1;
            }
            else
            {
                combo_Google_Visibility.SelectedIndex = 0;
            }

            bool allDay = RenriVel.Schedule.ScheduleUtils.IsAllDay(evnt);
            if (displayMode != DisplayMode.Full)
            {
                // change form to advanced mode
                setFormMode(FormMode.Advanced);
                linkLabel_AdvancedOptions.Visible = false;
                SetAttachmentsLabel(evnt.Attachments.Count == 0);
                // when there are no additional reminders, hide the ui shared with calendar items
                if (displayMode == DisplayMode.ReadOnly 
                    && !evnt.HasReminder 
                    && additionalReminderRows.Count == 0)
                    label_Reminder.Visible = combo_General_Reminder.Visible = false;
                // fill in data
                selectableLabel_ReadOnly_Summary.Text = evnt.Summary;
                if (string.IsNullOrEmpty(evnt.Location))
                {
                    // no link to display, hid it all
                    selectableLabel_ReadOnly_Location.Visible
                        = label_Location.Visible = linkLabel_ReadOnly_Location.Visible = false;
                }
                else
                {
                    // check if the location is url, if so, show it as a link, if not, show it as a text
                    if (Uri.TryCreate(evnt.Location, UriKind.Absolute, out Uri result))
                    {
                        linkLabel_ReadOnly_Location.Visible = true;
                        selectableLabel_ReadOnly_Location.Visible = false;
                        linkLabel_ReadOnly_Location.Text = result.AbsoluteUri;
                    }
                    else
                    {
                        linkLabel_ReadOnly_Location.Visible = false;
                        selectableLabel_ReadOnly_Location.Visible = true;
                        selectableLabel_ReadOnly_Location.Text = evnt.Location;
                    }
                }
                
                // hide those two fields for non-recurring attendee event
                if (displayMode != DisplayMode.Attendee || evnt.Type == RecurringItemType.Recurring)
                {
                    if(allDay)
                    {
                        selectableLabel_ReadOnly_Start.Text = evnt.StartLocal.ToSafeString("D");
                        selectableLabel_ReadOnly_Start.Text += " (" + RenriVel.Resources.Storage.Application.Schedule.AllDay + ")";
                    }
                    else
                    {
                        selectableLabel_ReadOnly_Start.Text = evnt.StartLocal.ToSafeString("F");
                    }
                    // DateTime.MaxValue means the event has no end, so the end row is hidden.
                    if (evnt.EndLocal == DateTime.MaxValue)
                    {
                        selectableLabel_ReadOnly_End.Visible = label_End.Visible = false;
                    }
                    else
                    {
                        selectableLabel_ReadOnly_End.Visible = true;
                        if(allDay)
                        {
                            // An all-day end is exclusive (midnight of the next day), so one
                            // second is taken off to show the last day that is included.
                            selectableLabel_ReadOnly_End.Text = evnt.EndLocal.AddSeconds(-1).ToSafeString("D");
                        }
                        else
                        {
                            selectableLabel_ReadOnly_End.Text = evnt.EndLocal.ToSafeString("F");
                        }
                    }
                }
                else
                {
                    // load the times only for recurring instances
                    InitializeTimeZoneSelectors(evnt.StartTimeZone, evnt.EndTimeZone);
                    Start = evnt.Start;
                    End = evnt.End;
                    check_General_AllDay.Checked = allDay;
                    // show the timezone ui when either attendee or organizer has a different time than the event has
                    if (ShouldShowTimeZoneSelectors(evnt))
                    {
                        showTimeZoneUI();
                    }
                    changingEndTime = changingStartTime = false;
                }
                bool hasDescription = !string.IsNullOrEmpty(evnt.Description);

                text_General_Description.Visible = label_Description.Visible = hasDescription;
                // Ensure that there are no participants visible with 0 items
                if (evnt.Attendees.Count == 0)
                {
                    label_Participants.Visible = tableLayout_Participants.Visible = false;
                    // It is necessary to include a shim to allow visibility restore
                    int visibilityShim = ((TableLayoutPanel)tableLayout_Main).GetRow(label_Participants);
                    ((TableLayoutPanel)tableLayout_Main).RowStyles[visibilityShim + 1].Height = 0.0f;
                }
                else
                {
                    LoadAttendees();
                }
                // Category and participation status are set only in attendee mode; read-only mode
                // does not show them.
                if (displayMode != DisplayMode.ReadOnly)
                {
                    // participation status is not displayed in ReadOnly mode
                    combo_ReadOnly_ParticipationStatus.Status = attendee.PartStatus.PartStatus;
                    combo_General_Category.SetAccountAsSource(stripButtonEventFolders_Folder.SelectedFolder?.Account, evnt.CategoryNames, ItemType.Event);
                }
                combo_General_ShowAs.SelectedIndex = TransparencyToShowAsIndex(evnt.Transparency);
            }
            else
            {
                text_General_Summary.Text = evnt.Summary;
                // A resource attendee whose display name equals the location is shown as a linked
                // location rather than as plain text.
                locationAttendee = evnt.Attendees.FirstOrDefault(a => a.Type.Type == StandardAttendeeType.Resource && a.DisplayName == evnt.Location);
                if (locationAttendee != null)
                {
                    text_General_Location.AddUri(locationAttendee.DisplayName, locationAttendee.AttendeeAddress, true);
                }
                else
                {
                    text_General_Location.Text = evnt.Location;
                }
                // Activate after the UI is initialized
                changingEndTime = changingStartTime = true;
                check_General_AllDay.Checked = allDay;
                combo_General_ShowAs.SelectedIndex = TransparencyToShowAsIndex(evnt.Transparency);
                InitializeTimeZoneSelectors(evnt.StartTimeZone, evnt.EndTimeZone);
                // For a recurring event, the times come from the recurrence start and duration,
                // not from this instance.
                if (evnt.Type != RecurringItemType.Recurring) //not showing for recurring instances, fixed later when needed
                {
                    Start = evnt.Start;
                    End = evnt.End;
                }
                else
                {
                    Start = evnt.Recurrence.RecurrenceStart;
                    End = evnt.Recurrence.RecurrenceStart + evnt.Recurrence.RecurrenceDuration;
                }
                // show the timezone ui when either attendee or organizer has a different time than the event has
                if (ShouldShowTimeZoneSelectors(evnt))
                {
                    showTimeZoneUI();
                }
                // deactivate after the UI is init
                changingEndTime = changingStartTime = false;
                combo_General_Category.SetAccountAsSource(stripButtonEventFolders_Folder.SelectedFolder?.Account, evnt.CategoryNames, ItemType.Event);
                LoadAttendees();
                // Any field that is set only in advanced mode switches the form to advanced, so
                // its value stays visible. ShowAs index 0 (Busy) is the default.
                if (check_General_Private.Checked
                    || combo_General_Category.SelectedItem != null
                    || controlAttachments.ItemsCount > 0
                    || evnt.Description.NotNullOrEmpty()
                    || combo_General_Category.AllSelectedItems.Count > 0
                    || (stripButtonEventFolders_Folder.SelectedFolder?.Account is GdataCalendarAccount && combo_Google_Visibility.SelectedIndex > 0) // Google calendar visibility not set to 'default'
                    || combo_General_ShowAs.SelectedIndex != 0) // change form to advanced mode
                {
                    setFormMode(FormMode.Advanced);
                }
            }
            // The recurrence is loaded last, after the start time zone has been set in the
            // selectors.
            if(editRecurrence)
            {
                comboRecurrence.LoadData(evnt.Recurrence, evnt.StartTimeZone);
            }
        }
        #region Save data
        private void SaveDataToEvent(Action<EventItem> onSuccess)
        {
            // no need to retrieve item from gui, we cannot save themm anyway
            if(displayMode == DisplayMode.ReadOnly 
                || (!Changed && evnt != null && evnt.Folder != null && evnt.Folder.IsPhysical))
            {
                Changed = false;
                onSuccess(evnt);
                return;
            }
            if (text_General_Description.Visible)
            {
                // The description is read asynchronously from the browser control, so the event is
                // filled only inside the nested callbacks and onSuccess runs later, after this
                // method has already returned.
                text_General_Description.WebBrowser.GetInnerHtml((string? innerHtmlText) => {
                    text_General_Description.WebBrowser.GetCleanedDocumentHtml((string innerDocumentHtml) => SaveDataToEventWithDescription(innerHtmlText, innerDocumentHtml, onSuccess, true, ref evnt));
                });
            }
            else
            {
                // Without a visible description, empty HTML is passed, and the event
                // is still saved to its folder.
                SaveDataToEventWithDescription(string.Empty, string.Empty, onSuccess, saveToFolder: true, ref evnt);
            }
        }
        private void SaveDataToTempEvent(Action<EventItem> onSuccess)
        {
            // In read-only mode with no loaded event there is nothing to copy, and onSuccess is
            // never called.
            if(displayMode == DisplayMode.ReadOnly && evnt == null)
            {
                return;
            }
            if (text_General_Description.Visible)
            {
                text_General_Description.WebBrowser.GetInnerHtml((string? innerHtmlText) => {
                    text_General_Description.WebBrowser.GetCleanedDocumentHtml((string innerDocumentHtml) => {
                        EventItem? attendeeCurrentEvent = null;
                        // In attendee mode the temporary event starts as a full copy of the loaded
                        // event, so fields the attendee cannot edit keep their values.
                        if (displayMode == DisplayMode.Attendee && evnt != null)
                        {
                            // The copy is made here, inside the callback, because evnt may change
                            // between the request and the browser's answer.
                            attendeeCurrentEvent = new EventItem(this.evnt);
                        }
                        SaveDataToEventWithDescription(innerHtmlText, innerDocumentHtml, onSuccess, saveToFolder: false, ref attendeeCurrentEvent);
                    });
                });
            }
            else
            {
                EventItem? attendeeCurrentEvent = null;
                if (displayMode == DisplayMode.Attendee || displayMode == DisplayMode.ReadOnly)
                {
                    if (evnt != null)
                    {
                        // When the description is hidden, read-only mode is also given a copy.
                        attendeeCurrentEvent = new EventItem(this.evnt);
                    }
                }
                SaveDataToEventWithDescription(string.Empty, string.Empty, onSuccess, saveToFolder: false,
                    ref attendeeCurrentEvent);
            }
        }
        private void SaveDataToTempEvent(Func<EventItem, Task> onSuccess)
        {
            // Wraps the async callback in an async void lambda, so SaveDataToTempEvent returns
            // before onSuccess finishes, and an exception thrown after the first await is not
            // observed by the caller.
            SaveDataToTempEvent(new Action<EventItem>(async (item)=>{
                await onSuccess(item);
            }));
        }
    }
    #endregion
}
