/*
 * Extension helpers that look up the account an item or conversation belongs to through the
 * account manager and fetch its avatar at the requested size from the avatar cache, plus a
 * formatter that turns an account-type flag set into a comma-separated list of localized names.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Accounts;

using Resources = RenriVel.Resources.Accounts_base;

public static class DesktopAccountUtils
{
    public static Image? GetAccountAvatar<TItem, TStorageItem>(this Item<TItem,TStorageItem> item, Size imageSize)
        where TItem : Item<TItem, TStorageItem>, Storage.Application.IItemCreation<TItem, TStorageItem>, new()
        where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        // An item whose folder belongs to a DummyAccount gets no avatar, and this is decided
        // before any account lookup.
        if (item.Folder?.Account is DummyAccount) return null;

        string? accountId = item.AccountId;
        if (string.IsNullOrEmpty(accountId)) return null;

        // An id that matches no registered account returns null instead of an image.
        IAccount? account = Program.AccountManager.GetAccountById(accountId);
        if (account is null) return null;

        return UI.AccountAvatarCache.GetAccountImage(account, imageSize);
    }

    /// <summary>The avatar of the account of the conversation's folder; null for none.</summary>
    public static Image? GetAccountAvatar(this Storage.Application.Conversation.ConversationItem conversation, Size imageSize)
    {
        if (conversation.Folder?.Account is DummyAccount) return null;

        string? accountId = conversation.AccountId;
        if (string.IsNullOrEmpty(accountId)) return null;

        IAccount? account = Program.AccountManager.GetAccountById(accountId);
        if (account is null) return null;

        return UI.AccountAvatarCache.GetAccountImage(account, imageSize);
    }

    /// <summary>
    /// Each set flag adds its name in a fixed order: mail, calendar, contacts, chat, note, online
    /// meeting. For example, Mail | Contact gives the mail name, then ", ", then the contacts name.
    /// A value with none of these flags leaves the list empty.
    /// </summary>
    public static string AccountTypeToString(AccountType accountType)
    {
        List<string> list = [];

        if ((accountType & AccountType.Mail) > 0)
            list.Add(Resources.MailAccountName);

        if ((accountType & AccountType.Calendar) > 0)
            list.Add(Resources.CalendarAccountName);

        if ((accountType & AccountType.Contact) > 0)
            list.Add(Resources.ContactsAccountName);

        if ((accountType & AccountType.Chat) > 0)
            list.Add(Resources.ChatAccountName);

        if ((accountType & AccountType.Note) > 0)
            list.Add(Resources.NoteAccountName);

        if (accountType.HasFlag(AccountType.OnlineMeeting))
            list.Add(Resources.OnlineMeetingAccountName);

        return list.JoinFast(", ");
    }
}
