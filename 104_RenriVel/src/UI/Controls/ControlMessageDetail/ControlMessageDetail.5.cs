/*
 * Handles what the user does with the embedded Chromium view of a message. Link URLs coming from
 * browser messages are made absolute, and a link tooltip is placed along the bottom edge so that
 * it does not cover the hovered link. Images the page refers to can be copied or saved; when the
 * name has no extension, the image is decoded to find one. Each message's action buttons are
 * rebuilt by generating JavaScript from the configured button order. The context menu's Opening
 * handler stores contextMenuMailItem and sets item visibility, and the click handlers read
 * menuContext.Tag as the message id and contextMenuParams for the element under the cursor.
 */
using RenriVel.UI.Mail.ImageHandlers;
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Forms;
using RenriVel.Resources.UI;
using RenriVel.Common.UI;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application;
using RenriVel.Mail;
using RenriVel.UI.Attachments;
using RenriVel.UI.Rules;
using RenriVel.Utils;
using System.Collections.Generic;
using InternetProtocol;
using System.Text;
using Xilium.CefGlue;
using RenriVel.Utils.Text;
using System.ComponentModel;
using System.Linq;
using RenriVel.Contact;
using System.Threading;
using RenriVel.Schedule.Imip;
using RenriVel.HtmlOperations;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using MailFlags = RenriVel.Storage.MailFlags;
using RenriVel.UI.MailDetail;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
    /// <summary>
    /// Class representing view of mail message in a level of WinForms
    /// </summary>
    public partial class ControlMessageDetail : AutomationViewUserControl, RenriVel.Storage.Views.IUIDispatcher,
                                        RenriVel.UI.Categories.ICategoryGroupEditable, RenriVel.UI.MailDetail.IMailDetailView
    {
        /// <summary>
        /// Method extracts real absolute link Url from CefV8Value
        /// </summary>
        /// <param name="messageArguments">V8 value which should contain link Url</param>
        /// <param name="index">Index in <paramref name="messageArguments"/> of V8 value with Url</param>
        /// <returns>Extracted Url</returns>
        protected string ExtractLinkUrl(CefListValue messageArguments, int index)
        {
            // The Url is read from the message argument at the given index; a null or empty value
            // skips every step below and is returned as it is.
            string linkUrl = messageArguments.GetString(index);
            if (string.IsNullOrEmpty(linkUrl) == false)
            {
                linkUrl = linkUrl.Replace("\r", "").Replace("\n", "");
                // Relative links are resolved against the Url of the main frame currently shown,
                // so the result no longer depends on the page's own base.
                linkUrl = MsgProtocol.CreateAbsoluteUrl(webBrowser.Browser.GetMainFrame().EnsureNotNull().Url, linkUrl);
                if (Uri.TryCreate(linkUrl, UriKind.Absolute, out var linkUri) == true &&
                    linkUri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase) == true &&
                    string.IsNullOrEmpty(linkUri.LocalPath) == false)
                {
                    linkUrl = @"file://" + linkUri.LocalPath;
                }
            }
            return linkUrl;
        }

        /// <summary>
        /// An empty Url hides the tooltip. Otherwise the tooltip sits on the bottom edge, its width
        /// capped at the client width minus one, and it is narrowed or moved to the right side when
        /// it would overlap the link rectangle.
        /// </summary>
        protected virtual void ShowAntiphishingView(string linkUrl, Rectangle linkRect)
        {
            if (string.IsNullOrEmpty(linkUrl) == true)
            {
                antiphishingLinkView.Visible = false;
                return;
            }

            antiphishingLinkView.SetText(BaseTextHelpers.GetLinkDisplayText(linkUrl));
            // Setting Top to Height minus the tooltip height puts it flush with the bottom edge of
            // this control.
            antiphishingLinkView.Top = Height - antiphishingLinkView.Height;
            antiphishingLinkView.Width = Math.Min(antiphishingLinkView.Width, ClientSize.Width - 1);

            // check if the tooltip would obstruct the link
            Rectangle viewRectangle = new Rectangle(webBrowser.PointToClient(PointToScreen(new Point(1, antiphishingLinkView.Top))), antiphishingLinkView.Size);
            // The tooltip position at x=1 was converted from this control's coordinates into
            // webBrowser coordinates. Inflating by 10 on each side makes the rectangle 20 px
            // larger in each dimension, so a link within 10 px of the tooltip also counts as
            // covered.
            viewRectangle.Inflate(10, 10);
            bool isLeftPosition = true;
            if (linkRect.IntersectsWith(viewRectangle))
            {
                // A link that starts right of centre keeps the tooltip on the left, ending before
                // link.X but never narrower than half the client width. With width 800, tooltip
                // 700 and link X 500: min(700,500)=500, max(400,500)=500.
                if (linkRect.Left > ClientSize.Width / 2)
                {
                    antiphishingLinkView.Width = Math.Max(ClientSize.Width / 2, Math.Min(antiphishingLinkView.Width, linkRect.X));
                }
                else
                {
                    // A link left of centre moves the tooltip to the right side. With width 800,
                    // tooltip 700 and link Right 350: min(700,450)=450, max(400,450)=450.
                    isLeftPosition = false;
                    antiphishingLinkView.Width = Math.Max(ClientSize.Width / 2, Math.Min(antiphishingLinkView.Width, ClientSize.Width - linkRect.Right));
                }
            }

            if (isLeftPosition)
            {
                // The anchor matches the chosen side, so resizing the control keeps the tooltip
                // pinned to that bottom corner.
                antiphishingLinkView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                antiphishingLinkView.Left = webBrowser.Left;
            }
            else
            {
                antiphishingLinkView.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                // Left is set so that the tooltip's right edge lines up with this control's right
                // edge.
                antiphishingLinkView.Left = Width - antiphishingLinkView.Width;
            }

            antiphishingLinkView.Visible = true;
            // Bringing the tooltip to the front keeps it above the browser, which shares the same
            // parent area.
            antiphishingLinkView.BringToFront();
            antiphishingLinkView.Invalidate();
        }

        #region SaveImageToFile

        /// <summary>
        /// The target file is created or truncated first, and the handler's stream is then copied
        /// into it inside the progress dialog. Any exception in the delegate is stored in
        /// threadException and rethrown after the dialog closes, so a single catch shows the error
        /// box. Returns true on success and false after reporting the error.
        /// </summary>
        private bool SaveImageToFile(RenriVel.UI.Mail.ImageHandlers.IImageHandler imageHandler, string target)
        {
            Exception threadException;
            try
            {
                using (FileStream fs = File.Open(target, FileMode.Create, FileAccess.ReadWrite))
                {
                    // The delegate captures threadException, and the check after ShowDialog relies
                    // on it, so it must be null before the dialog starts.
                    threadException = null;
                    using (var formProgress = new formProgress(RenriVel.Resources.UI.Forms.Save, delegate(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs ea, CancellationToken token)
                           {
                               Stream imageStream = null;
                               try
                               {
                                   if ((imageStream = imageHandler.GetDataStream()) != null)
                                   {
                                       Utils.Utils.CopyStream(imageStream, fs, worker);
                                   }
                                   else
                                   {
                                       // A null data stream is treated as content that is not yet
                                       // downloaded. Throwing inside the try sends it through the
                                       // same threadException path as real I/O errors.
                                       throw new NotDownloadedException();
                                   }
                               }
                               catch (Exception ex)
                               {
                                   threadException = ex;
                               }
                               finally
                               {
                                   // The stream is handed back to the handler through
                                   // CloseDataStream, not disposed here, and this happens only
                                   // when one was obtained.
                                   if (imageStream != null)
                                   {
                                       imageHandler.CloseDataStream(imageStream);
                                   }
                               }
                           }, true))
                    {
                        formProgress.ShowDialog(GetDialogOwner());
                    }
                    if (threadException != null)
                    {
                        // The stored exception is thrown on the calling thread, once the dialog
                        // has closed, so the outer catch can show its message.
                        throw threadException;
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                RenriVel.Common.UI.MessageBox.Show(GetDialogOwner(), String.Format(RenriVel.Resources.UI.Forms.ErrorWhenSavingFile, e.Message), RenriVel.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return false;
        }

        /// <summary>
        /// Used when TryGetFileNameForImage has already decoded the image. The image is written in
        /// its own RawFormat, so the bytes match the extension that was worked out from that
        /// format.
        /// </summary>
        private bool SaveImageToFile(Image image, string target)
        {
            try
            {
                using (FileStream fs = File.Open(target, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (var formProgress = new formProgress(RenriVel.Resources.UI.Forms.Save, delegate(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs ea, CancellationToken token)
                           {
                               image.Save(fs, image.RawFormat);
                           }, true))
                    {
                        formProgress.ShowDialog(GetDialogOwner());
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                RenriVel.Common.UI.MessageBox.Show(GetDialogOwner(), String.Format(RenriVel.Resources.UI.Forms.ErrorWhenSavingFile, e.Message), RenriVel.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return false;
        }

        /// <summary>
        /// Returns the handler's name unchanged when it already has an extension, with image left
        /// null. Otherwise the stream is decoded to find the format and the extension is replaced,
        /// e.g. "photo" with PNG data gives "Png", then "png", then "photo.png". The decoded image
        /// is returned through image, and the caller must dispose it. Any failure falls back to the
        /// original name.
        /// </summary>
        private string TryGetFileNameForImage(RenriVel.UI.Mail.ImageHandlers.IImageHandler imageHandler, out Image image)
        {
            image = null;
            string fileName = imageHandler.GetName();
            if (string.IsNullOrEmpty(Path.GetExtension(fileName)) == false)
            {
                // extension is not missing - no guessing needed
                return fileName;
            }

            try
            {
                Image img;
                Stream imageStream = imageHandler.GetDataStream();
                if (imageStream != null)
                {
                    img = null;
                    try
                    {
                        //It can take some time to load image, when we trying to get imageFormat. So loading imageFormat with progress form
                        using (var formProgress = new formProgress(RenriVel.Resources.UI.Forms.Save, delegate
                               {
                                   try
                                   {
                                       // Decoding runs inside the progress dialog's delegate; img
                                       // stays null if the data is not a recognized image.
                                       img = Image.FromStream(imageStream);
                                   }
                                   catch (ArgumentException)
                                   {
                                       // invalid parameter exception can be thrown when image type is not recognized 
                                   }
                               }, true))
                        {
                            formProgress.ShowDialog();
                        }

                        // This early return still runs the finally block, which closes the stream
                        // and sets image to null.
                        if (img == null)
                            return fileName;

                        // ImageFormatConverter turns the format into its name, and ToLower makes
                        // it the extension. A null result makes ChangeExtension strip the
                        // extension, and the name had none to begin with.
                        string newExtension = new ImageFormatConverter().ConvertToString(img.RawFormat)?.ToLower();
                        fileName = Path.ChangeExtension(fileName, newExtension);
                    }
                    finally
                    {
                        // The finally block always closes the stream and publishes img, which is
                        // null when decoding failed, so the out value matches the returned name.
                        imageHandler.CloseDataStream(imageStream);
                        image = img;
                    }
                }
            }
            catch
            {
                // cannot open image stream - DOM is space based, probably invalid file name
                return fileName;
            }

            return fileName;
        }

        #endregion

        /// <summary>
        /// For each displayed message, builds a script that reorders the action elements in the
        /// configured order (indexes 0, 1, 2…) and shows or hides each one. Entries with no mapping
        /// in ButtonToActionMapping are skipped and take no index.
        /// </summary>
        private void UpdateMailMenuItems()
        {
            // Update Footer menu items
            List<(string buttonName, bool show)> buttonConfigurations = MessageDetailMenuItemsLoader.ParseMenuItems();

            // Determine if "Reply All" is forced visible due to "Reply" being disabled
            bool isReplyAllForcedVisible = MessageDetailMenuItemsLoader.IsReplyAllForcedVisible(buttonConfigurations, "action_replyall_arrow");

            // Each message gets its own script and its own ExecuteJavaScriptWithTest call, keyed
            // by the id found from its display info.
            foreach (CommonMessageDisplayInfo displayInfo in GetCurrentMessages())
            {
                string messageId = FindMessageIdByInfo(displayInfo);

                int insertionIndex = 0;
                StringBuilder builder = StringBuilderCache.Acquire();

                foreach ((string buttonName, bool show) in buttonConfigurations)
                {
                    if (MessageDetailMenuItemsLoader.ButtonToActionMapping.TryGetValue(buttonName, out string actionName))
                    {
                        // The user's configured flag is ANDed with the message-specific condition.
                        // A condition can therefore hide a button the user enabled, but it can
                        // never show one the user hid.
                        bool resultShow = show;

                        // Follow "Show" condition
                        if (MessageDetailMenuItemsLoader.ActionShowMapping.TryGetValue(actionName, out Func<CommonMessageDisplayInfo, bool> showCondition))
                        {
                            // Ensure that if forced visibility is required, it takes precedence over the condition check
                            if (!isReplyAllForcedVisible || actionName != "action_replyall_arrow") //force replyAll to be visible if reply was not allowed (and was no overwritten by user)
                            {
                                resultShow &= showCondition(displayInfo);
                            }
                        }

                        // For the flag button, the script also sets the arrow's state from the
                        // mail's Flagged value; mail that is not a MailItem counts as unflagged.
                        if (actionName == "action_flag_arrow")
                        {
                            bool isFlagged = (displayInfo.Mail as MailItem)?.Flagged ?? false;

                            if (isFlagged)
                            {
                                builder.AppendLine($"unsetFlag('{messageId}', 'action_flag_arrow');");
                            }
                            else
                            {
                                builder.AppendLine($"setFlag('{messageId}', 'action_flag_arrow');");
                            }

                            //if we configured to hide flag icon when flag is not set, fix that now
                            if (show)
                            {
                                // While the flag button itself is shown, the separate action_flag
                                // indicator is hidden. When the button is hidden and the mail is
                                // flagged, the indicator is shown instead, so the flag still
                                // appears; an unflagged mail with a hidden button adds nothing
                                // here.
                                builder.AppendLine($"hideAdditionalInfo('{messageId}', 'action_flag', null);");
                            }
                            else if (isFlagged)
                            {
                                builder.AppendLine($"showAdditionalInfo('{messageId}', 'action_flag', null);");
                            }
                        }

                        // The script moves the element to the next index, then shows or hides it.
                        // With configured [reply, forward], this gives
                        // moveAdditionalInfoElement(id,'action_reply',0) and then
                        // moveAdditionalInfoElement(id,'action_forward',1). ToJS writes the bool
                        // as a JavaScript literal.
                        builder.AppendLine($"\tmoveAdditionalInfoElement('{messageId}', '{actionName}', {insertionIndex++});\r\n\tif ({JsUtils.ToJS(resultShow)})\r\n\t\tshowAdditionalInfo('{messageId}', '{actionName}', null);\r\n\telse\r\n\t\thideAdditionalInfo('{messageId}', '{actionName}', null);");
                    }
                }

                if (builder.Length > 0) //do not call the method on empty string (useles call)
                {
                    ExecuteJavaScriptWithTest(StringBuilderCache.GetStringAndRelease(builder));
                }
            }
        }

        /// <summary>
        /// The menu is cancelled while no browser exists. Otherwise the message id in
        /// menuContext.Tag is resolved, and contextMenuMailItem is stored for the click handlers;
        /// every visibility and enabled rule below depends on it.
        /// </summary>
        private void menuContext_Opening(object sender, CancelEventArgs e)
        {
            if (webBrowser.Browser == null)
            {
                e.Cancel = true;
                return;
            }

            if (tryGetMail(menuContext.Tag as string, out var displayInfo))
            {
                if (displayInfo.MailItem != null)
                {
                    // Creating a meeting is disabled when the headers of the original mail mark it
                    // as iMIP.
                    menuItem_Context_CreateMeetingFromMessage.Enabled = !ImipProcessor.IsImipByHeader(displayInfo.OriginalMail);
                    menuItem_Context_Flag.Checked = displayInfo.MailItem != null && (displayInfo.MailItem.Flagged == true);
                    menuItem_Context_MarkAsRead.Enabled = displayInfo.IsUnread;
                    menuItem_Context_MarkAsUnread.Enabled = !displayInfo.IsUnread;
                }
                // This runs even when MailItem is null, so a message without a mail item leaves
                // contextMenuMailItem null, as an unresolved id does.
                contextMenuMailItem = displayInfo.MailItem;
            }
            else
            {
                contextMenuMailItem = null;
            }
            
            // With no item or no folder the comparison with true fails, so the mail counts as
            // writable.
            bool isReadOnly = contextMenuMailItem?.Folder?.IsReadOnly == true;
            // isReceived is true only for mail carrying MailFlags.Sent; the existing comment below
            // explains which items use it.
            bool isReceived = contextMenuMailItem?.Flags.HasFlag(MailFlags.Sent) == true;
            // Move to junk and move to inbox are mutually exclusive, based on whether the folder
            // is the spam folder; both are hidden for read-only folders.
            menuItem_Context_MoveToJunk.Visible = contextMenuMailItem != null && !isReadOnly && !contextMenuMailItem.Folder.IsFolderSpamFolder();
            menuItem_Context_MoveToInbox.Visible = contextMenuMailItem != null && !isReadOnly && contextMenuMailItem.Folder.IsFolderSpamFolder();
            // && binds tighter than ||. Archive is offered for archivable folders, or for a Gmail
            // all-mail or label folder where the item still carries the "\\Inbox" category. There
            // is no read-only check here.
            menuItem_Context_MoveToArchive.Visible = contextMenuMailItem != null && (contextMenuMailItem.Folder.IsArchivableFolder() || contextMenuMailItem.Folder.IsGmailAllOrLabelFolder() && contextMenuMailItem.CategoryNames.Contains("\\Inbox"));
            menuItem_Context_SendLater.Visible = contextMenuMailItem?.CanChangeSendAfter == true && !isReadOnly;
            // Watching for a reply and resending only make sense for mail sent from here, while
            // Snooze is offered only for other mail.
            menuItem_Context_WatchForReply.Visible = isReceived && !isReadOnly;
            menuItem_Context_Forward_Resend.Visible = isReceived;
            menuItem_Context_Snooze.Visible = !isReceived && !isReadOnly;
            //show "Unsnooze" option only for initial messages (initial message can still be unsnoozed)
            menuItem_Context_Snooze_Separator2.Visible = menuItem_Context_Snooze_Unsnooze.Visible = contextMenuMailItem?.EverSnoozed == true;

            // The chained assignment shows all of these item-related entries only when a mail item
            // is present.
            menuItem_Context_Tag.Visible = menuItem_Context_Separator5.Visible = menuItem_Context_EditNote.Visible = menuItem_Context_Separator6.Visible = menuItem_Context_CopyToFolder.Visible = menuItem_Context_MoveToFolder.Visible = menuItem_Context_Delete.Visible = menuItem_Context_MarkAsUnread.Visible = menuItem_Context_MarkAsRead.Visible = menuItem_Context_Flag.Visible = contextMenuMailItem != null;
            // Tag, move, delete, flag and snooze are disabled for read-only folders; their
            // visibility is set separately.
            menuItem_Context_Tag.Enabled = menuItem_Context_MoveToFolder.Enabled = menuItem_Context_Delete.Enabled = menuItem_Context_Flag.Enabled = menuItem_Context_Snooze.Enabled = !isReadOnly;
            // These override the Enabled values set earlier, adding the read-only check. With no
            // item, both comparisons against null fail, so both entries are disabled.
            menuItem_Context_MarkAsRead.Enabled = !isReadOnly && contextMenuMailItem?.IsUnread == true;
            menuItem_Context_MarkAsUnread.Enabled = !isReadOnly && contextMenuMailItem?.IsUnread == false;

            if (contextMenuMailItem == null)
            {
                // With no item isReceived is false, which had made Snooze visible above; this
                // hides it again, along with WatchForReply.
                menuItem_Context_Snooze.Visible = menuItem_Context_WatchForReply.Visible = false;
            }

            // Reclassification depends on the item's account; evenOffline: false is passed to the
            // feature check.
            if (Program.MailClassificationFeature.ReclassificationEnabledForAccount(contextMenuMailItem?.Account, evenOffline: false))
            {
                menuItem_Context_Classification.Visible = true;
            }
            else
            {
                menuItem_Context_Classification.Visible = false;
            }

            // The caption switches between Edit note and Add note, depending on whether the item
            // already has notes.
            menuItem_Context_EditNote.Text = contextMenuMailItem?.HasNotes == true ? Resources.UI.Controls_base.EditNote : Resources.UI.Controls_base.AddNote;

            // The tag submenu is refreshed only when the mail can be changed.
            if (!isReadOnly)
                menuItem_Context_Tag.RefreshState();

            // The create-rule entry is updated for the message the menu was opened on.
            UpdateRulesMenuItem(menuItem_Context_CreateRuleFromMessage, menuContext.Tag as string);

            // only mail item selection supported for translating
            menuItem_Context_Translate.Visible = Program.Settings.EnableMessageTranslating && Program.LicensingManager.CanOfferTranslate() && contextMenuMailItem != null;

            // Both AI reply entries need the branding feature and the user setting, and do not
            // depend on the selected mail.
            menuItem_Context_Reply_ReplyWithAI.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence;
            menuItem_Context_ReplyAll_ReplyWithAI.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence;
        }

        private void menuItem_Context_Copy_Click(object sender, EventArgs e)
        {
            webBrowser.Copy();
        }

        private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
        {
            // Select all acts on the focused frame only, and does nothing when no frame has focus.
            webBrowser.Browser.GetFocusedFrame()?.SelectAll();
        }

        private void menuItem_Context_Properties_Click(object sender, EventArgs e)
        {
            viewProperties(menuContext.Tag as string);
        }

        /// <summary>
        /// The image source is resolved against the frame Url, and a handler is chosen for it. The
        /// image is decoded inside FormLongOperation, and the clipboard call goes through
        /// SafeInvoke, because the Windows clipboard needs an STA thread. The stream is returned to
        /// the handler afterwards.
        /// </summary>
        private void menuItem_Context_CopyImageToClipboard_Click(object sender, EventArgs e)
        {
            if (contextMenuParams?.SourceUrl != null)
            {
                var imageHandler = RenriVel.UI.Mail.ImageHandlers.BaseImageHandlerFactory.GetImageHandler(MsgProtocol.CreateAbsoluteUrl(contextMenuParams.FrameUrl, contextMenuParams.SourceUrl));
                if (imageHandler != null)
                {
                    Stream imageStream = null;
                    try
                    {
                        imageStream = imageHandler.GetDataStream();
                        if (imageStream != null)
                        {
                            try
                            {
                                FormLongOperation.InitOperation(Controls_base.Copy,
                                                                delegate()
                                                                {
                                                                    Image img = Image.FromStream(imageStream);
                                                                    this.SafeInvoke(() => Clipboard.SetImage(img));
                                                                });
                            }
                            catch (System.Runtime.InteropServices.ExternalException)
                            {
                            }
                            finally
                            {
                                // The stream goes back to the handler whether or not the copy
                                // succeeded. An ExternalException from the clipboard is ignored,
                                // and other errors reach the outer catch.
                                imageHandler.CloseDataStream(imageStream);
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        // The loop walks to the innermost exception, so the message box shows the
                        // root cause, not a wrapper.
                        for (; err.InnerException != null; err = err.InnerException);
                        RenriVel.Common.UI.MessageBox.Show(GetDialogOwner(), string.Format(RenriVel.Resources.UI.Forms.ErrorWhenProcessingImage, err.Message), RenriVel.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// The suggested name comes from TryGetFileNameForImage. When the image was decoded there
        /// it is saved directly; otherwise the handler's raw bytes are copied. The using accepts a
        /// null image.
        /// </summary>
        private void menuItem_Context_SaveImageAs_Click(object sender, EventArgs e)
        {
            if (contextMenuParams?.SourceUrl != null)
            {
                var imageHandler = RenriVel.UI.Mail.ImageHandlers.BaseImageHandlerFactory.GetImageHandler(MsgProtocol.CreateAbsoluteUrl(contextMenuParams.FrameUrl, contextMenuParams.SourceUrl));
                if (imageHandler != null)
                {
                    try
                    {
                        string fileName = TryGetFileNameForImage(imageHandler, out var image);
                        using (image)
                        {
                            using (SaveFileDialog sfd = new SaveFileDialog())
                            {
                                string ext = Path.GetExtension(fileName);

                                sfd.FileName = fileName;
                                // The filter offers the detected extension first, then all files:
                                // ".png" gives "*.png|*.png|*.*|*.*", and no extension gives
                                // "*|*|*.*|*.*".
                                sfd.Filter = @"*" + ext + @"|*" + ext + @"|*.*|*.*";
                                sfd.RestoreDirectory = true;
                                sfd.DefaultExt = ext;

                                if (sfd.ShowDialog(GetDialogOwner()) == DialogResult.OK)
                                {
                                    if (image != null)
                                    {
                                        // The result of SaveImageToFile is ignored; both overloads
                                        // report their own errors.
                                        SaveImageToFile(image, sfd.FileName);
                                    }
                                    else
                                    {
                                        SaveImageToFile(imageHandler, sfd.FileName);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        RenriVel.Common.UI.MessageBox.Show(GetDialogOwner(), err.Message, RenriVel.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        private void menuItem_Context_CopyLinkAddress_Click(object sender, EventArgs e)
        {
            if (contextMenuParams != null)
            {
                // The link is resolved with an empty base, and a null LinkUrl gives nothing to
                // copy.
                string link = (contextMenuParams.LinkUrl == null) ? null : MsgProtocol.CreateAbsoluteUrl(@"", contextMenuParams.LinkUrl);
                if (string.IsNullOrEmpty(link) == false)
                {
                    if (link.StartsWith(@"mailto:"))
                    {
                        link = link.Substring(@"mailto:".Length);
                    }
                    if (string.IsNullOrEmpty(link) == false)
                    {
                        CommonUIUtils.SetTextToClipboard(link);
                    }
                }
            }
        }

        private void menuItem_Context_ZoomIncrease_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }

        private void menuItem_Context_ZoomDecrease_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }

        private void menuItem_Context_ZoomOriginal_Click(object sender, EventArgs e)
        {
            ZoomReset();
        }

        private void menuItem_Context_Find_Click(object sender, EventArgs e)
        {
            Find();
        }

        private void menuItem_Context_SearchOnWeb_Click(object sender, EventArgs e)
        {
            if (contextMenuParams != null && contextMenuParams.SelectionText.IsNullOrEmpty() == false)
            {
                // The selected text is escaped with EscapeDataString before being added to the
                // search query, so spaces and reserved characters survive.
                UIUtils.OpenUrl(@"https://google.com/search?q=" + Uri.EscapeDataString(contextMenuParams.SelectionText));
            }
        }

        private void menuItem_Context_AddToContacts_Click(object sender, EventArgs e)
        {
            if (contextMenuParams != null && string.IsNullOrEmpty(contextMenuParams.UnfilteredLinkUrl) == false)
            {
                string mailAddress = Uri.UnescapeDataString(contextMenuParams.UnfilteredLinkUrl);
                if (string.IsNullOrEmpty(mailAddress) == false && mailAddress.StartsWith(@"mailto:", StringComparison.CurrentCultureIgnoreCase))
                {
                    mailAddress = mailAddress.Substring(@"mailto:".Length);
                }
                
                // Only the first parsed address opens a contact, and text that fails to parse does
                // nothing.
                if (MailAddressCollection.TryParseFromDisplay(mailAddress, out var mailAddressCollection) && mailAddressCollection.Count > 0)
                {
                    RenriVel.UI.Contacts.CommonOperations.ShowContactFromMailAddress(this, mailAddressCollection[0]);
                }
            }
        }

        private void menuItem_Context_EditNote_Click(object sender, EventArgs e)
        {
            // Notes can be edited only when the tagged message resolves to a mail item.
            if (tryGetMail(menuContext.Tag as string, out var displayInfo) && displayInfo.MailItem != null)
            {
                EditNote(displayInfo.MailItem);
            }
        }

        private void menuItem_Context_Translate_Click(object sender, EventArgs e)
        {
            TranslateWithLanguageSelection(menuContext.Tag as string);
        }

        private void menuItem_Context_ViewHeader_Click(object sender, EventArgs e)
        {
            viewHeader(menuContext.Tag as string);
        }

        private void menuItem_Context_ViewSource_Click(object sender, EventArgs e)
        {
            viewSource(menuContext.Tag as string);
        }

        /// <summary>
        /// Builds a temporary ControlToolStrip and places the default items on it first; Load then
        /// runs for the "toolStripItems_MailDetail" settings key. The editor changes the loader,
        /// and Save writes the result only when the dialog returns OK.
        /// </summary>
        private void menuItem_Actions_Customize_Click(object sender, EventArgs e)
        {
            using (ToolStripItemsLoader pluginToolStripItems = new ToolStripItemsLoader())
            {
                pluginToolStripItems.SettingsKey = "toolStripItems_MailDetail";
                RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip controlToolStrip = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
                pluginToolStripItems.ToolStrip = controlToolStrip;

                InitDefaultToolStripItems(controlToolStrip);

                pluginToolStripItems.Load();

                using (var formEditToolStripItems = new FormEditToolStripItems(new ToolStripItemsLoader[] { pluginToolStripItems }) { UseGroups = false })
                {
                    if (formEditToolStripItems.ShowDialog(GetDialogOwner()) == DialogResult.OK)
                    {
                        pluginToolStripItems.Save();
                    }
                }
            }
        }
    }
}
