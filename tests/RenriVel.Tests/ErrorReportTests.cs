/*
 * Checks that ErrorReporter turns an exception into a report handed to a receiver, and that the
 * user's form answers are what gets sent. Receiver records each ReportBug4 call and can be made to
 * throw. Ui answers the error form with a preset result and throws from both message methods, so
 * an unexpected dialog ends the test with an exception. Thrown makes a real thrown exception with
 * a stack trace, an inner cause and a Data entry. Reporter builds an ErrorReporter with fixed
 * product, version, address and email, and hands it the receiver through a factory.
 */
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;
using RenriVel.ErrorReporter;
using RenriVel.ErrorReporter.ReportBugService;
using Xunit;

namespace RenriVel.Tests;

// Job X1: an error becomes a report (subject with a stable tag, plain text, gzipped XML) for the receiver.
public class ErrorReportTests
{
    /// <summary>
    /// Keeps only the fields the assertions read; the GUIDs, machine name and errorMessage
    /// parameter name are dropped or stored under the tuple's own names.
    /// </summary>
    sealed class Receiver : IReportBugService
    {
        public readonly List<(string Subject, string? Description, string? Email, string Text, byte[] Blob, bool Automatic)> Reports = new();
        public bool Fail;
        /// <summary>
        /// The silent test expects the reporter to set this to the address it was constructed with.
        /// </summary>
        public string Url { get; set; } = "";
        public void ReportBug4(string subject, string applicationGuid, string hwGuid, string userDescription, string email,
            string machineName, string errorMessage, byte[] attachedMessage, bool automatic)
        {
            // Setting Fail makes every send throw, which the form test uses to check that a failed
            // send raises nothing out of ReportInfo.
            if (Fail) throw new InvalidOperationException("receiver down");
            Reports.Add((subject, userDescription, email, errorMessage, attachedMessage, automatic));
        }
    }

    sealed class Ui : IErrorReporterUI
    {
        public ErrorFormResult? Answer;
        public string? Shown;
        /// <summary>
        /// Keeps the shown message for an assertion; with no Answer set, showing the form throws,
        /// so the silent test's Ui proves silent mode never opens the form.
        /// </summary>
        public ErrorFormResult ShowErrorForm(string message, bool showRestart, string email) { Shown = message; return Answer ?? throw new InvalidOperationException("no form expected"); }
        public void ShowCouldNotSendReportMessage(string error, string filename) => throw new InvalidOperationException("no message expected");
        public void ShowFailedCreatingErrorFileMessage(string message) => throw new InvalidOperationException("no message expected");
    }

    /// <summary>
    /// The exception is really thrown and caught so it carries a stack trace naming Thrown, an
    /// InnerException and a Data entry whose key holds spaces; all three are checked in the XML.
    /// </summary>
    static Exception Thrown(string message)
    {
        try
        {
            try { throw new FormatException("inner cause"); }
            catch (Exception inner) { throw new InvalidOperationException(message, inner) { Data = { ["where it was"] = "Inbox" } }; }
        }
        catch (Exception e) { return e; }
    }

    /// <summary>
    /// The factory returns the same Receiver on every call, so all sends land in one list. The
    /// subject is expected to begin with the full name of the type passed here.
    /// </summary>
    static ErrorReporter.ErrorReporter Reporter(Receiver receiver, Ui ui) =>
        new("RenriVel", "10.0.1", "http://127.0.0.1:1/report", "app-guid", "hw-guid", typeof(ErrorReportTests), ui, "me@example.org", () => receiver);

    [Fact]
    public void SilentReportGoesToTheReceiverWithAStableTagAndTheExceptionChainInItsXml()
    {
        var receiver = new Receiver();
        var reporter = Reporter(receiver, new Ui());

        // Silent mode returns false even though the report is sent, as the count of two below
        // shows.
        Assert.False(reporter.ReportException(Thrown("Bad\r\nvalue"), ReporterMode.Silent));
        Assert.False(reporter.ReportException(Thrown("Other value"), ReporterMode.Silent));

        Assert.Equal(2, receiver.Reports.Count);
        var (subject, _, email, text, blob, automatic) = receiver.Reports[0];
        // The message "Bad\r\nvalue" becomes "Bad  value": each of the two line-break characters
        // turns into one space, then a bracketed tag follows.
        Assert.StartsWith("RenriVel.Tests.ErrorReportTests: Bad  value [", subject);
        // The two exceptions differ only in message, yet their bracketed tags are equal, so the
        // tag does not depend on the message text.
        Assert.Equal(subject.Substring(subject.IndexOf('[')), receiver.Reports[1].Subject.Substring(receiver.Reports[1].Subject.IndexOf('[')));
        Assert.Equal("http://127.0.0.1:1/report", receiver.Url);
        Assert.Equal("me@example.org", email);
        Assert.True(automatic);
        Assert.StartsWith("RenriVel (10.0.1)\r\n", text);

        // The attachment is gzip-compressed XML; it is decompressed and parsed as one document.
        using var unzip = new GZipStream(new MemoryStream(blob), CompressionMode.Decompress);
        var report = XDocument.Load(unzip).Root!;
        // Matches by local name, so any namespace is ignored, and Single fails on a missing or
        // repeated child.
        XElement Child(XElement e, string name) => e.Elements().Single(c => c.Name.LocalName == name);
        Assert.Equal("true", Child(report, "silent").Value);
        Assert.Equal("10.0.1", Child(Child(report, "product"), "version").Value);
        var exception = Child(report, "exception");
        Assert.Equal("System.InvalidOperationException", Child(exception, "type").Value);
        // The Data key "where it was" is written as element where_it_was, with spaces turned into
        // underscores.
        Assert.Equal("Inbox", Child(Child(exception, "data"), "where_it_was").Value);
        Assert.Contains(Child(exception, "stack").Elements(), f => Child(Child(f, "method"), "name").Value == nameof(Thrown));
        // The inner exception sits nested as inner, then exception, then message.
        Assert.Equal("inner cause", Child(Child(Child(exception, "inner"), "exception"), "message").Value);
    }

    [Fact]
    public void FormSendsWhatTheUserWroteAndAFailedSilentSendStaysQuiet()
    {
        var receiver = new Receiver();
        var ui = new Ui { Answer = new ErrorFormResult("It crashed on send", true, "edited@example.org", true) };
        var reporter = Reporter(receiver, ui);

        Assert.True(reporter.ReportException(Thrown("Boom"), ReporterMode.ShowForm));
        var sent = Assert.Single(receiver.Reports);
        Assert.Equal("It crashed on send", sent.Description);
        Assert.Equal("edited@example.org", sent.Email);
        Assert.False(sent.Automatic);
        Assert.Contains("inner cause", ui.Shown);

        // An answer with empty text and false flags must send nothing, so the report count stays
        // at one.
        ui.Answer = new ErrorFormResult("", false, "", false);
        Assert.False(reporter.ReportException(Thrown("Not sent"), ReporterMode.ShowForm));
        Assert.Single(receiver.Reports);

        // With the receiver failing, the test passes only if neither the receiver's exception nor
        // a Ui message escapes ReportInfo.
        receiver.Fail = true;
        reporter.ReportInfo("just so you know");
    }
}
