/*
 * Drives the message detail view's actions context menu, browser zoom, subject editing,
 * categorizing and cross-thread dispatch. The menu's Tag holds a message key: the Opening handler
 * looks it up in messages to set item states and cache the mail item, and each click handler
 * passes the same key to its action method. Zoom requests from the browser are intercepted and
 * passed to page script, and browser zoom changes are re-raised as this control's ZoomChanged
 * event. A subject edit asks for confirmation, runs as a long operation off the UI thread, then
 * posts the refresh back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Web;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.TaskDialog;
using static RenriVel.IM.Common;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Resources.UI;
using RenriVel.Schedule.Imip;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Views;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls
{
    public partial class controlMessageDetail : UserControl, Storage.Views.IUIDispatcher, RenriVel.UI.Categories.ICategoryGroupEditable
    {
        /// <summary>
        /// Mail item whose subject header_SubjectChanged edits; while it is null, subject edits are
        /// ignored.
        /// </summary>
        MailItem currentMailItem;
        /// <summary>
        /// Set on every menu opening: the mail item behind the menu's Tag key, or null when the key
        /// is not in messages.
        /// </summary>
        MailItem contextMenuMailItem;

        private void menuActions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When the key is missing, only contextMenuMailItem is cleared; the enabled and
            // checked states from the previous opening are left as they were.
            if (messages.TryGetValue(menuActions.Tag as string, out var mailInfo))
            {
                // Creating a meeting is disabled when the message headers already mark it as an
                // iMIP calendar message.
                menuItem_Actions_CreateMeetingFromMessage.Enabled = !ImipProcessor.IsImipByHeader(mailInfo.Mail);
                menuItem_Actions_Flag.Checked = (mailInfo.MailItem!=null) && mailInfo.MailItem.Flagged;
                // Read and unread are decided by the HasBeenRead bit, so exactly one of the two is
                // enabled when a mail item exists, and both are disabled when it is null.
                menuItem_Actions_MarkAsRead.Enabled = (mailInfo.MailItem!=null) && ((mailInfo.MailItem.Flags & MailFlags.HasBeenRead) == 0);
                menuItem_Actions_MarkAsUnread.Enabled = (mailInfo.MailItem!=null) && ((mailInfo.MailItem.Flags & MailFlags.HasBeenRead) != 0);
                contextMenuMailItem = mailInfo.MailItem;
            }
            else
                contextMenuMailItem = null;

            // Runs on both branches, after contextMenuMailItem has been assigned.
            menuItem_Actions_Categorize.RefreshState();
        }

        /// <summary>
        /// Like every click handler below, passes the menu's Tag key unchanged and leaves resolving
        /// it to the action method.
        /// </summary>
        private void menuItem_Actions_Reply_Click(object sender, EventArgs e)
        {
            reply(menuActions.Tag as string);
        }

        private void menuItem_Actions_ReplyAll_Click(object sender, EventArgs e)
        {
            replyAll(menuActions.Tag as string);
        }

        private void menuItem_Actions_Forward_Click(object sender, EventArgs e)
        {
            forward(menuActions.Tag as string);
        }

        private void menuItem_Actions_ForwardAsOriginal_Click(object sender, EventArgs e)
        {
            forwardAsOriginal(menuActions.Tag as string);
        }

        private void menuItem_Actions_ForwardAsAttachment_Click(object sender, EventArgs e)
        {
            forwardAsAttachment(menuActions.Tag as string);
        }

        private void menuItem_Actions_Delete_Click(object sender, EventArgs e)
        {
            delete(menuActions.Tag as string);
        }

        private void menuItem_Actions_CreateTaskFromMessage_Click(object sender, EventArgs e)
        {
            createTask(this.menuActions.Tag as string);
        }

        private void menuItem_Actions_CreateMeetingFromMessage_Click(object sender, EventArgs e)
        {
            createMeeting(this.menuActions.Tag as string);
        }

        private void menuItem_Actions_ViewMailSource_Click(object sender, EventArgs e)
        {
            viewSource(menuActions.Tag as string);
        }

        private void menuItem_Actions_ViewMailHeader_Click(object sender, EventArgs e)
        {
            viewHeader(menuActions.Tag as string);
        }

        private void menuItem_Actions_FollowUp_Click(object sender, EventArgs e)
        {
            followUp(menuActions.Tag as string);
        }

        private void menuItem_Actions_MarkAsRead_Click(object sender, EventArgs e)
        {
            markAsRead(menuActions.Tag as string);
        }

        private void menuItem_Actions_MarkAsUnread_Click(object sender, EventArgs e)
        {
            markAsUnread(menuActions.Tag as string);
        }

        private void menuItem_Actions_Print_Click(object sender, EventArgs e)
        {
            print(menuActions.Tag as string);
        }

        private void menuItem_Actions_PrintPreview_Click(object sender, EventArgs e)
        {
            printPreview(menuActions.Tag as string);
        }

        private void menuItem_Actions_SaveAs_Click(object sender, EventArgs e)
        {
            saveas(menuActions.Tag as string);
        }

        #region zoom
        /// <summary>
        /// Steps go through the Zoom property, e.g. 100 becomes 120, and zoomOut turns 120 back
        /// into 100.
        /// </summary>
        private void zoomIn()
        {
            Zoom += 20;
        }

        private void zoomOut()
        {
            Zoom -= 20;
        }

        /// <summary>
        /// Resets by writing defaultZoom straight to the browser, not through the Zoom property.
        /// </summary>
        private void zoomOriginal()
        {
            webBrowser.Zoom = defaultZoom;
        }

        public int Zoom
        {
            get
            {
                return webBrowser.Zoom;
            }
            set
            {
                webBrowser.Zoom = value;
            }
        }

        private void webBrowser_ZoomChanged(object sender, EventArgs e)
        {
            // Re-raises the browser's change with this control as sender, and only when someone
            // subscribes.
            if (ZoomChanged != null)
                ZoomChanged(this, EventArgs.Empty);
        }

        #endregion

        private void webBrowser_ZoomChanging(object sender, ZoomChangingEventArgs e)
        {
            // Marks the change as handled and passes the new value to page script. For example,
            // NewValue 120 becomes "1.2". Invariant culture keeps the dot as the decimal separator
            // so JavaScript parses it, and the typeof guard skips pages that define no setZoom.
            e.Handled = true;
            WebBrowser.ExecuteJavaScript(string.Format("if (typeof(setZoom) !== 'undefined') setZoom({0}); ", (e.NewValue / 100f).ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        public CefWebBrowserEx WebBrowser
        {
            get
            {
                return webBrowser;
            }
        }

        /// <summary>
        /// Expects entries like "m1/a;m1/b" and returns the attachments found. The message key
        /// comes from the first entry only, and the slash position of that entry is reused to cut
        /// every entry. Here pos is 2, so the refids are "a" and "b". Refids unknown to the message
        /// are skipped, and an empty input or an unknown message gives an empty list.
        /// </summary>
        private List<RenriVel.Mail.Attachment> getAttachmentsFromAttachmentIds(string attachmentIDs)
        {
            if (string.IsNullOrEmpty(attachmentIDs)) return new List<RenriVel.Mail.Attachment>();
            string[] ids = attachmentIDs.Split(new char[] { ';' });
            if (ids.Length > 0)
            {
                int pos = ids[0].IndexOf("/");
                string msgId = ids[0].Substring(0, pos);
                if (messages.TryGetValue(msgId, out var mailInfo))
                {
                    List<RenriVel.Mail.Attachment> atts = new List<RenriVel.Mail.Attachment>();
                    foreach (string id in ids)
                    {
                        string refid = id.Substring(pos + 1);
                        if (mailInfo.AttachmentIDs.TryGetValue(refid, out var att))
                            atts.Add(att);
                    }
                    return atts;
                }
            }
            return new List<RenriVel.Mail.Attachment>();
        }

        private void header_SubjectChanged(object sender, SubjectChangedEventArgs e)
        {
            if (currentMailItem != null)
            {
                // A declined edit re-renders the envelope, which puts the shown subject back to
                // the stored one.
                if (!AskMailEdit())
                {
                    RefreshEnvelope();
                    return;
                }

                try
                {
                    // ChangeSubject runs inside the long-operation form with its cancellation
                    // token. The new mail it returns is refreshed through SafeBeginInvoke because
                    // the work does not run on the control's thread.
                    FormLongOperation.InitOperation(Resources.UI.Forms.ChangingSubject, cancellationToken =>
                    {
                        var newMail = RenriVel.UI.Mail.CommonOperations.ChangeSubject(currentMailItem, e.Subject, cancellationToken);

                        Marshalling.SafeBeginInvoke(this, new MethodInvoker(() => { Refresh(newMail); }));
                    });
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    // Failures inside the operation arrive wrapped in TargetInvocationException.
                    // The two known inner types are shown as warnings, and any other exception is
                    // rethrown.
                    if (ex.InnerException is OperationException)
                    {
                        RenriVel.Common.UI.MessageBox.Show(ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (ex.InnerException is NotDownloadedException notDownloadedException)
                    {
                        RenriVel.Common.UI.MessageBox.Show(notDownloadedException.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                        throw;
                }
            }
        }

        /// <summary>
        /// Returns true without asking when the AskBeforeMailModification setting is false. The
        /// setting defaults to true, so the question is asked until the user turns it off.
        /// </summary>
        bool AskMailEdit()
        {
            if (Program.Settings.GetValue<bool>("AskBeforeMailModification", true))
            {
                var td = new TaskDialog
                {
                    Content = Resources.UI_base.AskModifyEmail,
                    MainIcon = MessageBoxIcon.Question,
                    WindowTitle = RenriVel.Resources.UI.Controls_base.Confirmation,
                    CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                    DefaultButton = (int)TaskDialogResult.Yes,
                    VerificationFlagChecked = false,
                    VerificationText = RenriVel.Resources.UI.Controls_base.DontAskMeAgain
                };

                if (td.Show() != (int)TaskDialogResult.Yes)
                    return false;

                // Saved only after Yes. Checking "don't ask again" stores false, and a No leaves
                // the setting untouched whatever the checkbox shows.
                Program.Settings.SetValue<bool>("AskBeforeMailModification", !td.VerificationFlagChecked);
            }
            return true;
        }

        #region Categorize

        public virtual IEnumerable<ICategorizableItem> ActiveCategoriesItems
        {
            // Maps each envelope ID currently rendered by the decorator to that message's mail
            // item, evaluated lazily on each enumeration.
            get { return (from ID in YetAnotherHtmlDecorator.GetEnvelopeIDs() select messages.TryGet(ID).MailItem); }
        }

        /// <summary>
        /// Selection is not tracked separately, so every rendered message counts as selected.
        /// </summary>
        public virtual IEnumerable<ICategorizableItem> SelectedCategoriesItems => ActiveCategoriesItems;

        public void GroupCategorize(IEnumerable<ICategorizableItem> items, params RenriVel.Categories.CategoryItem[] categories)
        {
            RenriVel.UI.Categories.CommonOperations.AddCategories(items, categories);
        }

        public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params RenriVel.Categories.CategoryItem[] categories)
        {
            RenriVel.UI.Categories.CommonOperations.RemoveCategories(items, categories);
        }

        public void GroupClearCategories(IEnumerable<ICategorizableItem> items)
        {
            // Clearing sets the category list to an empty array rather than removing the
            // categories one by one.
            RenriVel.UI.Categories.CommonOperations.SetCategories(items, Array.Empty<string>());
        }
        public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, RenriVel.Categories.CategoryItem category)
        {
            RenriVel.UI.Categories.CommonOperations.ToggleCategory(items, category);
        }

        #endregion Categorize

        #region IUIDispatcher

        void Storage.Views.IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
        {
            // Posts the delegate asynchronously to the control's thread and returns before it
            // runs. DynamicInvoke matches the parameters at run time, so a mismatch shows up only
            // when the delegate executes.
            Marshalling.SafeBeginInvoke(this, new MethodInvoker(() => { methodDelegate.DynamicInvoke(parameters); }));
        }

        bool Storage.Views.IUIDispatcher.CheckAccess()
        {
            // True when the caller is already on the thread that owns this control.
            return !Marshalling.SafeInvokeRequired(this);
        }

        #endregion IUIDispatcher

        private static string ReadManifestResourceTextFile(string path)
        {
            // The path is a manifest resource name in the executing assembly, and the stream and
            // reader are disposed after the whole text is read.
            using (var s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
            using (var sr = new System.IO.StreamReader(s))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
