/*
 * Pairs a contact with one of its mail addresses and gives value equality over both, so pairs can
 * be compared, used as dictionary or set keys, and deconstructed.
 */
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Storage.Query.TextConversion;

public class ContactWithAddress(ContactItem contact, MailAddress address)
    : ContactWithMailAddress<ContactItem>(address, contact), IEquatable<ContactWithAddress>
{
    public MailAddress Address => MailAddress;


    /// <summary>
    /// An instance of the base type that is not a ContactWithAddress is never equal, even if its
    /// address and contact match.
    /// </summary>
    public override bool Equals(ContactWithMailAddress<ContactItem>? other)
    {
        return other is ContactWithAddress address && Equals(address);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as ContactWithAddress);
    }

    /// <summary>
    /// Compares Contact and Address with default comparers, the same two values that GetHashCode
    /// combines, so equal pairs hash alike.
    /// </summary>
    public bool Equals(ContactWithAddress? other)
    {
        return other is not null &&
               EqualityComparer<ContactItem>.Default.Equals(Contact, other.Contact) &&
               EqualityComparer<MailAddress>.Default.Equals(Address, other.Address);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Contact, Address);
    }

    /// <summary>
    /// The default comparer treats two nulls as equal and a null against an instance as unequal.
    /// </summary>
    public static bool operator ==(ContactWithAddress? left, ContactWithAddress? right)
    {
        return EqualityComparer<ContactWithAddress>.Default.Equals(left, right);
    }

    public static bool operator !=(ContactWithAddress? left, ContactWithAddress? right)
    {
        return !(left == right);
    }


    /// <summary>
    /// Lets callers write var (contact, address) = pair.
    /// </summary>
    public void Deconstruct(out ContactItem contact, out MailAddress address)
    {
        ContactItem contact1 = Contact;
        MailAddress address1 = Address;
        contact = contact1;
        address = address1;
    }
}
