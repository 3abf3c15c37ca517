/*
 * Turns the compose form's state into stored mail items in two phases. Phase one collects the
 * attachments, waits for pending cloud uploads when sending, and builds one envelope per distinct
 * mass-mail address, or a single envelope. It then takes the cleaned editor HTML in a callback,
 * runs rewriter handlers over it, and builds MIME trees through CreateMailParts. Finally it
 * creates a MailItem per envelope with flags, headers, conversation and classification, and passes
 * the list to the caller's callback. Phase two hands one phase-one entry to the signing and
 * encryption compose process under a lock on the shared certificate status.
 */
#pragma warning disable 1591

namespace RenriVel.UI.Forms {
    using System.Linq;
    
    
    public partial class formSendMail {
        
        
        /// <summary>
        /// Returns before any mail exists. The result reaches the caller only through callback,
        /// from inside the HTML callback of the editor browser. Callback gets null when the user
        /// declines the placeholder prompt or a MIME tree comes back null.
        /// </summary>
        private void CreateMailPhase1GUI(bool failSafe, bool draft, global::System.Collections.Generic.List<RenriVel.UI.Mail.Composing.MassMailRecipient> massMailRecipients, bool replaceVariables, formSendMail.CreateMailCallback callback, bool sign, bool encrypt, global::RenriVel.Security.SigningEncryptionPreset preset) {
            // The view of the decoded original is rebuilt only when both the original and its
            // decoded form are present; otherwise the field keeps its earlier value. It is handed
            // to the image-embedding handler later.
            if (((originalMail != null) 
                        && (decodedMail != null))) {
                originalMailView = new RenriVel.Mail.MailView(decodedMail);
            }
            // Gets one entry per envelope and is the list finally passed to callback.
            global::System.Collections.Generic.List<formSendMail.CreateMailPhase1Data> mailPhase1Data = new System.Collections.Generic.List<formSendMail.CreateMailPhase1Data>();
            global::System.Collections.Generic.List<RenriVel.Mail.IMimePart> attachedParts = new System.Collections.Generic.List<RenriVel.Mail.IMimePart>();
            global::System.Collections.Generic.List<RenriVel.Mail.IMimePart> embeddedParts = new System.Collections.Generic.List<RenriVel.Mail.IMimePart>();
            global::System.Collections.Generic.List<RenriVel.Mail.IMimePart> alternativeParts = new System.Collections.Generic.List<RenriVel.Mail.IMimePart>();
            global::System.Collections.Generic.List<RenriVel.Mail.CloudAttachment> cloudAttachments = new System.Collections.Generic.List<RenriVel.Mail.CloudAttachment>();
            global::System.Collections.Generic.List<RenriVel.Mail.ReceivedCloudAttachment> receivedCloudAttachments = new System.Collections.Generic.List<RenriVel.Mail.ReceivedCloudAttachment>();
            // Category names are copied once here and the same list is given to every MailItem
            // created below.
            global::System.Collections.Generic.List<string> categories = categoriesContainer.CategoryNames.ToList();
            try {
                // iMIP parts are added only when accepting an invitation whose original carries
                // iMIP headers. CreateMailParts places them as extra alternatives after the text
                // and HTML parts, so they are lost in the plain text format.
                if (((originalMail != null) 
                            && ((sendResponseType == RenriVel.UI.Mail.Composing.SendResponseType.AcceptImip) 
                            && RenriVel.Schedule.Imip.ImipProcessor.IsImipByHeader(originalMail)))) {
                    alternativeParts.AddRange(GetImipParts(originalMail.MimeStructure));
                }
            }
            catch (global::System.FormatException e) {
                // A malformed invitation does not stop the mail. The error is shown only when not
                // in fail-safe mode, and the mail goes on without the iMIP parts.
                if ((failSafe == false)) {
                    RenriVel.Common.UI.Marshalling.SafeInvoke(this, () => {
                            RenriVel.Common.UI.MessageBox.Show(this, string.Format(RenriVel.Resources.UI.Controls_base.FollowingProblemOccurredWhenProcessing, e.Message), RenriVel.Resources.UI.Controls_base.ImipError, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
                    });
                }
            }
            // A snapshot of the attachment list is taken. The pending UpdateTask of each
            // attachment that has one is collected, so the wait below covers only uploads already
            // started.
            global::System.Collections.Generic.List<global::System.Threading.Tasks.Task> uploadTasks = System.Linq.Enumerable.ToList<System.Threading.Tasks.Task>(System.Linq.Enumerable.Cast<System.Threading.Tasks.Task>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.ToList(controlAttachments.Attachments), (a) => (a.UpdateTask != null)), (a) => a.UpdateTask)));
            // Drafts are stored without waiting. Sending blocks inside a long operation until
            // every collected upload task completes.
            if (((draft == false) 
                        && global::System.Linq.Enumerable.Any(uploadTasks))) {
                RenriVel.Program.LongOperationService.InitOperation(RenriVel.Resources.UI.Controls_base.CloudAttachmentsUploadWaitBeforeMailSend, delegate (global::System.Threading.CancellationToken ct) {
                        // When the user cancels the long operation, the registered action cancels
                        // the attachment control's upload token source and then resets it in that
                        // order.
                        if ((controlAttachments.CloudAttachmentUpdateCancellationTokenSource != null)) {
                            ct.Register(() => {
                                    controlAttachments.CloudAttachmentUpdateCancellationTokenSource.Cancel();
                                    controlAttachments.ResetUpdateCancellationToken();
                            });
                        }
                        // Blocks the operation's thread on the uploads. GetResult rethrows the
                        // first failure, or the cancellation, directly rather than wrapped in an
                        // AggregateException.
                        System.Threading.Tasks.Task.WhenAll(uploadTasks).ConfigureAwait(false).GetAwaiter().GetResult();
                });
            }
            foreach (RenriVel.Mail.Attachment attachment in controlAttachments.Attachments) {
                // An attachment is skipped only when signing or encrypting with a preset that
                // includes certificates and the attachment is, by reference, one of
                // keyAttachments. For example, with sign=false and encrypt=false every attachment
                // passes.
                if (((((sign || encrypt) 
                            && (preset != null) 
                            && preset.IncludeCertificates) 
                            && global::System.Linq.Enumerable.Any(keyAttachments, (c) => object.ReferenceEquals(c, attachment))) 
                            == false)) {
                    // Attachments fall into three kinds: MIME-part, cloud and received cloud. Any
                    // other type throws NotSupportedException, and the callback is then never
                    // called.
                    RenriVel.Mail.MimePartAttachment mimePartAttachment = (attachment as RenriVel.Mail.MimePartAttachment);
                    if ((mimePartAttachment != null)) {
                        RenriVel.Mail.TempAttachmentData tempAttachmentData;
                        // An attachment backed by a temp file is rebuilt from that file's current
                        // contents, keeping the original file name and media type. Without a temp
                        // entry the stored MIME part is used unchanged.
                        if (RenriVel.Mail.TempAttachmentTable.TryGetValue(mimePartAttachment, out tempAttachmentData)) {
                            RenriVel.Streams.SharedFileInputStream inBoundIsf = new RenriVel.Streams.SharedFileInputStream(tempAttachmentData.TempFileName);
                            RenriVel.Mail.MailComposer.MimePart originalMimePartWithoutWrapper = (RenriVel.Mail.MailComposer.MimePart)mimePartAttachment.MimePart;
                            // The casts assume CreateAttachmentFromStream returns a
                            // MimePartAttachment holding a MailComposer.MimePart; anything else
                            // throws InvalidCastException here.
                            RenriVel.Mail.MailComposer.MimePart re_encodedMimePartWithoutWrapper = (RenriVel.Mail.MailComposer.MimePart)((RenriVel.Mail.MimePartAttachment)RenriVel.UI.Attachments.BaseCommonOperations.CreateAttachmentFromStream(inBoundIsf, mimePartAttachment.FileName, originalMimePartWithoutWrapper.MediaType, null)).MimePart;
                            // The rebuilt part gets the raw file name as its Name, replacing
                            // whatever CreateAttachmentFromStream set from FileName.
                            re_encodedMimePartWithoutWrapper.Name = attachment.RawFileName;
                            attachedParts.Add(re_encodedMimePartWithoutWrapper);
                        }
                        else {
                            attachedParts.Add(mimePartAttachment.MimePart);
                        }
                    }
                    else {
                        RenriVel.Mail.CloudAttachment cloudAttachment = (attachment as RenriVel.Mail.CloudAttachment);
                        if ((cloudAttachment != null)) {
                            cloudAttachments.Add(cloudAttachment);
                        }
                        else {
                            RenriVel.Mail.ReceivedCloudAttachment receivedCloudAttachment = (attachment as RenriVel.Mail.ReceivedCloudAttachment);
                            if ((receivedCloudAttachment != null)) {
                                receivedCloudAttachments.Add(receivedCloudAttachment);
                            }
                            else {
                                throw new global::System.NotSupportedException();
                            }
                        }
                    }
                }
            }
            // Addresses mentioned in the To field. They are written to a header only for drafts.
            RenriVel.Mail.MailAddressCollection mentions = new RenriVel.Mail.MailAddressCollection(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(textTo.GetMentions(), (ca) => ca.Address)));
            // Maps each envelope to its mass-mail recipient. The single non-mass-mail envelope
            // maps to null, which the variable-replacement branch checks.
            global::System.Collections.Generic.Dictionary<RenriVel.Mail.IMailEnvelope, RenriVel.UI.Mail.Composing.MassMailRecipient> envelopes = new System.Collections.Generic.Dictionary<RenriVel.Mail.IMailEnvelope, RenriVel.UI.Mail.Composing.MassMailRecipient>();
            if ((massMailRecipients == null)) {
                envelopes.Add(this.CreateEnvelope(replaceVariables), default(RenriVel.UI.Mail.Composing.MassMailRecipient));
            }
            else {
                // Removes duplicate recipients by exact address string before envelopes are built.
                // Recipients without an address are dropped, and the first recipient of an address
                // wins. Example: a@x, b@x, a@x and one with no address give two envelopes.
                global::System.Collections.Generic.Dictionary<string, RenriVel.UI.Mail.Composing.MassMailRecipient> massMailRecipientsEmailMap = new System.Collections.Generic.Dictionary<string, RenriVel.UI.Mail.Composing.MassMailRecipient>(massMailRecipients.Count);
                foreach (RenriVel.UI.Mail.Composing.MassMailRecipient recipient in massMailRecipients) {
                    if (((recipient.MailAddress != null) 
                                && (massMailRecipientsEmailMap.ContainsKey(recipient.MailAddress.Address) == false))) {
                        massMailRecipientsEmailMap.Add(recipient.MailAddress.Address, recipient);
                    }
                }
                foreach (RenriVel.UI.Mail.Composing.MassMailRecipient recipient in massMailRecipientsEmailMap.Values) {
                    envelopes.Add(this.CreateEnvelope(recipient, replaceVariables), recipient);
                }
            }
            // Total edit time is refreshed here, before the MailItem constructor reads
            // totalEditTime.
            this.updateTotalEditTime();
            ((RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx)controlMessageEditor.WebBrowser).GetCleanedDocumentHtml(
                delegate (string innerHtml) 
                {
                    // Everything from here on runs in the callback that receives the cleaned HTML.
                    // The rewriter is disposed at the end of the block, on early returns too.
                    using (RenriVel.HtmlOperations.HtmlRewriter htmlRewriter = new RenriVel.HtmlOperations.HtmlRewriter(innerHtml))
                    {
                        RenriVel.Utils.RemoveSpellcheckAttributeRewriterHandler removeSpellcheckAttributeRewriterHandler = new RenriVel.Utils.RemoveSpellcheckAttributeRewriterHandler();
                        // The embedding handler appends the parts it embeds to embeddedParts while
                        // the HTML is rewritten. That list must therefore be complete before
                        // CreateMailParts runs below.
                        RenriVel.Utils.HtmlImageEmbeddingRewriterHandler htmlImageEmbeddingRewriterHandler = new RenriVel.Utils.HtmlImageEmbeddingRewriterHandler(RenriVel.Program.Settings.ResizeLargeImages, originalMailView, embeddedParts);
                        if ((additionalEmbeddedParts != null))
                        {
                            // Each content-id the handler meets in the HTML that is a key of
                            // additionalEmbeddedParts adds that part to embeddedParts as well.
                            htmlImageEmbeddingRewriterHandler.CidFound += (s, e) => {
                                    RenriVel.Mail.IMimePart part;
                                    if (additionalEmbeddedParts.TryGetValue(e.ContentId, out part))
                                    {
                                        embeddedParts.Add(part);
                                    }
                                }
                            ;
                        }
                        // Embedding errors do not stop the mail. In fail-safe mode they are
                        // ignored; otherwise a warning names the file when its path is known and
                        // falls back to the title alone when it is not.
                        htmlImageEmbeddingRewriterHandler.ErrorOccurred += delegate (object sender, RenriVel.Utils.BaseHtmlImageEmbeddingRewriterHandler.EmbeddingErrorEventArgs e)
                        {
                            if ((failSafe == false))
                            {
                                RenriVel.Common.UI.Marshalling.SafeInvoke(this, delegate()
                                {
                                    if (string.IsNullOrEmpty(e.FilePath))
                                    {
                                        RenriVel.Common.UI.MessageBox.Show(this, string.Format("{0}\r\n{1}", RenriVel.Resources.UI.Forms.ErrorAddingAttachmentTitle, e.Exception.Message), RenriVel.Resources.UI.Forms.ErrorAddingAttachmentTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    }
                                    else
                                    {
                                        RenriVel.Common.UI.MessageBox.Show(this, string.Format(RenriVel.Resources.UI.Forms.ErrorAddingAttachmentText, e.FilePath, e.Exception.Message), RenriVel.Resources.UI.Forms.ErrorAddingAttachmentTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    }
                                });
                            }
                        };
                        // For a send, the handlers run in this order: signature tag, placeholder
                        // check, cloud links if any, spellcheck removal, unset mentions, unset
                        // emojis, image embedding. A draft gets only spellcheck removal and image
                        // embedding.
                        global::System.Collections.Generic.List<RenriVel.HtmlOperations.IHtmlRewriterHandler> handlers = new System.Collections.Generic.List<RenriVel.HtmlOperations.IHtmlRewriterHandler>();
                        RenriVel.Utils.PlaceholderCheckRewriterHandler placeholderCheckRewriter = null;
                        if ((!draft))
                        {
                            handlers.Add(new RenriVel.Utils.HtmlSignatureTagRewriterHandler());
                            placeholderCheckRewriter = new RenriVel.Utils.PlaceholderCheckRewriterHandler();
                            handlers.Add(placeholderCheckRewriter);
                        }
                        // Stays null for drafts, so Document-Reference headers are only ever added
                        // when sending.
                        global::System.Collections.Generic.List<RenriVel.Attachments.CloudAttachment.SentSharedLink> links = null;
                        if ((!draft))
                        {
                            // Returns null when there are no cloud attachments and no forced
                            // rewrite, and then no link handler is added.
                            RenriVel.HtmlOperations.IHtmlRewriterHandler rewriter = this.GetCloudAttachmentRewriterHandler(cloudAttachments, receivedCloudAttachments, out links);
                            if ((rewriter != null))
                            {
                                handlers.Add(rewriter);
                            }
                        }
                        handlers.Add(removeSpellcheckAttributeRewriterHandler);
                        string newInnerHtml;
                        global::System.Collections.Generic.Dictionary<RenriVel.Mail.IMailEnvelope, RenriVel.UI.Mail.Composing.MailParts> mailParts;
                        if ((!draft))
                        {
                            RenriVel.Utils.RemoveUnsetMentionsRewriterHandler removeUnsetMentionsRewriter = new RenriVel.Utils.RemoveUnsetMentionsRewriterHandler();
                            handlers.Add(removeUnsetMentionsRewriter);
                            RenriVel.Utils.RemoveUnsetEmojisRewriterHandler removeUnsetEmojisRewriter = new RenriVel.Utils.RemoveUnsetEmojisRewriterHandler();
                            handlers.Add(removeUnsetEmojisRewriter);
                        }
                        handlers.Add(htmlImageEmbeddingRewriterHandler);
                        // All handlers are applied in one Rewrite call, in the order of the list.
                        htmlRewriter.Rewrite(handlers.ToArray());
                        newInnerHtml = htmlRewriter.GetRewrittenHtml();
                        // Only a send has a placeholder checker. If any placeholders remain and
                        // the user answers anything but Yes, nothing is built and callback gets
                        // null.
                        if (((placeholderCheckRewriter != null) 
                                    && ((placeholderCheckRewriter.PlaceholderCount > 0) 
                                    && (RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PlaceholdersDetectedDescription, RenriVel.Resources.UI.Forms.PlaceholdersDetected, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes))))
                        {
                            callback(null);
                            return;
                        }
                        mailParts = new System.Collections.Generic.Dictionary<RenriVel.Mail.IMailEnvelope, RenriVel.UI.Mail.Composing.MailParts>();
                        // Without variable replacement, one MIME tree is built and the same
                        // MailParts object is shared by every envelope.
                        if ((replaceVariables == false))
                        {
                            RenriVel.UI.Mail.Composing.MailParts mailPart = this.CreateMailParts(newInnerHtml, failSafe, draft, embeddedParts, attachedParts, alternativeParts, cloudAttachments, null);
                            if ((mailPart == null))
                            {
                                callback(null);
                                return;
                            }
                            foreach (System.Collections.Generic.KeyValuePair<RenriVel.Mail.IMailEnvelope, RenriVel.UI.Mail.Composing.MassMailRecipient> envelope in envelopes)
                            {
                                mailParts.Add(envelope.Key, mailPart);
                            }
                        }
                        else
                        {
                            // With variable replacement, each envelope gets its own tree. Example:
                            // three mass-mail recipients cause three CreateMailParts calls, and a
                            // null result on any of them discards all the others.
                            foreach (System.Collections.Generic.KeyValuePair<RenriVel.Mail.IMailEnvelope, RenriVel.UI.Mail.Composing.MassMailRecipient> envelope in envelopes)
                            {
                                // The single non-mass-mail envelope has no recipient, so one is
                                // made from a null contact and the envelope's From for the
                                // variable replacement.
                                RenriVel.UI.Mail.Composing.MailParts mailPart = this.CreateMailParts(newInnerHtml, failSafe, draft, embeddedParts, attachedParts, alternativeParts, cloudAttachments, envelope.Value != null ? envelope.Value : new RenriVel.UI.Mail.Composing.MassMailRecipient(null, envelope.Key.From));
                                if ((mailPart == null))
                                {
                                    callback(null);
                                    return;
                                }
                                mailParts.Add(envelope.Key, mailPart);
                            }
                        }
                        // original
                        RenriVel.Storage.Mail.ConversationId conversationId = null;
                        // The original's conversation is kept only when it is a repository mail
                        // item and its base subject equals that of the first envelope. Changing
                        // the subject so the base subjects differ starts a new conversation.
                        RenriVel.Storage.Application.Mail.MailItem originalMailRepositoryMailItem = (this.originalMail as RenriVel.Storage.Application.Mail.MailItem);
                        if (((originalMailRepositoryMailItem != null) 
                                    && (global::System.Linq.Enumerable.Any(mailParts) && (new RenriVel.Mail.StructuredSubject(originalMailRepositoryMailItem.Envelope.Subject).BaseSubject == new RenriVel.Mail.StructuredSubject(global::System.Linq.Enumerable.First(mailParts.Keys).Subject).BaseSubject))))
                        {
                            conversationId = originalMailRepositoryMailItem.DataObject.ConversationId;
                        }
                        if (((conversationId == null) 
                                    || (conversationId.Id == null)))    // no original mail / conversation not set => new conversation. 
                        {
                            // A new conversation gets a fresh GUID string as its id.
                            conversationId = new RenriVel.Storage.Mail.ConversationId(global::System.Guid.NewGuid().ToString(), RenriVel.Storage.Mail.ConversationKind.Grouped);
                        }
                        else if ((conversationId.Kind != RenriVel.Storage.Mail.ConversationKind.Grouped))
                        {
                            // An existing conversation id is kept but its kind is forced to
                            // Grouped.
                            conversationId = new RenriVel.Storage.Mail.ConversationId(conversationId.Id, RenriVel.Storage.Mail.ConversationKind.Grouped);
                        }
                        // The value -1 cast to MailClassification stands for no classification
                        // throughout this method. The form's choice wins unless the account is a
                        // Google one. Replies and forwards otherwise inherit the original's
                        // classification, and everything else stays at -1.
                        RenriVel.Mail.Classification.MailClassification classification = (RenriVel.Mail.Classification.MailClassification)(-1);
                        if (((Classification != (RenriVel.Mail.Classification.MailClassification)(-1)) 
                                    && (RenriVel.Accounts.AccountUtils.IsGoogle(SelectedAccount) == false)))
                        {
                            classification = this.Classification;
                        }
                        else if ((((sendResponseType == RenriVel.UI.Mail.Composing.SendResponseType.Reply) 
                                    || (sendResponseType == RenriVel.UI.Mail.Composing.SendResponseType.Forward) 
                                    || (sendResponseType == RenriVel.UI.Mail.Composing.SendResponseType.ReplyAll)) 
                                    && (originalMailRepositoryMailItem != null)))
                        {
                            classification = originalMailRepositoryMailItem.Classification;
                        }
                        foreach (System.Collections.Generic.KeyValuePair<RenriVel.Mail.IMailEnvelope, RenriVel.UI.Mail.Composing.MailParts> mailPart in mailParts)
                        {
                            RenriVel.Mail.IMailEnvelope envelope = mailPart.Key;
                            // Each envelope gets its own MailItem built from its envelope and main
                            // MIME part. The created time is UTC now and the send time comes from
                            // the send-later settings.
                            RenriVel.Storage.Application.Mail.MailItem mailItem = new RenriVel.Storage.Application.Mail.MailItem(new RenriVel.Mail.MailComposer(envelope, mailPart.Value.mainMailPart), SelectedAccount, global::System.DateTime.UtcNow, totalOperationsPerformed, totalEditTime, this.CalculateSendingTime(draft), null, null, categories, classification);
                            mailItem.Notes = this.Note;
                            mailItem.Flags |= RenriVel.Storage.MailFlags.Incoming;
                            if (draft)
                            {
                                mailItem.Flags |= RenriVel.Storage.MailFlags.Draft;
                            }
                            // HasAttachments reflects only MIME attachments, so a mail whose
                            // attachments are all cloud links is stored without it.
                            if (attachedParts.Count > 0)
                            {
                                mailItem.Flags |= RenriVel.Storage.MailFlags.HasAttachments;
                            }
                            else
                            {
                                mailItem.Flags &= ~RenriVel.Storage.MailFlags.HasAttachments;
                            }
                            if (stripButton_Flag.Checked)
                            {
                                mailItem.Flags |= RenriVel.Storage.MailFlags.Flagged;
                            }
                            if (menuItem_Main_Message_ReadReceipt.Checked)
                            {
                                // The read receipt is requested back to the currently selected
                                // sender address.
                                mailItem.Headers["Disposition-Notification-To"] = SelectedAddress.ToEncodedString();
                            }
                            if (menuItem_Main_Message_DeliveryReceipt.Checked)
                            {
                                mailItem.Flags |= RenriVel.Storage.MailFlags.RequestDsn;
                            }
                            // The stored copy is what goes out: it carries the envelope's fields.
                            RenriVel.Mail.MimePartExtensions.WriteToHeaders(envelope, mailItem.Headers);
                            // To and Cc are written after WriteToHeaders and replace whatever it
                            // stored under those names. Cc is set only when the envelope has Cc
                            // addresses.
                            mailItem.Headers["To"] = envelope.To.ToEncodedString();
                            if ((envelope.CC.Count > 0))
                            {
                                mailItem.Headers["Cc"] = envelope.CC.ToEncodedString();
                            }
                            mailItem.Headers["User-Agent"] = RenriVel.BrandingUtils.UserAgent;
                            // Mentions are kept only on a draft that has some. Otherwise the
                            // header is removed, so a sent copy never carries it.
                            if (draft && (mentions.Count > 0))
                            {
                                mailItem.Headers["X-Mentions-To"] = mentions.ToEncodedString();
                            }
                            else
                            {
                                mailItem.Headers.Remove("X-Mentions-To");
                            }
                            if (menuItem_WatchForReply_NotifyWhenReplied.Checked)
                            {
                                mailItem.NotifyWhenReplied = global::System.DateTime.MinValue;
                            }
                            if (menuItem_WatchForReply_NotifyWhenNotReplied.Checked)
                            {
                                // The checked item of the reminder submenu gives the reminder
                                // option through its Tag. If none is checked an ArgumentException
                                // leaves this callback, and the caller's callback is not called.
                                global::System.Windows.Forms.ToolStripMenuItem selectedNotifyItem = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.OfType<global::System.Windows.Forms.ToolStripMenuItem>(menuItem_WatchForReply_NotifyWhenNotReplied.DropDownItems), (t) => t.Checked);
                                if ((selectedNotifyItem == null))
                                {
                                    throw new global::System.ArgumentException("Reminder checked but time not set");
                                }
                                mailItem.NotifyWhenNotReplied = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(selectedNotifyItem.Tag, mailItem.SendAfter);
                            }
                            // The iMIP forward headers come from the first case that applies.
                            // Accepting an iMIP original uses its unique id. Forwarding a mail
                            // that carries the header copies both headers. Otherwise the form's
                            // forwarded event ids are used, if set.
                            if (((sendResponseType == RenriVel.UI.Mail.Composing.SendResponseType.AcceptImip) 
                                        && ((originalMailRepositoryMailItem != null) 
                                        && (originalMailRepositoryMailItem.Flags.HasFlag(RenriVel.Storage.MailFlags.Imip) 
                                        && (originalMailRepositoryMailItem.DataObject.UniqueId != null)))))
                            {
                                mailItem.Headers["X-Em-ImipForward"] = originalMailRepositoryMailItem.DataObject.UniqueId.ToString();
                            }
                            else if (((sendResponseType == RenriVel.UI.Mail.Composing.SendResponseType.Forward) 
                                        && ((originalMailRepositoryMailItem != null) 
                                        && originalMailRepositoryMailItem.Headers.ContainsKey("X-Em-ImipForward"))))
                            {
                                mailItem.Headers["X-Em-ImipForward"] = originalMailRepositoryMailItem.Headers["X-Em-ImipForward"];
                                mailItem.Headers["X-Em-ImipForwardRecurrenceId"] = originalMailRepositoryMailItem.Headers["X-Em-ImipForwardRecurrenceId"];
                            }
                            else if ((this.forwardedEventUniqueId != null))
                            {
                                mailItem.Headers["X-Em-ImipForward"] = this.forwardedEventUniqueId;
                                if ((this.forwardedEventRecurrenceId != null))
                                {
                                    mailItem.Headers["X-Em-ImipForwardRecurrenceId"] = this.forwardedEventRecurrenceId;
                                }
                            }
                            if ((this.forwardReference != null))
                            {
                                // The forward reference is cast to string, so a value of another
                                // type throws InvalidCastException.
                                mailItem.Headers["X-Forwarded-Message-ID"] = (string)this.forwardReference;
                            }
                            // Agent is set on each item. Only sends also get Sent and SendAfter,
                            // plus DontMoveToSent when the account does not save to the Sent
                            // folder.
                            mailItem.Flags |= RenriVel.Storage.MailFlags.Agent;
                            if ((draft == false))
                            {
                                mailItem.Flags |= RenriVel.Storage.MailFlags.Sent | RenriVel.Storage.MailFlags.SendAfter;
                            }
                            if (((draft == false) 
                                        && (SelectedAccount.MailConfiguration.SaveToSent == false)))
                            {
                                mailItem.Flags |= RenriVel.Storage.MailFlags.DontMoveToSent;
                            }
                            // A mass mail not tied to a repository original gives every envelope
                            // its own new conversation. Example: three recipients get three
                            // different GUIDs, while otherwise all envelopes share one id.
                            if (((originalMailRepositoryMailItem == null) 
                                        && (massMailRecipients != null)))
                            {
                                conversationId = new RenriVel.Storage.Mail.ConversationId(global::System.Guid.NewGuid().ToString(), RenriVel.Storage.Mail.ConversationKind.Grouped);
                            }
                            mailItem.DataObject.ConversationId = conversationId;
                            // One Document-Reference header is added per cloud link, and only when
                            // not encrypting.
                            if ((!encrypt && (links != null)))
                            {
                                foreach (RenriVel.Attachments.CloudAttachment.SentSharedLink link in links)
                                {
                                    mailItem.Headers.Add("Document-Reference", link.ToMailHeaderValue());
                                }
                            }
                            // An unclassified item, outside Google accounts, is classified by the
                            // first mail account that has a classifications repository and is not
                            // an Outlook RPC Exchange account. The call happens only if that
                            // account's mail repository exists.
                            if (((mailItem.Classification == (RenriVel.Mail.Classification.MailClassification)(-1)) 
                                        && (RenriVel.Accounts.AccountUtils.IsGoogle(SelectedAccount) == false)))
                            {
                                RenriVel.Accounts.IAccountWithFolder folderInfo = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.OfType<RenriVel.Accounts.IAccountWithFolder>(SelectedAccount.Accounts), (a) => (a.AccountType.HasFlag(RenriVel.Accounts.AccountType.Mail) ? ((a is RenriVel.Protocols.Exchange.ExchangeAccount) ? (((RenriVel.Protocols.Exchange.ExchangeAccount)(a)).ExchangeAccountType != RenriVel.Protocols.Exchange.ExchangeAccount.EwsAccountType.OutlookRPC) : true) : false) && (a.ItemRepositories.MailClassificationsRepository != null));
                                if ((folderInfo != null))
                                {
                                    folderInfo.ItemRepositories.MailRepository?.Classify(new RenriVel.Storage.Mail.Data.IMailRepositoryItem[] { mailItem.DataObject });
                                }
                            }
                            // Each item is paired with its main MIME part, which phase two later
                            // reads back as Content.
                            mailPhase1Data.Add(new formSendMail.CreateMailPhase1Data(mailItem, mailPart.Value.mainMailPart));
                        }
                        // Reached only when every envelope produced an item; the list has one
                        // entry per envelope.
                        callback(mailPhase1Data);
                    }
                }
            , RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.HtmlCleanType.HeadTag);
        }

        /// <summary>
        /// Returns a handler that writes cloud links into the HTML. It returns null with an empty
        /// link list when there is nothing to link and cloudAttachmentsForceRewrite is off.
        /// </summary>
        private RenriVel.HtmlOperations.IHtmlRewriterHandler GetCloudAttachmentRewriterHandler(global::System.Collections.Generic.List<RenriVel.Mail.CloudAttachment> cloudAttachments, global::System.Collections.Generic.List<RenriVel.Mail.ReceivedCloudAttachment> receivedCloudAttachments, out global::System.Collections.Generic.List<RenriVel.Attachments.CloudAttachment.SentSharedLink> cloudAttachmentLinks) {
            if ((((cloudAttachments.Any() == false) 
                            && (receivedCloudAttachments.Any() == false)) 
                            && (this.cloudAttachmentsForceRewrite == false))) {
                cloudAttachmentLinks = new System.Collections.Generic.List<RenriVel.Attachments.CloudAttachment.SentSharedLink>();
                return null;
            }
            // Sent links come first, then received ones. Each sent link is labelled with the name
            // of the provider registered for its configuration, or "Cloud" when none is found.
            global::System.Collections.Generic.List<RenriVel.Attachments.CloudAttachment.SentSharedLink> links = new System.Collections.Generic.List<RenriVel.Attachments.CloudAttachment.SentSharedLink>(System.Linq.Enumerable.Select(cloudAttachments, (a) => {
                        RenriVel.Attachments.CloudAttachment.SharedLink link = a.SharedLink;
                        // get provider
                        RenriVel.Protocols.CloudStorage.ICloudStorageProvider provider = RenriVel.Program.CloudStorageManager.GetCloudStorageProviderForConfigurationUid(link.ConfigurationUid);
                        return new RenriVel.Attachments.CloudAttachment.SentSharedLink((provider?.ProviderName ?? "Cloud"), link.Filename, link.Link, link.ExpirationDate, link.PasswordProtected);
                    }));
            // Received cloud attachments already hold a ready link, which is reused as is.
            links.AddRange(System.Linq.Enumerable.Select(receivedCloudAttachments, (s) => s.SharedLink));
            cloudAttachmentLinks = links;
            return new RenriVel.Utils.HtmlCloudAttachmentsRewriterHandler(links);
        }

        /// <summary>
        /// Turns one phase-one entry into the final items, signed or encrypted as requested, with
        /// the preset of the selected account and address.
        /// </summary>
        private global::System.Collections.Generic.IEnumerable<RenriVel.Storage.Application.Mail.MailItem> CreateMailPhase2Background(bool failSafe, bool draft, formSendMail.CreateMailPhase1Data mailData, bool sign, bool encrypt) {
            RenriVel.Security.SigningEncryptionPreset signPreset = SelectedAccount.GetSigningEncryptionPreset(SelectedAddress.Address, RenriVel.Program.Settings);
            // The lock on the certificate status object prevents two compose calls from using that
            // shared status at the same time.
            lock (encryptionCertificatesStatus) {
                if (signingEncryptionComposeProcess != null) return signingEncryptionComposeProcess.ComposeEncryptedSignedMailItems(mailData.Mail, mailData.Content, failSafe, draft, sign, encrypt, PgpFormat, signPreset, encryptionCertificatesStatus);
                // Without a compose process no items are produced, and an empty array is returned.
                return new RenriVel.Storage.Application.Mail.MailItem[0];
            }
        }

        /// <summary>
        /// Hidden from designer serialization. Reading after the form is disposed gives false, and
        /// setting it is then ignored.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool EncryptButtonChecked {
            get {
                return (!this.IsDisposed && this.stripButton_Encrypt.Checked);
            }
            set {
                if ((this.IsDisposed == false)) {
                    this.stripButton_Encrypt.Checked = value;
                }
            }
        }
        
        /// <summary>
        /// Behaves like EncryptButtonChecked, but for the sign button.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool SignButtonChecked {
            get {
                return (!this.IsDisposed && this.stripButton_Sign.Checked);
            }
            set {
                if ((this.IsDisposed == false)) {
                    this.stripButton_Sign.Checked = value;
                }
            }
        }

        /// <summary>
        /// Delegates to the shared helper with the program settings, the chosen send-later option,
        /// the draft flag and the exact time picked.
        /// </summary>
        private global::System.DateTime CalculateSendingTime(bool draft) {
            return RenriVel.UI.Mail.BaseCommonOperations.CalculateSendingTime(RenriVel.Program.Settings, this.sendLaterSelectedOption, draft, sendLaterExactTime);
        }

        /// <summary>
        /// Builds the MIME tree of the message from the editor's HTML: a text/plain part (alone in
        /// the plain text format, else beside the text/html part and the alternative parts in a
        /// multipart/alternative), the embedded parts with the HTML in a multipart/related, and the
        /// attached parts in a multipart/mixed around it all. For a mass-mail recipient the
        /// variables of the HTML are filled in for that recipient. Cloud attachments are already
        /// links in the HTML.
        /// </summary>
        private RenriVel.UI.Mail.Composing.MailParts CreateMailParts(string html, bool failSafe, bool draft,
            global::System.Collections.Generic.List<RenriVel.Mail.IMimePart> embeddedParts,
            global::System.Collections.Generic.List<RenriVel.Mail.IMimePart> attachedParts,
            global::System.Collections.Generic.List<RenriVel.Mail.IMimePart> alternativeParts,
            global::System.Collections.Generic.List<RenriVel.Mail.CloudAttachment> cloudAttachments,
            RenriVel.UI.Mail.Composing.MassMailRecipient recipient)
        {
            // Only a mass-mail recipient triggers variable replacement, and both the text and HTML
            // parts then use the replaced HTML.
            if (recipient != null)
            {
                html = RenriVel.UI.MassMail.PlatformVariableContainer.Current.ReplaceVariables(html, recipient.ContactItem);
            }

            // A UTF-8, quoted-printable text/plain part is built from the HTML in every format.
            RenriVel.Mail.MailComposer.MimePart textPart = new RenriVel.Mail.MailComposer.MimePart(global::System.Text.Encoding.UTF8.GetBytes(
                RenriVel.HtmlConversion.HtmlConversion.MakePlainTextFromHtml(html, false)))
            {
                MediaType = "text/plain",
                CharSet = "utf-8",
                ContentTransferEncoding = RenriVel.Mail.ContentTransferEncoding.QuotedPrintable
            };

            RenriVel.Mail.MailComposer.MimePart bodyPart;
            RenriVel.Mail.MailComposer.MimePart messagePart;
            // In plain text format the text part is both body and message. Embedded and
            // alternative parts are then not used, but attached parts still wrap it below.
            if (MessageFormat == RenriVel.UI.Mail.MessageFormatType.PlainText)
            {
                bodyPart = textPart;
                messagePart = textPart;
            }
            else
            {
                bodyPart = new RenriVel.Mail.MailComposer.MimePart(global::System.Text.Encoding.UTF8.GetBytes(html))
                {
                    MediaType = "text/html",
                    CharSet = "utf-8",
                    ContentTransferEncoding = RenriVel.Mail.ContentTransferEncoding.QuotedPrintable
                };

                RenriVel.Mail.MailComposer.MimePart htmlPart = bodyPart;
                // multipart/related is added only when something was embedded, with the HTML part
                // first and the embedded parts after it.
                if (embeddedParts.Count > 0)
                {
                    htmlPart = new RenriVel.Mail.MailComposer.MimePart(global::System.IO.Stream.Null) { MediaType = "multipart/related" };
                    htmlPart.Subparts.Add(bodyPart);
                    foreach (RenriVel.Mail.IMimePart embedded in embeddedParts)
                    {
                        htmlPart.Subparts.Add(embedded);
                    }
                }

                // Alternatives are ordered text, then HTML or the related group, then any extra
                // alternatives such as iMIP parts.
                messagePart = new RenriVel.Mail.MailComposer.MimePart(global::System.IO.Stream.Null) { MediaType = "multipart/alternative" };
                messagePart.Subparts.Add(textPart);
                messagePart.Subparts.Add(htmlPart);
                foreach (RenriVel.Mail.IMimePart alternative in alternativeParts)
                {
                    messagePart.Subparts.Add(alternative);
                }
            }

            RenriVel.Mail.MailComposer.MimePart mainPart = messagePart;
            // With no attached parts the alternative or text part is itself the top part. Example:
            // HTML with one embedded image and one attachment gives mixed, holding alternative,
            // holding text and related, holding HTML and the image, then the attachment.
            if (attachedParts.Count > 0)
            {
                mainPart = new RenriVel.Mail.MailComposer.MimePart(global::System.IO.Stream.Null) { MediaType = "multipart/mixed" };
                mainPart.Subparts.Add(messagePart);
                foreach (RenriVel.Mail.IMimePart attached in attachedParts)
                {
                    mainPart.Subparts.Add(attached);
                }
            }

            // Returns the top part, the message part and the body part. Phase one builds each
            // MailItem from the top part.
            return new RenriVel.UI.Mail.Composing.MailParts(mainPart, messagePart, bodyPart);
        }
    }
}

#pragma warning restore 1591
