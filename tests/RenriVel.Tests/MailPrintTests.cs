using System.Text;
using RenriVel.Mail;
using Xunit;

namespace RenriVel.Tests;

// Job: print a plain-text message. The printout takes the body as the display information without styles
// gives it: for a plain message that is its text made HTML, and it says so (not plain), so the printer writes
// it as HTML and not as escaped source.
public class MailPrintTests
{
    [Fact]
    public void PlainMessageBodyForThePrintoutIsItsTextAsHtml()
    {
        var mail = new MailParser(Encoding.ASCII.GetBytes(
            "From: bob@example.org\r\nTo: anna@example.com\r\nSubject: Plain\r\nMIME-Version: 1.0\r\n" +
            "Content-Type: text/plain; charset=utf-8\r\n\r\nHello <Anna>\r\n"));

        var display = RenriVel.UI.Mail.BaseCommonOperations.GetBestDisplayInformationWithoutStyles(new MailView(mail), false, false);

        Assert.False(display.IsPlain);
        using var reader = new StreamReader(display.ContentStream, Encoding.UTF8);
        Assert.Contains("Hello &lt;Anna&gt;", reader.ReadToEnd());
    }
}
