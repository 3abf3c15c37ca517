/*
 * Runs Sieve scripts through SieveInterpreter on parsed messages and compares the string form of
 * each action and the stop flag. A script that uses an extension not named in require, or that has
 * trailing text, must throw SieveException.
 */
using System.Text;
using RenriVel.Filters.Sieve;
using RenriVel.Mail;
using Xunit;

namespace RenriVel.Tests;

// Job M13: the Sieve code of a local rule is run on a received mail and yields the rule's actions
// (as RuleManager.ExecuteSieveRule runs it).
public class LocalRuleTests
{
    /// <summary>
    /// The first block needs both tests to hold, subject containing invoice and a From domain equal
    /// to example.org; the second block adds skipnotification whenever no X-Spam header is present.
    /// </summary>
    const string Rule =
        "require [\"fileinto\", \"imap4flags\"];\r\n" +
        "if allof (header :contains \"subject\" \"invoice\", address :domain :is \"from\" \"example.org\") {\r\n" +
        "  addflag \"\\\\Flagged\";\r\n  fileinto \"Invoices\";\r\n  stop;\r\n}\r\n" +
        "if not exists \"x-spam\" { skipnotification; }\r\n";

    /// <summary>
    /// Builds a minimal CRLF message; extra must carry its own trailing CRLF because it is spliced
    /// in just before Message-ID.
    /// </summary>
    static MailParser Mail(string from, string subject, string extra = "") => new(Encoding.ASCII.GetBytes(
        "From: " + from + "\r\nTo: anna@example.com\r\nSubject: " + subject + "\r\n" + extra + "Message-ID: <r1@example.org>\r\n\r\nBody\r\n"));

    static List<string> Apply(string rule, IMail mail, out bool stopped) =>
        new SieveInterpreter(rule).Process(mail, out stopped).Select(a => a.ToString()!).ToList();

    [Fact]
    public void MatchingMailIsFiledFlaggedAndStopsOtherMailIsKept()
    {
        // The From domain differs only in case and still matches; addflag folds into the single
        // fileinto action, and stop ends the script before the second block, so no keep follows.
        var filed = Assert.Single(Apply(Rule, Mail("Billing <billing@EXAMPLE.org>", "Your Invoice 42"), out var stopped));
        Assert.StartsWith("fileinto with flags", filed);
        Assert.Contains("\\Flagged", filed);
        Assert.EndsWith("-> Invoices", filed);
        Assert.True(stopped);

        // With a .com domain only the second block runs, and the implicit keep is appended after
        // skip-notification.
        var kept = Apply(Rule, Mail("Billing <billing@example.com>", "Your invoice 42"), out stopped);
        Assert.False(stopped);
        Assert.Equal(new[] { "skip-notification", "keep" }, kept);

        Assert.Equal(new[] { "keep" }, Apply(Rule, Mail("a@example.com", "Hello", "X-Spam: yes\r\n"), out _));
    }

    [Fact]
    public void RuleUsingAnExtensionItDidNotRequireIsRefused()
    {
        Assert.Throws<SieveException>(() => Apply("addflag \"\\\\Seen\";", Mail("a@example.org", "x"), out _));
        Assert.Throws<SieveException>(() => Apply("if header :contains \"subject\" \"x\" { keep; } stray", Mail("a@example.org", "x"), out _));
    }
}
