using RenriVel.Mail;
using RenriVel.UI.MassMail;
using Xunit;

namespace RenriVel.Tests;

// Job M10: a mass mail's subject and body get each recipient's values for their placeholders, as the
// composer replaces them per recipient; a placeholder's fallback stands in for a missing value.
public class MassMailVariableTests
{
    [Fact]
    public void PlaceholdersTakeTheRecipientsValuesOrTheirFallback()
    {
        var variables = PlatformVariableContainer.Current;
        const string text = "Dear {Given Name[friend]} {surname}, {Unknown} stays.";

        Assert.True(text.ContainsRecipientVariable(variables));
        Assert.False("Today is {Date}".ContainsRecipientVariable(variables));
        Assert.True("Today is {Date}".ContainsVariable(variables));

        Assert.Equal("Dear René Dupont, {Unknown} stays.", variables.ReplaceVariables(text, new MailAddress("René Dupont", "rene@example.org")));
        Assert.Equal("Dear friend , {Unknown} stays.", variables.ReplaceVariables(text, new MailAddress("info@example.org")));
    }
}
