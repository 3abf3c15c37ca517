/*
 * Pairs an email address with an optional contact. Two pairs are equal when their contacts are
 * equal and their addresses match ignoring case.
 */
using System;
using System.Diagnostics;
using RenriVel.Contact;

#nullable enable

namespace RenriVel.Mobile.UI;

[DebuggerDisplay("{Email} {Contact}")]
public class ContactItemWithMailAddress
{
    public string Email { get; }

    public IContact? Contact { get; }

    public ContactItemWithMailAddress(string address, IContact? contact)
    {
        Email = address;
        Contact = contact;
    }

    public override bool Equals(object? obj)
    {
        return obj is ContactItemWithMailAddress other
            && Equals(Contact, other.Contact)
            && string.Equals(Email, other.Email, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Hashing only the address, case-insensitively, gives equal items equal hashes.
    /// </summary>
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Email);
}
