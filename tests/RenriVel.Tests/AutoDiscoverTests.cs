/*
 * Drives Autodiscover discovery and IMAP connection testing against servers on the loopback. Each
 * discovery test starts a LoopbackHttp with one canned reply per expected request. Discover then
 * points a redirect result at that server's autodiscover path, so the provider POSTs straight
 * there. The test checks the account configurations built from the XML and the raw requests the
 * server recorded. The IMAP tests run a scripted TCP server alongside the configuration tester and
 * give it a bounded time to finish.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Discovery;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace RenriVel.Tests;

public class AutoDiscoverTests
{
    // The desktop provider only adds where to look (custom locations, SCP); a retry names the one address to ask.
    sealed class ServerAutodiscover : XmlProviderAutodiscover
    {
        public ServerAutodiscover() : base(null!, null!) { }
        /// <summary>
        /// Returning no URIs here leaves the redirect carried by the request as the only place
        /// discovery is asked.
        /// </summary>
        protected override IEnumerable<Uri> GetCustomLocation(string host) => Array.Empty<Uri>();
        protected override IEnumerable<Uri> GetScpUris(string domainName, string ldapPath, int maxHops) => Array.Empty<Uri>();
    }

    /// <summary>
    /// Namespace of the inner Response element that Xml builds, while the outer Autodiscover
    /// element keeps the 2006 response schema namespace.
    /// </summary>
    const string Outlook = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a";

    /// <summary>
    /// Wraps an Account element body in a complete 200 text/xml Autodiscover reply. Each test then
    /// writes only the Action and Protocol elements it needs, and the result is the raw reply text
    /// LoopbackHttp sends.
    /// </summary>
    static string Xml(string account) => LoopbackHttp.Reply("200 OK", "text/xml",
        $"<?xml version=\"1.0\"?><Autodiscover xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006\">" +
        $"<Response xmlns=\"{Outlook}\"><User><DisplayName>Anna Gray</DisplayName></User><Account>{account}</Account></Response></Autodiscover>");

    /// <summary>
    /// Starts discovery as a retry of a redirect to the loopback server's autodiscover.xml, so the
    /// provider asks that URI with the given address. The progress callback ignores every report,
    /// and the dummy interaction controller is passed for any user interaction.
    /// </summary>
    static Task<AutoDiscoverResult> Discover(LoopbackHttp server, string address = "anna@example.org") =>
        new ServerAutodiscover().TryCreateAccountAsync(
            new AutoDiscoverRequest(new MailAddress(address), AutoDiscoverResult.CreateRedirect(new Uri(server.Root, "autodiscover/autodiscover.xml"))),
            _ => { }, new DummyInteractionController(), CancellationToken.None);

    [Fact]
    public async Task ServerSettingsBecomeAMailAccountWithImapFirstAndSmtpSharingItsLogin()
    {
        // The reply lists SMTP first and also has a POP3 entry. The asserts show that the account
        // is built from IMAP and SMTP only, with IMAP first whatever order the XML uses.
        using var server = new LoopbackHttp(Xml(
            "<AccountType>email</AccountType><Action>settings</Action>" +
            "<Protocol><Type>SMTP</Type><Server>smtp.example.org</Server><Port>587</Port><Encryption>TLS</Encryption><UsePOPAuth>on</UsePOPAuth></Protocol>" +
            "<Protocol><Type>POP3</Type><Server>pop.example.org</Server><Port>995</Port><SSL>on</SSL></Protocol>" +
            "<Protocol><Type>IMAP</Type><Server>imap.example.org</Server><Port>993</Port><SSL>on</SSL><DomainRequired>on</DomainRequired></Protocol>"));

        var result = await Discover(server);

        Assert.Equal(AutoDiscoverStatus.OK, result.Status);
        // The mailbox address travels in the POST body as EMailAddress, sent to the redirect's
        // path.
        Assert.Contains("<EMailAddress>anna@example.org</EMailAddress>", server.Requests[0]);
        Assert.StartsWith("POST /autodiscover/autodiscover.xml", server.Requests[0]);
        var account = Assert.IsType<MailAccountConfiguration>(result.Identity);
        Assert.Equal(2, account.AccountConfigurations.Count);
        var imap = Assert.IsType<ImapAccountConfiguration>(account.AccountConfigurations[0]);
        // SSL on with port 993 maps to TLS on the special port, where TLS starts with the
        // connection.
        Assert.Equal(("imap.example.org", 993, TlsType.UseTlsOnSpecialPort), (imap.Host, imap.Port, imap.SSL));
        // No LoginName is given, so the username falls back to the mailbox address.
        Assert.Equal("anna@example.org", imap.Credentials.Username);
        var smtp = Assert.IsType<SmtpAccountConfiguration>(account.AccountConfigurations[1]);
        // Encryption TLS on port 587 maps to UseTlsAlways rather than to the special-port mode.
        Assert.Equal(("smtp.example.org", 587, TlsType.UseTlsAlways), (smtp.Host, smtp.Port, smtp.SSL));
        // UsePOPAuth: SMTP logs in as the incoming server does, so both bind to the account's credentials.
        Assert.Equal("anna@example.org", smtp.Credentials.Username);
        Assert.Equal((CredentialsModelTypes.UseBindingAccount, CredentialsModelTypes.UseBindingAccount), (imap.AccountCredentialsModel, smtp.AccountCredentialsModel));
    }

    [Fact]
    public async Task RedirectAddressIsAskedAgainAndDifferingLoginsStayUnbound()
    {
        // Two replies are given. The first sends a redirectAddr action, so discovery asks again
        // with the new address, and the second reply carries the settings.
        using var server = new LoopbackHttp(
            Xml("<Action>redirectAddr</Action><RedirectAddr>anna.gray@mail.example.org</RedirectAddr>"),
            Xml("<Action>settings</Action>" +
                "<Protocol><Type>IMAP</Type><Server>imap.example.org</Server><Port>143</Port><Encryption>none</Encryption><LoginName>agray</LoginName></Protocol>" +
                "<Protocol><Type>SMTP</Type><Server>smtp.example.org</Server><Port>25</Port><AuthRequired>off</AuthRequired><LoginName>relay</LoginName></Protocol>"));

        var result = await Discover(server);

        // The second request names the redirect address, not the address discovery started with.
        Assert.Contains("<EMailAddress>anna.gray@mail.example.org</EMailAddress>", server.Requests[1]);
        var account = Assert.IsType<MailAccountConfiguration>(result.Identity);
        var imap = Assert.IsType<ImapAccountConfiguration>(account.AccountConfigurations[0]);
        // Encryption none gives NoTls, and the LoginName replaces the mailbox address as the IMAP
        // username.
        Assert.Equal(("agray", TlsType.NoTls), (imap.Credentials.Username, imap.SSL));
        // Because the IMAP login differs from the mailbox address, IMAP stays on account defaults
        // instead of binding to the account.
        Assert.Equal(CredentialsModelTypes.UseAccountDefaults, imap.AccountCredentialsModel);
        // AuthRequired off makes SMTP anonymous, even though a LoginName is present.
        Assert.Equal(CredentialsModelTypes.Anonymous, Assert.IsType<SmtpAccountConfiguration>(account.AccountConfigurations[1]).AccountCredentialsModel);
    }

    [Fact]
    public async Task RefusalsAndForeignRepliesEndAsUnauthorizedOrNotFound()
    {
        // A 401 ends as Unauthorized and keeps the URI that refused, whose port is the loopback
        // server's.
        using (var server = new LoopbackHttp(LoopbackHttp.Reply("401 Unauthorized", "text/plain", "", "WWW-Authenticate: Basic realm=\"mail\"\r\n")))
        {
            var result = await Discover(server);
            Assert.Equal(AutoDiscoverStatus.Unauthorized, result.Status);
            Assert.Equal(server.Root.Port, result.Uri!.Port);
        }

        // An HTML page sent with 200 is not an Autodiscover reply, so the result is NotFound.
        using (var server = new LoopbackHttp(LoopbackHttp.Reply("200 OK", "text/html", "<html><body>Welcome</body></html>")))
            Assert.Equal(AutoDiscoverStatus.NotFound, (await Discover(server)).Status);

        // Well-formed Autodiscover XML that holds only an Error element also ends as NotFound.
        using (var server = new LoopbackHttp(LoopbackHttp.Reply("200 OK", "text/xml",
            "<Autodiscover xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006\"><Response><Error><ErrorCode>500</ErrorCode><Message>Invalid mailbox</Message></Error></Response></Autodiscover>")))
            Assert.Equal(AutoDiscoverStatus.NotFound, (await Discover(server)).Status);
    }

    // A scripted IMAP server on the loopback: LOGIN gets the given reply, every other command OK.
    static async Task ServeImapAsync(TcpListener listener, string loginReply, List<string> received)
    {
        // Accepts a single connection, the one the configuration tester opens.
        using var client = await listener.AcceptTcpClientAsync();
        var stream = client.GetStream();
        var reader = new StreamReader(stream, Encoding.ASCII);
        var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
        // The configuration tester reads this greeting text into the configuration's ServerType,
        // which the login test checks afterwards.
        await writer.WriteLineAsync("* OK Dovecot ready.");
        string? line;
        // Each client line is a tag followed by a verb. The tagged reply reuses that tag so the
        // client can match it, and CAPABILITY first gets an untagged capability list.
        while ((line = await reader.ReadLineAsync()) != null)
        {
            received.Add(line);
            var parts = line.Split(' ');
            var verb = parts[1].ToUpperInvariant();
            if (verb == "CAPABILITY")
                await writer.WriteLineAsync("* CAPABILITY IMAP4rev1");
            await writer.WriteLineAsync(parts[0] + " " + (verb == "LOGIN" ? loginReply : "OK done"));
            // The loop stops after LOGOUT, or after a LOGIN reply that does not start with OK,
            // which closes the connection on a refused login. Otherwise it ends when the client
            // closes and ReadLineAsync returns null.
            if (verb == "LOGOUT" || (verb == "LOGIN" && !loginReply.StartsWith("OK")))
                break;
        }
    }

    /// <summary>
    /// Returns the tester's result together with the configuration, so the caller can check what
    /// the test recorded on it, such as ServerType.
    /// </summary>
    static async Task<(ConfigurationTestResult result, ImapAccountConfiguration configuration)> TestImapLogin(string loginReply, List<string> received)
    {
        // Port 0 lets the system pick a free port, which the configuration reads back from
        // LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            // Not awaited here: the server runs beside the tester and is waited on only after the
            // test completes.
            var server = ServeImapAsync(listener, loginReply, received);
            var configuration = new ImapAccountConfiguration("anna@example.org",
                new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret word"), true), true, 0,
                "localhost", ((IPEndPoint)listener.LocalEndpoint).Port, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection());
            var tester = ConfigurationTesterFactory.GetConfigurationTester(configuration, new MailAddress("anna@example.org"), "RenriVel", "9.0", new DummyInteractionController())!;
            // Timeout 8000 bounds the tester itself, separately from the 5-second wait for the
            // server below.
            tester.Timeout = 8000;
            var result = await tester.TestConfigurationAsync(configuration, CancellationToken.None, _ => { });
            // Waits for the server loop for at most 5 seconds, so a connection left open cannot
            // hang the test. The finally block stops the listener either way.
            await Task.WhenAny(server, Task.Delay(5000));
            return (result, configuration);
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public async Task ConnectionTestLogsInOrReportsRefusedCredentials()
    {
        var received = new List<string>();
        // A successful login must send username and password as quoted strings, which keeps the
        // space inside the password in one argument.
        var (result, configuration) = await TestImapLogin("OK LOGIN completed", received);
        Assert.Equal(ConfigurationTestResultCode.Ok, result.Code);
        Assert.Contains(received, l => l.EndsWith("LOGIN \"anna\" \"secret word\""));
        Assert.Equal(ImapServerType.Dovecot, configuration.ServerType);

        (result, _) = await TestImapLogin("NO [AUTHENTICATIONFAILED] Authentication failed.", new List<string>());
        Assert.Equal(ConfigurationTestResultCode.InvalidCredentials, result.Code);
    }

    [Fact]
    public async Task GraphEntryBecomesTheAccountsFirstServerAndSmtpIsLeftOut()
    {
        // Both SMTP and MSGraph are listed, but the account keeps only the MSGraph configuration.
        using var server = new LoopbackHttp(Xml(
            "<Action>settings</Action>" +
            "<Protocol><Type>SMTP</Type><Server>smtp.example.org</Server><Port>587</Port></Protocol>" +
            "<Protocol><Type>MSGraph</Type><DomainRequired>on</DomainRequired></Protocol>"));

        var account = Assert.IsType<MailAccountConfiguration>((await Discover(server)).Identity);

        var graph = Assert.IsType<RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration>(Assert.Single(account.AccountConfigurations));
        // The MSGraph configuration takes the mailbox address as its username and binds to the
        // account through the account's ConfigurationUID.
        Assert.Equal(("anna@example.org", account.ConfigurationUID), (graph.Credentials.Username, graph.BindingConfigurationUID));
    }

    [Fact]
    public async Task RalroVanEntryBecomesABoundRalroVanAccountWithTheServersEventsFeed()
    {
        using var server = new LoopbackHttp(Xml(
            "<Action>settings</Action>" +
            "<Protocol><Type>IMAP</Type><Server>imap.example.org</Server><Port>143</Port></Protocol>" +
            "<Protocol><Type>RalroVan</Type><Server>https://rv.example.org/api/</Server></Protocol>"));

        var account = Assert.IsType<MailAccountConfiguration>((await Discover(server)).Identity);

        // The RalroVan configuration comes second, after the IMAP one.
        var ralroVan = Assert.IsType<RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration>(account.AccountConfigurations[1]);
        Assert.Equal(("https://rv.example.org/api/", "https://rv.example.org/api/events"), (ralroVan.ServerUrl, ralroVan.ServerSentEventsUrl));
        // Like MSGraph, RalroVan binds to the account and uses the binding account's credentials.
        Assert.Equal((account.ConfigurationUID, CredentialsModelTypes.UseBindingAccount), (ralroVan.BindingConfigurationUID, ralroVan.AccountCredentialsModel));
    }
}
