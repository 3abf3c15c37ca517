/*
 * Round-trips vCards through the contact model. Read parses text with CardReader into a Card and
 * converts it with ContactConvert.ToContact. Write turns a contact into a new Card for a given
 * vCard version and option set, then composes its text. Members flattens a contact's members into
 * one comparable string. The group test reads one vCard 4 list, writes it in three dialects and
 * reads each result back; the plain-contact test checks the made UID, note escaping, e-mail and
 * which versions can be written.
 */
using RenriVel.Contact;
using RenriVel.VObject;
using Xunit;

namespace RenriVel.Tests;

// Job K1: a vCard is read into a contact (CardReader, ContactConvert.ToContact) and written back for a server;
// a distribution list keeps its members in each server dialect (vCard 4 MEMBER, Apple X-ADDRESSBOOKSERVER-*,
// IceWarp X-KIND/X-MEMBER).
public class ContactConvertTests
{
    static IContact Read(string text)
    {
        var card = new Card();
        using (var reader = new CardReader(new StringReader(text)))
            reader.LoadCard(card);
        return ContactConvert.ToContact(card);
    }

    /// <summary>
    /// The card starts as null; UpdateCardFromContact takes it by ref and fills it in before
    /// Compose is called. Options default to None, which for version 3.0 gives the Apple form
    /// checked below.
    /// </summary>
    static string Write(IContact contact, Version version, ContactConvertOptions options = ContactConvertOptions.None)
    {
        Card card = null;
        ContactConvert.UpdateCardFromContact(ref card, contact, version, options);
        return card.Compose();
    }

    /// <summary>
    /// Each member becomes "address,email,name", and members are joined by "|", so Group yields the
    /// two-member string expected in the test.
    /// </summary>
    static string Members(IContact contact) =>
        string.Join("|", contact.Members.Select(m => $"{m.Address.OriginalString},{m.Email},{m.CommonName}"));

    const string Group =
        "BEGIN:VCARD\r\nVERSION:4.0\r\nUID:urn:uuid:g1\r\nKIND:group\r\nFN:Team\r\nMEMBER;X-CN=Jane:mailto:jane@example.org\r\n" +
        "MEMBER;X-CN=Bob;X-EMAIL=bob@example.org:urn:uuid:c2\r\nEND:VCARD\r\n";

    [Fact]
    public void DistributionListKeepsItsMembersInEveryDialect()
    {
        var list = Read(Group);
        Assert.Equal(ContactType.DistributionList, list.Type);
        Assert.Equal("urn:uuid:g1", list.ComponentUid);
        // Jane's e-mail is taken from her mailto address and Bob's from his X-EMAIL parameter,
        // while Bob's address stays urn:uuid:c2.
        const string members = "mailto:jane@example.org,jane@example.org,Jane|urn:uuid:c2,bob@example.org,Bob";
        Assert.Equal(members, Members(list));

        var v4 = Write(list, new Version(4, 0));
        Assert.Contains("KIND:group", v4);
        Assert.Equal(members, Members(Read(v4)));

        var apple = Write(list, new Version(3, 0));
        Assert.Contains("X-ADDRESSBOOKSERVER-KIND:group", apple);
        // The Apple form writes the UID as g1 directly after "UID:", without its urn:uuid: prefix,
        // yet reading it back still yields the same members.
        Assert.Contains("UID:g1", apple);
        Assert.Equal(members, Members(Read(apple)));

        var iceWarp = Write(list, new Version(3, 0), ContactConvertOptions.IceWarpGroups);
        Assert.Contains("X-KIND:group", iceWarp);
        var back = Read(iceWarp);
        Assert.Equal(ContactType.DistributionList, back.Type);
        // IceWarp stores every member as a mailto address with its name.
        Assert.Equal("mailto:jane@example.org,jane@example.org,Jane|mailto:bob@example.org,bob@example.org,Bob", Members(back));
    }

    [Fact]
    public void PlainContactGetsAUidAndOnlyKnownVersionsAreWritten()
    {
        var contact = Read("BEGIN:VCARD\r\nVERSION:3.0\r\nN:Doe;Jane;;;\r\nFN:Jane Doe\r\nEMAIL:jane@example.org\r\nNOTE:a < b\r\nEND:VCARD\r\n");
        Assert.Equal(ContactType.Contact, contact.Type);
        // The card has no UID, so one in urn:uuid: form is made on reading. The note's "<" comes
        // back escaped as "&lt;".
        Assert.StartsWith("urn:uuid:", contact.ComponentUid);
        Assert.Equal("a &lt; b", contact.Comment);
        Assert.Equal("jane@example.org", contact.Emails.Single().Email.Address);
        Assert.Empty(contact.Members);

        Assert.DoesNotContain("KIND", Write(contact, new Version(4, 0)));
        // Version 2.1 is refused with ArgumentOutOfRangeException instead of being written.
        Assert.Throws<ArgumentOutOfRangeException>(() => Write(contact, new Version(2, 1)));
    }
}
