/*
 * Implements the tools for creating email, managing mail folders and reading email data. Each
 * folder tool that changes or removes something has a companion that builds its approval text from
 * the same arguments. Each tool resolves IDs through ValidationUtils and reports refusals through
 * utils.CreateException. Folder changes share guards: GetFolderToDelete keeps root, special and
 * read-only folders out of delete, rename and move, and GetDestinationFolder refuses read-only
 * targets. CopyFolderTree recreates a folder tree one folder at a time. GetEmailData decodes
 * signed or encrypted mail only when the body, preview, attachments or headers are requested.
 */
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.AppLinks;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Mail;

namespace RenriVel.AI.Tools;

/// <summary>
/// The email-creation and folder tools the static constructor lists: creating an email, listing,
/// creating, renaming, copying, moving and deleting folders and emptying the trash and spam folders, with the descriptions shown when
/// they ask for approval.
/// </summary>
internal static partial class EmailTools
{
    /// <summary>
    /// The exposed parameter order differs from the order CreateEmailAsyncCore takes, so a new
    /// argument must be added here, in that call, and in CreateEmailApprovalDescription's matching
    /// parameter list.
    /// </summary>
    [Description("Creates a new email, a reply or a forward. Without send_immediately the email is saved as a draft; with it the email is sent. Returns the account, email and conversation IDs of the created email.")]
    private static Task<CreateEmailResultDto> CreateEmail([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("`New` for a new email, `Reply` or `Forward` for a response to original_email_id.")] EmailReplyType type,
        [Description("The account to create the email in. Not needed for replies and forwards.")] string? accountId = null,
        [Description("Recipient addresses.")] string[]? to = null,
        [Description("Carbon copy addresses.")] string[]? cc = null,
        [Description("Blind carbon copy addresses.")] string[]? bcc = null,
        [Description("The sender address, one of the account's addresses or aliases.")] string? from = null,
        [Description("The subject.")] string? subject = null,
        [Description("The body as plain text.")] string? plainBody = null,
        [Description("The body as HTML.")] string? htmlBody = null,
        [Description("The email replied to or forwarded.")] string? originalEmailId = null,
        [Description("Attachments to add.")] CreateEmailAttachmentDto[]? attachments = null,
        [Description("Tags to set on the email.")] string[]? tags = null,
        [Description("The category of the email.")] MailClassification? category = null,
        [Description("The importance of the email.")] MailImportance? importance = null,
        [Description("Whether to send the email at once instead of saving a draft.")] bool sendImmediately = false)
        => CreateEmailAsyncCore(utils, accountId, type, originalEmailId, from, to, cc, bcc, subject, attachments,
            plainBody, htmlBody, tags, category, importance, sendImmediately, cancellationToken);

    /// <summary>
    /// Takes the same arguments as CreateEmail and tells whether the email is going to be sent or
    /// saved as a draft, with its subject and recipients.
    /// </summary>
    private static string CreateEmailApprovalDescription([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        EmailReplyType type,
        string? accountId = null,
        string[]? to = null,
        string[]? cc = null,
        string[]? bcc = null,
        string? from = null,
        string? subject = null,
        string? plainBody = null,
        string? htmlBody = null,
        string? originalEmailId = null,
        CreateEmailAttachmentDto[]? attachments = null,
        string[]? tags = null,
        MailClassification? category = null,
        MailImportance? importance = null,
        bool sendImmediately = false)
    {
        // Only subject, recipients and sendImmediately shape the text. To, cc and bcc are joined
        // into one list, so to [a@x] with bcc [b@y] gives "a@x, b@y" and the text does not say
        // which address is a blind copy.
        string recipients = string.Join(", ", (to ?? []).Concat(cc ?? []).Concat(bcc ?? []));
        // Argument 0 is the subject, empty when none is given, and argument 1 is the recipient
        // list; sendImmediately picks the send or draft resource.
        return String.Format(sendImmediately
                ? Resources.UI.AIAssistant.AIToolsCreateEmailApprovalSendMarkdown
                : Resources.UI.AIAssistant.AIToolsCreateEmailApprovalDraftMarkdown,
            subject ?? string.Empty, recipients);
    }

    [Description("Creates an email folder under a folder or, given an account ID, at the top of the account. Returns the folder ID of the new folder, or of the existing folder of that name.")]
    private static string CreateEmailFolder([Inject] ValidationUtils utils,
        [Description("The folder ID of the parent folder, or an account ID for a top-level folder.")] string destinationId,
        [Description("The name of the new folder.")] string displayName)
    {
        // Blank names are refused before any folder is looked up.
        if (string.IsNullOrWhiteSpace(displayName))
            throw utils.CreateException("The folder name must not be empty.");

        // With allowAccountAsRoot an account ID stands for the account's top level, so the new
        // folder is created at the top.
        Folder parent = utils.GetFolderFromId(destinationId, allowAccountAsRoot: true);
        if (parent.IsReadOnly)
            throw utils.CreateException($"Folder '{destinationId}' is read-only.");

        // The new folder is always of type Mail, whatever the parent's type.
        Folder folder = parent.CreateFolder(FolderType.Mail, displayName);
        return ItemIdUtils.GetFolderId(folder);
    }

    [Description("Deletes an email folder with its subfolders and emails: it is moved to the trash, or erased when it is already in the trash or spam folder.")]
    private static void DeleteFolder([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The folder ID of the folder to delete.")] string folderId)
    {
        // Uses the same guard as the approval text, so approval and deletion refuse the same
        // folders.
        Folder folder = GetFolderToDelete(utils, folderId);
        folder.MoveFolderToTrash(cancellationToken);
    }

    /// <summary>
    /// Running the guard here makes a folder that cannot be deleted fail while its approval text is
    /// built.
    /// </summary>
    private static string DeleteFolderApprovalDescription([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        string folderId)
    {
        Folder folder = GetFolderToDelete(utils, folderId);
        // Argument 0 is the folder's path without the account root, and argument 1 is the account
        // name.
        return String.Format(Resources.UI.AIAssistant.AIToolsDeleteFolderApprovalDescriptionMarkdown,
            folder.DisplayPathWithoutRoot, folder.Account.Configuration.AccountName);
    }

    /// <summary>
    /// Resolution and checks happen in GetSpecialFolderToEmpty; the approval text resolves the same
    /// folder through it.
    /// </summary>
    [Description("Erases every email and subfolder in the trash folder of an account.")]
    private static void EmptyEmailTrashFolder([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The account whose trash folder is emptied.")] string accountId)
        => EmptySpecialFolder(GetSpecialFolderToEmpty(utils, accountId, SpecialFolderType.Trash), cancellationToken);

    private static string EmptyEmailTrashFolderApprovalDescription([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        string accountId)
    {
        Folder trash = GetSpecialFolderToEmpty(utils, accountId, SpecialFolderType.Trash);
        // The count shown covers only the trash folder's own emails, not the subfolders and their
        // emails that EmptySpecialFolder also erases.
        return String.Format(Resources.UI.AIAssistant.AIToolsEmptyEmailTrashFolderApprovalDescriptionMarkdown,
            trash.Account.Configuration.AccountName, trash.MailItems.Count);
    }

    [Description("Erases every email and subfolder in the spam folder of an account.")]
    private static void EmptyEmailSpamFolder([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The account whose spam folder is emptied.")] string accountId)
        => EmptySpecialFolder(GetSpecialFolderToEmpty(utils, accountId, SpecialFolderType.Spam), cancellationToken);

    private static string EmptyEmailSpamFolderApprovalDescription([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        string accountId)
    {
        Folder spam = GetSpecialFolderToEmpty(utils, accountId, SpecialFolderType.Spam);
        // As with trash, the count covers only the spam folder's own emails.
        return String.Format(Resources.UI.AIAssistant.AIToolsEmptyEmailSpamFolderApprovalDescriptionMarkdown,
            spam.Account.Configuration.AccountName, spam.MailItems.Count);
    }

    [Description("Lists the email folders of an account, or the subfolders of a folder. With list_subfolders the whole hierarchy below is listed, otherwise one level.")]
    private static IEnumerable<EmailFolderDto> ListEmailFolders([Inject] ValidationUtils utils,
        [Description("The account whose folders are listed. Not needed with parent_folder_id.")] string? accountId = null,
        [Description("The folder whose subfolders are listed.")] string? parentFolderId = null,
        [Description("Whether to list the subfolders of the listed folders too. Default: true.")] bool listSubfolders = true)
    {
        // parentFolderId wins when both are given, and the call fails when neither is;
        // allowAccountAsRoot also lets an account ID serve as the parent.
        Folder parent = parentFolderId != null
            ? utils.GetFolderFromId(parentFolderId, allowAccountAsRoot: true)
            : accountId != null
                ? utils.GetFolderFromId(accountId, allowAccountAsRoot: true)
                : throw utils.CreateException("Either account_id or parent_folder_id must be given.");

        // AddFolders is a local function that shares folders and listSubfolders. It walks
        // depth-first, so each folder is followed at once by its descendants, for example Inbox,
        // Inbox/A, Inbox/A/B, Sent.
        List<EmailFolderDto> folders = [];
        AddFolders(parent);
        return folders;

        void AddFolders(Folder folder)
        {
            // Only subfolders whose Type has the Mail flag are listed. Recursion happens only for
            // listed folders, so the whole subtree below a non-mail folder is skipped.
            foreach (Folder subfolder in folder.GetSubfolders().Where(f => f.Type.HasFlag(FolderType.Mail)))
            {
                folders.Add(CreateEmailFolderDto(subfolder));
                if (listSubfolders)
                    AddFolders(subfolder);
            }
        }
    }

    [Description("Lists only the special email folders of an account (inbox, outbox, sent, trash, drafts, spam, archive, all).")]
    private static IEnumerable<EmailFolderDto> ListSpecialEmailFoldersOnly([Inject] ValidationUtils utils,
        [Description("The account whose special folders are listed.")] string accountId)
    {
        IAccountWithFolder account = utils.ValidateAndGetEmailAccount(accountId);
        // The order of this array is the order of the result. Types the account cannot have, and
        // types for which GetSpecialFolder returns null, are left out.
        SpecialFolderType[] types = [SpecialFolderType.Inbox, SpecialFolderType.Outbox, SpecialFolderType.Sent,
            SpecialFolderType.Trash, SpecialFolderType.Draft, SpecialFolderType.Spam, SpecialFolderType.Archive, SpecialFolderType.All];
        return types.Where(account.CanHaveSpecialFolder)
            .Select(type => account.GetSpecialFolder(type, false))
            .Where(folder => folder != null)
            .Select(CreateEmailFolderDto)
            .ToList();
    }

    private static EmailFolderDto CreateEmailFolderDto(Folder folder)
    {
        // The folder ID is computed once and reused for the URL.
        string folderId = ItemIdUtils.GetFolderId(folder);
        // SpecialType maps the account's folder type to the tool enum; Draft becomes Drafts, and
        // Undefined or any unlisted type becomes None.
        return new EmailFolderDto
        {
            FolderId = folderId,
            Url = ItemIdUtils.GetUrlForItemId(folderId),
            Name = folder.Name,
            DisplayName = folder.DisplayName,
            Path = folder.DisplayPathWithoutRoot,
            Delimiter = folder.Delimiter,
            HasSubfolders = folder.HasSubfolders,
            SpecialType = folder.Account.GetSpecialFolderType(folder) switch
            {
                SpecialFolderType.Inbox => SpecialMailFolderType.Inbox,
                SpecialFolderType.Outbox => SpecialMailFolderType.Outbox,
                SpecialFolderType.Sent => SpecialMailFolderType.Sent,
                SpecialFolderType.Trash => SpecialMailFolderType.Trash,
                SpecialFolderType.Draft => SpecialMailFolderType.Drafts,
                SpecialFolderType.Spam => SpecialMailFolderType.Spam,
                SpecialFolderType.Archive => SpecialMailFolderType.Archive,
                SpecialFolderType.All => SpecialMailFolderType.All,
                _ => SpecialMailFolderType.None
            },
            ReadOnly = folder.IsReadOnly,
            Color = folder.Color
        };
    }

    [Description("Renames an email folder. Returns nothing; list the folders again for the new path.")]
    private static void RenameFolder([Inject] ValidationUtils utils,
        [Description("The folder ID of the folder to rename.")] string folderId,
        [Description("The new name of the folder.")] string newDisplayName)
    {
        // Rename uses the delete guard, so root, special and read-only folders cannot be renamed
        // either.
        if (string.IsNullOrWhiteSpace(newDisplayName))
            throw utils.CreateException("The folder name must not be empty.");
        Folder folder = GetFolderToDelete(utils, folderId);
        // Renaming sets Name only; nothing here touches DisplayName.
        folder.Name = newDisplayName;
    }

    [Description("Copies an email folder with its subfolders and emails below a destination folder, or to the top of an account given its ID; the destination can belong to another account. Returns the folder ID of the copy.")]
    private static string CopyFolder([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The folder ID of the folder to copy.")] string sourceFolderId,
        [Description("The folder ID of the destination folder, or an account ID for the top of that account.")] string destinationId)
    {
        // The source only has to exist, so special and read-only folders can be copied, since
        // nothing of them is removed.
        Folder source = utils.GetFolderFromId(sourceFolderId);
        Folder destination = GetDestinationFolder(utils, destinationId);
        return ItemIdUtils.GetFolderId(CopyFolderTree(source, destination, cancellationToken));
    }

    [Description("Moves an email folder with its subfolders and emails below a destination folder, or to the top of an account given its ID. Between accounts the folder is copied and the original deleted. Returns the folder ID of the moved folder.")]
    private static string MoveFolder([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The folder ID of the folder to move.")] string sourceFolderId,
        [Description("The folder ID of the destination folder, or an account ID for the top of that account.")] string destinationId)
    {
        // Unlike a copy, the source must pass the delete guard because it leaves its place.
        Folder source = GetFolderToDelete(utils, sourceFolderId);
        Folder destination = GetDestinationFolder(utils, destinationId);
        // Between accounts the tree is copied first, and the source is deleted only once the copy
        // has returned. If the copy throws, the original stays, and on success the returned ID is
        // the copy's.
        if (source.Account != destination.Account)
        {
            Folder copy = CopyFolderTree(source, destination, cancellationToken);
            source.Delete(cancellationToken);
            return ItemIdUtils.GetFolderId(copy);
        }
        // Within one account the same folder object is moved, so its ID is read from it after
        // Move.
        source.Move(destination, cancellationToken);
        return ItemIdUtils.GetFolderId(source);
    }

    private static string MoveFolderApprovalDescription([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        string sourceFolderId,
        string destinationId)
    {
        Folder source = GetFolderToDelete(utils, sourceFolderId);
        Folder destination = GetDestinationFolder(utils, destinationId);
        // A top-level destination is detected by comparing it with the account's root folder.
        bool toRoot = destination == destination.AccountFolder;
        // A Trash destination picks its own text before anything else; otherwise the text depends
        // on same or different account, each with a root or subfolder variant. Every variant
        // receives the source path, destination path and destination account name as arguments 0
        // to 2.
        string format = destination.Account.GetSpecialFolderType(destination) == SpecialFolderType.Trash
            ? Resources.UI.AIAssistant.AIToolsMoveFolderApprovalToTrashMarkdown
            : source.Account == destination.Account
                ? (toRoot ? Resources.UI.AIAssistant.AIToolsMoveFolderApprovalSameAccountRootMarkdown : Resources.UI.AIAssistant.AIToolsMoveFolderApprovalSameAccountMarkdown)
                : (toRoot ? Resources.UI.AIAssistant.AIToolsMoveFolderApprovalDifferentAccountRootMarkdown : Resources.UI.AIAssistant.AIToolsMoveFolderApprovalDifferentAccountMarkdown);
        return String.Format(format, source.DisplayPathWithoutRoot, destination.DisplayPathWithoutRoot,
            destination.Account.Configuration.AccountName);
    }

    /// <summary>
    /// Shared by copy, move and the move approval text, so each of them refuses the same read-only
    /// destinations.
    /// </summary>
    private static Folder GetDestinationFolder(ValidationUtils utils, string destinationId)
    {
        Folder destination = utils.GetFolderFromId(destinationId, allowAccountAsRoot: true);
        if (destination.IsReadOnly)
            throw utils.CreateException($"Folder '{destinationId}' is read-only.");
        return destination;
    }

    /// <summary>Creates a folder of the same name and type below the destination and copies the emails and subfolders into it.</summary>
    private static Folder CopyFolderTree(Folder source, Folder destinationParent, CancellationToken cancellationToken)
    {
        // Checked once per folder, so a cancelled copy stops between folders and keeps the folders
        // already created.
        cancellationToken.ThrowIfCancellationRequested();
        Folder copy = destinationParent.CreateFolder(source.Type, source.Name);
        // The emails are taken as a list before copying, and CopyRange is skipped for a folder
        // with no emails.
        List<MailItem> emails = source.MailItems.ToList();
        if (emails.Count > 0)
            source.MailItems.CopyRange(emails, copy, cancellationToken);
        // Each subfolder recurses under the new copy, so the tree is rebuilt depth-first with the
        // same names and types.
        foreach (Folder subfolder in source.GetSubfolders())
            CopyFolderTree(subfolder, copy, cancellationToken);
        return copy;
    }

    [Description("Returns the data of emails: addresses, dates, flags, category and, on request, folder, tags, preview, notes, body, attachments and headers.")]
    private static async Task<IEnumerable<EmailDataDto>> GetEmailData([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The IDs of the emails.")] string[] emailIds,
        [Description("Whether to include the folder ID.")] bool includeFolderId = false,
        [Description("Whether to include the To addresses.")] bool includeTo = true,
        [Description("Whether to include the Cc addresses.")] bool includeCc = true,
        [Description("Whether to include the Bcc addresses.")] bool includeBcc = false,
        [Description("Whether to include the tags.")] bool includeTags = true,
        [Description("Whether to include the preview text.")] bool includePreview = false,
        [Description("Whether to include the user's notes.")] bool includeNotes = false,
        [Description("Whether to include the body as plain text, as HTML and as HTML converted to plain text.")] bool includeBody = false,
        [Description("Whether to include the list of attachments.")] bool includeAttachments = false,
        [Description("Whether to include all header fields.")] bool includeHeaders = false)
    {
        // Emails are handled one by one in the given order, and any exception ends the whole call
        // with no partial result.
        List<EmailDataDto> result = [];
        foreach (string emailId in emailIds)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // If decoding fails, DecodeMailIfNeededAsync returns null and the stored mail is read
            // instead of the decoded message.
            MailItem mail = utils.GetEmailFromId(emailId);
            // Body, attachments and headers are read from the decoded message of encrypted or
            // signed mail.
            IMail content = includeBody || includePreview || includeAttachments || includeHeaders
                ? await DecodeMailIfNeededAsync(mail).ConfigureAwait(false) ?? mail
                : mail;
            // The envelope comes from the stored mail, not the decoded content, so the addresses
            // and importance are those of the outer message.
            IMailEnvelope envelope = mail.Envelope;
            string id = ItemIdUtils.GetEmailId(mail);

            string? plainBody = null, htmlBody = null, htmlBodyAsPlaintext = null, preview = null;
            // The body is read even when only the preview is asked for, because the preview is cut
            // from it; in that case the body fields are cleared afterwards.
            if (includeBody || includePreview)
            {
                MailView view = new(content);
                plainBody = await BaseCommonOperations.GetPlainTextBodyAsync(view, cancellationToken).ConfigureAwait(false);
                IDisplayInformation? html = BaseCommonOperations.GetHtmlDisplayInformationWithoutStyles(view, makePlain: false, detectLinks: false);
                if (html != null)
                {
                    htmlBody = await BaseCommonOperations.ReadAsStringAsync(html, cancellationToken).ConfigureAwait(false);
                    htmlBodyAsPlaintext = HtmlConversion.HtmlConversion.MakePlainText(htmlBody);
                }
                // The preview is the start of the text with its white space collapsed.
                string text = string.Join(" ", (plainBody ?? htmlBodyAsPlaintext ?? string.Empty)
                    .Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                // The preview prefers the plain body over the converted HTML and keeps at most 256
                // characters; for example, "Hi\n\n  there" becomes "Hi there".
                preview = text.Length > 256 ? text.Substring(0, 256) : text;
                if (!includeBody)
                    plainBody = htmlBody = htmlBodyAsPlaintext = null;
            }

            // Parts that were not requested are null rather than empty. A DateTime.MinValue
            // forward or reply date counts as never, giving false and a null date, and tags that
            // start with a NUL character are left out. Headers are grouped case-insensitively, so
            // repeated Received lines become one key holding all their values, under the first
            // spelling seen.
            result.Add(new EmailDataDto
            {
                EmailId = id,
                Url = ItemIdUtils.GetUrlForItemId(id),
                AccountId = ItemIdUtils.GetAccountId(mail.Folder.Account),
                FolderId = includeFolderId ? ItemIdUtils.GetFolderId(mail.Folder) : null,
                ConversationId = ItemIdUtils.GetConversationId(mail),
                ReceivedDate = mail.ReceivedDate,
                OriginationDate = mail.Date,
                From = envelope?.From?.ToEncodedString(),
                Sender = envelope?.Sender?.ToEncodedString(),
                ReplyTo = envelope?.ReplyTo?.ToEncodedString(),
                To = includeTo ? envelope?.To?.Select(a => a.ToEncodedString()).ToArray() : null,
                Cc = includeCc ? envelope?.CC?.Select(a => a.ToEncodedString()).ToArray() : null,
                Bcc = includeBcc ? envelope?.Bcc?.Select(a => a.ToEncodedString()).ToArray() : null,
                Subject = mail.Subject,
                IsUnread = mail.IsUnread,
                IsFlagged = mail.Flagged,
                WasForwarded = mail.ForwardDate != DateTime.MinValue,
                ForwardedDate = mail.ForwardDate != DateTime.MinValue ? mail.ForwardDate : null,
                WasRepliedTo = mail.ReplyDate != DateTime.MinValue,
                RepliedToDate = mail.ReplyDate != DateTime.MinValue ? mail.ReplyDate : null,
                HasAttachments = mail.HasAttachments,
                IsDraft = mail.IsDraft,
                IsSigned = mail.IsSigned,
                IsEncrypted = mail.IsEncrypted,
                ContainsImip = ContainsCalendarPart(mail.MimeStructure),
                HasTrackingPixel = mail.HasTrackingPixel,
                IsPinned = mail.IsPinned,
                Tags = includeTags ? mail.CategoryNames.Where(t => !t.StartsWith('\0')).ToArray() : null,
                Category = mail.Classification,
                Importance = envelope?.Importance ?? MailImportance.Normal,
                Preview = includePreview ? preview : null,
                Notes = includeNotes ? mail.Notes : null,
                SnoozedUntil = mail.IsSnoozed ? mail.ShowAfterDate : null,
                Size = mail.Size,
                PlainBody = plainBody,
                HtmlBody = htmlBody,
                HtmlBodyAsPlaintext = htmlBodyAsPlaintext,
                Attachments = includeAttachments && content.MimeStructure != null
                    ? MailAttachmentEnumerator.Enumerate(content.MimeStructure).Select(entry => CreateAttachmentInfo(mail, entry)).ToArray()
                    : null,
                Headers = includeHeaders && content.Headers != null
                    ? content.Headers.GroupBy(h => h.Key, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.Select(h => h.Value).ToArray())
                    : null
            });
        }
        // The results are in the same order as emailIds.
        return result;
    }

    /// <summary>An iMIP invitation or reply: the message holds a text/calendar part.</summary>
    private static bool ContainsCalendarPart(IMimePart? part)
        => part != null && (string.Equals(part.ContentType?.MediaType, "text/calendar", StringComparison.OrdinalIgnoreCase)
            || (part.Subparts?.Any(ContainsCalendarPart) ?? false));

    /// <summary>
    /// The attachment ID is built from the mail and the entry's index, so it identifies the part by
    /// its position. Part name and content ID are filled only for MimePartAttachment entries.
    /// </summary>
    private static EmailAttachmentInfoDto CreateAttachmentInfo(MailItem mail, MailAttachmentEntry entry)
    {
        string attachmentId = ItemIdUtils.GetAttachmentId(new MailAttachmentId(mail, entry.Index));
        var mimeAttachment = entry.Attachment as MimePartAttachment;
        return new EmailAttachmentInfoDto
        {
            AttachmentId = attachmentId,
            Url = ItemIdUtils.GetUrlForItemId(attachmentId),
            AttachmentPartName = mimeAttachment?.Path,
            FileName = entry.Attachment.FileName,
            ContentType = entry.Attachment.ContentType,
            Size = entry.Attachment.Size,
            ContentId = mimeAttachment?.ContentId,
            IsLinkedResource = entry.IsLinkedResource
        };
    }

    /// <summary>
    /// The decoded message of encrypted or signed mail, through the shared decoder pipeline without
    /// asking for a passphrase; the mail itself when it needs no decoding; null when decoding fails.
    /// </summary>
    private static async Task<IMail?> DecodeMailIfNeededAsync(MailItem mail)
    {
        // Mail that needs no decoder is returned as is, without creating one.
        if (!DecoderFactory.IsDecoderNeeded(mail))
            return mail;
        // Whatever the decoder helper yields is passed on, null included, and GetEmailData then
        // falls back to the stored mail.
        return await RenriVel.Abstractions.UI.Security.CommonOperations.CreateDecoderWithCallbacksAsync(
            mail,
            Program.SecurityManager,
            Program.PassphraseSource,
            MailAttachmentId.DummyPassphraseSourceUIInteraction.Instance,
            interactive: false).ConfigureAwait(false);
    }

    /// <summary>
    /// An account's root and its special folders cannot be deleted, nor can read-only folders.
    /// </summary>
    private static Folder GetFolderToDelete(ValidationUtils utils, string folderId)
    {
        Folder folder = utils.GetFolderFromId(folderId);
        if (folder == folder.AccountFolder || folder.Account.GetSpecialFolderType(folder) != SpecialFolderType.Undefined)
            throw utils.CreateException($"Folder '{folderId}' is an account's root or special folder and cannot be deleted.");
        // Read-only is checked after the root and special check, so a read-only special folder
        // gets the root or special message.
        if (folder.IsReadOnly)
            throw utils.CreateException($"Folder '{folderId}' is read-only and cannot be deleted.");
        return folder;
    }

    private static Folder GetSpecialFolderToEmpty(ValidationUtils utils, string accountId, SpecialFolderType type)
    {
        IAccountWithFolder account = utils.ValidateAndGetEmailAccount(accountId);
        // A missing folder is reported with the lowered type name; for example, Spam gives
        // "Account 'x' has no spam folder."
        Folder? folder = account.GetSpecialFolder(type, false);
        if (folder == null)
            throw utils.CreateException($"Account '{accountId}' has no {type.ToString().ToLowerInvariant()} folder.");
        if (folder.IsReadOnly)
            throw utils.CreateException($"The {type.ToString().ToLowerInvariant()} folder of account '{accountId}' is read-only.");
        return folder;
    }

    /// <summary>Erases the subfolders and then the emails of the folder; the folder itself stays.</summary>
    private static void EmptySpecialFolder(Folder folder, CancellationToken cancellationToken)
    {
        foreach (Folder subfolder in folder.GetSubfolders())
        {
            // Cancellation is checked before each subfolder and again before clearing, so a
            // cancelled run may leave some subfolders deleted and every email still in place.
            cancellationToken.ThrowIfCancellationRequested();
            subfolder.Delete(cancellationToken);
        }
        cancellationToken.ThrowIfCancellationRequested();
        // Only the folder's MailItems are cleared; the folder object itself stays in the account.
        folder.MailItems.Clear();
    }
}
