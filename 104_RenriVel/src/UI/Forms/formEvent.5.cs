/*
 * Keeps the event editor's start and end pickers, all-day checkbox and time zone combos in step
 * with each other and with the recurrence combo. It also tracks a combined changed state that
 * drives the save prompt on closing, and closes the form when the folder reports that this event
 * or its parent was deleted or modified. Start and End are the way values reach the pickers: their
 * setters clamp to the pickers' range, pass the result to comboRecurrence and refresh
 * lastSuccessfulTimeDuration. The start-date handler later reuses that duration to move the end,
 * raising changingEndTime so the end-date handler stays out of it. Other members add the online
 * meeting account as an attendee, turn menu toggles into online meeting options before scheduling,
 * build attendee display controls from one batched contact lookup, and lay out the attachments
 * area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Schedule;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Schedule;
using RenriVel.Utils;
using Microsoft.Win32;

namespace RenriVel.UI.Forms;

public partial class formEvent : AccountHeaderFormWithToolbar
{
	/// <summary>
	/// Adds the selected provider's account as a required individual attendee whose response is
	/// still needed, and sets SchedulingChanged so the addition counts as unsaved. Providers
	/// without a username are skipped, and any exception, for instance from the Uri constructor on
	/// a malformed address, is swallowed so the form keeps working.
	/// </summary>
	private void AddOnlineMeetingAttendee()
	{
		try
		{
			IOnlineMeetingProvider provider = ((UIOnlineMeetingProvider)comboBox_OnlineMeetingProviders.SelectedItem)?.Provider;
			if (provider != null && !string.IsNullOrWhiteSpace(((IAccount)provider).Configuration.Credentials.Username))
			{
				Uri usernameUri;
				// A configured email address is preferred over the login username when the
				// configuration exposes one; either way it is prefixed with "mailto:".
				IAccountConfigurationWithEmailAddress accountConfigurationWithEmailAddress = ((IAccount)provider).Configuration as IAccountConfigurationWithEmailAddress;
				if (accountConfigurationWithEmailAddress != null)
				{
					usernameUri = new Uri("mailto:" + accountConfigurationWithEmailAddress.EmailAddress);
				}
				else
				{
					usernameUri = new Uri("mailto:" + ((IAccount)provider).Configuration.Credentials.Username);
				}
				// UriCompare.UriEquals is used rather than reference equality, so calling this
				// again does not add a duplicate attendee.
				if (!attendees.Any((Attendee a) => Utils.UriCompare.UriEquals(a.AttendeeAddress, usernameUri)))
				{
					SchedulingChanged = true;
					attendees.Add(new Attendee(null, usernameUri, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true, Array.Empty<Uri>(), Array.Empty<Uri>(), null, int.MinValue, DateTime.MinValue));
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns false, stopping the save, only when the online meeting button is checked and the
	/// selected entry has no provider (the provider settings are opened instead) or
	/// CommonOperations.ScheduleOnlineMeeting reports failure. An unchecked button or a selection
	/// that is not a UIOnlineMeetingProvider returns true.
	/// </summary>
	private bool ScheduleOnlineMeeting(EventItem eventItem, Folder folder)
	{
		if (stripButton_OnlineMeeting.Checked)
		{
			if (comboBox_OnlineMeetingProviders.SelectedItem is UIOnlineMeetingProvider uIOnlineMeetingProvider)
			{
				if (uIOnlineMeetingProvider.Provider == null)
				{
					UIUtils.OpenOnlineMeetingProvidersSettings(this, true);
					return false;
				}
				// Each checked menu item ORs its own flag into OnlineMeetingProperties; a custom
				// password is read from that menu item's Tag.
				OnlineMeetingOptions onlineMeetingOptions = new OnlineMeetingOptions();
				if (menuItem_OnlineMeetingProperties_Recording.Checked)
				{
					onlineMeetingOptions.OnlineMeetingProperties |= OnlineMeetingProperties.Recording;
				}
				if (menuItem_OnlineMeetingProperties_LobbyMode.Checked)
				{
					onlineMeetingOptions.OnlineMeetingProperties |= OnlineMeetingProperties.Lobby;
				}
				if (menuItem_OnlineMeetingProperties_SetCustomPassword.Checked)
				{
					onlineMeetingOptions.OnlineMeetingProperties |= OnlineMeetingProperties.SetPassword;
					onlineMeetingOptions.RequestedPassword = menuItem_OnlineMeetingProperties_SetCustomPassword.Tag as string;
				}
				if (menuItem_OnlineMeetingProperties_UseServerPassword.Checked)
				{
					onlineMeetingOptions.OnlineMeetingProperties |= OnlineMeetingProperties.ServerGeneratedPassword;
				}
				if (menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount.Checked)
				{
					onlineMeetingOptions.OnlineMeetingProperties |= OnlineMeetingProperties.InviteOnlineMeetingAccount;
				}
				bool flag = CommonOperations.ScheduleOnlineMeeting(this, eventItem, folder, uIOnlineMeetingProvider.Provider, onlineMeetingOptions);
				// After a successful schedule, an editor without HTML support gets the description
				// reduced to plain text with links left inline, then HTML-escaped.
				if (flag && !SupportsHtml)
				{
					eventItem.Description = HtmlConversion.HtmlConversion.HtmlEscape(HtmlConversion.HtmlConversion.MakePlainTextFromHtml(eventItem.Description, copyLinksToEnd: false));
				}
				return flag;
			}
		}
		return true;
	}

	/// <summary>
	/// Creates one display control per attendee, with the organizer first when the form shows an
	/// attendee's view. Contacts come from a single FindMultipleContactsByEmail call; its
	/// dictionary is passed to every control so no lookup is made per attendee. Layout is suspended
	/// so the container is arranged once.
	/// </summary>
	private void LoadAttendees()
	{
		controlDisplayContactContainer.SuspendLayout();
		if (displayMode == DisplayMode.Attendee && organizer != null)
		{
			ControlDisplayContact controlDisplayContact = createDisplayControlForAttendee(new ControlAttendeeTextBox.AttendeeInfo(organizer, null), null);
			setupAttendeeControl(controlDisplayContact, organizer);
		}
		List<AccountManager.FindContactQuery> list = new List<AccountManager.FindContactQuery>();
		foreach (Attendee attendee in attendees)
		{
			string accountLocator = ((attendee.AttendeeAddress.IsAbsoluteUri && attendee.AttendeeAddress.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase)) ? attendee.AttendeeAddress.OriginalString.Substring(7) : attendee.AttendeeAddress.OriginalString);
			list.Add(new AccountManager.FindContactQuery(accountLocator, null));
		}
		Dictionary<AccountManager.FindContactQuery, Storage.Views.ListCollectionView<Storage.Application.Contact.ContactItem>> dictionary = Program.AccountManager.FindMultipleContactsByEmail(list, false, false);
		foreach (Attendee attendee2 in attendees)
		{
			ControlDisplayContact controlDisplayContact2 = createDisplayControlForAttendee(new ControlAttendeeTextBox.AttendeeInfo(attendee2, null), dictionary);
			setupAttendeeControl(controlDisplayContact2, attendee2);
		}
		controlDisplayContactContainer.ResumeLayout();
	}

	/// <summary>
	/// The date comes from the date picker and the time of day from the time picker, returned as
	/// Unspecified kind and read in StartTimezone; all-day items use the date alone.
	/// </summary>
	private DateTime Start
	{
		get
		{
			if (check_General_AllDay.Checked)
			{
				return date_General_StartDate.Value.Date;
			}
			return DateTime.SpecifyKind(date_General_StartDate.Value.Date + date_General_StartTime.Value.TimeOfDay, DateTimeKind.Unspecified);
		}
		set
		{
			// Values outside the date picker's MinDate..MaxDate are pulled to the nearest bound
			// before being assigned.
			DateTime value2 = ((value < date_General_StartDate.MinDate) ? date_General_StartDate.MinDate : value);
			value2 = ((value2 > date_General_StartDate.MaxDate) ? date_General_StartDate.MaxDate : value2);
			date_General_StartDate.Value = value2;
			if (check_General_AllDay.Checked)
			{
				// For all-day items the hidden time picker is set to workDayStart past its MinDate
				// instead of taking the value's time.
				date_General_StartTime.Value = date_General_StartTime.MinDate + workDayStart;
			}
			else
			{
				date_General_StartTime.Value = value2;
			}
			// Start is read back so the recurrence combo receives the clamped, recombined value
			// rather than the raw argument.
			comboRecurrence.Start = Start;
			storeLastSuccessfulDuration();
		}
	}

	/// <summary>
	/// Converts between StartTimezone and the machine's local zone; all-day values pass through
	/// unconverted.
	/// </summary>
	private DateTime StartLocal
	{
		get
		{
			if (check_General_AllDay.Checked)
			{
				return Start;
			}
			return TimeZoneConvert.ConvertTimeToLocalTimeZone(StartTimezone, Start);
		}
		set
		{
			if (check_General_AllDay.Checked)
			{
				Start = value;
			}
			else
			{
				Start = TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, value, StartTimezone);
			}
		}
	}

	private TimeZoneInfo StartTimezone
	{
		get
		{
			return comboBoxTimeZone_StartTimezone.SelectedTimeZone;
		}
		set
		{
			comboBoxTimeZone_StartTimezone.SelectedTimeZone = value;
		}
	}

	/// <summary>
	/// An all-day end is exclusive: if the end picker shows 5 March, End returns 6 March 00:00.
	/// </summary>
	private DateTime End
	{
		get
		{
			if (check_General_AllDay.Checked)
			{
				DateTime date = date_General_EndDate.Value;
				return date.Date.AddDays(1.0);
			}
			DateTime date2 = date_General_EndDate.Value;
			DateTime dateTime2 = date2.Date;
			date2 = date_General_EndTime.Value;
			return DateTime.SpecifyKind(dateTime2 + date2.TimeOfDay, DateTimeKind.Unspecified);
		}
		set
		{
			if (check_General_AllDay.Checked)
			{
				// Inverse of the getter: the value is clamped to at least MinDate plus one day and
				// at most MaxDate, and one day less is shown, so 6 March 00:00 displays as 5
				// March.
				DateTime value2 = ((!(value < date_General_EndDate.MinDate.AddDays(1.0))) ? value : date_General_EndDate.MinDate.AddDays(1.0));
				value2 = ((value2 > date_General_EndDate.MaxDate) ? date_General_EndDate.MaxDate : value2);
				date_General_EndDate.Value = value2.AddDays(-1.0);
				date_General_EndTime.Value = date_General_EndTime.MinDate + workDayEnd;
			}
			else
			{
				DateTime dateTime = ((value < date_General_EndDate.MinDate) ? date_General_EndDate.MinDate : value);
				dateTime = ((dateTime > date_General_EndDate.MaxDate) ? date_General_EndDate.MaxDate : dateTime);
				RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker dateTimePicker = date_General_EndTime;
				DateTime value3;
				// The same clamped value goes to both pickers; the date picker shows its date and
				// the time picker its time of day.
				date_General_EndDate.Value = (value3 = dateTime);
				dateTimePicker.Value = value3;
			}
			comboRecurrence.End = End;
			storeLastSuccessfulDuration();
		}
	}

	private DateTime EndLocal
	{
		get
		{
			if (check_General_AllDay.Checked)
			{
				return End;
			}
			return TimeZoneConvert.ConvertTimeToLocalTimeZone(EndTimezone, End);
		}
		set
		{
			if (check_General_AllDay.Checked)
			{
				End = value;
			}
			else
			{
				End = TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, value, EndTimezone);
			}
		}
	}

	private TimeZoneInfo EndTimezone
	{
		get
		{
			return comboBoxTimeZone_EndTimezone.SelectedTimeZone;
		}
		set
		{
			comboBoxTimeZone_EndTimezone.SelectedTimeZone = value;
		}
	}

	/// <summary>
	/// Work is posted to the UI thread with SafeBeginInvoke. A removal counts when it includes this
	/// event or, for an occurrence, its parent; while the form is hidden only the flag is set.
	/// </summary>
	private void Folder_RemoveItems(object sender, ItemEventArgs<EventItem> e)
	{
		Marshalling.SafeBeginInvoke(this, delegate
		{
			if (e.Items.Contains(evnt) || (evnt.ParentItem != null && e.Items.Contains(evnt.ParentItem as EventItem)))
			{
				itemDeleted = true;
				if (base.Visible)
				{
					CheckItemValidity();
				}
			}
		});
	}

	private void Folder_RefreshItems(object sender, ItemPropertyChangedEventArgs<EventItem> e)
	{
		// Changes that are not relevant to scheduling, or that touch only categoryNames, are
		// ignored; other changes to this item or its parent set itemModified.
		if (!RenriVel.Abstractions.UI.Schedule.CommonOperations.IsRelevantScheduleChange(e.PropertyNames.ToList()) || (e.PropertyNames.Count == 1 && e.PropertyNames.Contains("categoryNames")))
		{
			return;
		}
		Marshalling.SafeBeginInvoke(this, delegate
		{
			if (e.Items.Contains(evnt) || (evnt.ParentItem != null && e.Items.Contains(evnt.ParentItem as EventItem)))
			{
				itemModified = true;
				if (base.Visible)
				{
					CheckItemValidity();
				}
			}
		});
	}

	/// <summary>
	/// Changed is the OR of four flags. Setting it true sets only anythingChanged, while setting
	/// false clears all four, including the recurrence combo's own flag, so closing afterwards does
	/// not prompt.
	/// </summary>
	private bool Changed
	{
		get
		{
			return anythingChanged || comboRecurrence.Changed || schedulingChanged || DescriptionChanged;
		}
		set
		{
			if (value)
			{
				anythingChanged = true;
				return;
			}
			anythingChanged = false;
			comboRecurrence.Changed = false;
			schedulingChanged = false;
			DescriptionChanged = false;
		}
	}

	private bool SchedulingChanged
	{
		get
		{
			return schedulingChanged;
		}
		set
		{
			schedulingChanged = value;
		}
	}

	private bool DescriptionChanged { get; set; }

	protected override void OnDragEnter(DragEventArgs drgevent)
	{
		// Items whose store has no attachments, or only read-only ones, accept no dropped attachments.
		if (UnsupportedFields.HasFlag(UnsupportedFields.Attachments) || UnsupportedFields.HasFlag(UnsupportedFields.AttachmentsReadOnly))
		{
			drgevent.Effect = DragDropEffects.None;
		}
		else
		{
			controlAttachments.OnDragEnterFromControl(drgevent);
		}
		base.OnDragEnter(drgevent);
	}

	protected override void OnDragDrop(DragEventArgs drgevent)
	{
		// A drop is taken only when it did not start from the attachments control itself and
		// attachments are writable; after a successful paste Effect is set to None, so the drag
		// source sees no move or copy.
		if (!controlAttachments.Dragging && !UnsupportedFields.HasFlag(UnsupportedFields.Attachments) && !UnsupportedFields.HasFlag(UnsupportedFields.AttachmentsReadOnly) && controlAttachments.PasteFromDataObject(drgevent.Data))
		{
			drgevent.Effect = DragDropEffects.None;
		}
		base.OnDragDrop(drgevent);
	}

	protected override void OnDpiChanged(EventArgs e)
	{
		base.OnDpiChanged(e);
		origMinWidth = -1;
		setFormSize();
	}

	private void Instance_CultureChanged(object sender, EventArgs e)
	{
		refreshLayout();
		UpdateAdditionalReminderLabels();
		ReloadDropDownButtonQuickText();
		ReloadDropDownButtonSignature();
	}

	protected void SystemEvents_LocaleChanged(object sender, EventArgs e)
	{
		// SystemEvents handlers may run off the UI thread, so the layout refresh is marshalled
		// with SafeInvoke.
		Marshalling.SafeInvoke(this, delegate
		{
			refreshLayout();
		});
	}

	private void refreshLayout()
	{
		// Both time pickers follow the current culture's short time pattern, so they change with
		// culture and locale.
		string shortTimePattern = DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern;
		date_General_StartTime.CustomFormat = shortTimePattern;
		date_General_EndTime.CustomFormat = shortTimePattern;
	}

	private void formEvent_FormClosing(object sender, FormClosingEventArgs e)
	{
		if (Changed)
		{
			// With unsaved changes the user chooses Yes, No or Cancel; on Windows shutdown Yes is
			// assumed without asking.
			DialogResult dialogResult = ((base.CloseReason == CloseReason.WindowsShutDown) ? DialogResult.Yes : RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.DoYouWantToSaveChanges, RenriVel.Resources.UI.Forms.SaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question));
			if (dialogResult != DialogResult.Cancel)
			{
				if (dialogResult == DialogResult.Yes)
				{
					// Yes cancels this close and saves; the close is retried from the save
					// callback. No lets the close go ahead and discards the edits.
					e.Cancel = true;
					SaveDataToEvent(delegate
					{
						Close();
					});
				}
			}
			else
			{
				e.Cancel = true;
			}
		}
		// The provider-collection handler is detached even when the close was cancelled;
		// ObjectDisposedException is tolerated only while the application is shutting down.
		try
		{
			Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.CollectionChanged -= OnlineMeetingProviders_CollectionChanged;
		}
		catch (ObjectDisposedException) when (Marshalling.ShuttingDown)
		{
		}
	}

	private void date_General_StartDate_ValueChanged(object sender, EventArgs e)
	{
		// Moving the start keeps the last valid duration, or the folder's default meeting length
		// while none is stored (MinValue). E.g. 09:00–10:30 moved to 11:00 ends at 12:30.
		if (!changingStartTime)
		{
			// changingEndTime is raised around the End assignment so
			// date_General_EndDate_ValueChanged ignores this programmatic change.
			changingEndTime = true;
			if (lastSuccessfulTimeDuration == TimeSpan.MinValue)
			{
				End = DateTimeUtils.DateTimeSafeAddTimeSpan(Start, folder.DefaultMeetingLength);
			}
			else
			{
				End = DateTimeUtils.DateTimeSafeAddTimeSpan(Start, lastSuccessfulTimeDuration);
			}
			changingEndTime = false;
			Changed = true;
			comboRecurrence.Start = Start;
			storeLastSuccessfulDuration();
		}
	}

	private void date_General_EndDate_ValueChanged(object sender, EventArgs e)
	{
		if (!changingEndTime)
		{
			Changed = true;
			storeLastSuccessfulDuration();
			comboRecurrence.End = End;
		}
	}

	/// <summary>
	/// Stores End − Start only when both are set and Start &lt; End; the picker's MinimumDateTime
	/// counts as unset, like default(DateTime). An empty or inverted range keeps the previous
	/// duration, so the next start move restores the last valid length.
	/// </summary>
	private void storeLastSuccessfulDuration()
	{
		DateTime dateTime = DateTime.SpecifyKind(Start, DateTimeKind.Unspecified);
		dateTime = ((dateTime != System.Windows.Forms.DateTimePicker.MinimumDateTime) ? dateTime : default(DateTime));
		DateTime dateTime2 = DateTime.SpecifyKind(End, DateTimeKind.Unspecified);
		dateTime2 = ((dateTime2 != System.Windows.Forms.DateTimePicker.MinimumDateTime) ? dateTime2 : default(DateTime));
		if (dateTime != default(DateTime) && dateTime2 != default(DateTime) && dateTime < dateTime2)
		{
			lastSuccessfulTimeDuration = dateTime2 - dateTime;
		}
	}

	/// <summary>
	/// Turning all-day on disables the time and zone controls, switches both zones to Floating,
	/// sets Show As to transparent and fixes the stored duration at one day. Turning it off
	/// restores primaryTimeZone, sets Show As to opaque, places the end one default meeting length
	/// after the start in local time, and resets the duration to MinValue so the next start move
	/// uses the default length.
	/// </summary>
	private void check_General_AllDay_CheckedChanged(object sender, EventArgs e)
	{
		UpdateAllDayFieldsVisibility();
		if (check_General_AllDay.Checked)
		{
			date_General_StartTime.Enabled = false;
			date_General_EndTime.Enabled = false;
			comboBoxTimeZone_StartTimezone.Enabled = false;
			comboBoxTimeZone_EndTimezone.Enabled = false;
			comboBoxTimeZone_StartTimezone.SelectedTimeZone = TimeZoneConvert.Floating;
			comboBoxTimeZone_EndTimezone.SelectedTimeZone = TimeZoneConvert.Floating;
			combo_General_ShowAs.SelectedIndex = TransparencyToShowAsIndex(ScheduleTransparency.Transparent);
			lastSuccessfulTimeDuration = TimeSpan.FromDays(1.0);
		}
		else
		{
			date_General_StartTime.Enabled = true;
			date_General_EndTime.Enabled = true;
			comboBoxTimeZone_StartTimezone.Enabled = true;
			comboBoxTimeZone_EndTimezone.Enabled = true;
			comboBoxTimeZone_StartTimezone.SelectedTimeZone = primaryTimeZone;
			comboBoxTimeZone_EndTimezone.SelectedTimeZone = primaryTimeZone;
			combo_General_ShowAs.SelectedIndex = TransparencyToShowAsIndex(ScheduleTransparency.Opaque);
			EndLocal = StartLocal + folder.DefaultMeetingLength;
			lastSuccessfulTimeDuration = TimeSpan.MinValue;
		}
		comboRecurrence.Start = Start;
		comboRecurrence.End = End;
		Changed = true;
	}

	private void itemControl_Changed(object sender, EventArgs e)
	{
		Changed = true;
	}

	private void text_General_Description_Modified(object sender, EventArgs e)
	{
		DescriptionChanged = true;
	}

	private void text_General_Summary_TextChanged(object sender, TextChangedEventArgs e)
	{
		// The window title becomes "summary - default title", or just the default title when the
		// summary is empty.
		if (string.IsNullOrEmpty(text_General_Summary.Text))
		{
			Text = defaultTitle;
		}
		else
		{
			Text = text_General_Summary.Text + " - " + defaultTitle;
		}
		Changed = true;
	}

	private void controlAttachments_AttachmentsChanged(object sender, EventArgs e)
	{
		controlAttachments.Visible = controlAttachments.HasItems;
		Changed = true;
		// SetAttachmentsLabel hides all attachment controls outside Advanced mode, so the form
		// switches to Advanced mode as soon as items exist.
		if (controlAttachments.HasItems && formMode != FormMode.Advanced)
		{
			setFormMode(FormMode.Advanced);
		}
		SetAttachmentsLabel();
		setFormSize();
	}

	private async void toolStripButton_BrowseFiles_Click(object sender, EventArgs e)
	{
		await controlAttachments.ShowAddDialogAsync(this);
	}

	private async void stripButton_Attachment_Click(object sender, EventArgs e)
	{
		await controlAttachments.ShowAddDialogAsync(this);
	}

	private void UpdateAllDayFieldsVisibility()
	{
		bool visible = !check_General_AllDay.Checked;
		date_General_StartTime.Visible = visible;
		date_General_EndTime.Visible = visible;
		comboBoxTimeZone_StartTimezone.Visible = visible && timeZoneUiExpanded;
		comboBoxTimeZone_EndTimezone.Visible = visible && timeZoneUiExpanded;
		if (!linkLabel_AddTimeZone.IsDisposed)
		{
			linkLabel_AddTimeZone.Visible = visible && !timeZoneUiExpanded;
		}
		if (base.IsHandleCreated)
		{
			setFormSize();
		}
	}

	private void SetAttachmentsLabel(bool supportsAttachments = true, bool? readOnlyAttachments = null)
	{
		ControlAttachmentsNonMail controlAttachmentsNonMail = controlAttachments;
		bool readOnly;
		bool? flag = readOnlyAttachments;
		// A null readOnlyAttachments keeps the current ReadOnly, and any display mode other than
		// Full forces read-only. The local readOnly is the negation of
		// controlAttachments.ReadOnly, so it is true when attachments can be added.
		controlAttachmentsNonMail.ReadOnly = ((flag == null) ? controlAttachments.ReadOnly : flag.GetValueOrDefault()) || displayMode != DisplayMode.Full;
		readOnly = !controlAttachments.ReadOnly;
		if (formMode != FormMode.Advanced || !supportsAttachments)
		{
			label_Attachments.Visible = (controlAttachments.Visible = (toolStripButton_BrowseFiles.Visible = false));
			stripButton_Attachment.Visibility = ToolStripItemVisibility.Hide;
			return;
		}
		controlAttachments.Visible = controlAttachments.HasItems;
		// Editors that support HTML add attachments through the toolbar strip button; plain-text
		// editors use the browse button beside the label.
		if (SupportsHtml)
		{
			label_Attachments.Visible = controlAttachments.Visible;
			toolStripButton_BrowseFiles.Visible = false;
			stripButton_Attachment.Visibility = (readOnly ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide);
		}
		else
		{
			label_Attachments.Visible = controlAttachments.HasItems | readOnly;
			toolStripButton_BrowseFiles.Visible = readOnly;
		}
		// Without items in the plain-text layout, the label shares the browse button's row;
		// otherwise it sits on the attachments control's row.
		if (!SupportsHtml && !controlAttachments.HasItems)
		{
			tableLayout_Main.SetRow(label_Attachments, tableLayout_Main.GetRow(toolStripButton_BrowseFiles));
		}
		else
		{
			tableLayout_Main.SetRow(label_Attachments, tableLayout_Main.GetRow(controlAttachments));
		}
		int num = ScaleUtils.Scale(this, 3);
		if (controlAttachments.HasItems)
		{
			label_Attachments.Dock = DockStyle.Top;
			// The label is centered on the first attachment row: top = round((RowHeight − label
			// height) / 2) + the control's top margin. E.g. 24, 16 and 3 give 4 + 3 = 7.
			label_Attachments.Margin = new Padding(num, (int)Math.Round((float)(controlAttachments.RowHeight - label_Attachments.Height) / 2f) + controlAttachments.Margin.Top, num, num);
		}
		else
		{
			label_Attachments.Margin = new Padding(num);
			label_Attachments.Dock = DockStyle.Fill;
		}
	}

	/// <summary>
	/// Shows both zone combos and removes and disposes the add-time-zone link, which is why
	/// UpdateAllDayFieldsVisibility checks IsDisposed. Each combo then moves one column right and
	/// spans two columns.
	/// </summary>
	private void showTimeZoneUI()
	{
		timeZoneUiExpanded = true;
		if (!comboBoxTimeZone_StartTimezone.Visible || !comboBoxTimeZone_EndTimezone.Visible)
		{
			tableLayout_Main.SuspendLayout();
			linkLabel_AddTimeZone.Visible = false;
			comboBoxTimeZone_StartTimezone.Visible = true;
			comboBoxTimeZone_EndTimezone.Visible = true;
			tableLayout_Main.Controls.Remove(linkLabel_AddTimeZone);
			linkLabel_AddTimeZone.Dispose();
			int column = tableLayout_Main.GetCellPosition(comboBoxTimeZone_StartTimezone).Column;
			tableLayout_Main.SetColumn(comboBoxTimeZone_StartTimezone, column + 1);
			tableLayout_Main.SetColumn(comboBoxTimeZone_EndTimezone, column + 1);
			tableLayout_Main.SetColumnSpan(comboBoxTimeZone_StartTimezone, 2);
			tableLayout_Main.SetColumnSpan(comboBoxTimeZone_EndTimezone, 2);
			tableLayout_Main.ResumeLayout();
		}
	}

	/// <summary>
	/// Deletion takes precedence over modification. Either way a message is shown and Changed is
	/// cleared so FormClosing does not prompt, and the form closes, discarding unsaved edits.
	/// </summary>
	private void CheckItemValidity()
	{
		if (itemDeleted)
		{
			RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.ThisItemHasBeenDeleted, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			Changed = false;
			Close();
		}
		else if (itemModified)
		{
			RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.ThisItemHasBeenUpdated, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			Changed = false;
			Close();
		}
	}
}
