/*
 * Signs Jabber accounts in to a loopback XMPP server run on a background task and checks chat
 * features end to end. Serve reads the socket into a buffer, cuts complete stanzas off its front
 * with one regex and answers each by kind. It records every stanza so the test can inspect the
 * archive query and the SASL auth. The first test waits for the roster contact and checks that a
 * second account's store does not capture it in the filtered chat folder. It also round-trips a
 * history message with its time and loads one archived message. The second test has the server
 * offer a file after the archive query and expects it in a downloads folder that did not exist.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Accounts.IM;
using RenriVel.IM;
using RenriVel.Protocols;
using RenriVel.Protocols.Jabber;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using Xunit;

namespace RenriVel.Tests;

// Chat job: a Jabber account signs in to a loopback XMPP server (SASL PLAIN, resource binding, no TLS offered) and
// reads its chat with the contact its roster brings in from the server's message archive (XEP-0313): the archived message comes back as an
// incoming message of that contact; a message kept in the chat history reads back with its time.
public class JabberArchiveTests
{
    [Fact]
    public void ASignedInAccountReadsTheArchiveOfAChat()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // configuration.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var requests = new List<string>();
        // The server handles one connection and stops when the client closes it or a read fails.
        var server = Task.Run(() => Serve(listener, requests));
        var location = Path.Combine(Path.GetTempPath(), "renrivel-xmpp-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var configuration = new JabberAccountConfiguration("alice@renrivel.test",
                new CredentialsConfiguration(SecretType.Password, "alice", Sensitive.From("secret"), true),
                true, "127.0.0.1", port, "renrivel.test", false, default, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0)
                { ConfigurationUID = "xmpp-alice" };
            using var account = new JabberAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            var online = new ManualResetEventSlim();
            account.InitialSyncCompleted += (s, e) => online.Set();
            account.GoOnline();
            // InitialSyncCompleted is hooked before GoOnline, so a fast sign-in cannot raise it
            // before the handler exists.
            Assert.True(online.Wait(TimeSpan.FromSeconds(20)));

            // The roster brings the contact in.
            RenriVel.Storage.Application.Contact.ContactItem? contact = null;
            // The roster is polled up to 100 times. The sleep sits in the loop's iterator, so it
            // runs after every attempt, including the one that finds the contact.
            for (int i = 0; i < 100 && contact == null; i++, Thread.Sleep(100))
                contact = account.ContactsFolder.ContactItems.FindItemsByUin("bob@renrivel.test").FirstOrDefault();
            Assert.NotNull(contact);
            // The chat tree lists the contacts through a filtered folder of the chat home folder: a folder of another
            // store with the same id (a second account's) leaves the contact in its own account.
            using var otherStore = new DataStore(location + "-b", DataStoreOptions.None);
            using var other = new JabberAccount(otherStore, null!, null!, new JabberAccountConfiguration("bob@renrivel.test",
                new CredentialsConfiguration(SecretType.Password, "bob", Sensitive.From("secret"), true),
                true, "127.0.0.1", port, "renrivel.test", false, default, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0)
                { ConfigurationUID = "xmpp-bob" }, new DummyInteractionController());
            Assert.NotNull(other.ContactsFolder);
            var listed = account.GetHomeSet(RenriVel.Storage.Application.FolderType.Chat).First()
                .CreateFilteredFolder(new RenriVel.Storage.Query.TrueQuery()).ContactItems.FindItemsByUin("bob@renrivel.test").Single();
            // Same instance, not just an equal one: the listed contact must belong to the
            // signed-in account.
            Assert.Same(account, listed.Folder.Account);
            var bob = contact!.PrimaryIM!;
            // The chat history keeps a message with its time (the conversation reads it back when the chat opens).
            var history = new RenriVel.Storage.Application.IM.IMHistory(account);
            // Milliseconds are included, so the history must keep sub-second precision.
            var sent = new DateTime(2026, 12, 2, 9, 30, 15, 123, DateTimeKind.Utc);
            history.AddIMMessage(new RenriVel.IM.IMMessageComposer(bob.ContactOid, contact, contact, bob.IMType, bob.SpecificUin, RenriVel.IM.IMFlags.Outgoing,
                sent, string.Empty, string.Empty, "Kept in the history", RenriVel.IM.MessageType.Standard, null, null, null, null));
            // The message is picked out by its text, so any other history entries are ignored. Its
            // time is converted to UTC before comparing.
            Assert.Equal(sent, history.FindIMMessages(bob.IMType, bob.ContactOid, CancellationToken.None).Single(m => m.Message == "Kept in the history").Time.ToUniversalTime());
            IMChatArchiveLoadedEventArgs? loaded = null;
            account.ArchiveMessagesLoaded += (s, e) => loaded = e;
            // Wait's result is not checked; if the load does not finish within 20 seconds, loaded
            // stays null.
            account.GetArchivedMessages(bob, "r1", CancellationToken.None).Wait(TimeSpan.FromSeconds(20));

            var message = Assert.Single(loaded!.Messages);
            Assert.Equal("Hello from the archive", message.Message);
            // The archived stanza came from the contact with a resource, so it must be flagged
            // incoming and carry the bare address as its user.
            Assert.True(message.Flags.HasFlag(RenriVel.IM.IMFlags.Incoming));
            Assert.Equal("bob@renrivel.test", message.UserUIN);
            string query;
            // requests is shared with the server task, so it is read under the same lock the
            // server takes when adding.
            lock (requests) query = requests.Single(r => r.Contains("urn:xmpp:mam:2"));
            // The archive query must filter on the contact's address in its data form.
            Assert.Contains("<value>bob@renrivel.test</value>", query);
            // The SASL PLAIN payload is the base64 of an empty authorization identity, the user
            // name and the password, each preceded by a NUL byte.
            lock (requests) Assert.Contains(requests, r => r.StartsWith("<auth") && r.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("\0alice\0secret"))));
        }
        finally
        {
            listener.Stop();
            Directory.Delete(location, true);
            // The second store's folder is removed only if it was created.
            if (Directory.Exists(location + "-b"))
                Directory.Delete(location + "-b", true);
        }
    }

    // Chat job: a file bob offers is accepted into the account's downloads folder, made when it does not exist yet, and
    // the account stays signed in.
    [Fact]
    public void AFileAContactSendsIsWrittenIntoAMissingDownloadsFolder()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var requests = new List<string>();
        // With offerFile, the server follows its archive answer with a file offer and an in-band
        // transfer.
        var server = Task.Run(() => Serve(listener, requests, offerFile: true));
        var location = Path.Combine(Path.GetTempPath(), "renrivel-xmppfile-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new JabberAccountConfiguration("alice@renrivel.test",
                new CredentialsConfiguration(SecretType.Password, "alice", Sensitive.From("secret"), true),
                true, "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "renrivel.test", false, default, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0)
                { ConfigurationUID = "xmpp-alice" };
            var downloads = Path.Combine(location, "Downloads");
            // DownloadsController points automatic acceptance at a folder that is not created
            // beforehand.
            using var account = new JabberAccount(dataStore, null!, null!, configuration, new DownloadsController(downloads));
            var online = new ManualResetEventSlim();
            account.InitialSyncCompleted += (s, e) => online.Set();
            account.GoOnline();
            Assert.True(online.Wait(TimeSpan.FromSeconds(20)));
            RenriVel.Storage.Application.Contact.ContactItem? contact = null;
            for (int i = 0; i < 100 && contact == null; i++, Thread.Sleep(100))
                contact = account.ContactsFolder.ContactItems.FindItemsByUin("bob@renrivel.test").FirstOrDefault();
            // The archive query is what makes this server send the file offer, so it has to come
            // first.
            account.GetArchivedMessages(contact!.PrimaryIM!, "r1", CancellationToken.None).Wait(TimeSpan.FromSeconds(20));

            var file = Path.Combine(downloads, "note.txt");
            // Waits up to 10 seconds for the file to exist with its 10 bytes, the size the offer
            // announced, then sleeps 200 ms more before reading it and checking the connection.
            for (int i = 0; i < 100 && !(File.Exists(file) && new FileInfo(file).Length == 10); i++)
                Thread.Sleep(100);
            Thread.Sleep(200);
            Assert.Equal("Hello file", File.ReadAllText(file));
            Assert.True(account.IsConnected());
        }
        finally
        {
            listener.Stop();
            Directory.Delete(location, true);
        }
    }

    // The program's controller accepts incoming files into a folder of its choosing and lists their transfers.
    class DownloadsController : DummyInteractionController, RenriVel.Accounts.IInteractionController
    {
        readonly string path;
        public DownloadsController(string path) => this.path = path;
        /// <summary>
        /// These members hide the base ones. The class lists the interface again, so calls made
        /// through the interface reach these versions.
        /// </summary>
        public new string AutoAcceptIncomingFilesPath => path;
        /// <summary>
        /// Creates the transfer object from the offer's values; nothing else is kept.
        /// </summary>
        public new IMFileTransfer AddIMFileTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction, string transferId, string? description, string to, string thread) =>
            new IMFileTransfer(account, name, fileName, size, direction, transferId, description, to, thread);
    }

    // Answers the client's stanzas one at a time: the stream and sign-in, the archive query with one archived message
    // (then, with offerFile, bob's offer of a file, sent over in-band bytestreams once the client accepts it), the
    // server's name, and an empty result for any other request.
    static void Serve(TcpListener listener, List<string> requests, bool offerFile = false)
    {
        using var client = listener.AcceptTcpClient();
        var stream = client.GetStream();
        var buffer = new StringBuilder();
        var bytes = new byte[8192];
        // Matches one complete stanza at the start of the buffer, after optional whitespace and an
        // XML declaration. A match is the unclosed stream opening tag, a self-closing element, or
        // an element up to the closing tag named by group 3. Singleline lets .*? span line breaks.
        var stanza = new Regex(@"^\s*(?:<\?xml[^>]*\?>\s*)?(<stream:stream[^>]*>|<(\w+)\b[^>]*/>|<(\w+)\b[^>]*>.*?</\3>)", RegexOptions.Singleline);
        // Set after auth, so the restarted stream offers resource binding instead of the SASL
        // mechanisms.
        bool bound = false;
        void Send(string xml) { var b = Encoding.UTF8.GetBytes(xml); stream.Write(b, 0, b.Length); }
        while (true)
        {
            int n;
            // A read failing with IOException ends the server, as does a zero-byte read at end of
            // stream.
            try { n = stream.Read(bytes, 0, bytes.Length); } catch (IOException) { return; }
            if (n == 0) return;
            buffer.Append(Encoding.UTF8.GetString(bytes, 0, n));
            Match m;
            // One read may bring several stanzas, or part of one. The loop consumes each complete
            // stanza and leaves a partial remainder for the next read.
            while ((m = stanza.Match(buffer.ToString())).Success)
            {
                string s = m.Groups[1].Value;
                // m.Length includes the leading whitespace and XML declaration, so they are
                // removed along with the stanza.
                buffer.Remove(0, m.Length);
                lock (requests) requests.Add(s);
                // The first id attribute, or empty when there is none; it is echoed on replies so
                // the client can pair them.
                string id = Regex.Match(s, "\\bid=['\"]([^'\"]*)").Groups[1].Value;
                // Answers both stream openings, the first and the restart after auth, each with a
                // header and features.
                if (s.StartsWith("<stream:stream"))
                    Send("<?xml version='1.0'?><stream:stream xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' id='s1' from='renrivel.test' version='1.0'><stream:features>" +
                        (bound ? "<bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'/>" : "<mechanisms xmlns='urn:ietf:params:xml:ns:xmpp-sasl'><mechanism>PLAIN</mechanism></mechanisms>") + "</stream:features>");
                else if (s.StartsWith("<auth"))
                {
                    // Every auth succeeds, and the client then reopens the stream.
                    bound = true;
                    Send("<success xmlns='urn:ietf:params:xml:ns:xmpp-sasl'/>");
                }
                else if (offerFile && s.StartsWith("<iq") && s.Contains("id='o1'"))
                {
                    string ibb = "<iq type='set' from='bob@renrivel.test/home' to='alice@renrivel.test/desk' id='";
                    Send(ibb + "i1'><open xmlns='http://jabber.org/protocol/ibb' block-size='4096' sid='f1' stanza='iq'/></iq>");
                    Send(ibb + "i2'><data xmlns='http://jabber.org/protocol/ibb' seq='0' sid='f1'>" + Convert.ToBase64String(Encoding.UTF8.GetBytes("Hello file")) + "</data></iq>");
                    Send(ibb + "i3'><close xmlns='http://jabber.org/protocol/ibb' sid='f1'/></iq>");
                }
                else if (!s.StartsWith("<iq") || s.Contains("type='result'") || s.Contains("type=\"result\""))
                    continue;
                else if (s.Contains("urn:ietf:params:xml:ns:xmpp-bind"))
                    Send($"<iq type='result' id='{id}'><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'><jid>alice@renrivel.test/desk</jid></bind></iq>");
                else if (s.Contains("urn:xmpp:mam:2"))
                {
                    // The archived message carries the query's queryid so the client can tie it to
                    // its request.
                    string queryId = Regex.Match(s, "queryid=['\"]([^'\"]*)").Groups[1].Value;
                    Send($"<message to='alice@renrivel.test/desk'><result xmlns='urn:xmpp:mam:2' queryid='{queryId}' id='a1'><forwarded xmlns='urn:xmpp:forward:0'>" +
                        "<delay xmlns='urn:xmpp:delay' stamp='2026-12-01T10:00:00Z'/><message xmlns='jabber:client' from='bob@renrivel.test/home' to='alice@renrivel.test' type='chat' id='m1'>" +
                        "<body>Hello from the archive</body></message></forwarded></result></message>");
                    // The fin iq closes the query as complete with one item.
                    Send($"<iq type='result' id='{id}'><fin xmlns='urn:xmpp:mam:2' complete='true'><set xmlns='http://jabber.org/protocol/rsm'><first>a1</first><last>a1</last><count>1</count></set></fin></iq>");
                    // The file offer names note.txt of 10 bytes, with in-band bytestreams as the
                    // only stream method.
                    if (offerFile)
                        Send("<iq type='set' id='o1' from='bob@renrivel.test/home' to='alice@renrivel.test/desk'><si xmlns='http://jabber.org/protocol/si' id='f1' profile='http://jabber.org/protocol/si/profile/file-transfer'>" +
                            "<file xmlns='http://jabber.org/protocol/si/profile/file-transfer' name='note.txt' size='10'/><feature xmlns='http://jabber.org/protocol/feature-neg'><x xmlns='jabber:x:data' type='form'>" +
                            "<field var='stream-method' type='list-single'><option><value>http://jabber.org/protocol/ibb</value></option></field></x></feature></si></iq>");
                }
                else if (s.Contains("jabber:iq:version"))
                    Send($"<iq type='result' id='{id}'><query xmlns='jabber:iq:version'><name>Prosody</name><version>0.12</version></query></iq>");
                else if (s.Contains("disco#info"))
                    Send($"<iq type='result' id='{id}'><query xmlns='http://jabber.org/protocol/disco#info'><feature var='http://jabber.org/protocol/disco#info'/><feature var='jabber:iq:version'/><feature var='urn:xmpp:mam:2'/></query></iq>");
                else if (s.Contains("jabber:iq:roster"))
                    Send($"<iq type='result' id='{id}'><query xmlns='jabber:iq:roster'><item jid='bob@renrivel.test' name='Bob' subscription='both'/></query></iq>");
                else
                    Send($"<iq type='result' id='{id}'/>");
            }
        }
    }
}
