using System;
using System.Windows.Forms;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.AppLinks;

/// <summary>
/// Links to the program's own items (<see cref="ItemIdUtils.UrlScheme"/>, made by
/// <see cref="ItemIdUtils.GetUrlForItemId"/>), as the AI tools hand them out to the assistant chat
/// and to other programs.
/// </summary>
public static class AppLinkUtils
{
    public static bool IsAppLink(Uri uri) => string.Equals(uri.Scheme, ItemIdUtils.UrlScheme, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Opens the item a link names: a mail or a conversation in its window, an attachment of a mail
    /// with its program. <paramref name="result"/> is the item the link names (null when it names
    /// none); false when nothing was opened, e.g. for a local attachment id, which the caller opens.
    /// </summary>
    public static bool TryExecuteAppLink(IWin32Window? owner, Uri uri, out object? result)
    {
        result = ItemIdUtils.GetItemFromId(uri.OriginalString);
        switch (result)
        {
            case MailItem mail:
                UI.Mail.CommonOperations.Open(owner, mail);
                return true;
            case ConversationItem conversation:
                UI.Mail.CommonOperations.OpenMultiple(new[] { conversation }, owner, null, null);
                return true;
            case MailAttachmentId attachmentId:
                OpenAttachment(owner, attachmentId);
                return true;
            default:
                return false;
        }
    }

    private static async void OpenAttachment(IWin32Window? owner, MailAttachmentId attachmentId)
    {
        var attachment = await attachmentId.GetAttachmentAsync();
        if (attachment != null)
            UI.Mail.CommonOperations.OpenAttachment(owner, attachment);
    }
}
