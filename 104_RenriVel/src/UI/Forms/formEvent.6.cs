/*
 * This part of the event editor keeps the meeting's organizer and the attendee list in step with
 * the on-screen contact chips, runs the free/busy dialog, applies per-attendee participation
 * status, reacts to time zone and folder changes, and picks the online meeting provider. The
 * shared state is the organizer, attendees and attendee fields, together with
 * controlDisplayContactContainer. That container holds one ControlDisplayContact per attendee, and
 * each control's Tag holds that attendee's current Attendee object. Edits raise Changed,
 * SchedulingChanged or anythingChanged. changingStartTime and changingEndTime are raised only
 * while code itself assigns StartLocal or EndLocal, and are cleared right after.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Collections;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Filters;
using RenriVel.Import;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;
using RenriVel.Protocols.OnlineMeeting.Zoom;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Views;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.Freebusy;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Forms;
using RenriVel.UI.Schedule;
using RenriVel.UI.Themes;
using RenriVel.Utils;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using MimeKit;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms {
    /// <summary>
    /// A Form has three modes:
    /// <list type="table">
    /// <item>
    /// <term>Standard Organizer mode</term>
    /// <description>displayMode is Opening, XseActions.None, attendee is null and organizer is null</description>
    /// </item>
    /// <item>
    /// <term>Meeting Organizer mode</term>
    /// <description>displayMode is Opening, XseActions.None, attendee is null and organizer is not null</description>
    /// </item>
    /// <item>
    /// <term>Attendee mode</term>
    /// <description>displayMode is Opening or Attendee, XseActions.ReplyToMeeting, attendee is not null or attendeeMode is Opening</description>
    /// </item>
    /// </list>
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    public partial class formEvent : AccountHeaderFormWithToolbar {
        /// <summary>
        /// Builds a chair organizer from the scheduling account chosen for the current folder and
        /// event. The address is taken from the first source that yields one: the account's primary
        /// address for the folder, then the default local account's address, then a mailto URI
        /// built from MailAddress.Invalid. With no account the display name is empty and there is
        /// no sent-by address.
        /// </summary>
        private void SetNewOrganizer() {
            ISchedulingAccount account = ScheduleRole.GetSuitableScheduleAccount(folder, evnt);
            organizer = new Attendee(account?.UserDisplayName ?? "",
                                     account?.GetPrimaryUserAddress(folder) ??
                                     Program.AccountManager.DefaultLocalAccount.GetPrimaryUserAddress(folder) ??
                                     new Uri("mailto:" + MailAddress.Invalid.Address),
                                     new AttendeeType(StandardAttendeeType.Individual),
                                     new AttendeeRole(StandardAttendeeRole.Chair),
                                     new AttendeePartStatus(StandardAttendeePartStatus.None), false, Array.Empty<Uri>(), Array.Empty<Uri>(),
                                     account?.SentByAddress, 0, DateTime.MinValue);
        }

        #region Shortcut routines
        /// <summary>
        /// Folder callbacks are detached when the form closes, so the closed form no longer
        /// receives folder notifications.
        /// </summary>
        private void formEvent_FormClosed(object sender, FormClosedEventArgs e) {
            DetachFolderCallbacks();
        }

        /// <summary>
        /// Location edits go through the same change handler as the other item controls.
        /// </summary>
        private void text_General_Location_TextChanged(object sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e) {
            itemControl_Changed(sender, e);
        }

        /// <summary>
        /// Before the dialog opens, the form's folder is switched to a newly chosen, non-null
        /// folder. The organizer is rebuilt for the new account only when one already exists, so an
        /// event without attendees stays a standard event.
        /// </summary>
        private void stripButton_Schedule_Click(object sender, EventArgs e) {
            if (folder != stripButtonEventFolders_Folder.SelectedFolder && stripButtonEventFolders_Folder.SelectedFolder != null) {
                folder = stripButtonEventFolders_Folder.SelectedFolder;
                if (organizer != null)
                {
                    SetNewOrganizer();
                }
            }

            using (FormFreeBusy fb = new FormFreeBusy()) {
                fb.FreeBusyControl.RecurrenceRule = comboRecurrence.PreviewRule;
                // A ghost folder, or no selection, falls back to the form's own folder for the
                // free/busy lookup.
                fb.FreeBusyControl.SelectedFolder = stripButtonEventFolders_Folder.SelectedFolder == null || stripButtonEventFolders_Folder.SelectedFolder.IsGhost
                                                    ? folder
                                                    : stripButtonEventFolders_Folder.SelectedFolder;
                fb.FreeBusyControl.IsAllDayEvent = check_General_AllDay.Checked;
                fb.FreeBusyControl.SuggestedTime = new TimeInterval(StartLocal, EndLocal);
                // Outside Full mode the free/busy dialog opens in attendee mode.
                if (displayMode != DisplayMode.Full)
                {
                    fb.FreeBusyControl.AttendeeMode = true;
                }

                // Without an event the dialog is loaded with the Independent role and with no
                // scheduling account or UID.
                fb.FreeBusyControl.LoadData(attendees, organizer, evnt?.GetScheduleUserRole() ?? ScheduleUserRole.Independent, ShowAsIndexToTransparency(combo_General_ShowAs.SelectedIndex),
                                            evnt?.GetSchedulingAccount(), evnt?.ComponentUid);
                if (fb.ShowDialog() == DialogResult.OK) {
                    Changed           = true;
                    SchedulingChanged = true;
                    changingEndTime   = changingStartTime = true;
                    // For all-day results only the date part is kept, so a suggestion of 09:30 to
                    // 10:00 becomes midnight to midnight on those days.
                    StartLocal        = fb.FreeBusyControl.IsAllDayEvent ? fb.FreeBusyControl.SuggestedTime.Start.Date : fb.FreeBusyControl.SuggestedTime.Start;
                    EndLocal          = fb.FreeBusyControl.IsAllDayEvent ? fb.FreeBusyControl.SuggestedTime.End.Date : fb.FreeBusyControl.SuggestedTime.End;
                    changingEndTime   = changingStartTime = false;
                    organizer         = fb.FreeBusyControl.GetOrganizer();
                    // The organizer is filtered out of the returned attendees by address, so it
                    // never shows up as an ordinary attendee chip.
                    attendees         = fb.FreeBusyControl.GetAttendees().Where(a => !UriCompare.UriEquals(a.AttendeeAddress, organizer.AttendeeAddress)).ToList();
                    controlDisplayContactContainer.SuspendLayout();
                    // All contact chips are disposed and rebuilt from the new list, with layout
                    // suspended so the container relays out once, not once per chip.
                    controlDisplayContactContainer.Controls.RemoveAndDisposeWhere(control => control is ControlDisplayContact);
                    LoadAttendees();
                    controlDisplayContactContainer.ResumeLayout();
                    setFormSize();
                }
            }
        }

        private void controlAttendeeTextBox_TextChanged(object sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e) {
            Changed = true;
        }

        /// <summary>
        /// Entering the first attendee turns the event into a meeting by creating an organizer if
        /// none exists. An address already in the list is skipped, so adding the same mailto
        /// address twice gives one entry and one chip.
        /// </summary>
        private void controlAttendeeTextBox_AttendeesAdded(object sender, RenriVel.UI.Controls.TextBox.ControlAttendeeTextBox.AttendeesAddedEventArgs e) {
            SchedulingChanged = true;
            Changed           = true;
            foreach (ControlAttendeeTextBox.AttendeeInfo att in e.Attendees) {
                attendees ??= new List<Attendee>();
                if (organizer == null)
                    SetNewOrganizer();
                if (!attendees.Any(a => UriCompare.UriEquals(a.AttendeeAddress, att.Attendee.AttendeeAddress))) {
                    attendees.Add(att.Attendee);
                    ControlDisplayContact c = createDisplayControlForAttendee(att);
                    setupAttendeeControl(c, att.Attendee);
                }
            }
        }

        /// <summary>
        /// Builds the chip for one attendee. When the text box supplied no contact item, a matching
        /// contact is looked up, either in the pre-fetched foundContacts map or, when no map is
        /// given, across all accounts.
        /// </summary>
        private ControlDisplayContact createDisplayControlForAttendee(RenriVel.UI.Controls.TextBox.ControlAttendeeTextBox.AttendeeInfo attendeeInfo,
                                                                      Dictionary<AccountManager.FindContactQuery, ListCollectionView<ContactItem>> foundContacts = null) {
            Attendee      att   = attendeeInfo.Attendee;
            string        email = att.AttendeeAddress.IsAbsoluteUri && att.AttendeeAddress.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase) ? att.AttendeeAddress.OriginalString.Substring(7) : att.AttendeeAddress.OriginalString;
            ControlDisplayContact ctrl;
            ContactItem? contactItem = attendeeInfo.Item == null ? null : attendeeInfo.Item as ContactItem;
            // When a map is passed, a missing key leaves the contact unresolved. No search of all
            // accounts is made in that case.
            if (contactItem == null) {
                //Try to find the contact
                if (foundContacts != null) {
                    //Find in the given list
                    if (foundContacts.TryGetValue(new AccountManager.FindContactQuery(email), out ListCollectionView<ContactItem>? members)) {
                        contactItem = members.FirstOrDefault();
                    }
                } else {
                    //Find them in all accounts
                    contactItem = Program.AccountManager.FindContactByEmail(email).FirstOrDefault();
                }
            }

            // A found contact drives the chip's display; otherwise the attendee's own display name
            // is used.
            if (contactItem != null) {
                ctrl = new ControlDisplayContact(contactItem, email);
            } else {
                ctrl = new ControlDisplayContact(att.DisplayName, email);
            }

            ctrl.PartStatusContextMenu = contextMenuPartStatus;
            // The Tag links the chip back to its Attendee; the status menu and the status combo
            // look attendees up through it.
            ctrl.Tag                   = att;
            ThemeSetter.SetThemeForControl(ctrl);
            setAttendeeControlTextPartStatus(ctrl, att.PartStatus.PartStatus);
            return ctrl;
        }

        /// <summary>
        /// Maps a participation status to localized text. Statuses without a case here, such as
        /// None, leave the chip's current text unchanged.
        /// </summary>
        private void setAttendeeControlTextPartStatus(ControlDisplayContact ctrl, StandardAttendeePartStatus partStatus) {
            switch (partStatus) {
                case StandardAttendeePartStatus.Accepted:
                    ctrl.PartStatus = RenriVel.Resources.UI.Schedule.Imip_base.Accepted;
                    break;
                case StandardAttendeePartStatus.Declined:
                    ctrl.PartStatus = RenriVel.Resources.UI.Schedule.Imip_base.Declined;
                    break;
                case StandardAttendeePartStatus.NeedsAction:
                    ctrl.PartStatus = RenriVel.Resources.UI.Schedule_base.StatusNeedsAction;
                    break;
                case StandardAttendeePartStatus.Tentative:
                    ctrl.PartStatus = RenriVel.Resources.UI.Schedule_base.StatusTentative;
                    break;
            }
        }

        /// <summary>
        /// In Attendee mode the user's own entry stays editable but cannot be removed.
        /// </summary>
        private void setupAttendeeControl(ControlDisplayContact ctrl, Attendee att) {
            if (displayMode == DisplayMode.Attendee && att == attendee) {
                ctrl.ReadOnly    = false;
                ctrl.AllowRemove = false;
            }
            else
            {
                // Every other entry is editable only in Full mode.
                ctrl.ReadOnly = displayMode != DisplayMode.Full;
            }

            // Only in Attendee mode are the organizer and the user marked with a suffix, such as
            // "(You)".
            if (displayMode == DisplayMode.Attendee) {
                if (att == organizer) {
                    ctrl.AdditionalText = "(" + RenriVel.Resources.UI.Schedule.Imip_base.Organizer + ")";
                } else if (att == attendee) {
                    ctrl.AdditionalText = "(" + RenriVel.Resources.UI.Forms.You + ")";
                }
            }

            ctrl.AutoSize = true;
            // Removing a chip drops the attendee from the list by reference. Focus moves back to
            // the text box first if the chip held it, so focus is not left on a disposed control.
            ctrl.NeedsRemove += (a, b) => {
                SchedulingChanged = true;
                Changed        = true;
                attendees.Remove(att);
                if (ctrl.ContainsFocus) {
                    controlAttendeeTextBox.Focus();
                }

                // Disposing the chip takes it out of the container, which raises ControlRemoved
                // and resizes the form.
                ctrl.Dispose();
            };
            controlDisplayContactContainer.Controls.Add(ctrl);
        }

        /// <summary>
        /// Menu item tags 0, 1 and 2 stand for Accepted, Declined and Tentative; any other tag
        /// yields NeedsAction.
        /// </summary>
        private void contextMenuPartStatus_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            ControlDisplayContact? ctrl = contextMenuPartStatus.SourceControl as ControlDisplayContact;
            if (ctrl != null && ctrl.Tag is Attendee attendee) {
                AttendeePartStatus partStatus = new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
                switch (Convert.ToInt32(e.ClickedItem!.Tag)) {
                    case 0:
                        partStatus = new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
                        break;
                    case 1:
                        partStatus = new AttendeePartStatus(StandardAttendeePartStatus.Declined);
                        break;
                    case 2:
                        partStatus = new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
                        break;
                }
                // WithPartStatus gives a new Attendee, so the list entry and the chip's Tag below
                // are both replaced and keep pointing at the same object.
                Attendee newAtt = attendee.WithPartStatus(partStatus);
                if (displayMode != DisplayMode.Full)
                {
                    // Outside Full mode the read-only status combo is kept in step with the
                    // chosen status.
                    combo_ReadOnly_ParticipationStatus.Status = newAtt.PartStatus.PartStatus;
                }

                // The old object is located by IndexOf, so the Tag must still hold the very
                // instance stored in the list.
                int index = attendees.IndexOf(attendee);
                attendees[index] = newAtt;
                ctrl.Tag         = newAtt;
                setAttendeeControlTextPartStatus(ctrl, newAtt.PartStatus.PartStatus);
                SchedulingChanged = true;
            }
        }

        /// <summary>
        /// Updates the status text of the chip whose Tag is the current user's attendee object,
        /// matched by reference.
        /// </summary>
        private void combo_ReadOnly_ParticipationStatus_SelectedIndexChanged(object sender, EventArgs e) {
            Changed = true;
            if (attendee != null) {
                foreach (Control control in controlDisplayContactContainer.Controls) {
                    if (control.Tag == attendee) {
                        setAttendeeControlTextPartStatus((ControlDisplayContact) control, combo_ReadOnly_ParticipationStatus.Status);
                    }
                }
            }
        }

        private void linkLabel_AddTimeZone_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            showTimeZoneUI();
        }

        private void comboBoxTimeZone_StartTimezone_SelectedIndexChanged(object sender, EventArgs e) {
            // The old start is converted from the previous zone, or from the current one before
            // any earlier change is recorded, and the end's offset is measured from it. All-day
            // starts are used as they stand.
            DateTime startTimePreviousZone = check_General_AllDay.Checked ? Start : RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToLocalTimeZone(oldStartTimeZone ?? StartTimezone, Start);
            TimeSpan diff                  = EndLocal - startTimePreviousZone;
            // When the end zone matched the old start zone, it follows the new start zone.
            // Otherwise a timed event keeps its length: for a gap of 1:30, a start that now reads
            // 16:00 moves the end to 17:30.
            if (oldStartTimeZone == EndTimezone) {
                EndTimezone = StartTimezone;
            } else if (!check_General_AllDay.Checked) {
                changingStartTime = changingEndTime = true;
                EndLocal          = StartLocal + diff;
                changingStartTime = changingEndTime = false;
            }

            Changed          = true;
            // The zone is remembered so the next change can measure from it.
            oldStartTimeZone = StartTimezone;
        }

        private void comboBoxTimeZone_EndTimezone_SelectedIndexChanged(object sender, EventArgs e) {
            // If the new end zone puts the end before the start, the end is clamped to the start,
            // giving a zero-length event.
            if (StartLocal > EndLocal) {
                changingStartTime = changingEndTime = true;
                EndLocal          = StartLocal;
                changingStartTime = changingEndTime = false;
            }

            Changed = true;
        }
        #endregion

        /// <summary>
        /// Chips added before the window handle exists do not resize the form. Removals resize it
        /// every time.
        /// </summary>
        private void controlDisplayContactContainer_ControlAdded(object sender, ControlEventArgs e) {
            if (IsHandleCreated && e.Control is ControlDisplayContact) {
                setFormSize();
            }
        }

        private void controlDisplayContactContainer_ControlRemoved(object sender, ControlEventArgs e) {
            if (e.Control is ControlDisplayContact) {
                setFormSize();
            }
        }

        /// <summary>
        /// Every layout pass of the main table stretches it to the visible area again.
        /// </summary>
        private void tableLayout_Main_Layout(object sender, LayoutEventArgs e) {
            stretchMainTableToViewport();
        }

        /// <summary>
        /// Typing a custom reminder value only marks the form as changed; it does not set Changed.
        /// </summary>
        private void combo_General_Reminder_EditedTextChanged(object sender, EventArgs e) {
            anythingChanged = true;
        }

        /// <summary>
        /// Close is passed as the callback to SaveDataToEvent, so the form closes from inside that
        /// callback and not right after the call returns.
        /// </summary>
        private void stripButton_ActionButton_Click(Object sender, EventArgs e) {
            SaveDataToEvent(a => {
                Close();
            });
        }

        private void linkLabel_AdvancedOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            showAdvancedOptions();
        }

        /// <summary>
        /// The form switches to Advanced mode first; the unsupported-field check and the resize
        /// then run against the newly shown controls.
        /// </summary>
        private void showAdvancedOptions() {
            setFormMode(FormMode.Advanced);
            CheckUnsupportedFields();
            setFormSize();
        }

        /// <summary>
        /// The header account follows the folder chosen in the strip and is null while no folder is
        /// selected.
        /// </summary>
        protected override IAccount HeaderAccount => stripButtonEventFolders_Folder?.SelectedFolder?.Account;

        protected override Common.UI.Controls.ControlToolStrip.ControlToolStripButton HeaderMenuButton => toolStripButton_Menu;

        private void stripButtonEventFolders_Folder_FolderChanged(object sender, EventArgs e) {
            // In Attendee mode, moving to another folder needs confirmation, with No as the
            // default. Declining puts the previous folder back; if that assignment raises this
            // handler again, the selection equals folder and no second prompt appears.
            if (displayMode == DisplayMode.Attendee && stripButtonEventFolders_Folder.SelectedFolder != folder && MessageBox.Show(this, RenriVel.Resources.UI.Forms.FormEventAttendeeChangeFolderWarningText,
                                                                                                                                  RenriVel.Resources.UI.Forms.FormEventAttendeeChangeFolderWarningCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                                                                                                                  MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
                stripButtonEventFolders_Folder.SelectedFolder = folder;
                return;
            }
            IAccountWithFolder? newAccount = stripButtonEventFolders_Folder.SelectedFolder?.Account;
            UpdateHeaderColor();
            comboRecurrence.Account = newAccount;
            // All HTML editing features, quick texts and signatures are switched on or off
            // together, based on whether the new account supports HTML.
            text_General_Description.WebBrowser.ShortcutsFormattingEnabled = text_General_Description.UseImageEmoticons = text_General_Description.ShowEditItemsInContextMenu
                                                                                 = text_General_Description.AllowImageInsertion
                                                                                     = stripButton_QuickTexts.Enabled = text_General_Description.ToolbarVisible = stripButton_Signatures.Enabled
                                                                                                                            = SupportsHtml;
            // Automatic lists also need the user setting turned on.
            text_General_Description.WebBrowser.AutomaticLists = SupportsHtml && Program.Settings.AutomaticLists;
            anythingChanged                                    = true;
            CheckUnsupportedFields();
            // The provider list is rebuilt only while the form is in online meeting mode.
            if (formOnlineMeetingMode == OnlineMeetingMode.Online) {
                RefreshOnlineMeetingProviders();
            }
            // A new event carries its currently selected categories over to the new account. An
            // existing event moved to another account loads its own category names. A move within
            // the same account leaves the categories alone.
            if (evnt == null) {
                combo_General_Category.SetAccountAsSource(newAccount, combo_General_Category.AllSelectedItemsNotNull, ItemType.Event);
            } else if (evnt != null && newAccount != null && evnt.Folder.Account != newAccount) {
                combo_General_Category.SetAccountAsSource(newAccount, evnt.CategoryNames, ItemType.Event);
            }

            // Tagging is limited to the new account, or has no account when no folder is selected.
            menuItem_Menu_Event_Tag.Accounts = newAccount == null ? null : new HashSet<IAccount> {newAccount};
            setFormSize();
        }
        /// <summary>
        /// When providers are added or removed, the list is refreshed without forcing a new pick,
        /// so a still-available selection is kept.
        /// </summary>
        private void OnlineMeetingProviders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IOnlineMeetingAccountConfiguration> e)
        {
            RefreshOnlineMeetingProviders(false);
        }

        /// <summary>
        /// Rebuilds the provider combo for the selected folder. The previous choice is read before
        /// rebinding and restored if that provider is still offered; if it has gone, a best
        /// provider is picked even when selectBest is false.
        /// </summary>
        private void RefreshOnlineMeetingProviders(bool selectBest = true)
        {
            List<UIOnlineMeetingProvider> uiProviders =
                [..RenriVel.Abstractions.UI.Schedule.CommonOperations.GetOnlineMeetingProvidersForFolder(Program.OnlineMeetingManager, stripButtonEventFolders_Folder.SelectedFolder).Select((p) => new UIOnlineMeetingProvider(p.Key, p.Value))];
            IOnlineMeetingProvider? selectedProvider = (comboBox_OnlineMeetingProviders.SelectedItem as UIOnlineMeetingProvider)?.Provider;
            BindableList<UIOnlineMeetingProvider> uiProvidersBindable = new BindableList<UIOnlineMeetingProvider>(uiProviders);
            comboBox_OnlineMeetingProviders.DataGrid.SetDataSource(uiProvidersBindable);
            if (selectedProvider != null)
            {
                UIOnlineMeetingProvider? uiMatchedOld = uiProviders.FirstOrDefault((p) => p.Provider == selectedProvider);
                if (uiMatchedOld != null)
                {
                    comboBox_OnlineMeetingProviders.SelectedItem = uiMatchedOld;
                }
                else
                {
                    selectBest = true;
                }
            }
            if (selectBest)
            {
                // Best choice, in order: the folder's account itself when it is a provider that
                // supports and has enabled online meetings; for an Exchange account, a Teams
                // provider whose email matches one of the account's user addresses; otherwise the
                // first provider.
                if (uiProviders.Any())
                {
                    IAccountWithFolder? account = stripButtonEventFolders_Folder.SelectedFolder?.Account;
                    IOnlineMeetingProvider? accountOnlineMeetingProvider = account as IOnlineMeetingProvider;
                    if (accountOnlineMeetingProvider != null && accountOnlineMeetingProvider.SupportsOnlineMeeting && accountOnlineMeetingProvider.OnlineMeetingEnabled)
                    {
                        // If the account's own provider is not in the list, FirstOrDefault leaves
                        // the selection empty.
                        comboBox_OnlineMeetingProviders.SelectedItem = uiProviders.FirstOrDefault((p) => p.Provider == accountOnlineMeetingProvider);
                    }
                    else if (stripButtonEventFolders_Folder.SelectedFolder?.Account is ExchangeAccount selectedEwsAccount)
                    {
                        UIOnlineMeetingProvider? msTeamsUI = uiProviders.FirstOrDefault((p) =>
                        {
                            IOnlineMeetingProvider provider = p.Provider;
                            // The provider's email is wrapped as a mailto URI so it can be
                            // compared with the account's user address URIs.
                            return provider is MicrosoftTeamsOnlineMeetingProvider msTeamsProvider && selectedEwsAccount.UserAddresses.Any((ua) => UriCompare.UriEquals(ua, new Uri("mailto:"+msTeamsProvider.EmailAddress)));
                        });
                        comboBox_OnlineMeetingProviders.SelectedItem = msTeamsUI ?? uiProviders.First();
                    }
                    else
                    {
                        comboBox_OnlineMeetingProviders.SelectedItem = uiProviders.First();
                    }
                }
                else if (selectedProvider != null) //Nothing to be selected but there was some in the list before
                {
                    //Switch to in-person meeting
                    stripButton_InPersonMeeting_Click(this, EventArgs.Empty);
                }
            }
        }
        

        /// <summary>
        /// An empty selection opens the provider settings and hides the properties button, then
        /// stops without setting any menu items.
        /// </summary>
        private void ComboBox_OnlineMeetingProviders_SelectedIndexChanged(object? sender, EventArgs e)
        {
            IOnlineMeetingProvider? selectedProvider = ((UIOnlineMeetingProvider)comboBox_OnlineMeetingProviders.SelectedItem)?.Provider;
            if (selectedProvider == null)
            {
                UIUtils.OpenOnlineMeetingProvidersSettings(this);
                stripButton_OnlineMeetingProperties.Visibility = ToolStripItemVisibility.Hide;
                return;
            }
            
            if (stripButton_OnlineMeeting.Checked)
            {
                OnlineMeetingProperties providerProperties = selectedProvider.OnlineMeetingProperties;
                // Providers with no properties, or only instant meetings, get no properties button.
                bool addOwnProperties = providerProperties is not OnlineMeetingProperties.None and not OnlineMeetingProperties.InstantMeeting;
                // Existing events widen the form once to fit the properties button; the flag stops
                // repeated widening when providers are switched back and forth.
                if (evnt != null && addOwnProperties && !wasEnlargedForOnlineMeetingProperties)
                {
                    //New Events don't need to do this as the width hasn't applied yet 
                    wasEnlargedForOnlineMeetingProperties = true;
                    Width += stripButton_OnlineMeetingProperties.Width;
                }
                    
                stripButton_OnlineMeetingProperties.Visibility = addOwnProperties ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
                // Each properties menu item is shown only when the provider's property flags
                // include its feature.
                menuItem_OnlineMeetingProperties_Recording.Available = providerProperties.HasFlag(OnlineMeetingProperties.Recording);
                menuItem_OnlineMeetingProperties_LobbyMode.Available = providerProperties.HasFlag(OnlineMeetingProperties.Lobby);
                menuItem_OnlineMeetingProperties_SetCustomPassword.Available = providerProperties.HasFlag(OnlineMeetingProperties.SetPassword);
                // The server-password item is shown and checked together, both from the
                // ServerGeneratedPassword flag.
                menuItem_OnlineMeetingProperties_UseServerPassword.Available = menuItem_OnlineMeetingProperties_UseServerPassword.Checked = providerProperties.HasFlag(OnlineMeetingProperties.ServerGeneratedPassword);
                menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount.Available = providerProperties.HasFlag(OnlineMeetingProperties.InviteOnlineMeetingAccount);
                // The invite option starts from the account configuration's last-used properties.
                // With none stored, GetValueOrDefault gives no flags, so the option is unchecked.
                if (selectedProvider.Configuration is IOnlineMeetingAccountConfiguration accountConfig)
                {
                    menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount.Checked = accountConfig.LastUsedMeetingProperties.GetValueOrDefault().HasFlag(OnlineMeetingProperties.InviteOnlineMeetingAccount);
                }
            }
            else
            {
                // When the meeting is not online, the properties button is hidden and the menu
                // items are left as they are.
                stripButton_OnlineMeetingProperties.Visibility = ToolStripItemVisibility.Hide;
            }
        }
    }
}
