using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using System.Linq;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Mail;
using System.Drawing.Drawing2D;
using RenriVel.Utils;
using System.Text;
using System.Drawing;
using System.IO.IsolatedStorage;
using Xilium.CefGlue;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using Newtonsoft.Json;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI;
using System.ComponentModel;
using RenriVel.Storage.Application.Contact;
using RenriVel.Schedule;
using RenriVel.UI.Categories;
using System.Reflection;
using RenriVel.Interop;

namespace RenriVel.UI.Controls
{
    public partial class controlMessageDetail : UserControl, IUIDispatcher, ICategoryGroupEditable
    {
        public void Refresh(ConversationItem conversation, IMail currentConversationMail)
        {

            // The same lock guards loadMessage and the list updates from folder callbacks, so a
            // refresh cannot interleave with a partly applied update of currentMails.
            lock (refreshLock)
            {
                // Callbacks are detached before the equality check, so even when the same
                // conversation is passed again the old filtered folders stop sending updates.
                detachFolderCallbacks();
                if (IsDisposed || Disposing) return;
                // Passing the conversation already shown, or null twice, leaves the view
                // untouched.
                if ((currentConversation != null && currentConversation.Equals(conversation)) || (currentConversation == null && conversation == null)) return;

                initLoad();

                currentConversation = conversation;

                // A hidden control that already shows a mail only marks itself for refresh; the
                // current mail is kept until it is shown again.
                if (Visible || currentMail == null)
                {
                    currentMail = null;
                    currentMails = new List<MailInfo>();

                    {

                        if (conversation != null && conversation.Folder != null && conversation.Folder.Account != null && conversation.Folder.Account.FolderCache != null)
                        {

                            // The conversation's messages are taken from the account's all-items
                            // folder filtered by conversation id, so messages from any folder of
                            // that account appear.
                            conversationFolder = conversation.Folder.Account.FolderCache.AllItemFolder.CreateFilteredFolder(
                                new QueryDefinition(
                                    new ConversationIdQuery(conversation.ConversationId)
                                ));

                            // Both collections must be activated to raise RefreshItems;
                            // detachFolderCallbacks deactivates them again.
                            conversationFolder.ConversationItems.RefreshItems += Invoke_ConversationItems_RefreshItems;
                            conversationFolder.ConversationItems.Activate();
                            mailFolder = conversationFolder;
                            mailFolder.MailItems.RefreshItems += Invoke_MailItems_RefreshItems;
                            mailFolder.MailItems.Activate();

                            currentMails.AddRange(getMailItems().Select(m => createMailInfo(m)));
                        }

                        // An explicit mail from the caller always wins over the automatic choice
                        // below.
                        if (currentConversationMail == null)
                        {
                            if (scrollToDrafts)
                            {
                                bool draftFound = false;
                                // Searching from the end finds the newest draft, since the list is
                                // ordered by received date.
                                for (int i = currentMails.Count - 1; i >= 0; i--)
                                {
                                    if (currentMails[i].MailItem != null && currentMails[i].MailItem.IsDraft)
                                    {
                                        draftFound = true;
                                        currentMail = currentMails[i].Mail;
                                        break;
                                    }
                                }
                                if (!draftFound)
                                {
                                    currentMail = currentMails.Count > 0 ? currentMails.Last().Mail : null;
                                }

                            }
                            else
                            {
                                if (currentMails.Count > 0)
                                {
                                    // The first unseen mail in date order is opened; with none
                                    // unread the newest one is opened.
                                    MailInfo mail = currentMails.Where(m => m.MailItem != null && ((m.MailItem.Flags & MailFlags.HasBeenRead) == 0)).FirstOrDefault();
                                    if (mail != null)
                                        currentMail = mail.Mail;
                                    else
                                        currentMail = currentMails.Last().Mail;
                                }
                                else
                                    currentMail = null;
                            }
                        }
                        else
                        {
                            currentMail = currentConversationMail;
                        }
                    }

                    currentMailItem = currentMail as MailItem;
                    RefreshEnvelope();

                    refreshDocument();
                }
                else if (!Visible)
                {
                    refreshWhenShown = true;
                }

                // Raised even when the control only deferred the refresh, so listeners see the
                // changed conversation at once.
                OnCurrentMailChanged(this, EventArgs.Empty);
            }

        }

        public void ForceRefresh()
        {
            if (currentConversation != null)
            {
                // Clearing currentConversation defeats the equality check in Refresh so the same
                // conversation is reloaded.
                ConversationItem conv = currentConversation;
                currentConversation = null;
                Refresh(conv);
            }
            else
            {
                IMail mail = currentMail;

                // Both fields are cleared so the mail overload of Refresh does not treat the same
                // mail as unchanged.
                currentMail = originalMail = null;

                Refresh(mail);
            }
        }

        private void refreshDocument()
        {
            lock (refreshLock)
            {
                htmlLoaded = false;
                controlWaiting.Enabled = false;
                loadMessage();
            }
        }

        private void loadMessage()
        {
            lock (refreshLock)
            {
                // Message ids registered with the protocol handler belong to the previous page and
                // are dropped before a new page loads.
                removeAllMessageIds();

                afterLoadSearchTextAction = null;
                afterLoadScriptActions.Clear();

                if (currentMail != null)
                {
                    // A unique url makes the browser load a fresh page each time instead of
                    // reusing a cached one for the same mail.
                    webBrowser.Load(InternetProtocol.MsgProtocol.CreateUniqueDummyUrl());
                }
                else
                {
                    webBrowser.Load("about:blank");
                }
            }
        }

        private IEnumerable<MailItem> getMailItems()
        {
            // Received date order is what the draft, unread and move logic in this file relies on.
            return conversationFolder.MailItems.OrderBy(m => m.ReceivedDate);
        }

        private void detachFolderCallbacks()
        {
            if (conversationFolder != null)
            {
                conversationFolder.ConversationItems.RefreshItems -= Invoke_ConversationItems_RefreshItems;
                conversationFolder.ConversationItems.Deactivate();
                conversationFolder = null;
            }

            if (mailFolder != null)
            {
                mailFolder.MailItems.RefreshItems -= Invoke_MailItems_RefreshItems;
                mailFolder.MailItems.Deactivate();
                mailFolder = null;
            }
        }

        private void Invoke_ConversationItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<ConversationItem> e)
        {
            // Folder events can arrive off the UI thread; the work is posted to the control's
            // thread before touching the browser.
            this.SafeBeginInvoke(new MethodInvoker(delegate
            {
                ConversationItems_RefreshItems(sender, e);
            }));
        }

        private void Invoke_MailItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<MailItem> e)
        {
            this.SafeBeginInvoke(new MethodInvoker(delegate
            {
                MailItems_RefreshItems(sender, e);
            }));
        }

        private void ConversationItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<ConversationItem> e)
        {
            // Only a change to the message count of the conversation being shown rebuilds the
            // list; other conversation updates in the same filtered folder are ignored here.
            if (e.PropertyNames.Contains("messageCount") && e.Items.Count == 1 && e.Items[0].Equals(currentConversation))
            {
                lock (refreshLock)
                {
                    StringBuilder script = new StringBuilder();

                    List<MailItem> newMailItems = new List<MailItem>(getMailItems());

                    // Walk backwards so RemoveAt does not shift the indices still to be visited.
                    for (int i = currentMails.Count - 1; i >= 0; i--)
                    {
                        // remove old messages
                        if (!newMailItems.Contains(currentMails[i].MailItem))
                        {
                            // A mail may have no message id yet (for example before the page
                            // registered it); it is still dropped from currentMails, but no script
                            // is sent for it.
                            string mid = findMessageIdByMail(currentMails[i].Mail);
                            if (!string.IsNullOrEmpty(mid))
                            {
                                messages.Remove(mid);
                                script.AppendFormat("removeMail('{0}'); ", mid);
                            }

                            currentMails.RemoveAt(i);
                        }
                    }

                    // After removals, currentMails is a subsequence of newMailItems, so a single
                    // forward pass can align both lists: at each index k the page either already
                    // matches, gets an existing message moved up from later, or gets a new one
                    // inserted.
                    int k;
                    for (k = 0; newMailItems.Count > k || currentMails.Count > k; k++)
                    {
                        if (newMailItems.Count > k && currentMails.Count > k)
                        {
                            // Equals is compared against the shown IMail; for S/MIME mails that is
                            // the decoder wrapper, so such a mail can look changed here and be
                            // treated as a move or insert.
                            if (!newMailItems[k].Equals(currentMails[k].Mail))
                            {

                                // Only positions after k are searched, because positions before k
                                // have already been made to match newMailItems.
                                int j = -1;
                                for (int i = k + 1; i < currentMails.Count; i++)
                                {
                                    if (newMailItems[k].Equals(currentMails[i].Mail))
                                    {
                                        j = i;
                                        break;
                                    }
                                }

                                if (j >= 0)
                                {
                                    MailInfo info = currentMails[j];
                                    currentMails.RemoveAt(j);
                                    currentMails.Insert(k, info);

                                    // The page is told to move by index, using the same positions
                                    // the list had before this step, so the page order must stay
                                    // identical to currentMails for the indices to line up.
                                    script.AppendFormat("moveMail('{0}', {1}); ", j, k);
                                }
                                else
                                {
                                    MailInfo info = createMailInfo(newMailItems[k]);
                                    currentMails.Insert(k, info);
                                    string mid;
                                    string js;
                                    insertMessage(info, k, out mid, out js);
                                    script.AppendLine(js);
                                }
                            }
                        }
                        else if (newMailItems.Count > k)
                        {
                            MailInfo info = createMailInfo(newMailItems[k]);
                            currentMails.Add(info);
                            string mid;
                            string js;
                            addMessage(info, out mid, out js);
                            script.AppendLine(js);
                        }
                    }

                    // A conversation that is down to a single message is always shown expanded.
                    if (currentMails.Count == 1)
                    {
                        script.AppendFormat("expandByMessageId('{0}', {1}); ", findMessageIdByMail(currentMails[0].Mail), "true");
                    }

                    // All changes go to the page in one script, followed by a resize, so the page
                    // is laid out once per update.
                    if (script.Length > 0)
                    {
                        script.AppendLine("resize(); ");

                        webBrowser.ExecuteJavaScript(script.ToString());
                    }
                }
            }
        }

        private void MailItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<MailItem> e)
        {
            // Only flag changes update the per-message icons; the unread, attachment and flag
            // icons are each set explicitly shown or hidden.
            if (e.PropertyNames.Contains("flags"))
            {
                StringBuilder script = new StringBuilder();
                foreach (MailItem item in e.Items)
                {
                    string mid = findMessageIdByMail(item);

                    if (!string.IsNullOrEmpty(mid))
                    {
                        if (item.IsUnread)
                        {
                            script.AppendLine(string.Format("showAdditionalInfo('{0}', '{1}', null)", mid, "action_unread"));
                        }
                        else
                        {
                            script.AppendLine(string.Format("hideAdditionalInfo('{0}', '{1}', null)", mid, "action_unread"));
                        }

                        if (item.HasAttachments)
                        {
                            script.AppendLine(string.Format("showAdditionalInfo('{0}', '{1}', null)", mid, "action_attachment"));
                        }
                        else
                        {
                            script.AppendLine(string.Format("hideAdditionalInfo('{0}', '{1}', null)", mid, "action_attachment"));
                        }

                        if (item.Flagged)
                        {
                            script.AppendLine(string.Format("showAdditionalInfo('{0}', '{1}', null)", mid, "action_flag"));
                        }
                        else
                        {
                            script.AppendLine(string.Format("hideAdditionalInfo('{0}', '{1}', null)", mid, "action_flag"));
                        }
                    }
                }

                webBrowser.ExecuteJavaScript(script.ToString());
            }
        }

        private MailInfo createMailInfo(IMail mail)
        {
            bool notDownloaded = false;
            try
            {
                // Reading the S/MIME state may need the message body; an IOException means it is
                // not downloaded yet and the plain mail is shown instead.
                if (SMimeDecoder.IsSMime(mail))
                {
                    mail = new SMimeDecoder(mail);
                }
            }
            catch (System.IO.IOException)
            {
                notDownloaded = true;
            }

            MailInfo info = new MailInfo(mail, new MailView(mail));
            info.NotDownloaded = notDownloaded;

            // Anything other than a stored MailItem, and any S/MIME mail, is shown read-only.
            info.ReadOnly = !(mail is MailItem) || SMimeDecoder.IsSMime(mail);

            if (mail is MailItem)
            {
                info.DisplayUnsafeContent = (((MailItem)mail).Flags & MailFlags.UnsafeContent) != MailFlags.None;
            }

            // Unsafe content is allowed by the mail's own flag, by the sender being in the
            // whitelist folder, or by the DisplayUnsafeContentForContacts setting: "1" for senders
            // found in contacts, "all" for everyone, anything else for nobody.
            if (!info.DisplayUnsafeContent)
            {
                //find sender in the unsafe content whitelist
                foreach (var i in Utils.Utils.UnsafeContentWhitelistFolder.CreateFilteredFolder(
                    new QueryDefinition(new MailAddressQuery(mail.Envelope.From.Address))).ContactItems)
                {
                    info.DisplayUnsafeContent = true;
                    break;
                }

                if (!info.DisplayUnsafeContent)
                {
                    var result = Program.Settings.GetValue<string>("DisplayUnsafeContentForContacts", "0");

                    switch (result)
                    {
                        case "1":
                            foreach (var i in Program.AccountManager.FindContactByEmail(mail.Envelope.From.Address)) info.DisplayUnsafeContent = true;
                            break;
                        case "all":
                            info.DisplayUnsafeContent = true;
                            break;
                    }
                }

            }


            if (info.View != null)
            {
                try
                {
                    // ToDictionary throws ArgumentException on a duplicate Content-ID; then no
                    // linked resources are kept at all rather than a partial map.
                    info.LinkedResources = info.View.LinkedResources.Where(r => r.MimePart.ContentId != null).ToDictionary(r => r.MimePart.ContentId);
                }
                catch (ArgumentException)
                {
                    info.LinkedResources = new Dictionary<string, RenriVel.Mail.Attachment>();
                }
                catch (System.IO.IOException)
                {
                    notDownloaded = true;
                    info.NotDownloaded = notDownloaded;
                }
            }

            return info;
        }

        private void removeAllMessageIds()
        {
            foreach (MailInfo i in messages.Values)
            {
                SMimeDecoder sMimeDecoder = i.Mail as SMimeDecoder;
                if (sMimeDecoder != null)
                {
                    sMimeDecoder.SMimeInfo.StateChanged -= sMimeInfo_StateChanged;
                }
            }

            foreach (string mid in messages.Keys)
            {
                InternetProtocol.MsgProtocol.RemoveMessage(mid);
            }

            messages.Clear();
        }

        private string findMessageIdByMail(IMail mail)
        {
            foreach (KeyValuePair<string, MailInfo> i in messages)
            {
                // A message id can be matched by the decoder wrapper or by the original mail it
                // wraps, so callers may pass either.
                if (mail.Equals(i.Value.Mail) || (i.Value.Mail is SMimeDecoder && mail.Equals(((SMimeDecoder)i.Value.Mail).OriginalMail))) return i.Key;
            }

            return null;
        }

        private void internetProtocol_Exception(IMail mail, Exception e)
        {
            // Only NotDownloadedException marks the first matching mail; other exceptions are
            // ignored here.
            if (e is NotDownloadedException)
            {
                if (currentMails != null)
                {
                    foreach (MailInfo i in currentMails)
                    {
                        if (i.Mail != null && i.Mail.Equals(mail))
                        {
                            i.NotDownloaded = true;

                            return;
                        }
                    }
                }
            }
        }

        private void updateMainCss()
        {
            // The base stylesheet is read from the resources once and reused; the theme and font
            // parts are rebuilt on every call.
            if (string.IsNullOrEmpty(baseCss))
            {
                baseCss = ReadManifestResourceTextFile("RenriVel.UI.Controls.controlMessageDetail.css");
            }

            string fontCss = string.Format("font-family: {0}; font-size: {1}pt; color:{2}", headerFont.FontFamily.Name, headerFont.SizeInPoints, ColorTranslator.ToHtml(ThemeManager.Instance.ActiveTheme.MailHeaderForeground));
            string linkCss = string.Format("color: {0} ", ColorTranslator.ToHtml(ThemeManager.Instance.ActiveTheme.MailHeaderLink));

            // Braces are doubled because the block is a format string; the arguments 3 and 4 are
            // passed but not used by any placeholder.
            mainCss = baseCss + string.Format(@"

				body {{ {0}; }}
				iframe {{  margin-left: {5}px; }}
				.header {{ padding-left: {5}px; }}
				.header a, .header a:visited {{ {1};  }}
				.header a:hover {{ {1};  }}
				hr {{  background: {6}; }}
				img.avatar {{ 
							width:{2}px; height:{2}px;
							border-radius: calc({2}px / 2); }}
				.image_sign {{  background-image: url({8});  }}
				.image_warning {{ background-image: url({9});  }}
				.image_info {{  background-image: url({10});  }} 
				.image_translate {{  background-image: url({13});  }} 
				#previous_text {{  border-color: {6} }}
				.action_down_arrow:hover {{ background-image: url({7}); }}
				.action_down_arrow {{ background-image: url({14}); }}
				.action_reply_arrow {{  background-image: url({11}); }}
				.action_reply_arrow:hover {{  background-image: url({12}); }}
				.action_attachment {{  background-image: url({15}); }}
				.action_flag {{  background-image: url({16}); }}
				.action_unread {{  background-image: url({17}); }}
				.action_importance {{  background-image: url({18}); }}", fontCss, linkCss, AVATAR_SIZE, 10, 3, leftPadding,
                 ColorTranslator.ToHtml(ThemeManager.Instance.ActiveTheme.LightLine)
                , MailImageCache.GetImageUrl("arrow_down"), MailImageCache.GetImageUrl("sign"), MailImageCache.GetImageUrl("warning"), MailImageCache.GetImageUrl("info"), MailImageCache.GetImageUrl("reply_gray"), MailImageCache.GetImageUrl("reply"),
                 MailImageCache.GetImageUrl("translate"), MailImageCache.GetImageUrl("arrow_down_gray"), MailImageCache.GetImageUrl("attachment"), MailImageCache.GetImageUrl("flag"), MailImageCache.GetImageUrl("unread"), MailImageCache.GetImageUrl("important"));
        }

        private static string getSMimeJS(SMimeDecoder mail, string messageId)
        {
            bool hasEncryption = false;
            bool hasSignature = false;
            bool hasEncryptionError = false;
            bool hasSignatureError = false;

            // An error takes precedence: a mail with an encryption or signature error is not
            // counted as encrypted or signed.
            if (mail.SMimeInfo != null)
            {
                if (mail.SMimeInfo.IsEncrypted && mail.SMimeInfo.EncryptionInfo != null)
                {
                    if (mail.SMimeInfo.EncryptionInfo.HasEncryptionError())
                        hasEncryptionError = true;
                    else
                        hasEncryption = true;
                }

                if (mail.SMimeInfo.IsSigned && mail.SMimeInfo.SignatureInfo != null)
                {
                    if (mail.SMimeInfo.SignatureInfo.HasSignatureError)
                        hasSignatureError = true;
                    else
                        hasSignature = true;
                }
            }

            StringBuilder script = new StringBuilder();
            if (hasEncryptionError)
                script.AppendFormat("showAdditionalInfo('{0}', 'info_encryption_warning');", messageId);
            else
                script.AppendFormat("hideAdditionalInfo('{0}', 'info_encryption_warning');", messageId);

            if (hasSignatureError)
                script.AppendFormat("showAdditionalInfo('{0}', 'info_signature_warning');", messageId);
            else
                script.AppendFormat("hideAdditionalInfo('{0}', 'info_signature_warning');", messageId);


            if (hasSignature || hasEncryption)
                script.AppendFormat("showAdditionalInfo('{0}', 'info_signed_encrypted');", messageId);
            else
                script.AppendFormat("hideAdditionalInfo('{0}', 'info_signed_encrypted');", messageId);

            if (hasSignature)
            {
                string signers = mail.SMimeInfo.SignatureInfo.GetFriendlySigners();
                // The signer names go into a single-quoted JavaScript string, so backslashes,
                // quotes and line breaks are escaped; the backslash goes first so later escapes
                // are not doubled.
                if (signers != null)
                    signers = signers.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
                script.AppendFormat("showAdditionalInfo('{0}', 'info_signed');", messageId);
                script.AppendFormat("showAdditionalInfo('{0}', 'info_signed_by', '{1}');", messageId, signers);

                script.AppendFormat("hideAdditionalInfo('{0}', 'info_message_encrypted');", messageId);

                // With a signature the page shows "signed by" with an optional "and encrypted";
                // with encryption only, it shows the separate encrypted message.
                if (hasEncryption)
                    script.AppendFormat("showAdditionalInfo('{0}', 'info_and_encrypted');", messageId);
                else script.AppendFormat("hideAdditionalInfo('{0}', 'info_and_encrypted');", messageId);
            }
            else if (hasEncryption)
            {
                script.AppendFormat("hideAdditionalInfo('{0}', 'info_signed');", messageId);
                script.AppendFormat("hideAdditionalInfo('{0}', 'info_signed_by');", messageId);

                script.AppendFormat("showAdditionalInfo('{0}', 'info_message_encrypted');", messageId);
                script.AppendFormat("hideAdditionalInfo('{0}', 'info_and_encrypted');", messageId);
            }

            if (hasEncryption)
                script.AppendFormat("showAdditionalInfo('{0}', 'info_encrypted');", messageId);
            else script.AppendFormat("hideAdditionalInfo('{0}', 'info_encrypted');", messageId);

            return script.ToString();
        }
    }
}
