/*
 * Handles the requests that the embedded Chromium page sends to this control, and filters what
 * that page may navigate to or load. Attachment, action and header menus, drag-and-drop, image
 * resizing and expanding or collapsing a message are all routed through the shared messages
 * dictionary, which maps a message id to its MailInfo. BeforeBrowse lets only about: and msg:
 * navigations stay in the browser and sends every other scheme to the shell, a confirmation dialog
 * or an internal action. BeforeResourceLoad blocks remote content unless it is allowed and records
 * each blocked URL on the message. Marking as read can be delayed: mailsToMarkAsRead stores when
 * each mail was first seen, and startMarkTimer and proceedMarkAsRead keep timerMarkRead set to the
 * next mail that falls due.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Net;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Snippet;
using RenriVel.Storage.Views;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Categories;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Folders;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.VObject;
using MessageBox = RenriVel.Common.UI.MessageBox;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls
{
    public partial class controlMessageDetail : UserControl, IUIDispatcher, ICategoryGroupEditable
    {
        #region JS action implementations

        /// <summary>
        /// Argument 1 holds the attachment id string, and arguments 2 to 6 hold the element's x, y,
        /// width and height and the number of selected attachments. Argument 0 is not read here.
        /// The menu is rebuilt from scratch on every call.
        /// </summary>
        private void OnAttachmentContextMenu(Xilium.CefGlue.CefProcessMessage message)
        {
            // Any open balloon is closed so it does not stay on screen over the menu.
            balloonManager.HideBalloon();

            String attachmentIds = message.Arguments.GetString(1);
            Int32 x = (int)message.Arguments.GetDouble(2);
            Int32 y = (int)message.Arguments.GetDouble(3);
            Int32 width = (int)message.Arguments.GetDouble(4);
            Int32 height = (int)message.Arguments.GetDouble(5);
            Int32 count = (int)message.Arguments.GetDouble(6);

            // The message id is the part of the string before the first '/'; for example "abc/2"
            // gives "abc". If there is no slash, or the string starts with one, the whole string
            // is used as the id.
            int separator = attachmentIds.IndexOf('/');
            string messageId = attachmentIds;
            if (separator > 0)
            {
                messageId = attachmentIds.Substring(0, separator);
            }

            // The id is stored on the menu so the chosen item can be tied back to a message.
            menuAttachment.Tag = messageId;

            // Layout is suspended while the items are cleared and added again, so the menu redraws
            // once at ResumeLayout.
            menuAttachment.SuspendLayout();
            menuAttachment.Items.Clear();

            MailInfo info;
            // info stays null when the id is unknown. In that case the Remove entry is simply left
            // out.
            messages.TryGetValue(messageId, out info);

            // Entries for the selected attachments appear only when the page reports at least one
            // of them. The open label is singular when count is exactly 1 and plural otherwise.
            if (!String.IsNullOrEmpty(attachmentIds) && count > 0)
            {
                menuAttachment.Items.Add((count == 1 ? Resources.UI.Controls_base.OpenAttachment : Resources.UI.Controls_base.OpenAttachments), null, menuItemOpenAttachments_Click);
                menuAttachment.Items.Add(Resources.UI.Controls_base.SaveAs, null, menuItemSaveAttachments_Click);
                menuAttachment.Items.Add(Resources.UI.Controls_base.Copy, null, menuItemCopyAttachments_Click);
                // Remove is offered only for a known message that is not read-only.
                if (info != null && !info.ReadOnly)
                {
                    menuAttachment.Items.Add(Resources.UI.Controls_base.Remove, null, menuItemRemove_Click);
                }
                // The "-" text adds a separator between the selection entries and the entries
                // below it.
                menuAttachment.Items.Add("-");
            }
            // These three entries are added in every case, even when nothing is selected.
            menuAttachment.Items.Add(Resources.UI.Controls_base.SelectAll, null, menuItemSelectAll_Click);
            menuAttachment.Items.Add(Resources.UI.Controls_base.SaveAllAttachments, null, menuItemSaveAllAttachments_Click);
            menuAttachment.Items.Add(Resources.UI.Controls_base.OpenAllAttachments, null, menuItemOpenAllAttachments_Click);
            menuAttachment.ResumeLayout();

            // A zero width or height means the page sent no element box, so the menu opens at the
            // mouse. Otherwise it opens under the element's bottom edge (y + height), with the
            // page coordinates passed through Scale to get control pixels.
            if (height == 0 || width == 0)
            {
                menuAttachment.Show(Control.MousePosition);
            }
            else
            {
                menuAttachment.Show(webBrowser, new Point(DisplaySettingsManager.Instance.Scale(x), DisplaySettingsManager.Instance.Scale(y + height)));
            }
        }

        /// <summary>
        /// Builds a drag data object from the attachments named in argument 1 and starts a copy
        /// drag from this control.
        /// </summary>
        private void OnAttachmentDragStart(Xilium.CefGlue.CefProcessMessage message)
        {
            balloonManager.HideBalloon();

            String attachmentIds = message.Arguments.GetString(1);

            MailAttachmentDataObject data = new MailAttachmentDataObject(getAttachmentsFromAttachmentIds(attachmentIds));
            // DoDragDrop blocks till drag and drop operation is finished
            DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.All);
        }

        /// <summary>
        /// OnInsertedImageLoaded and OnImageResized both ignore the message arguments and only call
        /// the page's resize function. The typeof guard skips the call when the loaded page does
        /// not define resize.
        /// </summary>
        private void OnInsertedImageLoaded(Xilium.CefGlue.CefProcessMessage message)
        {
            // This method is called when at least one inserted image has been loaded
            webBrowser.ExecuteJavaScript("if (typeof(resize) !== 'undefined') resize();");
        }

        private void OnImageResized(Xilium.CefGlue.CefProcessMessage message)
        {
            // This method is called when the size of some inserted image is changed (due to window resize)
            webBrowser.ExecuteJavaScript("if (typeof(resize) !== 'undefined') resize();");
        }

        /// <summary>
        /// Reads the message id and the element's x, y and height (argument 4, the width, is not
        /// used) and opens the action menu just below that element.
        /// </summary>
        private void OnActionContextMenu(Xilium.CefGlue.CefProcessMessage message)
        {
            String messageId = message.Arguments.GetString(1);
            Int32 x = (int)message.Arguments.GetDouble(2);
            Int32 y = (int)message.Arguments.GetDouble(3);
            Int32 height = (int)message.Arguments.GetDouble(5);

            menuActions.Tag = messageId;
            menuActions.Show(webBrowser, new Point(DisplaySettingsManager.Instance.Scale(x), DisplaySettingsManager.Instance.Scale(y + height)));
        }

        /// <summary>
        /// Expanding a message counts as viewing it, but only once its content has loaded. Whether
        /// the mail is marked now, later or not at all is decided by markMailAsRead.
        /// </summary>
        private void OnMessageExpanded(Xilium.CefGlue.CefProcessMessage message)
        {
            String messageId = message.Arguments.GetString(1);

            MailInfo info;
            if (messages.TryGetValue(messageId, out info) && info.IsLoaded)
            {
                this.markMailAsRead(info.MailItem);
            }
        }

        /// <summary>
        /// Collapsing a message before its delay has run out drops it from the pending list, so it
        /// is not marked as read. proceedMarkAsRead is then run again so the timer is set for the
        /// mails still waiting.
        /// </summary>
        private void OnMessageCollapsed(Xilium.CefGlue.CefProcessMessage message)
        {
            String messageId = message.Arguments.GetString(1);

            MailInfo info;
            if (messages.TryGetValue(messageId, out info))
            {
                if (this.mailsToMarkAsRead.Remove(info.MailItem))
                {
                    this.proceedMarkAsRead();
                }
            }
        }

        /// <summary>
        /// Opens the action menu at the current mouse position, converted to the browser's client
        /// coordinates.
        /// </summary>
        private void OnHeaderContextMenu(Xilium.CefGlue.CefProcessMessage message)
        {
            String messageId = message.Arguments.GetString(1);

            menuActions.Tag = messageId;
            menuActions.Show(webBrowser, this.webBrowser.PointToClient(Control.MousePosition));
        }

        #endregion

        #region WebBrowser Events

        /// <summary>
        /// Every navigation is checked here. Only about: and msg: URLs may load inside the browser.
        /// All other URLs are cancelled and then either handed to the shell, confirmed with the
        /// user, or treated as internal commands.
        /// </summary>
        private void webBrowser_BeforeBrowse(object sender, RequestLoadEventArgs e)
        {
            string urlString = InternetProtocol.MsgProtocol.TranslateRequestUrl(e.Request);
            if (urlString.StartsWith("www", StringComparison.CurrentCultureIgnoreCase))
            {
                urlString = "http://" + urlString;
            }

            Uri uri;
            // If the URL cannot be parsed, the navigation is cancelled and nothing else happens.
            try
            {
                uri = new Uri(urlString);
            }
            catch
            {
                e.Cancel = true;
                return;
            }

            if (uri.Scheme == "about")
            {
                return;
            }

            if (uri.Scheme == "msg")
            {
                return;
            }

            // From here on the browser never navigates itself; each branch below decides what to
            // do outside it.
            e.Cancel = true;

            if (uri.Scheme == "http" || uri.Scheme == "https" || uri.Scheme == "ftp")
            {
                // The phishing warning is shown only for clicked links and only while
                // antiphishingShowWarning is set. The flag is cleared before the dialog opens, so
                // it is used up by one click. cancel is read right after SafeInvoke, so the user's
                // answer must already be set when that call returns.
                if (e.Request.TransitionType == Xilium.CefGlue.CefTransitionType.LinkClicked)
                {
                    if (this.antiphishingShowWarning)
                    {
                        this.antiphishingShowWarning = false;

                        bool cancel = false;
                        Marshalling.SafeInvoke(this, new MethodInvoker(delegate
                        {
                            if (MessageBox.Show(Resources.UI.Controls_base.YouAreTryingToNavigate, Resources.UI.Controls_base.LinkAddressDoesNotCorrespond, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            {
                                cancel = true;
                            }
                        }));

                        if (cancel)
                        {
                            return;
                        }
                    }
                }
                try
                {
                    // The shell opens the web address and shows its own error dialog on failure.
                    // Any SystemException from starting the process is ignored.
                    Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true, ErrorDialog = true });
                }
                catch (SystemException)
                {
                }
            }
            else if (uri.Scheme == "itip")
            {
                // Calendar invitation links are handled later on the UI thread, outside the
                // browser callback.
                Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
                {
                    this.HandleImipUserAction(uri);
                }));
            }
            else if (uri.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
            {
                Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
                {
                    string address = uri.OriginalString.Substring(7);
                    MailAccount account = null;
                    if (this.currentMailItem != null)
                    {
                        account = AccountUtils.GetMailAccount(this.currentMailItem);
                    }
                    try
                    {
                        // An InvalidOperationException from opening the compose form is ignored.
                        formSendMail.CreateNew(address, account).Show();
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }));
            }
            else if (uri.Scheme == "info" || uri.Scheme == "action")
            {
                // The path is split at its first '/' into an action and a message id. For example
                // "unsafe/abc" gives the action "unsafe" and the id "abc". With no slash, the
                // whole path is the action and the id is empty.
                int separator = uri.AbsolutePath.IndexOf('/');
                string action = separator >= 0 ? uri.AbsolutePath.Substring(0, separator) : uri.AbsolutePath;
                string messageId = separator > 0 ? uri.AbsolutePath.Substring(separator + 1) : String.Empty;

                MailInfo info;
                // info is null when the id is unknown or empty. Most cases below then do nothing.
                messages.TryGetValue(messageId, out info);

                switch (action)
                {
                    // Loads the blocked content once for this message, then hides the banner.
                    case "unsafe":
                    {
                        if (info != null)
                        {
                            this.showUnsafeContent(info.Mail, messageId);
                            this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_unsafe_content');", messageId));
                        }
                        break;
                    }
                    // Same as "unsafe", but goes through showUnsafeFromRecipient, which is passed
                    // the mail rather than only the id.
                    case "unsafe_always":
                    {
                        if (info != null)
                        {
                            this.showUnsafeFromRecipient(info.Mail, messageId);
                            this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_unsafe_content')", messageId));
                        }
                        break;
                    }
                    // The signature and encryption dialogs open only for mails that were decoded
                    // as S/MIME.
                    case "signed_by":
                    case "signature_warning":
                    {
                        if (info != null && info.Mail is SMimeDecoder)
                        {
                            FormSignatureInfo formInfo = new FormSignatureInfo(((SMimeDecoder)(info.Mail)).SMimeInfo.SignatureInfo);
                            formInfo.ShowDialog();
                        }
                        break;
                    }
                    case "encrypted":
                    case "encryption_warning":
                    {
                        if (info != null && info.Mail is SMimeDecoder)
                        {
                            FormEncryptionInfo formInfo = new FormEncryptionInfo(((SMimeDecoder)(info.Mail)).SMimeInfo.EncryptionInfo);
                            formInfo.ShowDialog();
                        }
                        break;
                    }
                    // The receipt banner is hidden first, then the receipt is queued.
                    case "receipt_send":
                    {
                        if (info != null && info.MailItem != null)
                        {
                            this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_receipt')", messageId));
                            this.sendReadReceipt(info.MailItem);
                        }
                        break;
                    }

                    // Dismissing sets ReadReceiptSent without sending anything, so the mail
                    // records the request as answered.
                    case "receipt_dismiss":
                    {
                        if (info != null && info.MailItem != null)
                        {
                            this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_receipt')", messageId));
                            info.MailItem.Flags |= MailFlags.ReadReceiptSent;
                        }
                        break;
                    }
                    case "unsubscribe":
                    {
                        if (info != null && info.MailItem != null)
                        {
                            this.unsubscribe(info.MailItem);
                        }
                        break;
                    }
                    case "download":
                    {
                        if (info != null && info.MailItem != null)
                        {
                            this.downloadMessage(info.MailItem, messageId);
                        }
                        break;
                    }
                    // A draft is opened again for editing. Any other mail starts a reply.
                    case "reply":
                    {
                        if (info.MailItem.IsDraft)
                        {
                            global::RenriVel.UI.Mail.CommonOperations.Open(this.ParentForm, info.MailItem);
                        }
                        else
                        {
                            CommonOperations.PerformMailAction(new List<IMail> { info.Mail }, global::RenriVel.UI.Mail.CommonOperations.MailActionType.Reply, this.ParentForm);
                        }
                        break;
                    }
                    // The target language defaults to the two-letter code of the UI culture. A
                    // saved action for the detected language can replace it when that action names
                    // a target; for example, detected "de" with a saved target "fr" translates
                    // into French. The banner is hidden even when nothing was translated.
                    case "translate_now":
                    {
                        if (!String.IsNullOrEmpty(info.DetectedLanguage))
                        {
                            Xilium.CefGlue.CefFrame frame = this.getFrameByMessageId(messageId);
                            if (frame != null)
                            {
                                string targetCulture = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                                foreach (TranslateDefaultActions.TranslateAction translateAction in TranslateDefaultActions.GetTranslateActions())
                                {
                                    if (translateAction.LanguageCode == info.DetectedLanguage)
                                    {
                                        if (!String.IsNullOrEmpty(translateAction.TargetLanguageCode))
                                        {
                                            targetCulture = translateAction.TargetLanguageCode;
                                        }

                                        break;
                                    }
                                }

                                this.translateFrameContent(frame, info.DetectedLanguage, targetCulture, messageId);
                            }
                        }
                        this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_translate');", messageId));
                        break;
                    }
                    // Saves a Never action for the detected language. The banner is hidden in
                    // every case.
                    case "translate_never":
                    {
                        if (!String.IsNullOrEmpty(info.DetectedLanguage))
                        {
                            TranslateDefaultActions.SetTranslateAction(info.DetectedLanguage, TranslateDefaultActions.TranslateActionType.Never);
                        }
                        this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_translate');", messageId));
                        break;
                    }
                    // Reloading the frame from its own URL brings back the untranslated content.
                    case "translate_original":
                    {
                        Xilium.CefGlue.CefFrame frame = this.getFrameByMessageId(messageId);
                        if (frame != null)
                        {
                            frame.LoadUrl(frame.Url);
                        }
                        this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_translated');", messageId));
                        break;
                    }
                }
            }
            else if (uri.Scheme == "file")
            {
                // A local file is opened only after the user confirms the warning.
                string fileName = uri.LocalPath;
                Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
                {
                    if (MessageBox.Show(string.Format(Resources.UI.Controls_base.YouAreTryingToOpenLocalFile, fileName), Resources.UI.Controls_base.OpeningDangerousLink, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        UIUtils.OpenFile(fileName);
                    }
                }));
            }
            else
            {
                // Any other scheme is treated as an unknown link and handed to the shell only
                // after confirmation.
                Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
                {
                    if (MessageBox.Show(string.Format(Resources.UI.Controls_base.YouAreTryingToOpenUnknownUrl, uri.OriginalString), Resources.UI.Controls_base.OpeningDangerousLink, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        UIUtils.OpenFile(uri.OriginalString);
                    }
                }));
            }
        }

        private void webBrowser_BeforeResourceLoad(object sender, RequestLoadEventArgs e)
        {
            string frameUrl = e.Frame.Url;
            if (frameUrl == "about:blank")
            {
                if (e.Request.Url.ToLower().StartsWith("msg://"))
                {
                    this.loadingFrameUrl = e.Request.Url;
                }
                else if (!String.IsNullOrEmpty(this.loadingFrameUrl))
                {
                    frameUrl = this.loadingFrameUrl;
                }
            }

            String absoluteUrl = InternetProtocol.MsgProtocol.CreateAbsoluteUrl(frameUrl, e.Request.Url);

            MailInfo info = null;
            if (!String.IsNullOrEmpty(frameUrl))
            {
                string messageId = this.getMessageIdFromUrl(frameUrl);
                messages.TryGetValue(messageId, out info);
            }

            // A cid: reference is removed from the message's LinkedResources; Substring(4) removes
            // "cid:", so "cid:img1" removes "img1". The request is then redirected to the absolute
            // URL.
            if (e.Request.Url.StartsWith("cid:", StringComparison.InvariantCultureIgnoreCase))
            {
                if (info != null)
                {
                    info.LinkedResources.Remove(e.Request.Url.Substring(4));
                }
                e.Request.Url = absoluteUrl;
                return;
            }
            else if (e.Request.Url.StartsWith("attachment:", StringComparison.InvariantCultureIgnoreCase))
            {
                e.Request.Url = absoluteUrl;
                return;
            }
            else if (absoluteUrl.StartsWith("msg://", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Reaching this point means an external resource was requested. The page is treated as
            // loaded and the curtain is hidden on the UI thread.
            this.htmlLoaded = true;

            Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
            {
                this.panelCurtain.Visible = false;
            }));

            // Requests are blocked by default. proceedState says whether a blocked URL should be
            // recorded; file: and unsafe-content requests clear it.
            e.Cancel = true;
            bool proceedState = true;

            // file: resources are always blocked and are not recorded.
            if (absoluteUrl.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                e.Cancel = true;
                proceedState = false;
            }
            else if (info != null && info.DisplayUnsafeContent)
            {
                e.Cancel = false;
                proceedState = false;
            }
            else if (absoluteUrl.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                e.Cancel = false;
            }
            else if (absoluteUrl.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                e.Cancel = false;
            }
            else if (absoluteUrl.StartsWith("http:") || absoluteUrl.StartsWith("https:"))
            {
                Uri uri;
                if (Uri.TryCreate(absoluteUrl, UriKind.Absolute, out uri))
                {
                    if (BrandingUtils.TrustedImageDomains.Contains(uri.Host))
                    {
                        e.Cancel = false;
                    }
                }
            }

            // update list of attempts
            if (e.Cancel)
            {
                if (proceedState && !String.IsNullOrEmpty(frameUrl) && info != null)
                {
                    if (!info.AttemptedURLs.Contains(absoluteUrl))
                    {
                        info.AttemptedURLs.Add(absoluteUrl);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Picks the pending mails whose wait time has reached markAsReadInterval milliseconds. For
        /// example, with 5000, a mail first seen 6 s ago is due and one seen 3 s ago keeps waiting.
        /// Due mails are removed whether or not AutoMarkAsRead lets them be flagged. They are
        /// removed after the loop because changing the dictionary during enumeration would throw.
        /// The timer is then set again for the remaining mails.
        /// </summary>
        private void proceedMarkAsRead()
        {
            List<MailItem> mailsToMark = new List<MailItem>();
            DateTime now = DateTime.Now;
            foreach (KeyValuePair<MailItem, DateTime> item in this.mailsToMarkAsRead)
            {
                if ((now - item.Value).TotalMilliseconds >= this.markAsReadInterval)
                {
                    mailsToMark.Add(item.Key);
                    try
                    {
                        if (this.AutoMarkAsRead)
                        {
                            item.Key.Flags |= MailFlags.HasBeenRead;
                        }
                    }
                    catch (System.ObjectDisposedException)
                    {
                    }
                }
            }
            foreach (MailItem mailItem in mailsToMark)
            {
                this.mailsToMarkAsRead.Remove(mailItem);
            }
            this.startMarkTimer();
        }

        /// <summary>
        /// Only unread mails are handled, and only while this control is visible. In a separate
        /// window the mail is marked at once when that setting allows it (the default is on).
        /// Otherwise marking needs both autoMarkAsRead and the MarkMessagesRead setting, and
        /// happens at once when MarkInterval is 0.
        /// </summary>
        private void markMailAsRead(MailItem mail)
        {
            try
            {
                if (mail != null && ((mail.Flags & MailFlags.HasBeenRead) == 0))
                {
                    if (this.Visible)
                    {
                        if (this.IsSeparateWindow && Program.Settings.GetValue<bool>("MarkMessagesReadSeparateWindow", true))
                        {
                            mail.Flags |= MailFlags.HasBeenRead;
                        }
                        else if (this.autoMarkAsRead && Program.Settings.GetValue<bool>("MarkMessagesRead", true))
                        {
                            if (Program.Settings.GetValue<int>("MarkInterval", 5) == 0)
                            {
                                mail.Flags |= MailFlags.HasBeenRead;
                            }
                            else
                            {
                                // Using the indexer means a mail that is already pending gets a
                                // new timestamp, which restarts its delay.
                                this.mailsToMarkAsRead[mail] = DateTime.Now;
                                this.startMarkTimer();
                            }
                        }
                    }
                }
            }
            catch (System.ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Finds the oldest pending timestamp and sets the timer for the time it still has to wait.
        /// For example, with an interval of 5000 and the oldest mail seen 3200 ms ago, the timer is
        /// set to 1800 ms. An empty list leaves the timer stopped.
        /// </summary>
        private void startMarkTimer()
        {
            DateTime min = DateTime.MaxValue;
            foreach (KeyValuePair<MailItem, DateTime> item in this.mailsToMarkAsRead)
            {
                if (item.Value < min)
                    min = item.Value;
            }
            this.timerMarkRead.Stop();
            if (min != DateTime.MaxValue)
            {
                int milliseconds = this.markAsReadInterval - (int)(DateTime.Now - min).TotalMilliseconds;
                // A Forms timer needs an interval of at least 1, so a mail that is already due is
                // processed straight away. That run removes the mail, which keeps this call and
                // proceedMarkAsRead from calling each other forever.
                if (milliseconds > 0)
                {
                    this.timerMarkRead.Interval = milliseconds;
                    this.timerMarkRead.Start();
                }
                else
                {
                    this.proceedMarkAsRead();
                }
            }
        }

        /// <summary>
        /// Uses the mail's own account, or the default local account when there is none. Outgoing
        /// mails get no receipt.
        /// </summary>
        private void sendReadReceipt(MailItem message)
        {
            MailAccount account = AccountUtils.GetMailAccount(message)
                                  ?? Program.AccountManager.DefaultLocalAccount;

            if ((message.Flags & MailFlags.Outgoing) == 0)
            {
                // The receipt text is filled with this account's address, the original date in
                // local time and the current time, both in "dd-MM-yyyy HH:mm:ss" with the
                // invariant culture, for example "03-07-2021 14:05:09".
                string format = global::RenriVel.Mail.Resources.Mail_base.ThisIsAReceiptForTheMailFullText;
                string recipient = account.MailConfiguration.EmailAddress.ToString();
                string origintationDate = message.Envelope.OriginationDate.ToLocalTime().ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                string sendDate = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                string body = string.Format(format, recipient, origintationDate, sendDate);

                // The receipt is marked ClientOnlyMessage and placed in the account's Outbox. It
                // is sent right away only when SendImmediately is on, which is the default.
                MailItem item = new MailItem(new ReceiptMail(message, account.MailConfiguration.EmailAddress, body), account.Configuration.ConfigurationUID, DateTime.UtcNow, null, null);
                item.Flags |= MailFlags.ClientOnlyMessage;
                account.GetSpecialFolder(SpecialFolderType.Outbox, true).MailItems.Add(item);
                if (Program.Settings.GetValue<bool>("SendImmediately", true))
                {
                    account.Send();
                }
            }

            // The flag is set whether or not a receipt was queued.
            message.Flags |= MailFlags.ReadReceiptSent;
        }

        /// <summary>
        /// Reads the List-Unsubscribe header and acts on the first mailto or http(s) URI. After
        /// that URI the loop stops, whatever the user answers. handled is set before the question
        /// is asked, so declining does not show the error. With no usable header or URI, an error
        /// dialog is shown.
        /// </summary>
        private void unsubscribe(MailItem message)
        {
            bool handled = false;

            string value;
            UriCollection uriCollection;
            if (message.Headers.TryGetValue("List-Unsubscribe", out value) && UriCollection.TryParse(value, out uriCollection))
            {
                foreach (Uri uri in uriCollection)
                {
                    if (uri.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
                    {
                        handled = true;
                        if (MessageBox.Show(this, string.Format(Resources.UI.Controls_base.UnsubscribeQuestion, message.Envelope.From.ToShortString()), Resources.UI.Controls_base.UnsubscribeFromList, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            MailAccount account = AccountUtils.GetMailAccount(message) ?? Program.AccountManager.DefaultLocalAccount;
                            try
                            {
                                // Substring(7) removes "mailto:". If the URI has no To address,
                                // nothing is sent and no error is shown.
                                MailtoUriParser parser = new MailtoUriParser(uri.AbsoluteUri.Substring(7));
                                if (string.IsNullOrEmpty(parser.To))
                                {
                                    break;
                                }

                                MailAddress from = account.MailConfiguration.EmailAddress;
                                // The unsubscribe mail has an empty plain-text UTF-8 body. It goes
                                // from the account's own address to the parsed To address, with
                                // the parsed subject or an empty one.
                                MailComposer.MimePart mimePart = new MailComposer.MimePart(Stream.Null) { ContentTransferEncoding = ContentTransferEncoding.SevenBit, MediaType = "text/plain", CharSet = "utf-8" };
                                MailItem item = new MailItem(new MailComposer(new MailEnvelope(DateTime.Now, parser.Subject ?? string.Empty, from, from, from, new MailAddressCollection(new MailAddress[] { MailAddress.Parse(parser.To) }), new MailAddressCollection(), new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(), new MessageId()), mimePart), account.Configuration.ConfigurationUID, DateTime.UtcNow, null, null);
                                account.GetSpecialFolder(SpecialFolderType.Outbox, true).MailItems.Add(item);

                                if (Program.Settings.GetValue<bool>("SendImmediately", true))
                                {
                                    account.Send();
                                }
                                break;
                            }
                            catch (UriFormatException)
                            {
                                break;
                            }
                        }
                        break;
                    }
                    // Web unsubscribe links are opened in the shell after confirmation. Start
                    // failures are ignored.
                    if (uri.Scheme.Equals("http", StringComparison.InvariantCultureIgnoreCase) || uri.Scheme.Equals("https", StringComparison.InvariantCultureIgnoreCase))
                    {
                        handled = true;
                        if (MessageBox.Show(this, string.Format(Resources.UI.Controls_base.UnsubscribeQuestion, message.Envelope.From.ToShortString()), Resources.UI.Controls_base.UnsubscribeFromList, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            try
                            {
                                Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true, ErrorDialog = true });
                            }
                            catch (SystemException)
                            {
                            }
                        }
                        break;
                    }
                }
            }

            if (!handled)
            {
                MessageBox.Show(this, Resources.UI.Controls_base.UnableToUnsubscribeDetail, Resources.UI.Controls_base.UnableToUnsubscribe, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Flags the mail as having no downloaded body, then tries to reconnect its account. On
        /// success both banners are hidden, the browser is blanked and the document is rebuilt. If
        /// there is no message, no account or no connection, the download banner is replaced by the
        /// "next time" banner.
        /// </summary>
        private void downloadMessage(MailItem message, string messageId)
        {
            if (message != null)
            {
                message.Flags |= MailFlags.BodyNotDownloaded;

                IAccount account = Program.AccountManager.GetAccountById(message.AccountId);
                if (account != null && AccountUtils.RestoreBrokenConnection(account))
                {
                    this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_download_message')", messageId));
                    this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_download_next_time')", messageId));
                    this.webBrowser.Load("about:blank");
                    this.refreshDocument();

                    return;
                }
            }

            this.webBrowser.ExecuteJavaScript(String.Format("hideAdditionalInfo('{0}', 'info_download_message')", messageId));
            this.webBrowser.ExecuteJavaScript(String.Format("showAdditionalInfo('{0}', 'info_download_next_time')", messageId));
        }

        /// <summary>
        /// Builds the script from getSMimeJS and runs it in the page.
        /// </summary>
        private void refreshSMimeInfo(SMimeDecoder mail, string messageId)
        {
            string js = getSMimeJS(mail, messageId);
            webBrowser.ExecuteJavaScript(js);
        }

        /// <summary>
        /// Acceptance is stored on the mail item itself when the mail is one. The list of blocked
        /// URLs is cleared because they are about to load. DisplayUnsafeContent makes
        /// BeforeResourceLoad allow every resource, and the message is reloaded through the page's
        /// reloadMessage function.
        /// </summary>
        private void showUnsafeContent(IMail mail, string messageId)
        {
            if (mail is MailItem)
            {
                ((MailItem)mail).Flags |= MailFlags.UnsafeContentAccepted;
            }

            MailInfo info;
            if (this.messages.TryGetValue(messageId, out info))
            {
                info.AttemptedURLs.Clear();
                info.DisplayUnsafeContent = true;
                this.webBrowser.ExecuteJavaScript(String.Format("reloadMessage('{0}');", messageId));
            }
        }
    }
}
