/*
 * Loads one vCard 3.0 text through CardReader into an empty Card. It checks line unfolding, the
 * semicolon-split structured name, two EMAIL properties with and without parameters, and backslash
 * escapes in NOTE.
 */
using RenriVel.VObject;
using RenriVel.VObject.CardProperties;
using Xunit;

namespace RenriVel.Tests;

public class VCardReaderTests
{
    [Fact]
    public void CardWithFoldedLinesAndEscapesIsRead()
    {
        // The FN continuation line begins with two spaces; unfolding drops one, so the two parts
        // join with a single space.
        const string text = "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Doe;Jane;;;\r\nFN:Jane\r\n  Doe\r\nEMAIL;TYPE=INTERNET:jane@example.org\r\n" +
                            "EMAIL:j.doe@example.org\r\nNOTE:line one\\nline two\\, with comma\r\nEND:VCARD\r\n";
        var card = new Card();
        using (var reader = new CardReader(new StringReader(text)))
            reader.LoadCard(card);

        Assert.Equal("Jane Doe", card.FormattedName.Text);
        Assert.Equal("Doe", card.StructuredName.StructuredText[0][0]);
        Assert.Equal(new[] { "jane@example.org", "j.doe@example.org" }, card.Properties.FindAll<Email>().Select(e => e.Text).ToArray());
        Assert.Equal("line one\nline two, with comma", card.Note.Text);
    }
}
