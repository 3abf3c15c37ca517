using System.Diagnostics.CodeAnalysis;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;

namespace RenriVel.UI.History;

internal static class HistoryOwnerFactory
{
    /// <summary>
    ///  Creates a new instance of <see cref="HistoryOwner"/> that represents a contact.
    /// </summary>
    /// <param name="mailAddress">Mail address to get contact for.</param>
    [return: NotNullIfNotNull(nameof(mailAddress))]
    public static HistoryOwner? NewByEmail(MailAddress? mailAddress)
    {
        return HistoryOwnerFactoryBase.NewByEmail(mailAddress);
    }

    /// <summary>
    ///  Creates a new instance of <see cref="HistoryOwner"/> that represents a contact.
    /// </summary>
    /// <param name="contact">The contact to create history owner from.</param>
    [return: NotNullIfNotNull(nameof(contact))]
    public static HistoryOwner? NewByContact(IContact? contact)
    {
        // Passes the application's account manager and default-folder contact lookup, which the
        // shared base factory takes as parameters.
        return HistoryOwnerFactoryBase.NewByContact(
            contact,
            Program.AccountManager,
            UIUtils.GetDefaultFolderContact);
    }

    /// <summary>
    ///  Creates a new instance of <see cref="HistoryOwner"/> from an existing owner.
    /// </summary>
    [return: NotNullIfNotNull(nameof(owner))]
    public static HistoryOwner? NewByOwner(HistoryOwner? owner)
    {
        return HistoryOwnerFactoryBase.NewByOwner(owner);
    }

    /// <summary>
    ///  Creates a new instance of <see cref="HistoryOwner"/> to show history for all contacts.
    /// </summary>
    public static HistoryOwner NewForAll()
    {
        // An owner with ForAll set and no contact or address stands for the history of every
        // correspondent; unlike the other methods, this one never returns null.
        return new HistoryOwner
        {
            ForAll = true
        };
    }
}
