using System.Net.Http;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.AirSync.Protocol;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using WbXml;
using Xunit;

namespace RenriVel.Tests;

// Job A1: an ActiveSync account's mail folders come down through its mail synchronizer: the Sync asks for whole
// messages as MIME, and each Email the server sends becomes a message with its server id and read state.
public class ActiveSyncMailTests
{
    sealed class MailSynchronizer : AirSyncAsMailSynchronizer
    {
        public MailSynchronizer(AirSyncAccount account) : base(account) { }
        public void Options(XmlWriter writer) => WriteSyncOptions(writer, new Version(14, 0));
        public MailItem Read(XmlReader reader, string serverId)
        {
            var applicationData = CreateApplicationData();
            applicationData.ReadXml(reader);
            return ConvertApplicationData(serverId, ((SerializedApplicationData)applicationData).Value, CancellationToken.None).Single();
        }
    }

    [Fact]
    public void SyncAsksForMimeAndAnEmailBecomesAnUnreadMessage()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-eas-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var configuration = new AirSyncAccountConfiguration("Work", new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret"), true), true, "eas.example.org");
            using var account = new AirSyncAccount(dataStore, null!, null, configuration, new DummyInteractionController());
            var synchronizer = new MailSynchronizer(account);

            var request = new StringWriter();
            using (var writer = XmlWriter.Create(request, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Collection", "AirSync:");
                synchronizer.Options(writer);
                writer.WriteEndElement();
            }
            Assert.Contains("<MIMESupport>2</MIMESupport>", request.ToString());
            Assert.Contains("<Type>4</Type>", request.ToString());

            // The ApplicationData of an Add as the server sends it, in WBXML.
            var wbxml = new MemoryStream();
            using (var writer = new WbXmlWriter(wbxml, ActiveSyncCodePages.CodePages, false))
            {
                writer.WriteStartElement("ApplicationData", "AirSync:");
                writer.WriteElementString("Read", "Email:", "0");
                writer.WriteStartElement("Body", "AirSyncBase:");
                writer.WriteElementString("Type", "AirSyncBase:", "4");
                writer.WriteElementString("Data", "AirSyncBase:", "From: rene@example.org\r\nTo: anna@example.org\r\nSubject: Quarterly plan\r\n\r\nSee you.\r\n");
                writer.WriteEndElement();
                // Opaque on the wire; the reader hands it on as text.
                writer.WriteElementString("ConversationId", "Email2:", "<plan@example.org>");
                writer.WriteEndElement();
                writer.Flush();
            }
            wbxml.Position = 0;
            var reader = new WbXmlReader(wbxml, ActiveSyncCodePages.CodePages);
            reader.MoveToContent();

            var mail = synchronizer.Read(reader, "5:12");
            Assert.Equal(("Quarterly plan", true), (mail.Subject, mail.IsUnread));
            Assert.Equal("5:12", mail.DataObject.UniqueId.ToString());
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    // A server collection holds one kind of item: a mail folder gets the mail synchronizer only, so the calendar and
    // task synchronizers never sync it (they shared its sync key and asked for plain-text bodies).
    [Fact]
    public void AMailFolderIsSynchronizedOnlyAsMail()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-eas-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var configuration = new AirSyncAccountConfiguration("Work", new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret"), true), true, "eas.example.org");
            using var account = new AirSyncAccount(dataStore, null!, null, configuration, new DummyInteractionController());
            var inbox = new Folder(FolderType.Mail, "INBOX");

            Assert.True(account.TryGetItemSynchronizer<RenriVel.Storage.Mail.Data.IMailRepositoryItem>(inbox, FolderType.Mail, out _));
            Assert.False(account.TryGetItemSynchronizer<RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>(inbox, FolderType.Event, out _));
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    // Asks the password again, as the login form would, and takes the right one; its HTTP clients reach a server
    // that refuses the first request's login.
    sealed class LoginController : DummyInteractionController, IInteractionController
    {
        public int Asked, Requests;
        public new bool ReacquireCredentials(Credentials credentials, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
        {
            Asked++;
            credentials.UpdateStoredPassword(System.Buffers.Secret.Create("secret"), true);
            return true;
        }
        public new HttpClient CreateHttpClient(System.Net.ICredentials credentials, TextWriter loggingWriter, bool authLog = false, bool allowAutoRedirect = true,
            bool preferSystemHandler = false, System.Net.WebProxy proxy = null!, bool automaticBackoff = true) => new(new Server(this));
        sealed class Server(LoginController controller) : HttpMessageHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
                => Task.FromResult(new HttpResponseMessage(++controller.Requests == 1 ? System.Net.HttpStatusCode.Unauthorized : System.Net.HttpStatusCode.OK));
        }
    }

    // A wrong password: the server's 401 comes through the HTTP client, and the command asks the password again and
    // repeats the request with a new client (it gave a "failed: 401" error before).
    [Fact]
    public void ARefusedLoginAsksThePasswordAgainAndRepeatsTheRequest()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-eas-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var configuration = new AirSyncAccountConfiguration("Work", new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("wrong"), true), true, "eas.example.org");
            var controller = new LoginController();
            using var account = new AirSyncAccount(dataStore, null!, null, configuration, controller) { server = "eas.example.org" };
            account.CreateHttpClient();
            var firstClient = account.httpClient;

            new AirSyncGenericCommand(account, (status, token) =>
            {
                var request = new ActiveSyncCommandRequest("FolderSync") { HttpClient = account.httpClient, Server = account.server };
                request.GetXmlWriter(token).Dispose();
                request.GetResponse(token).Dispose();
            }, CancellationToken.None, "{0}").Execute(new TestWorkerStatus(configuration));

            Assert.Equal((1, 2), (controller.Asked, controller.Requests));
            Assert.Equal("secret", account.Credentials!.Password);
            Assert.NotSame(firstClient, account.httpClient);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
