/*
 * Backs the task editor form: attachment visibility, the attendee list, part-status edits,
 * switching the target folder, and the toolbar and menu commands. Attendees live in the attendees
 * list. Each attendee also has a ControlDisplayContact in controlDisplayContactContainer, whose
 * Tag holds that Attendee, so the list and the Tag must be updated together. Attendee edits set
 * Changed and, where scheduling is affected, schedulingChanged. Commands that need the form's
 * current content receive an item through the callback of SaveDataToTask or SaveDataToTempTask.
 * Layout-affecting changes end in setFormSize, either directly or through the container's
 * ControlAdded and ControlRemoved events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Exporters.Ics;
using RenriVel.Mail;
using RenriVel.Printing;
using RenriVel.Printing.Task;
using static RenriVel.Program;
using RenriVel.Resources.UI;
using RenriVel.Resources.UI.Schedule;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.Schedule;
using RenriVel.Utils;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Accounts.Mail;
using HtmlEditorControl;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Controls.ControlTextBox;
using System.Collections;

namespace RenriVel.UI.Forms;
public partial class formTask : AccountHeaderFormWithToolbar
{
    #region Views

    /// <summary>
    /// Attachment changes mark the form changed. Attachments are shown only in Advanced mode,
    /// because setAttachmentsLabel hides all attachment UI otherwise, so the form switches to
    /// Advanced mode as soon as there are items. Without that switch, new attachments would stay
    /// invisible.
    /// </summary>
    private void controlAttachments_AttachmentsChanged(object sender, EventArgs e)
    {
        controlAttachments.Visible = controlAttachments.HasItems;
        Changed = true;

        if (controlAttachments.HasItems && formMode != FormMode.Advanced)
            setFormMode(FormMode.Advanced);

        setAttachmentsLabel();
        setFormSize();
    }

    /// <summary>
    /// toolStripButton_BrowseFiles is made visible only when SupportsHtml is false;
    /// stripButton_Attachment below opens the same dialog from the HTML toolbar.
    /// </summary>
    private async void toolStripButton_BrowseFiles_Click(object sender, EventArgs e)
    {
        await controlAttachments.ShowAddDialogAsync(this);
    }

    private async void stripButton_Attachment_Click(object sender, EventArgs e)
    {
        await controlAttachments.ShowAddDialogAsync(this);
    }

    /// <summary>
    /// Checks current task validity (if still exists in storage and if was changed) and show message if fails.
    /// </summary>
    private void CheckItemValidity()
    {
        // The deleted case is checked first and returns, so at most one warning is shown and Close
        // runs once.
        if (itemDeleted)
        {
            MessageBox.Show(this, RenriVel.Resources.UI.Forms.ThisItemHasBeenDeleted, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

            Changed = false; // do not save and break program (data change)
            Close();
            return;
        }

        if (itemModified)
        {
            MessageBox.Show(this, RenriVel.Resources.UI.Forms.ThisItemHasBeenUpdated, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

            Changed = false; // do not save and break program (data change)
            Close();
        }
    }

    /// <summary>
    /// Hides every attachment element when the form is not in Advanced mode or attachments are not
    /// supported. Otherwise it picks between the HTML toolbar button and the plain browse button,
    /// then places and aligns the label.
    /// </summary>
    private void setAttachmentsLabel(bool supportsAttachments = true)
    {
        if (formMode != FormMode.Advanced || !supportsAttachments)
        {
            controlAttachments.Visible = toolStripButton_BrowseFiles.Visible = label_Attachments.Visible = false;
            stripButton_Attachment.Visibility = ToolStripItemVisibility.Hide;
            return;
        }

        controlAttachments.Visible = controlAttachments.HasItems;

        // In HTML mode the label appears only alongside a non-empty list. In plain mode the label
        // and browse button always show, so the user has a way to add files.
        if (SupportsHtml)
        {
            label_Attachments.Visible = controlAttachments.Visible;
            toolStripButton_BrowseFiles.Visible = false;
            stripButton_Attachment.Visibility = ToolStripItemVisibility.Show;
        }
        else
        {
            toolStripButton_BrowseFiles.Visible = label_Attachments.Visible = true;
        }

        // With no items in plain mode, the label shares the browse button's row; otherwise it sits
        // on the attachment list's row.
        if (!SupportsHtml && !controlAttachments.HasItems)
        {
            tableLayoutPanel_Main.SetRow(label_Attachments,tableLayoutPanel_Main.GetRow(toolStripButton_BrowseFiles));
        }
        else
        {
            tableLayoutPanel_Main.SetRow(label_Attachments, tableLayoutPanel_Main.GetRow(controlAttachments));
        }

        int margin = ScaleUtils.Scale(this, 3);

        if (controlAttachments.HasItems)
        {
            label_Attachments.Dock = DockStyle.Top;

            // Centres the label on the first attachment row. For example, RowHeight 24 and label
            // height 15 give 4.5, which Math.Round's default to-even rounding makes 4; a list top
            // margin of 3 then gives a top margin of 7.
            label_Attachments.Margin = new Padding(margin,
                (int)Math.Round((controlAttachments.RowHeight - label_Attachments.Height) / 2.0f) +
                controlAttachments.Margin.Top, margin, margin);
        }
        else
        {
            label_Attachments.Margin = new Padding(margin);
            label_Attachments.Dock = DockStyle.Fill;
        }
    }
    #endregion

    #region Attendee Controls
    /// <summary>
    /// Builds an organizer from the account that ScheduleRole picks for the folder and task, as
    /// Chair with Accepted status. With no account, the display name is empty and the address is a
    /// mailto URI of MailAddress.Invalid.
    /// </summary>
    private void SetNewOrganizer()
    {
        RenriVel.Accounts.ISchedulingAccount account = ScheduleRole.GetSuitableScheduleAccount(folder, task);
        organizer = new Attendee(account?.UserDisplayName ?? "",account?.GetPrimaryUserAddress(folder) ?? new Uri("mailto:"+MailAddress.Invalid.Address),
            new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.Chair), 
            new AttendeePartStatus(StandardAttendeePartStatus.Accepted),false, Array.Empty<Uri>(), Array.Empty<Uri>(),
            account?.SentByAddress,0,DateTime.MinValue);
    }

    /// <summary>
    /// Creates one display control per existing attendee; attendees must not be null when this
    /// runs.
    /// </summary>
    private void LoadAttendees()
    {
        foreach (Attendee attendee in attendees)
        {
            var controlDisplayContact = createDisplayControlForAttendee(attendee);
            setupAttendeeControl(controlDisplayContact, attendee);
        }
    }

    private void setupAttendeeControl(ControlDisplayContact ctrl, Attendee att)
    {
        ctrl.AutoSize = true;
        // The handler captures att, the Attendee passed in here, and removes it from the list by
        // that reference's equality.
        ctrl.NeedsRemove += (sender2, e2) =>
            {
                attendees.Remove(att);

                // Focus moves to the text box before disposal, so it does not stay on a control
                // that is about to be destroyed.
                if (ctrl.ContainsFocus)
                    controlAttendeeTextBox.Focus();

                // Disposing a WinForms control detaches it from its parent, which raises
                // ControlRemoved on the container and so resizes the form.
                ctrl.Dispose();
                Changed = true;
                schedulingChanged = true;
            };
        // Adding raises ControlAdded on the container, which calls setFormSize.
        controlDisplayContactContainer.Controls.Add(ctrl);
    }

    private void controlAttendeeTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Typed text counts as a change even before it is resolved into attendees.
        Changed = true;
    }

    private void controlAttendeeTextBox_AttendeesAdded(object sender,
        RenriVel.UI.Controls.TextBox.ControlAttendeeTextBox.AttendeesAddedEventArgs e)
    {
        // Both flags are set even when every incoming attendee turns out to be a duplicate.
        Changed = true;

        schedulingChanged = true;

        foreach (var att in e.Attendees)
        {
            // The list and the organizer are created lazily, on the first attendee actually
            // processed; an empty event creates neither.
            if (attendees == null) attendees = new List<Attendee>();
            if (organizer == null) SetNewOrganizer();

            // Duplicates are matched by address with UriCompare.UriEquals and skipped, so each
            // address appears at most once.
            if (attendees.Any(a => UriCompare.UriEquals(a.AttendeeAddress, att.Attendee.AttendeeAddress))) continue;

            attendees.Add(att.Attendee);

            var controlDisplayContact = createDisplayControlForAttendee(att.Attendee);

            setupAttendeeControl(controlDisplayContact, att.Attendee);
        }
    }

    private ControlDisplayContact createDisplayControlForAttendee(Attendee attendee)
    {
        ControlDisplayContact controlDisplayContact;

        string address = attendee.AttendeeAddress.IsAbsoluteUri && attendee.AttendeeAddress.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase) ? attendee.AttendeeAddress.OriginalString.Substring(Uri.UriSchemeMailto.Length+1) : attendee.AttendeeAddress.OriginalString;

        Storage.Application.Contact.ContactItem[] contacts =
            Program.AccountManager.FindContactByEmail(address).ToArray();
        // If a saved contact matches, the first match is displayed; otherwise the attendee's own
        // display name is used.
        if (contacts.FirstOrDefault() is ContactItem contactItem)
        {
            controlDisplayContact = new ControlDisplayContact(contactItem, address);
        }
        else
        {
            controlDisplayContact = new ControlDisplayContact(attendee.DisplayName, address);
        }

        controlDisplayContact.PartStatusContextMenu = contextMenuPartStatus;
        // The Tag carries the Attendee so that contextMenuPartStatus_ItemClicked can find and
        // replace it.
        controlDisplayContact.Tag = attendee;
        RenriVel.UI.Themes.ThemeSetter.SetThemeForControl(controlDisplayContact);
        setAttendeeControlTextPartStatus(controlDisplayContact, attendee);

        return controlDisplayContact;
    }

    private void setAttendeeControlTextPartStatus(ControlDisplayContact ctrl, Attendee attendee)
    {
        // Maps the status to its localized text. Statuses with no case here leave the control's
        // PartStatus unchanged.
        switch (attendee.PartStatus.PartStatus)
        {
            case StandardAttendeePartStatus.Accepted:
                ctrl.PartStatus = Imip_base.Accepted;
                return;
            case StandardAttendeePartStatus.Declined:
                ctrl.PartStatus = Imip_base.Declined;
                return;
            case StandardAttendeePartStatus.NeedsAction:
                ctrl.PartStatus = Schedule_base.StatusNeedsAction;
                break;
            case StandardAttendeePartStatus.Tentative:
                ctrl.PartStatus = Schedule_base.StatusTentative;
                break;
            case StandardAttendeePartStatus.InProcess:
                ctrl.PartStatus = Schedule_base.StatusInProcess;
                break;
            case StandardAttendeePartStatus.Completed:
                ctrl.PartStatus = Schedule_base.StatusCompleted;
                break;
        }
    }

    private void contextMenuPartStatus_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        if (contextMenuPartStatus.SourceControl is ControlDisplayContact ctrl && ctrl.Tag is Attendee)
        {
            // NeedsAction is the result for any menu item whose Tag is not 0 to 4.
            AttendeePartStatus newPartStatus = new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
            // Menu item Tags 0 to 4 select Accepted, Declined, Tentative, Completed and InProcess
            // in that order.
            switch (Convert.ToInt32(e.ClickedItem.EnsureNotNull().Tag))
            {
                case 0: newPartStatus = new AttendeePartStatus(StandardAttendeePartStatus.Accepted); break;
                case 1: newPartStatus = new AttendeePartStatus(StandardAttendeePartStatus.Declined); break;
                case 2: newPartStatus = new AttendeePartStatus(StandardAttendeePartStatus.Tentative); break;
                case 3: newPartStatus = new AttendeePartStatus(StandardAttendeePartStatus.Completed); break;
                case 4: newPartStatus = new AttendeePartStatus(StandardAttendeePartStatus.InProcess); break;
            }
            // WithPartStatus yields a new Attendee. The old one is replaced both in the list, at
            // its current index, and in the control's Tag, so it must still be present in
            // attendees.
            var changedAttendee = ((Attendee)ctrl.Tag).WithPartStatus(newPartStatus);
            int index = attendees.IndexOf((Attendee)ctrl.Tag);
            attendees[index] = changedAttendee;
            ctrl.Tag = changedAttendee;
            setAttendeeControlTextPartStatus(ctrl, changedAttendee);
            // Only schedulingChanged is set here, not Changed.
            schedulingChanged = true;
        }
    }

    private void controlDisplayContactContainer_ControlAdded(object sender, ControlEventArgs e)
    {
        // Only attendee controls trigger a resize; other controls in the container do not.
        if (e.Control is ControlDisplayContact)
            setFormSize();
    }

    private void controlDisplayContactContainer_ControlRemoved(object sender, ControlEventArgs e)
    {
        if (e.Control is ControlDisplayContact)
            setFormSize();
    }
    #endregion

    private void comboBoxTimeZone_EndTimezone_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new end time zone can put the due time before the start. For example, a start of 10:00
        // with a due time that converts to 09:00 makes the due time 10:00.
        if (StartLocal > DueLocal)
        {
            // Both flags are true only while DueLocal is assigned and are cleared right after.
            changingStartTime = changingDueTime = true;
            DueLocal = StartLocal;
            changingStartTime = changingDueTime = false;
        }
        Changed = true;
    }

    private void linkLabel_AdvancedOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        showAdvancedOptions();
    }

    private void showAdvancedOptions()
    {
        // The mode is set first, so that CheckUnsupportedFields and setFormSize see the Advanced
        // layout.
        setFormMode(FormMode.Advanced);
        CheckUnsupportedFields();
        setFormSize();
    }

    private void stripButton_ActionButton_Click(object sender, EventArgs e)
    {
        Focus();

        // Close runs only from the save callback, so the form stays open unless the save reaches
        // it.
        SaveDataToTask((a) => { Close(); });
    }

    protected override RenriVel.Accounts.IAccount HeaderAccount
    {
        get
        {
            // Null when no folder is selected or the folder has no account.
            return stripButtonTaskFolders_Folder?.SelectedFolder?.Account;
        }
    }

    protected override RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton HeaderMenuButton
    {
        get
        {
            return toolStripButton_Menu;
        }
    }

    private void stripButtonTaskFolders_Folder_FolderChanged(object sender, EventArgs e)
    {
        RenriVel.Accounts.IAccountWithFolder folderAccount = stripButtonTaskFolders_Folder.SelectedFolder?.Account;

        UpdateHeaderColor();
        comboRecurrence.Account = folderAccount;

        // Every HTML editing feature, plus the signature and quick-text buttons, follows whether
        // the selected folder supports HTML.
        text_General_Description.ToolbarVisible =
        stripButton_Signatures.Enabled =
        stripButton_QuickTexts.Enabled =
            text_General_Description.WebBrowser.ShortcutsFormattingEnabled =
            text_General_Description.AllowImageInsertion =
            text_General_Description.ShowEditItemsInContextMenu =
            text_General_Description.UseImageEmoticons =
                SupportsHtml;

        text_General_Description.WebBrowser.AutomaticLists = SupportsHtml && Program.Settings.AutomaticLists;

        // A new task always takes categories from the selected account. An existing task does so
        // only when the folder moves it to a different account. In both cases the categories
        // already selected are passed along.
        if (task == null)
        {
            combo_General_Category.SetAccountAsSource(folderAccount, combo_General_Category.AllSelectedItemsNotNull,
                ItemType.Task);
        }
        else if (task != null && folderAccount != null && task.Folder.Account != folderAccount)
        {
            combo_General_Category.SetAccountAsSource(folderAccount, combo_General_Category.AllSelectedItemsNotNull,
                ItemType.Task);
        }

        // The tag menu offers only the selected folder's account, or no account restriction data
        // (null) when no folder is selected.
        menuItem_Menu_Task_Tag.Accounts = folderAccount != null ? new HashSet<RenriVel.Accounts.IAccount>() { folderAccount } : null;

        // Comparing with false keeps the button disabled when no folder is selected, because the
        // null-conditional yields null.
        stripButton_ActionButton.Enabled = stripButtonTaskFolders_Folder.SelectedFolder?.IsReadOnly == false;

        CheckUnsupportedFields();

        // Any folder change, including the one made while the form loads, marks the form changed.
        Changed = true;
        setFormSize();
    }

    private void text_General_Description_ToolBarChanged(object sender, EventArgs e)
    {
        // Persists the HTML editor toolbar layout each time it changes.
        toolStripItemsLoader_HtmlEditor.Save();
    }

    #region Toolbar Menu Items Methods

    #region Task Menu Items

    private void menuItem_Menu_File_Save_Click(object sender, EventArgs e)
    {
        // The empty callback saves the task but keeps the form open.
        SaveDataToTask((a) => { });
    }

    private void menuItem_Menu_File_SaveAs_Click(object sender, EventArgs e)
    {
        // Save As, Print, Forward as iCal and Show as iCal all work on the item that
        // SaveDataToTempTask passes to their callback.
        SaveDataToTempTask(async item => { await CommonOperations.SaveAsAsync(this, item); });
    }

    private void menuItem_Menu_File_Print_Click(object sender, EventArgs e)
    {
        SaveDataToTempTask(item => { TaskPrinter.Print(this, item, new TaskDetailView(), true); });
    }

    private void menuItem_Menu_File_Close_Click(object sender, EventArgs e)
    {
        Close();
    }

    private MailAccount GetMailAccount()
    {
        // Returns null when the form has no folder.
        return folder == null ? null : folder.Account.GetBindingAccount<MailAccount>();
    }

    private MailAddress GetAttendeeMailAddress(Attendee attendee)
    {
        string address = attendee.AttendeeAddress.OriginalString;
        if (address.StartsWith("mailto:") &&
            MailAddress.TryCreateFromDisplay(address.Substring(7), out MailAddress mailAddress))
            return mailAddress;

        return null;
    }

    private IEnumerable<MailAddress> GetAttendeesMailAddresses()
    {
        // Yields nothing when there is no attendee list, and skips attendees whose address does
        // not parse.
        if (attendees == null) yield break;

        foreach (Attendee attendee in attendees)
        {
            MailAddress mailAddress = GetAttendeeMailAddress(attendee);
            if (mailAddress != null) yield return mailAddress;
        }
    }

    private void CreateReplyForward(IEnumerable<MailAddress> addresses, bool reply, string[] attachments = null)
    {
        // The subject prefix style comes from the user's settings.
        string subject = reply
            ? BaseTextHelpers.GenerateReplySubject(text_General_Subject.Text,
                Program.Settings.SubjectRepliesStyleOptions)
            : BaseTextHelpers.GenerateForwardSubject(text_General_Subject.Text,
                Program.Settings.SubjectRepliesStyleOptions);
        if (text_General_Description.Visible)
        {
            // When the description editor is visible, its HTML is fetched asynchronously, and the
            // mail form is built and shown inside the callback. Otherwise the body is empty.
            text_General_Description.WebBrowser.GetInnerHtml(innerHtmlText =>
            {
                formSendMail form = formSendMail.CreateNew(addresses, subject, innerHtmlText, GetMailAccount());
                if (attachments != null)
                    form.AddAttachmentsSafe(attachments);
                form.Show();
            });
        }
        else
        {
            formSendMail form = formSendMail.CreateNew(addresses, subject, string.Empty, GetMailAccount());
            if (attachments != null)
                form.AddAttachmentsSafe(attachments);
            form.Show();
        }
    }

    private void menuItem_Menu_Task_Reply_Click(object sender, EventArgs e)
    {
        // Reply goes to the organizer only. The recipient list is empty when there is no organizer
        // or its address does not parse.
        MailAddress organizerAddress = organizer == null ? null : GetAttendeeMailAddress(organizer);

        CreateReplyForward(organizerAddress == null ? [] : [organizerAddress], true);
    }

    private void menuItem_Menu_Task_ReplyAll_Click(object sender, EventArgs e)
    {
        List<MailAddress> attendees = new List<MailAddress>();

        // Reply All lists the organizer first and then the attendees; no duplicate addresses are
        // removed.
        MailAddress organizerAddress = organizer == null ? null : GetAttendeeMailAddress(organizer);

        if (organizerAddress != null)
            attendees.Add(organizerAddress);

        attendees.AddRange(GetAttendeesMailAddresses());

        CreateReplyForward(attendees, true);
    }

    private void menuItem_Menu_Task_Forward_Click(object sender, EventArgs e)
    {
        // A forward starts with no recipients.
        CreateReplyForward([], false);
    }

    private void menuItem_Menu_Task_ForwardAsICal_Click(object sender, EventArgs e)
    {
        SaveDataToTempTask(item =>
        {
            // The file name comes from the summary. When that is blank after trimming, a default
            // localized name is used.
            string filename = PathUtils.CreateValidFilename(item.Summary);

            if (String.IsNullOrEmpty(filename.Trim()))
                filename = Schedule_base.ScheduleItemFileName;

            filename = Path.Combine(TemporaryFilesManager.CreateTemporarySubfolder(), filename) + ".ics";

            var icsExport = new IcsExport<IScheduleObject>([item], filename);
            // The progress dialog is modal, so the .ics file is fully written before it is
            // attached to the forwarding mail.
            using (var progress = new formProgress(Schedule_base.SavingICalendarItem, icsExport.ImportDataWorker, true))
                progress.ShowDialog();

            CreateReplyForward([], false, [filename]);
        });
    }

    private void menuItem_Menu_Task_SendEmail_Click(object sender, EventArgs e)
    {
        // Addressed to the attendees only, not the organizer, with an empty body.
        formSendMail sendMailForm =
            formSendMail.CreateNew(GetAttendeesMailAddresses(), text_General_Subject.Text, string.Empty,
                GetMailAccount());
        sendMailForm.Show();
    }

    private void menuItem_Menu_Task_CopyToFolder_Click(object sender, EventArgs e)
    {
        MoveOrCopyToFolder(null, false);
    }

    private void menuItem_Menu_Task_MoveToFolder_Click(object sender, EventArgs e)
    {
        MoveOrCopyToFolder(null, true);
    }

    private void MoveOrCopyToFolder(Folder targetFolder, bool move)
    {
        // Nothing happens for an unsaved task, or for one whose folder is not physical.
        if (task == null || task.Folder == null || !task.Folder.IsPhysical)
            return;

        // An occurrence or overridden item is copied as a standalone, non-recurring task. When no
        // target is given, the user picks a folder, and cancelling leaves everything unchanged.
        if (task.Type == RecurringItemType.Occurrence || task.Type == RecurringItemType.Overridden)
        {
            if (targetFolder == null)
            {
                using (formSelectFolder selectFolder =
                    new formSelectFolder(formSelectFolder.LastSelectedEventFolder, FolderType.Task, false))
                {
                    if (selectFolder.ShowDialog(this) == DialogResult.OK && selectFolder.SelectedFolder != null)
                        targetFolder = selectFolder.SelectedFolder;
                }
            }

            if (targetFolder == null)
                return;

            targetFolder.TaskItems.Add(RenriVel.Abstractions.UI.Schedule.CommonOperations.CreateNonrecurring(task, targetFolder));

            // Moving removes the occurrence from its source folder and closes the form without
            // saving.
            if (move)
            {
                task.Folder.TaskItems.Remove(task);

                Changed = false;
                Close();
            }

            return;
        }

        // Ordinary items are handed to the shared move-or-copy routine with the possibly null
        // target.
        CommonOperations.MoveOrCopyToFolder(this, [task], targetFolder, move);
    }

    private void menuItem_Menu_Task_ShowAsIcal_Click(object sender, EventArgs e)
    {
        SaveDataToTempTask((item) =>
        {
            formSource sourceForm = formSource.CreateICalendarView(item);
            sourceForm.Show();
        });
    }

    private void menuItem_Menu_Task_Delete_Click(object sender, EventArgs e)
    {
        if (task == null || task.Folder == null || !task.Folder.IsPhysical)
            return;

        DetachFolderCallbacks();
        Storage.Application.Task.TaskItem[] tasks = [task];
        // The deletion offers undo and is owned by ParentForm.
        UIUtils.DeleteItemsResult deleteItemsResult = UIUtils.DeleteItemsWithUndo(ParentForm, tasks, false, false);

        // The form closes, discarding unsaved edits, only when items were deleted or an occurrence
        // changed; otherwise it stays open.
        if (deleteItemsResult.HasFlag(UIUtils.DeleteItemsResult.ItemsDeleted) ||
            deleteItemsResult.HasFlag(UIUtils.DeleteItemsResult.OccurrenceChanged))
        {
            Changed = false;
            Close();
        }
    }

    #endregion

    #region Tools Menu Items

    private void menuItem_Menu_Tools_UseAutomaticSpellCheck_Click(object sender, EventArgs e)
    {
        // Toggles automatic spell checking on the description editor.
        text_General_Description.SpellCheckerActive = !text_General_Description.SpellCheckerActive;
    }

    private void menuItem_Menu_Tools_CheckSpelling_Click(object sender, EventArgs e)
    {
        text_General_Description.ShowSpellCheckForm();
    }

    private void menuItem_Menu_Tools_NextMisspelled_Click(object sender, EventArgs e)
    {
        text_General_Description.SpellChecker.FindNextMisspelled(false);
    }

    private void menuItem_Menu_Tools_MarkAllMisspelled_Click(object sender, EventArgs e)
    {
        text_General_Description.SpellChecker.Recheck();
    }

    private void menuItem_Menu_Tools_Translate_Click(object sender, EventArgs e)
    {
        UIUtils.ShowTranslateDialog(text_General_Description.WebBrowser);
    }

    #endregion

    private void MenuItem_Menu_Task_Tag_CategoriesChanged(object sender, EventArgs e)
    {
        // Keeps the category combo in step with the categories chosen in the tag menu.
        this.combo_General_Category.VisibleSelectedItems = this.menuItem_Menu_Task_Tag.SelectedCategoryNames.ToList();
        this.Changed = true;
    }
    #endregion
}
