/*
 * Runs SmtpSendCommand against a one-session scripted server on a loopback port chosen by the
 * system. It then compares the lines the server received with what the command should have sent.
 * Send starts the server task, builds the account configuration with that port, executes the
 * command synchronously, and waits for the server to return its log of command and data lines.
 * Message builds a plain-text mail whose body has a line starting with a dot, so dot-stuffing
 * shows in the log. Sent mails are gathered from the SentMails event, and failures are read from
 * the worker status.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Smtp;
using Xunit;

namespace RenriVel.Tests;

// Job M5: the SMTP send command logs in, gives the server the envelope of each message (To, Cc and Bcc
// recipients), sends the message dot-stuffed, and goes on with the next message when one is refused.
public class SmtpSendTests
{
    // A scripted SMTP server on the loopback for one session; recipients in refused get 550.
    static async Task<List<string>> ServeAsync(TcpListener listener, string[] refused)
    {
        // Every command line is logged, and so is every DATA line up to but not including the lone
        // dot, in arrival order.
        var received = new List<string>();
        using var client = await listener.AcceptTcpClientAsync();
        var stream = client.GetStream();
        var reader = new StreamReader(stream, Encoding.ASCII);
        var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
        // The greeting goes out before anything is read, because the client waits for it before
        // sending EHLO.
        await writer.WriteLineAsync("220 smtp.example.com ready");
        string? line;
        while ((line = await reader.ReadLineAsync()) != null)
        {
            received.Add(line);
            // Splitting on space and colon isolates the verb, so MAIL FROM:<...> and RCPT TO:<...>
            // reduce to MAIL and RCPT. Any RCPT naming a refused address in angle brackets gets
            // 550; every other RCPT gets 250.
            var verb = line.Split(' ', ':')[0].ToUpperInvariant();
            // The EHLO reply is multi-line, ending on the 250 line with a space, and it offers
            // AUTH PLAIN for the client to use.
            if (verb == "EHLO")
                await writer.WriteAsync("250-smtp.example.com\r\n250-AUTH PLAIN\r\n250 8BITMIME\r\n");
            else if (verb == "AUTH")
                await writer.WriteLineAsync("235 2.7.0 Authenticated");
            else if (verb == "RCPT")
                await writer.WriteLineAsync(refused.Any(r => line.Contains("<" + r + ">")) ? "550 5.1.1 No such user" : "250 OK");
            else if (verb == "DATA")
            {
                await writer.WriteLineAsync("354 Go ahead");
                // DATA lines are read here with no reply until the lone dot. Dot-stuffed lines are
                // therefore logged exactly as sent, still carrying their doubled dot.
                while ((line = await reader.ReadLineAsync()) != null && line != ".")
                    received.Add(line);
                await writer.WriteLineAsync("250 Queued");
            }
            else if (verb == "QUIT")
            {
                await writer.WriteLineAsync("221 Bye");
                // Leaving the loop after 221 ends the session, so QUIT is the last logged line.
                break;
            }
            else
                await writer.WriteLineAsync("250 OK");
        }
        return received;
    }

    static IMail Message(string subject, string to, string? bcc = null)
    {
        var from = new MailAddress("anna@example.com");
        // The optional Bcc recipient goes only into the Bcc collection. It must appear in an RCPT
        // command but in no line of the sent message.
        var envelope = new MailEnvelope(DateTime.UtcNow, subject, from, from, from,
            new MailAddressCollection(new MailAddress(to)), new MailAddressCollection(),
            bcc == null ? new MailAddressCollection() : new MailAddressCollection(new MailAddress(bcc)),
            new MessageIdCollection(), new MessageIdCollection(), new MessageId(from));
        // The body's second line starts with a dot, which must be doubled on the wire.
        return new MailComposer(envelope, new MailComposer.MimePart(Encoding.UTF8.GetBytes("Hi,\r\n.hidden dot line\r\nAnna\r\n")) { MediaType = "text/plain", CharSet = "utf-8" });
    }

    static (List<string> Received, List<IMail> Sent, TestWorkerStatus Status) Send(string[] refused, params IMail[] mails)
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // configuration.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            // The server task is started before the command runs; the command then connects to it
            // on the chosen port.
            var server = ServeAsync(listener, refused);
            var configuration = new SmtpAccountConfiguration("Home", new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret"), true),
                true, 0, "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults);
            var controller = new DummyInteractionController();
            var command = new SmtpSendCommand(configuration, controller, new Credentials(configuration, controller), mails, 0);
            var sent = new List<IMail>();
            command.SentMails += (s, e) => sent.AddRange(e.Items);
            var status = new TestWorkerStatus(configuration);
            command.Execute(status);
            // Execute returns after its session. The five-second wait bounds how long the server
            // may still take to finish, and a false result fails the test.
            Assert.True(server.Wait(TimeSpan.FromSeconds(5)));
            return (server.Result, sent, status);
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void MessageGoesToEveryRecipientDotStuffedWithoutItsBccHeader()
    {
        var mail = Message("Minutes", "bob@example.org", bcc: "carol@example.net");
        var (received, sent, status) = Send(new string[0], mail);

        // AUTH PLAIN carries base64 of an empty authorization id, the user name and the password,
        // separated by NUL bytes.
        Assert.Contains("AUTH PLAIN " + Convert.ToBase64String(Encoding.UTF8.GetBytes("\0anna\0secret")), received);
        // Starting at MAIL, the next four lines must be the sender, one RCPT for the To recipient,
        // one for the Bcc recipient, and DATA.
        Assert.Equal(new[] { "MAIL FROM:<anna@example.com>", "RCPT TO:<bob@example.org>", "RCPT TO:<carol@example.net>", "DATA" },
            received.SkipWhile(l => !l.StartsWith("MAIL")).Take(4));
        Assert.Contains("Subject: Minutes", received);
        Assert.Contains("..hidden dot line", received);
        Assert.DoesNotContain(received, l => l.StartsWith("Bcc:", StringComparison.OrdinalIgnoreCase) || l.Contains("carol@example.net") && !l.StartsWith("RCPT"));
        Assert.Equal("QUIT", received.Last());
        Assert.Same(mail, Assert.Single(sent));
        Assert.Empty(status.Exceptions);
    }

    [Fact]
    public void AMessageWhoseOnlyRecipientIsRefusedIsReportedAndTheNextOneStillGoes()
    {
        // The first message's only recipient is refused with 550, so that message cannot go. The
        // command must report exactly one exception and still send the second message in the same
        // session.
        var (received, sent, status) = Send(new[] { "nobody@example.org" }, Message("Lost", "nobody@example.org"), Message("Kept", "bob@example.org"));

        Assert.Single(status.Exceptions);
        Assert.Equal("Kept", Assert.Single(sent).Envelope.Subject);
        var rset = received.IndexOf("RSET");
        // RSET must come after the refused RCPT and before the next message's RCPT, clearing the
        // failed transaction first.
        Assert.True(rset > received.IndexOf("RCPT TO:<nobody@example.org>") && rset < received.IndexOf("RCPT TO:<bob@example.org>"));
        Assert.Contains("Subject: Kept", received);
        Assert.DoesNotContain("Subject: Lost", received);
    }
}
