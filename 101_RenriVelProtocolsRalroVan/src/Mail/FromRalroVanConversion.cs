using System.Collections.Generic;
using System.Linq;
using RenriVel.Mail;
using RenriVel.Protocols.RalroVan.Mail.Objects;

namespace RenriVel.Protocols.RalroVan.Mail;

/// <summary>
/// Contains the methods used to convert a RalroVan object into a .NET one.
/// </summary>
internal static class FromRalroVanConversion
{
    /// <summary>
    /// Converts the specified RalroVan email address into a .NET object.
    /// </summary>
    /// <param name="email">The email address.</param>
    /// <returns>The .NET object version.</returns>
    internal static MailAddress ConvertEmailAddress(EmailAddress email)
    {
        // A null entry maps to the Invalid placeholder instead of throwing, so one bad recipient
        // does not stop a whole list.
        if (email == null)
        {
            return MailAddress.Invalid;
        }

        // FullName wins; Display is used only when FullName is null, empty or whitespace.
        var name = email.FullName;

        if (string.IsNullOrWhiteSpace(name))
        {
            name = email.Display;
        }

        // Same fallback for the address: Email first, then Address.
        var address = email.Email;

        if (string.IsNullOrWhiteSpace(address))
        {
            address = email.Address;
        }

        // Try to validate the email address.
        if (!MailAddress.TryCreate(name, address, out MailAddress result))
        {
            return MailAddress.Invalid;
        }

        // Return the result.
        return result;
    }

    /// <summary>
    /// Converts the specified list of RalroVan email addresses into a .NET readonly collection.
    /// </summary>
    /// <param name="emails">The email addresses.</param>
    /// <returns>The .NET object version.</returns>
    internal static MailAddressCollection ConvertEmailAddresses(List<EmailAddress> emails)
    {
        // One output per input, in order, Invalid entries included.
        return new MailAddressCollection(emails.Select(ConvertEmailAddress).ToList());
    }

    /// <summary>
    /// Converts the specified RalroVan priority into a .NET object
    /// </summary>
    /// <param name="priority">The priority.</param>
    /// <returns>The .NET object version.</returns>
    internal static MailImportance ConvertImportance(int priority)
    {
        // Only the sign counts: -2 gives Low, 0 Normal, 7 High.
        if (priority < 0)
        {
            return MailImportance.Low;
        }

        if (priority > 0)
        {
            return MailImportance.High;
        }

        return MailImportance.Normal;
    }
}
