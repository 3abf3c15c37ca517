/*
 * Gives a history owner a round avatar image. The image comes from the owner's contact and first
 * email address, using the fallback avatar helper.
 */
using RenriVel.Avatar;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.UI;

namespace RenriVel.UI.History;

internal static class Extensions
{
    /// <summary>
    /// With no email addresses, both the address and the display name passed to the helper are
    /// null.
    /// </summary>
    internal static Image GetAvatar(
        this HistoryOwner historyOwner,
        DesktopAvatarManager avatarManager,
        Size scaledSize)
    {
        using UIAvatar avatar = AvatarHelper.GetAvatarWithFallback(
            historyOwner.Contact,
            historyOwner.EmailAddresses.FirstOrDefault()?.Address,
            avatarManager,
            historyOwner.EmailAddresses.FirstOrDefault()?.Name);

        return avatar.GetRoundImage(scaledSize);
    }
}
