/*
 * Sends the composed mail from the compose form: it builds the message with the Sign and Encrypt
 * toolbar settings, checks it against the account's size and attachment limits, and depending on
 * the result stops, asks the user, or offers to upload attachments to a cloud storage provider and
 * start over. If sending goes ahead, a long operation encrypts and signs each prepared item and
 * files the results in the Outbox or Spam folder. Under the autosave lock it also removes the
 * draft. It may send at once and marks the original mail as replied to or forwarded. When at least
 * one mail was produced, a messages-sent event is raised and the form closes; otherwise the form
 * stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.Utils;

namespace RenriVel.UI.Forms
{
    public partial class formSendMail
    {
        #region LOCALS

        private delegate void CreateMailCallback(List<CreateMailPhase1Data> data);

        #endregion

        #region METHODS

        /// <summary>
        /// Can call itself once more after a cloud upload. Exceptions thrown anywhere in the method
        /// go to HandleSendExceptions and are rethrown only when it reports them unhandled.
        /// </summary>
        private protected void SendDirect()
        {
            try
            {
                // Both toggles are read once, so phase 1 and phase 2 see the same sign and encrypt
                // choices even if the buttons change while the operation runs.
                var sign = stripButton_Sign.Checked;
                var encrypt = stripButton_Encrypt.Checked;

                // Create the mail.
                List<CreateMailPhase1Data> mailData = CreateMailPhase1(sign, encrypt);

                // The property pattern covers both a null result and an empty list; in either case
                // nothing is sent and the form stays open.
                if (mailData is not { Count: > 0 })
                    return;

                // Check the mail size.
                CheckMailSizeResult checkMailSizeResult = BaseCommonOperations.CheckMailSize(mailData[0].Mail, SelectedAccount, Program.Settings, out long maxLimit);
                // A provider is offered only while the account manager is online. When this is
                // null the cloud branch cannot match, and attachment-size results fall to the
                // guarded cases above it.
                ICloudStorageProvider defaultProvider = Program.AccountManager.IsOnline ? Program.CloudStorageManager.DefaultProvider : null;

                switch (checkMailSizeResult)
                {
                    case CheckMailSizeResult.OK:
                        break;

                    // Too many attachments is shown as an error with no upload option, and sending
                    // stops; maxLimit is shown as a count here, not as a size.
                    case CheckMailSizeResult.AttachmentsCountLimitExceeded:
                        new TaskDialog
                        {
                            WindowTitle = Resources.UI.MailCompose.AttachmentLimitInEmail,
                            MainInstruction = string.Format(Resources.UI.MailCompose.AttachmentLimitInEmailDescription, maxLimit),
                            CommonButtons = TaskDialogCommonButtons.Close,
                            DefaultButton = (int)DialogResult.Cancel,
                            MainIcon = MessageBoxIcon.Error
                        }.Show(this);
                        return;

                    // With no cloud provider, a hard attachment limit is treated like a hard
                    // message limit: an error showing maxLimit as a size, then no send.
                    case CheckMailSizeResult.AttachmentsSizeHardLimitExceeded when defaultProvider == null:
                    case CheckMailSizeResult.MessageSizeHardLimitExceeded:
                        new TaskDialog
                        {
                            WindowTitle = Resources.UI.MailCompose.LargeEmail,
                            MainInstruction = string.Format(Resources.UI.MailCompose.YouAreSendingALargeAttachmentInEmailServerLimit, BaseTextHelpers.SizeToString(maxLimit)),
                            CommonButtons = TaskDialogCommonButtons.Ok,
                            DefaultButton = (int)DialogResult.Yes,
                            MainIcon = MessageBoxIcon.Error
                        }.Show(this);
                        return;

                    // A soft limit only asks for confirmation. Any answer but Yes ends the send
                    // and leaves the settings untouched.
                    case CheckMailSizeResult.AttachmentsSizeLimitExceeded when defaultProvider == null:
                    case CheckMailSizeResult.MessageSizeLimitExceeded:
                        TaskDialog largeMessageDialog = new()
                        {
                            WindowTitle = Resources.UI.MailCompose.LargeEmail,
                            MainInstruction = Resources.UI.MailCompose.YouAreSendingALargeEmail,
                            CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                            DefaultButton = (int)DialogResult.Yes,
                            VerificationFlagChecked = false,
                            VerificationText = Resources.UI.Controls_base.DontAskMeAgain,
                            MainIcon = MessageBoxIcon.Question
                        };

                        if (largeMessageDialog.Show(this) != (int)DialogResult.Yes)
                            return;

                        // The "don't ask me again" box is stored inverted: ticking it sets
                        // NotifyLargeMessageOnSend to false.
                        Program.Settings.NotifyLargeMessageOnSend = !largeMessageDialog.VerificationFlagChecked;
                        break;

                    // The when guard applies to both alternatives of the or pattern, so either
                    // attachment result lands here only when a default provider exists.
                    case CheckMailSizeResult.AttachmentsSizeHardLimitExceeded or CheckMailSizeResult.AttachmentsSizeLimitExceeded when defaultProvider != null:
                    {
                        // The two lists are kept in step by button id: one gives the label for
                        // each sub-choice, the other maps the chosen id back to its provider.
                        List<Tuple<int, string>> providerDescriptions = [];
                        List<Tuple<int, ICloudStorageProvider>> providersById = [];

                        // Ids start at 100 so they stay clear of Windows Forms DialogResult values
                        // such as Cancel (2) and Yes (6); the result switch relies on this with
                        // its below-100 case.
                        int buttonId = 100;
                        int defaultButtonId = buttonId;

                        foreach (IGrouping<Type, ICloudStorageProvider> group in Program.CloudStorageManager.GetCloudStorageProviders().GroupBy(g => g.GetType()))
                        {
                            foreach (ICloudStorageProvider provider in group)
                            {
                                string description = provider.ProviderName;

                                // The username is added only when one provider type has several
                                // instances. For example, two accounts of one type named X are
                                // listed as "X - user1" and "X - user2", while a single instance
                                // shows just X.
                                if (group.Count() > 1)
                                    description += " - " + provider.Configuration.Credentials.Username;

                                providersById.Add(new Tuple<int, ICloudStorageProvider>(buttonId, provider));
                                providerDescriptions.Add(new Tuple<int, string>(buttonId, string.Format(Resources.UI.Forms.LargeAttachmentInEmailButtonUpload, description)));

                                // If the default provider is not among the listed ones,
                                // defaultButtonId stays at 100, the first listed provider.
                                if (provider == defaultProvider)
                                    defaultButtonId = buttonId;

                                buttonId++;
                            }
                        }

                        // A hard limit offers only upload or cancel; a soft limit also offers
                        // "send anyway" under the Yes id. The upload button carries the
                        // per-provider choices only when there is more than one.
                        TaskDialogButton[] buttons = checkMailSizeResult == CheckMailSizeResult.AttachmentsSizeHardLimitExceeded
                            ? [
                                new TaskDialogButton
                                (
                                    defaultButtonId,
                                    string.Format(Resources.UI.Forms.LargeAttachmentInEmailButtonUpload, defaultProvider.ProviderName),
                                    providerDescriptions.Count > 1 ? providerDescriptions : null
                                ),
                                new TaskDialogButton
                                (
                                    (int)DialogResult.Cancel,
                                    Common.UI.Resources.TaskDialog.Cancel
                                )
                            ]
                            : [
                                new TaskDialogButton
                                (
                                    (int)DialogResult.Yes,
                                    Resources.UI.Forms.LargeAttachmentInEmailButtonSendAnyways
                                ),
                                new TaskDialogButton
                                (
                                    defaultButtonId,
                                    string.Format(Resources.UI.Forms.LargeAttachmentInEmailButtonUpload, defaultProvider.ProviderName),
                                    providerDescriptions.Count > 1 ? providerDescriptions : null
                                ),
                                new TaskDialogButton
                                (
                                    (int)DialogResult.Cancel,
                                    Common.UI.Resources.TaskDialog.Cancel
                                )
                            ];

                        TaskDialog dialog = new()
                        {
                            WindowTitle = Resources.UI.Forms.LargeAttachmentInEmail,
                            MainInstruction = checkMailSizeResult == CheckMailSizeResult.AttachmentsSizeHardLimitExceeded
                                ? string.Format(Resources.UI.MailCompose.YouAreSendingALargeAttachmentInEmailServerLimit, BaseTextHelpers.SizeToString(maxLimit))
                                : Resources.UI.Forms.YouAreSendingALargeAttachmentInEmail,
                            Buttons = buttons,
                            DefaultButton = (int)DialogResult.Yes,
                            MainIcon = MessageBoxIcon.Question
                        };

                        // The returned id is the id of the button or sub-choice that was picked.
                        int result = dialog.Show(this);
                        switch (result)
                        {
                            // Closing the dialog reports the Windows Forms cancel id, the same one the
                            // Cancel button gives.
                            case (int)DialogResult.Cancel:
                                return;

                            // This is reached by "send anyway" (Yes) or any other id below 100
                            // except Cancel, and sending goes on with the attachments unchanged.
                            case < 100: // Id not found, no CloudStorage upload
                                break;

                            default:
                                // An id that maps to no provider also falls through and sends the
                                // mail without uploading.
                                Tuple<int, ICloudStorageProvider> selectedProvider =
                                    providersById.Where(t => t.Item1 == result).FirstOrDefault();

                                if (selectedProvider == null)
                                    break;

                                // If credentials cannot be acquired, the send stops and the form
                                // stays open.
                                if (!selectedProvider.Item2.AcquireCredentials())
                                    return;

                                // After the upload, SendDirect() starts over, so the size check runs
                                // again on the mail with its attachments replaced; returning here
                                // keeps this pass from storing a second copy.
                                controlAttachments.UploadAttachmentsToCloud(selectedProvider.Item2);
                                SendDirect();
                                return;
                        }
                        break;
                    }

                    default:
                        throw new ArgumentOutOfRangeException(nameof(CheckMailSizeResult));
                }

                // Create the storage mail.
                List<MailItem> encryptionProcessedMails = [];
                // This is a fallback value only; it is reset inside the operation once phase 2 has
                // produced mails.
                DateTime sendingTime = DateTime.Now;
                // The lambda fills the captured encryptionProcessedMails list, and the code after
                // this call reads its count to decide whether the send went through.
                Program.LongOperationService.InitOperation
                (
                    Resources.UI.Forms.ComposingMessage,
                    cancellationToken =>
                    {
                        // Phase2 does the actual encrypt and signing.
                        foreach (CreateMailPhase1Data pData in mailData)
                            encryptionProcessedMails.AddRange(CreateMailPhase2Background(false, false, pData, sign, encrypt));

                        // Operation has been cancelled here.
                        if (encryptionProcessedMails.Count == 0)
                            return;

                        // Taken after encryption and signing, so the event reports the time the
                        // mails were ready rather than the time the send began.
                        sendingTime = DateTime.Now;

                        // Storing the mails, setting sentOrDeleted and removing the draft all
                        // happen inside one scope of autoSaveLocker, so other code using that lock
                        // sees these steps together.
                        using (autoSaveLocker.EnterScope())
                        {
                            // A mail with a SendAfter later than DateTime.MinValue is scheduled,
                            // and its time is recalculated now. A mail carrying the JunkMDN flag
                            // goes to Spam; every other mail goes to Outbox.
                            foreach (MailItem storageMail in encryptionProcessedMails)
                            {
                                // Schedule Send Later mails
                                if (storageMail.SendAfter > DateTime.MinValue)
                                    storageMail.UpdateSendAfter(CalculateSendingTime(false));

                                // Store mails in right folder
                                if ((storageMail.Flags & RenriVel.Storage.MailFlags.JunkMDN) > 0)
                                    SelectedAccount.GetSpecialFolder(SpecialFolderType.Spam, true).MailItems.Add(storageMail, cancellationToken);
                                else
                                    SelectedAccount.GetSpecialFolder(SpecialFolderType.Outbox, true).MailItems.Add(storageMail, cancellationToken);
                            }

                            // Set before the draft is removed, and only after every mail has been
                            // stored.
                            sentOrDeleted = true;

                            if (draftMail != null)
                                draftMail.Folder.MailItems.Remove(draftMail, cancellationToken);
                        }

                        // An immediate send needs all three settings to agree. Otherwise the mails
                        // wait in the Outbox.
                        if (sendLaterSelectedOption == RenriVel.Settings.SendLaterOption.SendImmediately
                            && Program.Settings.SendImmediately
                            && Program.Settings.UndoSendOptions == RenriVel.Settings.UndoSendOption.SendImmediately)
                        {
                            SelectedAccount.Send();
                        }

                        // Mark the mail answered/forwarded
                        if (originalMail is MailItem origMail)
                        {
                            // Reply and Forward set the flag and a UTC date on the original mail
                            // only. Any other response type leaves it unchanged.
                            switch (sendResponseType)
                            {
                                case SendResponseType.Reply:
                                {
                                    origMail.Flags |= RenriVel.Storage.MailFlags.RepliedTo;
                                    origMail.ReplyDate = DateTime.UtcNow;
                                    break;
                                }
                                case SendResponseType.Forward:
                                {
                                    origMail.Flags |= RenriVel.Storage.MailFlags.Forwarded;
                                    origMail.ForwardDate = DateTime.UtcNow;
                                    break;
                                }
                                case SendResponseType.ReplyAll:
                                {
                                    #region Mark All person mails as Answered.
                                    // One timestamp is shared so every matching mail gets the same
                                    // reply date.
                                    DateTime replyDate = DateTime.UtcNow;
                                    Folder allItems = origMail.Folder.Account.FolderCache.AllItemFolder;
                                    // The query matches mails in the account's all-items folder
                                    // whose message id equals the original's InReplyTo value, and
                                    // each of them is marked as replied to.
                                    QueryCondition filter = new MessageIdQuery(origMail.Envelope.InReplyTo);
                                    foreach (var item in allItems.CreateFilteredFolder(filter, false).MailItems)
                                    {
                                        item.Flags |= RenriVel.Storage.MailFlags.RepliedTo;
                                        item.ReplyDate = replyDate;
                                    }
                                    #endregion
                                    break;
                                }
                            }
                        }
                    }
                );

                // Operation has been cancelled, don't close the window.
                if (encryptionProcessedMails.Count == 0)
                    return;

                // Raise event
                UIUtils.OnMessagesSent(this, new UIUtils.MessagesSentEventArgs { Messages = encryptionProcessedMails, SendingTime = sendingTime });
                // Reached only when the operation produced mails, after the event has been raised.
                Close();
            }
            catch (Exception ex)
            {
                // A plain throw rethrows the same exception with its stack trace intact.
                if (!HandleSendExceptions(ex))
                    throw;
            }
        }

        #endregion

        #region ENUMS

        /// <summary>
        /// The values are single bits, so Silent and Regular can be combined, and None means no bit
        /// is set.
        /// </summary>
        [Flags]
        private enum DraftType
        {
            None = 0,
            Silent = 1 << 0,
            Regular = 1 << 1
        }

        private enum Selection
        {
            UserText,
            OriginalText
        }

        /// <summary>
        /// The explicit values fix each location's number, so inserting a member cannot renumber
        /// the existing ones.
        /// </summary>
        private enum SignatureLocation
        {
            Top = 0,
            Bottom = 1,
            BelowBody = 2,
            ReplyFromBelow = 3,
            BelowBodyAboveQuote = 4,
        }

        #endregion
    }
}
