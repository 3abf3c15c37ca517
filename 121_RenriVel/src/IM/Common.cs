/*
 * Ranks IM online states and works out a contact's best state across its messenger entries.
 * GetHighestIMOnlineStatus reads the state straight from the contact's own IM account when it has
 * one. Otherwise it resolves an account and matching IM contact per entry through
 * GetSuitableIMAccount. In both cases it keeps whichever state GetOnlineStatusPriority ranks
 * highest.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.IM;

internal static class Common
{
    public static string GetDefaultOnlineStatusText(OnlineStatus status) => OnlineStatusLocalizer.Instance.GetLocalizedOnlineStatus(status);

    /// <summary>The network's display name, as shown in menu items such as "Send chat message (...)".</summary>
    public static string IMTypeToString(IMType type) => type switch
    {
        IMType.GoogleTalk => "Google Talk",
        IMType.GaduGadu => "Gadu-Gadu",
        IMType.Yahoo => "Yahoo!",
        _ => type.ToString(),
    };

    /// <summary>
    /// Higher means more reachable; Unknown, Offline and Unavailable share 1, and any unlisted
    /// state gets 0, which never beats the starting priority of 0 in GetHighestIMOnlineStatus.
    /// </summary>
    public static int GetOnlineStatusPriority(OnlineStatus status)
    {
        return status switch
        {
            OnlineStatus.FreeForChat => 8,
            OnlineStatus.Online => 7,
            OnlineStatus.Away => 6,
            OnlineStatus.NotAvailable => 5,
            OnlineStatus.DoNotDisturb => 4,
            OnlineStatus.Invisible => 3,
            OnlineStatus.Unknown or OnlineStatus.Offline or OnlineStatus.Unavailable => 1,
            _ => 0,
        };
    }

    /// <summary>
    /// First match wins: the contact's own IM account with the contact itself, then the first IM
    /// account under its mail account, then every local IM account, searching contact folders by
    /// SpecificUin. With no match, both the result and imContact are null.
    /// </summary>
    public static IIMAccount? GetSuitableIMAccount(IContact contact, ContactIM contactIM, out ContactItem? imContact)
    {
        if (contact is ContactItem contactItem)
        {
            if (contactItem.Folder.Account is IIMAccount imAccount)
            {
                imContact = contactItem;
                return imAccount;
            }

            if (contactItem.GetMailAccount() is { } mailAccount && mailAccount.Accounts.OfType<IIMAccount>().FirstOrDefault() is { } anyIMAccount)
            {
                foreach (var folder in anyIMAccount.GetHomeSet(FolderType.Contact))
                {
                    if (folder.ContactItems.FindItemsByUin(contactIM.SpecificUin).FirstOrDefault() is { } imContactItem)
                    {
                        imContact = imContactItem;
                        return anyIMAccount;
                    }
                }
            }
        }

        foreach (var imAccount in Program.AccountManager.LocalIMAccounts)
        {
            foreach (var folder in imAccount.GetHomeSet(FolderType.Contact))
            {
                if (folder.ContactItems.FindItemsByUin(contactIM.SpecificUin).FirstOrDefault() is { } imContactItem)
                {
                    imContact = imContactItem;
                    return imAccount;
                }
            }
        }

        imContact = null;
        return null;
    }

    /// <summary>
    /// Ties keep the earlier entry, since only a strictly higher priority replaces the result; no
    /// entries, or none ranking above 0, leave Unknown. For example, Away (6) and Online (7) yield
    /// Online.
    /// </summary>
    public static OnlineStatus GetHighestIMOnlineStatus(this IContact contact)
    {
        var result = OnlineStatus.Unknown;
        if (contact is ContactItem { Folder.Account: IIMAccount ownAccount })
        {
            int resultPriority = 0;
            foreach (var im in contact.InstantMessengers)
            {
                var status = ownAccount.GetUinOnlineStatus(im);
                // A snoozed entry is ranked as DoNotDisturb whatever its reported state.
                var statusResult = status.Snoozed ? OnlineStatus.DoNotDisturb : status.Status;
                int priority = GetOnlineStatusPriority(statusResult);
                if (priority > resultPriority)
                {
                    resultPriority = priority;
                    result = statusResult;
                }
            }
        }
        else
        {
            int resultPriority = 0;
            foreach (var im in contact.InstantMessengers)
            {
                var internalOwnAccount = GetSuitableIMAccount(contact, im, out var imContact);
                // imContact is set whenever an account was found; an entry with no account ranks
                // as Unknown, priority 1.
                var status = internalOwnAccount is null ? OnlineStatus.Unknown : internalOwnAccount.GetUinOnlineStatus(imContact!.PrimaryIM).Status;
                int priority = GetOnlineStatusPriority(status);
                if (priority > resultPriority)
                {
                    resultPriority = priority;
                    result = status;
                }
            }
        }

        return result;
    }
}
