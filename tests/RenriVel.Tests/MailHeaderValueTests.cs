/*
 * Parses Date and References header values: MailDateTime converts to universal time while keeping
 * the zone offset, and MessageIdCollection splits folded lists of ids in angle brackets.
 */
using RenriVel.Mail;
using Xunit;

namespace RenriVel.Tests;

public class MailHeaderValueTests
{
    [Fact]
    public void DateHeaderKeepsItsZoneAndReadsAsUniversalTime()
    {
        var date = new MailDateTime("Tue, 1 Jul 2003 10:52:37 +0200");
        // 10:52:37 at +0200 is 08:52:37 UTC; re-encoding pads the day to two digits.
        Assert.Equal(new DateTime(2003, 7, 1, 8, 52, 37, DateTimeKind.Utc), date.UniversalTime);
        Assert.Equal(TimeSpan.FromHours(2), date.TimeZoneOffset);
        Assert.Equal("Tue, 01 Jul 2003 10:52:37 +0200", date.ToEncodedString());

        // EST counts as five hours behind, so 07:00 becomes 12:00; a -0130 offset moves midnight
        // forward to 01:30, and a two-digit year gets its century.
        Assert.Equal(new DateTime(2026, 12, 13, 12, 0, 0), (DateTime)new MailDateTime("13 Dec 2026 07:00 EST"));
        Assert.Equal(new DateTime(2005, 3, 9, 1, 30, 0), (DateTime)new MailDateTime("Wed, 9 Mar 05 00:00:00 -0130"));
        // A day that does not exist in its month yields DateTime.MinValue instead of throwing.
        Assert.Equal(DateTime.MinValue, new MailDateTime("31 Feb 2024 10:00:00 +0000").UniversalTime);
    }

    [Fact]
    public void ReferencesHeaderSplitsIntoMessageIds()
    {
        // The parenthesised comment and the CRLF-tab fold are dropped; ids are read without their
        // brackets and re-encoded joined by single spaces.
        var ids = MessageIdCollection.Parse("<a.1@host.example> (reply)\r\n\t<b@x.org> <c@y>");
        Assert.Equal(new[] { "a.1@host.example", "b@x.org", "c@y" }, ids.Select(id => id.Id).ToArray());
        Assert.Equal("<a.1@host.example> <b@x.org> <c@y>", ids.ToEncodedString());

        Assert.True(MessageId.TryParse("<part:one@host>", out var joined));
        Assert.Equal("part:one@host", joined.Id);
        // Empty brackets hold no id, so the whole list fails to parse.
        Assert.False(MessageIdCollection.TryParse("<>", out _));
    }
}
