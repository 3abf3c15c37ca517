/*
 * Handles the commands that the embedded Chromium message view raises for a single message, and
 * pushes JavaScript back into that page. Most handlers look up a message id in the shared messages
 * dictionary and pass the stored mail or mail item on to mail operations, printing, source
 * windows, calendar or task forms. Scripts that depend on the page are either run at once or
 * queued in afterLoadScriptActions until htmlLoaded is set. Slow work such as attachment removal,
 * deletion and iMIP parsing runs as a long operation or on a pool thread and returns to the UI
 * thread through SafeBeginInvoke. There, currentCookie is compared so that results for a mail no
 * longer shown are dropped. The file also adds header-driven banners for read receipts and
 * unsubscribe, image previews for attachments, and the address and page context menus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Interop;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Exchange;
using RenriVel.Security;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Imip;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Task;
using RenriVel.Streams;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.UndoManager;
using RenriVel.VObject;
using RenriVel.Common.UI;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.Schedule;
using RenriVel.Printing;

using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using RenriVel.UI.Schedule;
using RenriVel.UI.Schedule.Imip;
using MessageBox = RenriVel.Common.UI.MessageBox;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls
{
	public partial class controlMessageDetail : UserControl, IUIDispatcher, ICategoryGroupEditable
    {
        #region Nested types

        enum FormType
        {
            Full,
            Partial
        }

        /// <summary>
        /// Produces a script string when invoked rather than when created, so an action queued
        /// before the page loads looks up message ids only at the moment it runs.
        /// </summary>
        private delegate string ScriptActionDelegate();
                       

        #endregion

        //Whitelists the sender and reloads every message that hides unsafe content.
        private void showUnsafeFromRecipient(IMail mail, string messageId)
        {
            // A null mail skips the whitelist step, but the hidden messages are still reloaded
            // below.
            if (mail != null)
            {
                IContact contact = new ContactComposer(ContactType.Contact);
                // The sender address is wrapped in a new contact so it can be stored as an item of
                // the unsafe-content whitelist folder.
                contact.Emails.Add(new ContactEmail(mail.Envelope.From, string.Empty, string.Empty, 1));
                Utils.Utils.UnsafeContentWhitelistFolder.ContactItems.Add(new ContactItem(contact));
            }

            StringBuilder sb = new StringBuilder();
            // Every message in the view that still hides unsafe content is reloaded, not only
            // those from this sender. For example, hidden messages "a" and "b" produce
            // "reloadMessage('a');reloadMessage('b');".
            foreach (var pair in messages)
            {
                if (!pair.Value.DisplayUnsafeContent)
                {
                    // The attempted URLs are cleared before the flag is set, so the reloaded
                    // message starts its list of requested URLs afresh.
                    pair.Value.AttemptedURLs.Clear();
                    pair.Value.DisplayUnsafeContent = true;
                    sb.AppendFormat("reloadMessage('{0}');", pair.Key);
                }
            }

            // The script is sent even when it is empty because no message was hidden.
            webBrowser.ExecuteJavaScript(sb.ToString());
        }

        private void removeAttachments(string attachmentIds)
        {
            // AskMailEdit runs on the control's thread through SafeInvoke, and the local flag
            // carries a refusal out of the lambda.
            bool cancelled = false;
            Marshalling.SafeInvoke(this, new MethodInvoker(() =>
            {
                if (!AskMailEdit())
                    cancelled = true;
            }));

            if (cancelled)
                return;

            // attachmentIds is a semicolon-separated list of entries of the form
            // "messageId/attachment". The message id is cut from the text before the first slash
            // of the first entry, so every entry is taken to belong to that one message. For
            // example, "m1/0;m1/2" gives messageId "m1" and two removeAttachment calls.
            string[] ids = attachmentIds.Split(';');
            if (ids.Length != 0)
            {
                int separatorIndex = ids[0].IndexOf("/");
                string messageId = ids[0].Substring(0, separatorIndex);

                StringBuilder script = new StringBuilder();
                foreach (string id in ids)
                {
                    // Both values are escaped for a JavaScript string literal. The page removes
                    // the attachments from view before the stored mail is rewritten.
                    script.AppendFormat("removeAttachment(\"{0}\", \"{1}\"); ", CefWebBrowserEx.FormatStringForJS(messageId), CefWebBrowserEx.FormatStringForJS(id));
                }

                // The page is updated before the lookup below, so the attachments vanish from view
                // even when the id has no stored mail item.
                webBrowser.ExecuteJavaScript(script.ToString());

                try
                {
                    if (!messages.TryGetValue(messageId, out MailInfo info) || info.MailItem == null)
                        return;

                    // The same id list is resolved back into Attachment objects. The rewrite runs
                    // as a cancellable long operation, and the new mail item it returns is shown
                    // through Refresh on the UI thread.
                    List<Attachment> attachments = getAttachmentsFromAttachmentIds(attachmentIds);
                    FormLongOperation.InitOperation(Resources.UI.Forms.RemovingAttachments, new Action<CancellationToken>(cancellationToken =>
                    {
                        MailItem newMail = global::RenriVel.UI.Mail.CommonOperations.RemoveAttachments(info.MailItem, attachments, cancellationToken);
                        Marshalling.SafeBeginInvoke(this, new MethodInvoker(() => { Refresh(newMail); }));
                    }));
                }
                catch (TargetInvocationException err)
                {
                    // An error that arrives wrapped in TargetInvocationException is unwrapped.
                    // Operation and not-downloaded failures are shown as a warning with their own
                    // message, and anything else is rethrown unchanged.
                    if (err.InnerException is OperationException operationError)
                    {
                        MessageBox.Show(operationError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else if (err.InnerException is NotDownloadedException notDownloadedError)
                    {
                        MessageBox.Show(notDownloadedError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else throw;
                }
            }
        }

        private void delete(string messageId)
        {
            // Unknown ids are ignored. The one-item list is shared by the delete permission check
            // and the undo record, so both work on the same collection.
            if (messages.TryGetValue(messageId, out MailInfo info))
            {
                var list = new List<MailItem> { info.MailItem };
                // A message without a stored mail item, or one that AllowDeleteMails refuses, is
                // left untouched.
                if (info.MailItem == null || !UIUtils.AllowDeleteMails(list, false))
                    return;

                FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, new Action<CancellationToken>(cancellationToken =>
                {
                    // The undo record is registered before the move to trash, inside the same long
                    // operation.
                    UndoManager.UndoManager.Instance.SetUndoOperation(new MailUndoOperation(list));
                    info.MailItem.Folder.MailItems.MoveToTrash(info.MailItem, cancellationToken);
                }));
            }
        }

        /// <summary>
        /// Prints the single message with the print dialog shown; printPreview below differs only
        /// in opening the preview instead.
        /// </summary>
        private void print(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                Print(info.Mail, true, false);
        }

        private void printPreview(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                Print(info.Mail, true, true);
        }

        /// <summary>
        /// This handler and the forward handlers below wrap the one message in a list and pass the
        /// matching action type to PerformMailAction, with the parent form as owner.
        /// </summary>
        private void reply(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                CommonOperations.PerformMailAction(new List<IMail> { info.Mail }, global::RenriVel.UI.Mail.CommonOperations.MailActionType.Reply, ParentForm);
        }

        private void replyAll(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                CommonOperations.PerformMailAction(new List<IMail> { info.Mail }, global::RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyAll, ParentForm);
        }

        private void forward(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                CommonOperations.PerformMailAction(new List<IMail> { info.Mail }, global::RenriVel.UI.Mail.CommonOperations.MailActionType.Forward, ParentForm);
        }

        private void forwardAsOriginal(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                CommonOperations.PerformMailAction(new List<IMail> { info.Mail }, global::RenriVel.UI.Mail.CommonOperations.MailActionType.ForwardAsOriginal, ParentForm);
        }

        private void forwardAsAttachment(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                CommonOperations.PerformMailAction(new List<IMail> { info.Mail }, global::RenriVel.UI.Mail.CommonOperations.MailActionType.ForwardAsAttachment, ParentForm);
        }

        /// <summary>
        /// Read state is the HasBeenRead bit of the stored item's flags. Setting or clearing it
        /// leaves the other flags unchanged, and messages without a mail item are skipped.
        /// </summary>
        private void markAsRead(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info) && info.MailItem != null)
                info.MailItem.Flags |= MailFlags.HasBeenRead;
        }

        private void markAsUnread(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info) && info.MailItem != null)
                info.MailItem.Flags &= ~MailFlags.HasBeenRead;
        }

        /// <summary>
        /// The source and header views are shown as non-modal windows built from the parsed mail.
        /// </summary>
        private void viewSource(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                formSource.CreateMailSourceView(info.Mail).Show();
        }

        private void viewHeader(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                formSource.CreateMailHeaderView(info.Mail).Show();
        }

        /// <summary>
        /// The flag is inverted on each call, so the same command both sets and clears the
        /// follow-up mark.
        /// </summary>
        private void followUp(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info) && info.MailItem != null)
                info.MailItem.Flagged = !info.MailItem.Flagged;
        }

        /// <summary>
        /// Uses the default calendar folder of the mail's account. When none exists, the command
        /// does nothing.
        /// </summary>
        private void createMeeting(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
            {
                var folder = UIUtils.GetDefaultFolderCalendar(AccountUtils.GetMailAccount(info.Mail));
                if (folder != null)
                    formEvent.ShowEventForm(folder, info.Mail);
            }
        }

        /// <summary>
        /// Uses the default task folder of the mail's account. When none exists, the command does
        /// nothing.
        /// </summary>
        private void createTask(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
            {
                var folder = UIUtils.GetDefaultFolderTask(AccountUtils.GetMailAccount(info.Mail));
                if (folder != null)
                    formTask.ShowTaskForm(folder, info.Mail);
            }
        }

        /// <summary>
        /// The save dialog is owned by DialogOwner, or by the containing form when none is set.
        /// </summary>
        private void saveas(string messageId)
        {
            if (messages.TryGetValue(messageId, out MailInfo info))
                global::RenriVel.UI.Mail.CommonOperations.SaveAs(GetDialogOwner(), info.Mail);
        }

        /// <summary>
        /// Builds one expandByMessageId call for each mail found in this view. Mails without a
        /// message id here are skipped, and an empty list yields an empty script.
        /// </summary>
        public void ExpandMails(IEnumerable<IMail> mails)
        {
            var ScriptAction = new ScriptActionDelegate(() =>
            {
                StringBuilder sb = new StringBuilder();

                foreach (IMail mail in mails)
                {
                    string messageId = findMessageIdByMail(mail);

                    if (!String.IsNullOrEmpty(messageId))
                        sb.AppendFormat("expandByMessageId('{0}', false); ", messageId);
                }

                return sb.ToString();
            });

            // Before the HTML has loaded, the action is queued to run after loading; otherwise it
            // is executed at once.
            if (!htmlLoaded)
            {
                afterLoadScriptActions.Add(ScriptAction);
            }
            else
            {
                webBrowser.ExecuteJavaScript(ScriptAction());
            }
        }

        /// <summary>
        /// The text is stored as the after-load search action so it is applied again when the page
        /// next loads. Empty or null text clears the stored action.
        /// </summary>
        public void HighlightText(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                var ScriptAction = new ScriptActionDelegate(() =>
                {
                    return text;
                });

                afterLoadSearchTextAction = ScriptAction;
            }
            else
                afterLoadSearchTextAction = null;

            // Only non-main frames receive the call, and the typeof guard skips frames that do not
            // define getHighlightor. Null text is sent as an empty string.
            if (htmlLoaded && webBrowser.Browser != null)
            {
                foreach (long frameId in webBrowser.Browser.GetFrameIdentifiers())
                {
                    var frame = webBrowser.Browser.GetFrame(frameId);
                    if (frame != null && !frame.IsMain)
                        webBrowser.ExecuteJavaScript(
                            $"if (typeof(getHighlightor) !== 'undefined') getHighlightor().apply(\"{CefWebBrowserEx.FormatStringForJS(text ?? String.Empty)}\")", frame);
                }
            }
        }

        //Search result dialog requests controlMessageDetail to scroll to the specific mail. 
        public void ScrollToMail(IMail mail)
        {
            // The message id is resolved when the script is built. A mail not present in this view
            // gives an empty script.
            var ScriptAction = new ScriptActionDelegate(() =>
            {
                string messageId = findMessageIdByMail(mail);

                if (!String.IsNullOrEmpty(messageId))
                    return $"scrollToMail('{messageId}'); ";

                return "";
            });

            // A null mail is ignored entirely, whether or not the page has loaded.
            if (mail != null)
            {
                if (!htmlLoaded)
                {
                    afterLoadScriptActions.Add(ScriptAction);
                }
                else
                {
                    webBrowser.ExecuteJavaScript(ScriptAction());
                }
            }
        }

        //User changed the auto-mark-as-read interval.
        public void UpdateMarkInterval()
        {
            // The setting is read in seconds with a default of 5 and converted to milliseconds, so
            // 5 gives 5000. A value of zero or below stops the timer instead of starting it.
            markAsReadInterval = Program.Settings.GetValue("MarkInterval", 5) * 1000;
            if (markAsReadInterval <= 0)
            {
                timerMarkRead.Stop();
            }
            else
            {
                startMarkTimer();
            }

            // This runs after either branch, once the timer reflects the new interval.
            proceedMarkAsRead();
        }

        /// <summary>
        /// Prints the mails of the current view as one batch; nothing happens when no mails are
        /// loaded.
        /// </summary>
        public void Print(bool showUi, bool printPreview)
        {
            if (currentMails != null)
                MailPrinter.PrintMultiple(this, currentMails.Select(m => m.Mail).ToList(), showUi, printPreview);
        }

        /// <summary>
        /// Used by the per-message print commands. It does nothing while currentMails is null.
        /// </summary>
        private void Print(IMail mail, bool showUi, bool printPreview)
        {
            if (currentMails != null)
                MailPrinter.Print(this, mail, showUi, printPreview);
        }

        /// <summary>
        /// True when either a single mail or a conversation is shown.
        /// </summary>
        public bool CanPrint => currentMail != null || currentConversation != null;

        /// <summary>
        /// Opens a modal find dialog wired to the browser's built-in search. The Find arguments are
        /// id 0, the text, the direction, match case, and whether to continue a previous search. A
        /// changed text starts a new forward search, while Next and Previous continue forward or
        /// backward.
        /// </summary>
        public void Find()
        {
            using (var form = new FormWebBrowserSearch())
            {
                form.SearchChanged += (sender, e) => { webBrowser.Browser.GetHost().Find(0, form.SearchText, true, form.MatchCase, false); };
                form.NextClick += (sender, e) => { webBrowser.Browser.GetHost().Find(0, form.SearchText, true, form.MatchCase, true); };
                form.PreviousClick += (sender, e) => { webBrowser.Browser.GetHost().Find(0, form.SearchText, false, form.MatchCase, true); };

                form.ShowDialog();
            }

            // After the dialog closes, the search is ended and its selection cleared.
            webBrowser.Browser.GetHost().StopFinding(true);
        }

        /// <summary>
        /// sender is the S/MIME info whose state changed. Every message whose decoder holds that
        /// same instance is refreshed at its own position in the page.
        /// </summary>
        private void sMimeInfo_StateChanged(object sender, EventArgs e)
        {
            foreach (var pair in messages)
            {
                //Refresh the sMime view at the single item position
                if (pair.Value.Mail is SMimeDecoder decoder && decoder.SMimeInfo == sender)
                {
                    refreshSMimeInfo(decoder, pair.Key);
                }   
            }
        }

        //After the headers are downloaded, the date header may not be available at first yet available after whole mimestructure is downloaded.
        private void headerCallback(IAsyncResult result)
        {
            // AsyncState is an object array of the mail item, the cookie and the message id, in
            // that order.
            var args = (object[]) result.AsyncState;
            var mailItem = args[0] as MailItem;
            var cookie = args[1];
            var messageId = (string) args[2];

            try
            {
                if (mailItem.Headers != null)
                {
                    // A cookie mismatch means another mail was loaded after the request started,
                    // so no banner is added for this one.
                    if (currentCookie != cookie)
                        return;
                    
                    // A read receipt is considered only when the mail has not been replied to,
                    // carries a Disposition-Notification-To header, and that header parses as an
                    // address.
                    if (!mailItem.Flags.HasFlag(MailFlags.RepliedTo) && mailItem.Headers.TryGetValue("disposition-notification-to", out string readValue) && MailAddress.TryParse(readValue, out MailAddress mailFrom))
                    {
                        // With mode 1 the receipt is sent at once without asking, and mode 2, the
                        // default, shows a receipt banner in the message. Any other value does
                        // nothing.
                        int returningConfirmationRequest =
                            Program.Settings.GetValue("ReturningRequestMode", 2);

                        bool sendManually = false;

                        //Do not show notification to send read confirmation for exchange accounts (the server sends confirmation by itself). 
                        if (!(mailItem.Folder.Account is ExchangeAccount))
                        {
                            //Always automatic, silently.
                            if (returningConfirmationRequest == 1)
                            {
                                sendManually = true;
                            }
                            else if (returningConfirmationRequest ==
                                     2) // show notification and a option to send approval
                            {
                                webBrowser.ExecuteJavaScript(
                                    String.Format("showAdditionalInfo('{0}', 'info_receipt');", messageId));
                            }
                            
                            if (sendManually)
                                sendReadReceipt(mailItem);
                        }
                    }

                    // A List-Unsubscribe header of any value shows the unsubscribe banner.
                    if (mailItem.Headers.TryGetValue("List-Unsubscribe", out string unsubscribe))
                    {
                        webBrowser.ExecuteJavaScript(String.Format("showAdditionalInfo('{0}', 'info_unsubscribe');",
                            messageId));
                    }
                }
            }
            catch (NotDownloadedException)
            {
                //NOTE This may happen if mail belongs to specialfolder and queueuser deletes its account.
            }
        }

        /// <summary>
        /// Accepts image parts of the listed subtypes, or octet-stream parts whose file extension
        /// is a listed image extension, compared without case. For example, "photo.JPG" sent as
        /// application/octet-stream counts, while image/tiff does not.
        /// </summary>
        private bool isImage(Attachment attachment)
        {
            if (attachment.MimePart.ContentType.Type == "image")
            {
                return attachment.MimePart.ContentType.Subtype == "jpeg" ||
                       attachment.MimePart.ContentType.Subtype == "png" ||
                       attachment.MimePart.ContentType.Subtype == "gif" ||
                       attachment.MimePart.ContentType.Subtype == "bmp" ||
                       attachment.MimePart.ContentType.Subtype == "x-win-bitmap" ||
                       attachment.MimePart.ContentType.Subtype == "x-windows-bmp" ||
                       attachment.MimePart.ContentType.Subtype == "ms-bmp" ||
                       attachment.MimePart.ContentType.Subtype == "x-ms-bmp" ||
                       attachment.MimePart.ContentType.Subtype == "x-bmp";
            }

            if (attachment.MimePart.ContentType.MediaType == "application/octet-stream")
            {
                string extension = Path.GetExtension(attachment.FileName);
                return extension.Equals(".jpg", StringComparison.OrdinalIgnoreCase) ||
                       extension.Equals(".jpeg", StringComparison.OrdinalIgnoreCase) ||
                       extension.Equals(".png", StringComparison.OrdinalIgnoreCase) ||
                       extension.Equals(".gif", StringComparison.OrdinalIgnoreCase) ||
                       extension.Equals(".bmp", StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        //Call added script functions for attachment rendered images resizing
        private void AddImagesToHtmlDocument(MailView view, CefFrame frame)
        {
            // The counter advances for every attachment, inline ones included, so the number sent
            // to the page is the attachment's position in view.Attachments. With an inline png, a
            // pdf and a jpg, only addAttachmentImage('2') is emitted.
            int attachmentNumber = 0;
            StringBuilder script = new StringBuilder();
            foreach (Attachment att in view.Attachments)
            {
                if (att.MimePart.ContentDisposition == null || !att.MimePart.ContentDisposition.Inline) //Only visible attachments
                {
                    //Can be added to attachment rendering this too
                    if (isImage(att))
                    {
                        script.AppendFormat("addAttachmentImage('{0}'); ", attachmentNumber);
                    }
                }

                attachmentNumber++;
            }
            
            // The resize button URLs are set only when at least one image was found; otherwise no
            // script is sent.
            if (script.Length > 0)
            {
                script.AppendFormat("resizeUpUrl = '{0}'; ", MailImageCache.GetImageUrl("resize_up"));
                script.AppendFormat("resizeDownUrl = '{0}'; ", MailImageCache.GetImageUrl("resize_down"));
                webBrowser.ExecuteJavaScript(script.ToString(), frame);
            }
        }
        /* Parent form has been restored from the minimized state */
        private void ParentForm_Layout(object sender, LayoutEventArgs e)
        {
            // Only the change out of the minimized state updates the page. The flag is cleared so
            // that later layout events do not repeat the update.
            if (parentFormWasMinimized && parentForm.WindowState != FormWindowState.Minimized)
            {
                parentFormWasMinimized = false;

                WebBrowser.ExecuteJavaScript("windowIsMinimized = false; resize(); ");
            }
        }

        /// <summary>
        /// An explicitly set DialogOwner takes precedence over the containing form.
        /// </summary>
        private IWin32Window GetDialogOwner()
        {
            return DialogOwner ?? FindForm();
        }

        //Adds the iMIP HTML user interface
        private void AddImipDetailsToHtmlDocument(MailItem mailItem, CefFrame frame)
        {
            // This is a reference to the cookie so we can verify we're still working on the same mail item when our
            // background threads are finished
            object cookie = currentCookie;
            // Use a background thread to parse the iMIP message
            ThreadPool.QueueUserWorkItem((_) =>
            {
                // This try covers only the pool-thread work, the account lookup and the stream
                // reads. The UI-thread lambda runs later and is guarded by its own catch.
                try
                {
                    // Save a reference to the mail account
                    iMipMessageAccount = AccountUtils.GetMailAccount(mailItem) ?? Program.AccountManager.DefaultLocalAccount;

                    // iMipMessageAccount and iTipMessages are fields that HandleImipUserAction
                    // reads later, and each call replaces the dictionary. When no account is
                    // found, the parts are not prefetched and the dictionary is not replaced.
                    if (iMipMessageAccount != null)
                    {
                        // Create the dictionary we're going to save the iTIP messages to
                        iTipMessages = new Dictionary<string, ItipMessage>();

                        // Download the message parts into cache so when we do the actual processing in UI thread
                        // we don't have to go through potential IO operation and block the UI thread
                        foreach (IMimePart mimePart in FindImipParts(mailItem.MimeStructure))
                        {
                            using (Stream partStream = mimePart.ContentStream)
                            {
                                // Each part stream is read to its end in 8192-byte chunks, and the
                                // data is discarded.
                                var buffer = new byte[8192];
                                while (partStream.Read(buffer, 0, 8192) != 0);
                            }
                        }
                    }

                    // Process the data in UI thread
                    Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
                    {
                        try
                        {
                            // Bail out if the mail isn't current anymore
                            if (currentCookie != cookie || frame.Url == "about:blank")
                                return;

                            // On the UI thread the parts are walked again, and only those that
                            // IsImipByContent accepts are parsed.
                            foreach (IMimePart mimePart in FindImipParts(mailItem.MimeStructure))
                            {
                                if (ImipProcessor.IsImipByContent(mimePart))
                                {
                                    // Parsing can take time, so the cookie and blank-page check is
                                    // repeated after it and before the page is changed.
                                    IEnumerable<ItipMessage> itipMessages =
                                        ImipProcessor.ProcessMessage(mimePart, mailItem, iMipMessageAccount);

                                    // Bail out if the mail isn't current anymore
                                    if (currentCookie != cookie || frame.Url == "about:blank")
                                        return;

                                    // Add the iMIP stylesheet
                                    var ss = ImipUserInterface.GetHTMLUserInterfaceStylesheet();
                                    // The stylesheet is inserted once for each iMIP part found,
                                    // before that part's interface elements.
                                    webBrowser.InsertNewStyle(ss, frame);

                                    // Add an interface element for each iTIP message we parsed
                                    foreach (ItipMessage itipMessage in itipMessages)
                                    {
                                        // Save the iTIP message to dictionary
                                        iTipMessages[itipMessage.Uid.ToLower()] = itipMessage;

                                        //Add the iMIP user interface to the HTML document
                                        var js = $"var newEl = document.createElement('div'); " +
                                                 $"newEl.innerHTML = \"{CefWebBrowserEx.FormatStringForJS(ImipUserInterface.CreateHTMLUserInterface(itipMessage))}\"; " +
                                                 $"document.body.appendChild(newEl);";
                                        // Each message's interface markup is escaped for a
                                        // JavaScript string and appended in a new div at the end
                                        // of the frame's body. The lowercased UID key above is
                                        // what HandleImipUserAction looks up.
                                        webBrowser.ExecuteJavaScript(js, frame);
                                    }
                                }
                            }

                            // Runs in the main frame, so the page recalculates its layout after
                            // the additions; the guard skips pages without resize.
                            webBrowser.ExecuteJavaScript("if (typeof(resize) !== 'undefined') resize();");
                        }
                        catch (Exception err)
                        {
                            // Run the HResult and NullReferenceExceptions past err reporter too, to find the cause.
                            if (err is OperationException || err is ItipException || err is IOException ||
                                err is FormatException)
                            {
                                // Expected processing errors are shown as a warning with their
                                // message. COM and null-reference errors go to the error reporter
                                // without a message box, and any other error is rethrown.
                                MessageBox.Show(
                                    String.Format(Resources.UI.Controls_base.FollowingProblemOccurredWhenProcessing,
                                        err.Message), Resources.UI.Controls_base.ImipError, MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            }
                            else if (err is InvalidComObjectException || err is NullReferenceException)
                            {
                                var reporter = new ErrorReporter(err, false, true);
                                reporter.Report();
                            }
                            else throw;
                        }
                    }));
                }
                catch (NotDownloadedException) // Happens if mail is part of a special folder and user deletes account
                {
                }
                catch (IOException)
                {
                    // We failed to get the streams: no problem.
                }
            });
        }

        //Find all iMIP message parts from a MIME structure
        private IEnumerable<IMimePart> FindImipParts(IMimePart rootPart)
        {
            // The root is yielded first, so the walk returns every part and not only iMIP ones;
            // callers filter with IsImipByContent.
            yield return rootPart;

            // Multipart parts with children are searched depth-first in child order. Signed,
            // encrypted or embedded-message parts that reach the else branch add only their first
            // child, which is not searched further.
            if (rootPart.ContentType.Type == "multipart" && rootPart.Children != null)
            {
                foreach (IMimePart child in rootPart.Children)
                {
                    foreach (IMimePart grandChild in FindImipParts(child))
                        yield return grandChild;
                }
            }
            else if (rootPart.ContentType == MediaType.MultipartSigned ||
                     rootPart.ContentType == MediaType.MultipartEncrypted ||
                     rootPart.ContentType == MediaType.MessageRfc822)
                yield return rootPart.Children.First();
        }

        /// <summary>
        /// Segments[1] holds the iTIP UID from the action address. It is unescaped and lowercased
        /// to match the dictionary keys, and unknown UIDs are ignored. After the action, the
        /// message is reloaded so the interface shows the updated state.
        /// </summary>
        private void HandleImipUserAction(Uri address)
        {
            try
            {
                // Find the iTIP message by the message UID
                if (iTipMessages.TryGetValue(Uri.UnescapeDataString(address.Segments[1]).ToLower(), out ItipMessage itipMessage))
                {
                    // let the user update the calendar with the information
                    ImipUserInterface.ProcessUserInterfaceAction(itipMessage, address.OriginalString, currentMail,
                        iMipMessageAccount);

                    // Refresh iMIP HTML user interfaces so changes we just made will be visible
                    loadMessage();
                }
            }
            catch (Exception err)
            {
                // Run the error message past err reporter, since we don't know what users value as a HResult errors.
                var reporter = new ErrorReporter(err, false, true);
                // Every failure is sent to the error reporter and also shown to the user as a
                // warning.
                reporter.Report();
                MessageBox.Show(String.Format(Resources.UI.Controls_base.FollowingProblemOccurredWhenProcessing, err.Message),
                    Resources.UI.Controls_base.ImipError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// A null FrameUrl marks the address field, which gets the address menu. Any other frame
        /// gets the page context menu.
        /// </summary>
        private void webBrowser_BeforeContextMenuOpen(object sender, BeforeContextMenuOpenEventArgs e)
        {
            // Close the balloon and reset context menu params
            balloonManager.HideBalloon();
            contextMenuParams = null;

            // If it's the address field, show the address menu, otherwise show the browser context menu
            if (e.Params.FrameUrl == null)
            {
                webBrowser.ContextMenuStrip = menuAddress;

                // If there's no link, only Address_Copy and Address_SelectAll are shown
                bool hasLink = !String.IsNullOrEmpty(e.Params.LinkUrl);

                // Copy and Select All are shown only when there is no link, and every other
                // address item only when there is one.
                foreach(ToolStripItem item in menuAddress.Items)
                {
                    if (item.Equals(menuItem_Address_Copy) || item.Equals(menuItem_Address_SelectAll)) 
                        item.Visible = !hasLink;
                    else
                        item.Visible = hasLink;
                }
                
                if (hasLink)
                {
                    //Remove all previous contact im items
                    var contactIMItems = new List<ToolStripItem>();
                    // Contact IM items from an earlier opening carry a ContactIMTag and are
                    // removed first, so they do not accumulate.
                    foreach (ToolStripItem item in menuAddress.Items)
                    {
                        if (item.Tag != null && item is ToolStripMenuItem && item.Tag is ContextMenuBuilder.ContactIMTag)
                        {
                            contactIMItems.Add(item);
                        }
                    }
                    foreach (ToolStripItem item in contactIMItems)
                    {
                        menuAddress.Items.Remove(item);
                    }

                    // Link address without the leading "mailto:".
                    string emailAddress = e.Params.LinkUrl.Substring(7);

                    //Find the contact by the email address and show the matching IM items if there are any
                    var foundContact = findContact(emailAddress);
                    if (foundContact != null && foundContact.InstantMessengers.Count > 0)
                    {
                        // The builder inserts IM items from position 2 and advances index past
                        // each one. The second separator shows only when index moved beyond 2,
                        // meaning at least one item was inserted.
                        var index = 2; //Starting position after references in contextmenus
                        new ContextMenuBuilder()
                                {
                                    FocusedContact = foundContact
                                }
                                .CreateIMContextMenu(foundContact, menuAddress.Items, null, ref index);

                        menuItem_Address_Separator2.Visible = index > 2;
                    }
                    else
                    {
                        menuItem_Address_Separator2.Visible = false;
                    }
                    
                    // The address is kept in the menu's Tag so the address menu commands can read
                    // it.
                    menuAddress.Tag = emailAddress;
                }
            }
            else
            {
                webBrowser.ContextMenuStrip = menuContext;

                // Without a document, Select All and Copy are disabled and Find is hidden.
                if (webBrowser.Browser.HasDocument)
                {
                    // The parameters are kept for the menu commands; they were reset to null at
                    // the start of this opening.
                    contextMenuParams = e.Params;

                    // Always enable to allow canceling loading if it's taking too long
                    menuItem_Context_SelectAll.Enabled = true;
                    // Disable when nothing is selected
                    menuItem_Context_Copy.Enabled = e.Params.EditState.HasFlag(CefContextMenuEditStateFlags.CanCopy);
                    // Only display the image menu items if the context menu is opened for an image
                    menuItem_Context_CopyImageToClipboard.Visible = menuItem_Context_SaveImageAs.Visible =
                        e.Params.HasImageContents && e.Params.SourceUrl != null;

                    var isMail = false;
                    var linkUrl = e.Params.UnfilteredLinkUrl;
                    if (!String.IsNullOrEmpty(linkUrl))
                    {
                        // The mailto prefix is stripped without case. The rest must parse as a
                        // display address list for Add to Contacts and its separator to appear.
                        if (linkUrl.StartsWith("mailto:", StringComparison.CurrentCultureIgnoreCase))
                            linkUrl = linkUrl.Substring(7);

                        if (MailAddressCollection.TryParseFromDisplay(linkUrl, out MailAddressCollection addresses))
                            isMail = true;
                    }

                    menuItem_Context_AddToContacts.Visible = menuItem_Context_Separator1.Visible = isMail;
                    // Only display the link menu item if the context was opened for a url
                    menuItem_Context_CopyLinkAddress.Visible = !String.IsNullOrEmpty(e.Params.LinkUrl);
                    // Only display the separator if some of the menu items are displayed
                    menuItem_Context_Separator2.Visible = menuItem_Context_CopyLinkAddress.Available ||
                                                          menuItem_Context_CopyImageToClipboard.Available;
                    menuItem_Context_Find.Visible = true;
                }
                else
                {
                    menuItem_Context_SelectAll.Enabled = false;
                    menuItem_Context_Copy.Enabled = false;

                    menuItem_Context_Find.Visible = false;
                }
            }
        }
    }
}
