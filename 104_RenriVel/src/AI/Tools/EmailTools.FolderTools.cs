using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.AppLinks;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.AI.Tools;

/// <summary>
/// The email-creation and folder tools the static constructor lists: creating an email, listing,
/// creating, renaming, copying, moving and deleting folders and emptying the trash and spam folders, with the descriptions shown when
/// they ask for approval.
/// </summary>
internal static partial class EmailTools
{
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
        string recipients = string.Join(", ", (to ?? []).Concat(cc ?? []).Concat(bcc ?? []));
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
        if (string.IsNullOrWhiteSpace(displayName))
            throw utils.CreateException("The folder name must not be empty.");

        Folder parent = utils.GetFolderFromId(destinationId, allowAccountAsRoot: true);
        if (parent.IsReadOnly)
            throw utils.CreateException($"Folder '{destinationId}' is read-only.");

        Folder folder = parent.CreateFolder(FolderType.Mail, displayName);
        return ItemIdUtils.GetFolderId(folder);
    }

    [Description("Deletes an email folder with its subfolders and emails: it is moved to the trash, or erased when it is already in the trash or spam folder.")]
    private static void DeleteFolder([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The folder ID of the folder to delete.")] string folderId)
    {
        Folder folder = GetFolderToDelete(utils, folderId);
        folder.MoveFolderToTrash(cancellationToken);
    }

    private static string DeleteFolderApprovalDescription([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        string folderId)
    {
        Folder folder = GetFolderToDelete(utils, folderId);
        return String.Format(Resources.UI.AIAssistant.AIToolsDeleteFolderApprovalDescriptionMarkdown,
            folder.DisplayPathWithoutRoot, folder.Account.Configuration.AccountName);
    }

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
        return String.Format(Resources.UI.AIAssistant.AIToolsEmptyEmailSpamFolderApprovalDescriptionMarkdown,
            spam.Account.Configuration.AccountName, spam.MailItems.Count);
    }

    [Description("Lists the email folders of an account, or the subfolders of a folder. With list_subfolders the whole hierarchy below is listed, otherwise one level.")]
    private static IEnumerable<EmailFolderDto> ListEmailFolders([Inject] ValidationUtils utils,
        [Description("The account whose folders are listed. Not needed with parent_folder_id.")] string? accountId = null,
        [Description("The folder whose subfolders are listed.")] string? parentFolderId = null,
        [Description("Whether to list the subfolders of the listed folders too. Default: true.")] bool listSubfolders = true)
    {
        Folder parent = parentFolderId != null
            ? utils.GetFolderFromId(parentFolderId, allowAccountAsRoot: true)
            : accountId != null
                ? utils.GetFolderFromId(accountId, allowAccountAsRoot: true)
                : throw utils.CreateException("Either account_id or parent_folder_id must be given.");

        List<EmailFolderDto> folders = [];
        AddFolders(parent);
        return folders;

        void AddFolders(Folder folder)
        {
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
        string folderId = ItemIdUtils.GetFolderId(folder);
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
        if (string.IsNullOrWhiteSpace(newDisplayName))
            throw utils.CreateException("The folder name must not be empty.");
        Folder folder = GetFolderToDelete(utils, folderId);
        folder.Name = newDisplayName;
    }

    [Description("Copies an email folder with its subfolders and emails below a destination folder, or to the top of an account given its ID; the destination can belong to another account. Returns the folder ID of the copy.")]
    private static string CopyFolder([Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The folder ID of the folder to copy.")] string sourceFolderId,
        [Description("The folder ID of the destination folder, or an account ID for the top of that account.")] string destinationId)
    {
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
        Folder source = GetFolderToDelete(utils, sourceFolderId);
        Folder destination = GetDestinationFolder(utils, destinationId);
        if (source.Account != destination.Account)
        {
            Folder copy = CopyFolderTree(source, destination, cancellationToken);
            source.Delete(cancellationToken);
            return ItemIdUtils.GetFolderId(copy);
        }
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
        bool toRoot = destination == destination.AccountFolder;
        string format = destination.Account.GetSpecialFolderType(destination) == SpecialFolderType.Trash
            ? Resources.UI.AIAssistant.AIToolsMoveFolderApprovalToTrashMarkdown
            : source.Account == destination.Account
                ? (toRoot ? Resources.UI.AIAssistant.AIToolsMoveFolderApprovalSameAccountRootMarkdown : Resources.UI.AIAssistant.AIToolsMoveFolderApprovalSameAccountMarkdown)
                : (toRoot ? Resources.UI.AIAssistant.AIToolsMoveFolderApprovalDifferentAccountRootMarkdown : Resources.UI.AIAssistant.AIToolsMoveFolderApprovalDifferentAccountMarkdown);
        return String.Format(format, source.DisplayPathWithoutRoot, destination.DisplayPathWithoutRoot,
            destination.Account.Configuration.AccountName);
    }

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
        cancellationToken.ThrowIfCancellationRequested();
        Folder copy = destinationParent.CreateFolder(source.Type, source.Name);
        List<MailItem> emails = source.MailItems.ToList();
        if (emails.Count > 0)
            source.MailItems.CopyRange(emails, copy, cancellationToken);
        foreach (Folder subfolder in source.GetSubfolders())
            CopyFolderTree(subfolder, copy, cancellationToken);
        return copy;
    }

    /// <summary>
    /// An account's root and its special folders cannot be deleted, nor can read-only folders.
    /// </summary>
    private static Folder GetFolderToDelete(ValidationUtils utils, string folderId)
    {
        Folder folder = utils.GetFolderFromId(folderId);
        if (folder == folder.AccountFolder || folder.Account.GetSpecialFolderType(folder) != SpecialFolderType.Undefined)
            throw utils.CreateException($"Folder '{folderId}' is an account's root or special folder and cannot be deleted.");
        if (folder.IsReadOnly)
            throw utils.CreateException($"Folder '{folderId}' is read-only and cannot be deleted.");
        return folder;
    }

    private static Folder GetSpecialFolderToEmpty(ValidationUtils utils, string accountId, SpecialFolderType type)
    {
        IAccountWithFolder account = utils.ValidateAndGetEmailAccount(accountId);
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
            cancellationToken.ThrowIfCancellationRequested();
            subfolder.Delete(cancellationToken);
        }
        cancellationToken.ThrowIfCancellationRequested();
        folder.MailItems.Clear();
    }
}
