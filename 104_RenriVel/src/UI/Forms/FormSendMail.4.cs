/*
 * Static factory methods that build the mail compose form for new messages, replies, forwards,
 * drafts, resends, external mails and event forwards. Each one gets a formSendMail from createNew
 * or the constructor and then fills recipients, subject, body, attachments and threading
 * references. Reply and forward first split an encrypted or signed mail into its decoded view and
 * the original, and mark the original as read. They then hand the body to
 * createReplyForwardOrMapi. Forwarding a writable CalDAV event skips the form and adds attendees
 * to the event itself. Reopened drafts are recorded in openedMailForms, so opening the same draft
 * again brings back its existing window.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.CalDav;
using RenriVel.Resources;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Attachments;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.Security;
using RenriVel.Utils;
using RenriVel.Widget;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Logging;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;

namespace RenriVel.UI.Forms
{
    public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
    {
        /// <summary>
        /// Builds a message to a group of contacts, with all of them in BCC. A sending account is
        /// preset only when every contact comes from one account; otherwise createNew gets a null
        /// account.
        /// </summary>
        public static formSendMail CreateNew(List<ContactItem> contacts)
        {
            // An empty list yields null instead of a form, so callers must check for null.
            if (contacts.Count == 0)
            {
                return null;
            }

            MailAccount mailAccount = null;
            // Grouping by folder account gives one group only when all contacts share an account.
            // For example, two contacts from account A and one from account B give two groups, so
            // mailAccount stays null.
            if (contacts.GroupBy(c => c.Folder.Account).Count() == 1)
            {
                // All contacts share the account here, so the first contact is enough to resolve
                // it.
                mailAccount = AccountUtils.GetMailAccount(contacts.First());
            }

            formSendMail newMail = createNew(null, mailAccount, string.Empty, null);

            // BCC keeps each recipient's address hidden from the others.
            newMail.textBCC.AddContacts(contacts, false);
            // Reveals the CC/BCC rows, as this file does wherever it fills those fields.
            newMail.ShowCcBcc();

            return newMail;
        }

        public static formSendMail CreateNew([NotNull] IEnumerable<MailAddress> addresses, [NotNull] string subject, [NotNull] string bodyHtml, MailAccount mailAccount = null, MailAddress mailAddress = null)
        {
            var newMail = createNew(null, mailAccount, bodyHtml, mailAddress);
            // Drops the sender's own address by exact string comparison. With sender a@x and
            // addresses a@x and b@y, only b@y is added. The query is lazy and runs inside
            // AddMailAddresses, after createNew has set SelectedAddress.
            var remaining = addresses.Where(a => a.Address != newMail.SelectedAddress.Address);
            newMail.textTo.AddMailAddresses(remaining, false, false);
            newMail.textSubject.Text = subject;

            return newMail;
        }

        public static formSendMail CreateNew([NotNull] ContactItem item, [NotNull] ContactEmail mail)
        {
            var newMail = createNew();
            // Uses the specific address picked from the contact, not the contact's default one.
            newMail.textTo.AddContactFromEmail(item, mail.Email, true);

            return newMail;
        }

        public static formSendMail CreateNew([NotNull] ContactItem contact, MailAccount mailAccount, MailAddress senderAddress = null)
        {
            var newMail = createNew(null, mailAccount, string.Empty, senderAddress);
            newMail.textTo.AddContact(contact, false);

            return newMail;
        }

        public static formSendMail CreateNew([NotNull] MailAddress mailAddress, MailAccount mailAccount = null, MailAddress senderAddress = null)
        {
            var newMail = createNew(null, mailAccount, string.Empty, senderAddress);
            newMail.textTo.AddMailAddress(mailAddress, false, true);

            return newMail;
        }

        /// <summary>
        /// Same as the overload above, plus a preset subject and an HTML body passed on to
        /// createNew.
        /// </summary>
        public static formSendMail CreateNew([NotNull] MailAddress mailAddress, [NotNull] string subject, [NotNull] string bodyHtml, MailAccount mailAccount = null, MailAddress senderAddress = null)
        {
            var newMail = createNew(null, mailAccount, bodyHtml, senderAddress);
            newMail.textTo.AddMailAddress(mailAddress, false, true);
            newMail.textSubject.Text = subject;

            return newMail;
        }

        public static formSendMail CreateNewFromFile([NotNull] string path)
        {
            // Calls the constructor directly instead of createNew, with response type New and no
            // account or sender.
            formSendMail newMail = new formSendMail(null, SendResponseType.New, null, null, null);

            // The file is opened read-only with FileShare.Read, so others may still read it. The
            // stream is wrapped in HtmlFilterStream before being read as text.
            using (var fs = new HtmlConversion.HtmlFilterStream(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                using (var sr = new StreamReader(fs))
                {
                    var html = sr.ReadToEnd();
                    // The editor receives the HTML together with a file URI built from the path.
                    newMail.controlMessageEditor.LoadDocument(html, "file://" + path);

                    // Returning inside both using blocks still disposes the reader and the
                    // filtered file stream.
                    return newMail;
                }
            }
        }

        /// <summary>
        /// returns true if something other than opening a forward window happened
        /// so the caller should just stop.
        /// </summary>
        public static (bool, formSendMail) CreateForwardFromEvent(IWin32Window parent, EventItem eventItem, bool forwardOnly = false)
        {
            // Custom button ids, distinct from the Cancel result of the dialog's common button.
            const int forwardAllButtonId = 100;
            const int forwardThisOccurrenceButtonId = 101;

            EventItem eventToForward = null;
            DateTime? recurrenceId = null;
            // Only forwardable events with attendees can be forwarded as invitations. Any other
            // event leaves eventToForward null and falls through to a plain mail.
            if (eventItem.CanForward() && eventItem.Attendees.Any())
            {
                // A removed occurrence is forwarded as itself, without asking.
                if (eventItem.Type == RecurringItemType.RemovedOccurrence)
                {
                    if (eventItem.DataObject.UniqueId != null)
                    {
                        eventToForward = eventItem;
                    }
                }
                else if (eventItem.Type != RecurringItemType.Single)
                {
                    // A recurring item that is neither single nor removed: the user chooses
                    // between the whole series and this occurrence.
                    var taskDialog = new TaskDialog();
                    taskDialog.WindowTitle = System.Windows.Forms.Application.ProductName.EnsureNotNull();
                    taskDialog.MainInstruction = UI_base.ForwardinRecurringEventTitle;
                    taskDialog.Content = UI_base.ForwardingRecurringEventDescription;
                    taskDialog.CommonButtons = TaskDialogCommonButtons.Cancel;
                    taskDialog.Buttons = new[]
                    {
                        new TaskDialogButton(forwardAllButtonId, UI_base.All),
                        new TaskDialogButton(forwardThisOccurrenceButtonId, UI_base.ThisOccurrence)
                    };
                    taskDialog.DefaultButton = forwardAllButtonId;
                    taskDialog.CustomMainIconList = MultiResImageResources.Repeat;

                    int result = taskDialog.Show(parent);
                    // Cancel returns (false, null): no form and no invitation forward.
                    if (result == (int)DialogResult.Cancel)
                    {
                        return (false, null);
                    }

                    if (result == forwardAllButtonId)
                    {
                        // All uses the parent as the series master. It falls back to the item
                        // itself when it has no EventItem parent.
                        var recurrenceMaster = eventItem.ParentItem as EventItem ?? eventItem;

                        if (recurrenceMaster.DataObject.UniqueId != null)
                        {
                            eventToForward = recurrenceMaster;
                        }
                    }
                    else if (result == forwardThisOccurrenceButtonId)
                    {
                        // This occurrence forwards the master but remembers the occurrence's
                        // RecurrenceId. The cast expects the parent to be an EventItem.
                        var occurrenceMaster = (EventItem)eventItem.ParentItem;

                        if (occurrenceMaster.DataObject.UniqueId != null)
                        {
                            eventToForward = occurrenceMaster;
                            recurrenceId = eventItem.RecurrenceId;
                        }
                    }
                    else
                    {
                        // Any other dialog result is treated as out of range.
                        throw new ArgumentOutOfRangeException();
                    }
                }
                else if (eventItem.DataObject.UniqueId != null)
                {
                    // A single event is forwarded as itself when it has a UniqueId.
                    eventToForward = eventItem;
                }
            }

            // With forwardOnly, callers want only an invitation forward; if none applies, nothing
            // is opened.
            if (eventToForward == null && forwardOnly)
            {
                return (false, null);
            }

            // Writable CalDAV events are forwarded by adding attendees to the event instead of
            // composing a mail.
            if (eventToForward != null && eventToForward.Folder.Account is CalDavAccount && !eventToForward.Folder.IsReadOnly)
            {
                if (recurrenceId != null)
                {
                    // For a single occurrence, an EventItem is built from the master, the
                    // occurrence's RecurrenceId and the master's recurrence time zone.
                    eventToForward = new EventItem(eventToForward, recurrenceId.Value, eventToForward.RecurrenceIdTimeZone);
                }

                ForwardWithoutBody(parent, eventToForward);

                // true tells the caller that the forward was handled and it should stop.
                return (true, null);
            }

            // Plain mail path: the subject comes from the event summary, the body from its
            // description, and the event's attachments are converted to mail attachments.
            var subject = BaseTextHelpers.GenerateForwardSubject(eventItem.Summary, Program.Settings.SubjectForwardsStyleOptions);
            formSendMail newMail = createNew(null, AccountUtils.GetMailAccount(eventItem), eventItem.Description, null);
            newMail.textSubject.Text = subject;

            var attachments = Attachments.CommonOperations.ConvertToMailAttachments(eventItem);
            if (attachments.Count > 0)
            {
                newMail.AddAttachments(attachments);
            }

            // For a forwardable event that cannot be updated directly, its ids are stored on the
            // form as strings.
            if (eventToForward != null)
            {
                newMail.forwardedEventUniqueId = eventToForward.DataObject.UniqueId.ToString();
                // A null recurrenceId turns into an empty string through Nullable ToString.
                newMail.forwardedEventRecurrenceId = recurrenceId.ToString();
            }

            return (false, newMail);
        }

        private static void ForwardWithoutBody(IWin32Window parent, EventItem eventToForward)
        {
            var resultContacts = new List<ContactWithAddress>();
            bool showForwardInputBox;
            // Shows the input box again until OK gives at least one contact. Cancel ends the loop
            // with an empty list, and the event is left unchanged.
            do
            {
                showForwardInputBox = false;
                using (var forwardFI = new FormInputBox(RenriVel.Resources.UI.Forms.ForwardInvite, RenriVel.Resources.UI.Forms.EnterForwardAddress, string.Empty, true))
                {
                    if (forwardFI.ShowDialog(parent) == DialogResult.OK)
                    {
                        resultContacts = forwardFI.ResultContact.ToList();
                        // OK with no usable address shows an error and asks again.
                        if (resultContacts.Count == 0)
                        {
                            showForwardInputBox = true;
                            MessageBox.Show(parent, RenriVel.Resources.UI.Forms.TheAddressYouEnteredIsInvalid, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            } while (showForwardInputBox);

            if (resultContacts.Count > 0)
            {
                try
                {
                    // BeginUpdate and EndUpdate bracket the attendee additions to the event.
                    eventToForward.BeginUpdate();
                    foreach (var resultContact in resultContacts)
                    {
                        // Each entered address becomes a required individual participant with
                        // status NeedsAction, identified by a mailto URI.
                        eventToForward.Attendees.Add(new Attendee(resultContact.Address.Name, new Uri("mailto:" + resultContact.Address.Address), new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), false, Array.Empty<Uri>(), Array.Empty<Uri>(), null!, 0, DateTime.MinValue));
                    }

                    eventToForward.EndUpdate();
                }
                catch (OperationException e)
                {
                    // An OperationException is shown as a warning; EndUpdate is not reached in
                    // that case.
                    MessageBox.Show(parent, e.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        public static formSendMail CreateNew() { return createNew(); }

        public static formSendMail CreateNew(string mailTo, MailAccount mailAccount, MailAddress mailAddress = null)
        {
            MailtoUriParser mailUri = null;
            try
            {
                // A malformed mailto string is ignored: the form opens with an empty body and no
                // recipients from it.
                mailUri = new MailtoUriParser(mailTo);
            }
            catch (UriFormatException)
            {
            }

            // The mailto body is plain text and is HTML-escaped before use as the body, so "a<b"
            // shows literally rather than being read as markup.
            formSendMail newMail = createNew(null, mailAccount, mailUri != null ? HtmlConversion.HtmlConversion.HtmlEscape(mailUri.Body) : string.Empty, mailAddress);

            if (mailUri != null)
            {
                mailUri.To.ForEach(to =>
                {
                    // Each To entry is added through appendRecipient, as are the CC and BCC
                    // entries below.
                    appendRecipient(newMail.textTo, to);
                });

                // do not create empty subject if unspecified
                if (!string.IsNullOrEmpty(mailUri.Subject))
                {
                    newMail.textSubject.Text = mailUri.Subject;
                }

                if (mailUri.CC != null && mailUri.CC.Count > 0)
                {
                    foreach (var cc in mailUri.CC)
                    {
                        appendRecipient(newMail.textCC, cc);
                    }

                    newMail.ShowCcBcc();
                }

                if (mailUri.BCC != null && mailUri.BCC.Count > 0)
                {
                    foreach (var bcc in mailUri.BCC)
                    {
                        appendRecipient(newMail.textBCC, bcc);
                    }

                    newMail.ShowCcBcc();
                }

                if (mailUri.InReplyTo != null && mailUri.InReplyTo.Count > 0)
                {
                    // In-Reply-To ids from the URI become the reply references, so the new message
                    // threads under them.
                    newMail.replyReferences = new MessageIdCollection(mailUri.InReplyTo.Select(id => new MessageId(id)).ToArray());
                }
            }

            return newMail;
        }

        public static async Task<formSendMail> CreateReplyAsync(IMail mail, bool toAll, IWin32Window parentWindow, Template template = null, Snippet signature = null, ReplyWithAI? replyWithAI = null, string replyWithAIAdditionalData = null)
        {
            // When the given mail is already a decoder, mail is replaced by its original through
            // the ref parameter. decodedMail is used for the envelope and content; mail is used
            // for marking read and as the form's source.
            IMail decodedMail = GetDecodedAndOriginalMails(ref mail);
            markOriginalAsRead(mail);

            formSendMail newMail = new formSendMail(mail, SendResponseType.Reply, null, decodedMail, null);
            InsertTemplateRecipients(template, newMail, SendResponseType.Reply);

            var reversible = mail as MailItem;
            // Items that are not a MailItem, or have no folder, count as Outbox. They are then
            // reversed only through the Sent flag.
            var systemType = reversible?.Folder?.SpecialType ?? SpecialFolderType.Outbox;
            // For the user's own messages (drafts, sent items, or items flagged Sent), a
            // reply goes back to the original recipients instead of to Reply-To.
            bool reverseRecipients = systemType == SpecialFolderType.Draft || systemType == SpecialFolderType.Sent || reversible?.Flags.HasFlag(RenriVel.Storage.MailFlags.Sent) == true;
            if (reverseRecipients)
            {
                newMail.textTo.AddMailAddresses(decodedMail.Envelope.To, false, true);
            }
            else
            {
                newMail.textTo.AddMailAddress(decodedMail.Envelope.ReplyTo, false, true);
            }

            // Reply-all also excludes the selected sender address, unless no account is selected.
            // In reversed mode, To is already filled and CC/BCC keep every address. Example:
            // replying as b@y to To a@x, b@y and CC c@z gives To = Reply-To plus a@x, and CC =
            // c@z.
            if (toAll)
            {
                if (!reverseRecipients && decodedMail.Envelope.To.Count > 0)
                {
                    List<MailAddress> recipients = new List<MailAddress>();
                    foreach (var mailAddress in decodedMail.Envelope.To)
                    {
                        if (newMail.SelectedAccount == null || !mailAddress.EqualAddress(newMail.SelectedAddress))
                        {
                            recipients.Add(mailAddress);
                        }
                    }

                    newMail.textTo.AddMailAddresses(recipients, false, true);
                }

                if (decodedMail.Envelope.CC.Count > 0)
                {
                    List<MailAddress> recipients = new List<MailAddress>();
                    foreach (var mailAddress in decodedMail.Envelope.CC)
                    {
                        if (reverseRecipients || newMail.SelectedAccount == null || !mailAddress.EqualAddress(newMail.SelectedAddress))
                        {
                            recipients.Add(mailAddress);
                        }
                    }

                    newMail.textCC.AddMailAddresses(recipients, false, true);
                    newMail.ShowCcBcc();
                }

                if (decodedMail.Envelope.Bcc.Count > 0)
                {
                    List<MailAddress> recipients = new List<MailAddress>();
                    foreach (var mailAddress in decodedMail.Envelope.Bcc)
                    {
                        if (reverseRecipients || newMail.SelectedAccount == null || !mailAddress.EqualAddress(newMail.SelectedAddress))
                        {
                            recipients.Add(mailAddress);
                        }
                    }

                    newMail.textBCC.AddMailAddresses(recipients, false, true);
                    newMail.ShowCcBcc();
                }
            }

            // The reply subject is generated from the decoded subject in the style set in the
            // settings.
            newMail.textSubject.Text = BaseTextHelpers.GenerateReplySubject(decodedMail.Envelope.Subject, Program.Settings.SubjectRepliesStyleOptions);

            // The chain is the original References, or a single In-Reply-To when References is
            // empty, followed by the original Message-ID. References <1><2> with Message-ID <3>
            // gives <1><2><3>. More than one In-Reply-To id is not copied.
            MessageIdCollection references = new MessageIdCollection();
            if (decodedMail.Envelope.References.Count > 0)
            {
                references.AddRange(decodedMail.Envelope.References);
            }
            else if (decodedMail.Envelope.InReplyTo.Count == 1)
            {
                // There might not be a references header if we're dealing with a very old email, or
                // with a non-compliant email client.
                references.AddRange(decodedMail.Envelope.InReplyTo);
            }
            references.Add(decodedMail.Envelope.MessageId);
            newMail.replyReferences = references;

            // The body, template, signature and optional AI reply are applied last, once
            // recipients and subject are set.
            await createReplyForwardOrMapi(SendResponseType.Reply, newMail, decodedMail, template, signature, parentWindow, newMail.SelectedAddress, replyWithAI, replyWithAIAdditionalData);

            return newMail;
        }

        private static IMail GetDecodedAndOriginalMails(ref IMail mail)
        {
            IMail decodedMail;
            // Three cases: already a decoder, a mail that needs decoding, or a plain mail that
            // serves as both views.
            if (mail is ICryptographicDecoder decoder)
            {
                decodedMail = decoder;
                mail = decoder.OriginalMail;
            }
            else if (DecoderFactory.IsDecoderNeeded(mail))
            {
                // Blocks on the async decoder creation with GetResult. The passphrase UI
                // interaction is passed in case a key needs unlocking.
                decodedMail = RenriVel.Abstractions.UI.Security.CommonOperations.CreateDecoderWithCallbacksAsync(mail, Program.SecurityManager, Program.PassphraseSource, new PassphraseSourceUIInteraction(null, false), true).GetAwaiter().GetResult();
            }
            else
            {
                decodedMail = mail;
            }
            return decodedMail;
        }

        public static async Task<formSendMail> CreateDraftAsync(MailItem mail, IWin32Window parentWindow, bool askToDeleteIfNotSent = false)
        {
            // A draft that is already open is restored and returned, so each draft has at most one
            // window. Matching uses Equals on the mail.
            foreach (var openedMail in openedMailForms)
            {
                if (openedMail.Key.Equals(mail))
                {
                    openedMail.Value.Restore();
                    return openedMail.Value;
                }
            }

            // createFromMailAsync may return null, and so may this method.
            formSendMail newMail = await createFromMailAsync(mail, SendResponseType.Draft, parentWindow);
            if (newMail == null)
            {
                return null;
            }

            newMail.isReopenedDraft = true;
            // Keeps the draft's References so a reopened reply stays in its thread.
            newMail.replyReferences = mail.Envelope.References;

            if (askToDeleteIfNotSent)
            {
                newMail.updateLastChangeTime();
            }

            // Compose options stored in the draft's X-Em and forward headers are restored to the
            // menu, toolbar and forward reference.
            if (mail.Headers.ContainsKey("X-Em-WatchForReply"))
            {
                newMail.menuItem_WatchForReply_NotifyWhenReplied.Checked = true;
            }
            if (mail.Headers.ContainsKey("X-Em-WatchForNotReplied"))
            {
                newMail.SetWatchForNotReplied(mail.Headers["X-Em-WatchForNotReplied"]);
            }
            if (mail.Headers.TryGetValue("X-Forwarded-Message-ID", out var forwardReference))
            {
                newMail.forwardReference = MessageId.FromEncodedString(forwardReference);
            }
            if (mail.Headers.ContainsKey("X-Em-Signed"))
            {
                newMail.stripButton_Sign.Checked = true;
            }

            // Records the draft so the check at the top finds this window next time.
            openedMailForms.Add(new KeyValuePair<IMail, formSendMail>(mail, newMail));

            return newMail;
        }

        /// <summary>
        /// The option is first matched against the Tag text of the not-replied menu items, and the
        /// matching item is checked. Otherwise it is parsed as a date in the current culture, read
        /// as UTC, stored on the pick-date item and checked. If neither applies, nothing changes.
        /// Both matching paths also turn on the parent menu item and the toolbar button and clear
        /// the no-notification item.
        /// </summary>
        public void SetWatchForNotReplied(string option)
        {
            ToolStripMenuItem sw = menuItem_WatchForReply_NotifyWhenNotReplied.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(t => t.Tag != null && t.Tag.EnsureNotNull().ToString() == option);
            if (sw != null)
            {
                sw.Checked = true;
                menuItem_WatchForReply_NotifyWhenNotReplied.Checked = true;
                menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = false;
                stripButton_WatchForReply.Checked = true;
            }
            else if (DateTime.TryParse(option, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var date))
            {
                menuItem_WatchForReply_NotifyWhenNotReplied_NotifyPickDateAndTime.Tag = date.ToUniversalTime();
                menuItem_WatchForReply_NotifyWhenNotReplied_NotifyPickDateAndTime.Checked = true;
                menuItem_WatchForReply_NotifyWhenNotReplied.Checked = true;
                menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = false;
                stripButton_WatchForReply.Checked = true;
            }
        }

        public static Task<formSendMail> ResendAsync(MailItem mail, IWin32Window parentWindow = null)
        {
            // Resend reuses the mail loader with response type Resend.
            return createFromMailAsync(mail, SendResponseType.Resend, parentWindow);
        }

        public static async Task<formSendMail> CreateFromExternalAsync(MailItem mail, IWin32Window parentWindow = null, string temporaryFile = null, IEnumerable<Stream> temporaryStreams = null)
        {
            formSendMail newMail = await createFromMailAsync(mail, SendResponseType.External, parentWindow);
            if (newMail == null)
            {
                return null;
            }

            if (temporaryFile != null)
            {
                // The temporary file is added to the form's temporaryFiles list.
                newMail.temporaryFiles.Add(temporaryFile);
            }

            if (temporaryStreams != null)
            {
                // The streams are copied into a new list held by the form.
                newMail.temporaryStreamsExternal = new List<Stream>(temporaryStreams);
            }

            return newMail;
        }

        public static formSendMail CreateNewWithAttachments(string mailTo, IReadOnlyList<string> files, bool deleteFiles = false)
        {
            // The account is picked through the compose account helper with no preset account.
            MailAccount mailAccount = UIUtils.PickMailComposeAccount(null);
            formSendMail newMail = CreateNew(mailTo, mailAccount);
            newMail.AddAttachments(files);

            if (deleteFiles)
            {
                // With deleteFiles, the files join temporaryFiles, the same list used for
                // CreateFromExternalAsync's temporary file.
                newMail.temporaryFiles.AddRange(files);
            }

            return newMail;
        }

        public static async Task<formSendMail> CreateForwardAsync(IMail mail, IWin32Window parentWindow, Template template = null, Snippet signature = null)
        {
            IMail decodedMail = GetDecodedAndOriginalMails(ref mail);
            markOriginalAsRead(mail);

            // An attached event invitation is checked first. true means it was handled and no form
            // opens; a returned form is used as is.
            var (showForwardInvitation, newMail) = CheckEventInvitationForward(mail, decodedMail, parentWindow);
            if (showForwardInvitation)
            {
                return null;
            }
            if (newMail != null)
            {
                return newMail;
            }

            newMail = new formSendMail(mail, SendResponseType.Forward, null, decodedMail, null);

            InsertTemplateRecipients(template, newMail, SendResponseType.Forward);

            newMail.textSubject.Text = BaseTextHelpers.GenerateForwardSubject(decodedMail.Envelope.Subject, Program.Settings.SubjectForwardsStyleOptions);
            // The forward reference is the Message-ID of the original mail, not of the decoded
            // view.
            newMail.forwardReference = mail.Envelope.MessageId;

            // Forwarded as an attachment, the original already carries its attachments, so they
            // are not added a second time.
            if (Mail.Composing.Utils.GetReplyOrForwardStyle(Program.Settings, SendResponseType.Forward) != ReplyForwardStyle.Attach)
            {
                await newMail.AddAttachmentsAsync(decodedMail);
            }

            // Body quoting, template and signature are applied last for the forward.
            await createReplyForwardOrMapi(SendResponseType.Forward, newMail, decodedMail, template, signature, parentWindow, newMail.SelectedAddress);

            return newMail;
        }
    }
}
