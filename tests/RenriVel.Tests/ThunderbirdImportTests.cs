/*
 * Lays out a minimal Thunderbird profile under a unique temp root, builds the importer from that
 * root and checks what it reads back. All files are written before the importer is created, since
 * the assertions query its accounts right away. The POP3 account found then supplies the mail
 * configuration, the folder tree and the list of importers. The folder importer copies the mbox
 * files into a new folder of a fresh data-file account. The finally block disposes the interaction
 * controller and removes the whole root, data file included.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Import;
using RenriVel.Import.Thunderbird;
using RenriVel.Importers.Thunderbird;
using RenriVel.Protocols;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using Xunit;

namespace RenriVel.Tests;

// Job I6: a Thunderbird profile (profiles.ini, prefs.js, a POP3 account's mail folder and filter file) gives the
// account's settings, its folder tree and the mail with its read state.
public class ThunderbirdImportTests
{
    [Fact]
    public void ProfileGivesAccountFoldersMailAndFilters()
    {
        // A new GUID per run, in the "N" format of 32 hex digits without hyphens, keeps parallel
        // or leftover runs from sharing a directory.
        var root = Path.Combine(Path.GetTempPath(), "renrivel-tb-" + Guid.NewGuid().ToString("N"));
        var controller = new DummyInteractionController();
        try
        {
            // The profile sits where the relative Path in profiles.ini names it,
            // Profiles/test.default under the root.
            var profile = Path.Combine(root, "Profiles", "test.default");
            var popDir = Path.Combine(profile, "Mail", "pop.example.org");
            // Inbox.sbd holds the subfolders of the Inbox mbox, which gives the tree one nested
            // level once Receipts is written into it.
            Directory.CreateDirectory(Path.Combine(popDir, "Inbox.sbd"));
            // This gives the local-folders server (server2, type none) the directory its
            // directory-rel pref names, though only the POP3 account is examined.
            Directory.CreateDirectory(Path.Combine(profile, "Mail", "Local Folders"));
            File.WriteAllText(Path.Combine(root, "profiles.ini"), "[General]\nStartWithLastProfile=1\n\n[Profile0]\nName=default\nIsRelative=1\nPath=Profiles/test.default\n");
            // account1 is the default and links identity id1, POP3 server1 (port 995) and SMTP
            // server smtp1 (port 587). The identity's full name carries backslash-escaped quotes,
            // which the full-name assertion expects to come back unescaped.
            File.WriteAllLines(Path.Combine(profile, "prefs.js"), new[]
            {
                "// Mozilla User Preferences",
                "user_pref(\"mail.accountmanager.accounts\", \"account1,account2\");",
                "user_pref(\"mail.accountmanager.defaultaccount\", \"account1\");",
                "user_pref(\"mail.accountmanager.localfoldersserver\", \"server2\");",
                "user_pref(\"mail.account.account1.identities\", \"id1\");",
                "user_pref(\"mail.account.account1.server\", \"server1\");",
                "user_pref(\"mail.account.account2.server\", \"server2\");",
                "user_pref(\"mail.identity.id1.fullName\", \"Jane \\\"JD\\\" Doe\");",
                "user_pref(\"mail.identity.id1.useremail\", \"jane@example.org\");",
                "user_pref(\"mail.identity.id1.smtpServer\", \"smtp1\");",
                "user_pref(\"mail.server.server1.directory-rel\", \"[ProfD]Mail/pop.example.org\");",
                "user_pref(\"mail.server.server1.hostname\", \"pop.example.org\");",
                "user_pref(\"mail.server.server1.name\", \"jane@example.org\");",
                "user_pref(\"mail.server.server1.port\", 995);",
                "user_pref(\"mail.server.server1.type\", \"pop3\");",
                "user_pref(\"mail.server.server1.userName\", \"jane\");",
                "user_pref(\"mail.server.server2.directory-rel\", \"[ProfD]Mail/Local Folders\");",
                "user_pref(\"mail.server.server2.hostname\", \"Local Folders\");",
                "user_pref(\"mail.server.server2.type\", \"none\");",
                "user_pref(\"mail.smtp.smtpservers\", \"smtp1\");",
                "user_pref(\"mail.smtpserver.smtp1.hostname\", \"smtp.example.org\");",
                "user_pref(\"mail.smtpserver.smtp1.port\", 587);",
            });
            // Two messages share one mbox file, each starting at its own "From - " separator line.
            // The test expects status 0001 to set the read flag and 0000 to leave it clear.
            File.WriteAllText(Path.Combine(popDir, "Inbox"),
                "From - Sun Dec 13 09:15:00 2026\nX-Mozilla-Status: 0001\nFrom: a@example.org\nSubject: read one\n\nbody\n" +
                "From - Sun Dec 13 09:16:00 2026\nX-Mozilla-Status: 0000\nFrom: a@example.org\nSubject: new one\n\nbody\n");
            // This message has no X-Mozilla-Status header, and only its subject is checked.
            File.WriteAllText(Path.Combine(popDir, "Inbox.sbd", "Receipts"), "From - Sun Dec 13 09:17:00 2026\nFrom: shop@example.org\nSubject: receipt\n\nbody\n");
            // This single enabled rule in the server directory is what the test expects to produce
            // a filter importer.
            File.WriteAllText(Path.Combine(popDir, "msgFilterRules.dat"),
                "version=\"9\"\nlogging=\"no\"\nname=\"Shop\"\nenabled=\"yes\"\ntype=\"17\"\naction=\"Mark read\"\ncondition=\"AND (from,contains,shop@example.org)\"\n");

            var importer = new ThunderbirdImporter(root);
            // Single throws unless exactly one POP3 account is found, so the local-folders server
            // must not add a second one.
            var pop = importer.Accounts.OfType<ThunderbirdImportAccount>().Single(a => a.AccountData.AccountType == ThunderbirdAccountType.POP3);
            Assert.True(pop.AccountData.IsDefault);
            Assert.Equal("Jane \"JD\" Doe", pop.AccountData.GetFullName("id1"));

            // IsType both asserts the concrete type and returns the configuration cast to it.
            var config = Assert.IsType<MailAccountConfiguration>(pop.GetAccountConfiguration());
            var incoming = config.AccountConfigurations.OfType<Pop3AccountConfiguration>().Single();
            Assert.Equal(("pop.example.org", 995), (incoming.Host, incoming.Port));
            var outgoing = config.AccountConfigurations.OfType<SmtpAccountConfiguration>().Single();
            Assert.Equal(("smtp.example.org", 587), (outgoing.Host, outgoing.Port));

            // Single at both levels pins the tree to one top folder with one child, compared by
            // the last segment of its path.
            var inbox = pop.RootFolder.Subfolders.Single();
            Assert.Equal("Receipts", Path.GetFileName(inbox.Subfolders.Single().FolderPath));

            // Mail and Rules are combined as flags, so one call can yield both the folder importer
            // and the filter importer.
            var importers = pop.GetImporters(AccountType.Mail | AccountType.Rules).ToList();
            Assert.Contains(importers, i => i is ThunderbirdFilterImporter);

            // AllowBlankFileCreation lets the account create data.emdf inside the temp root. The
            // using declaration disposes it at the end of the try block, before the finally block
            // deletes that root.
            using var account = new DataFileAccount(new DataFileAccountConfiguration(Path.Combine(root, "data.emdf"), "data", 0) { AllowBlankFileCreation = true }, null, controller);
            var target = account.FolderCache.AccountFolder.CreateFolder(FolderType.Mail, "Thunderbird");
            importers.OfType<ThunderbirdFolderImporter>().Single().Import(CancellationToken.None, new ImportTargetFolder(target), new ImportRecorder());

            var mails = target.MailItems.ToList();
            // All three messages, the subfolder's one included, are expected directly among the
            // target folder's mail items. Sorting the subjects makes the check independent of
            // import order.
            Assert.Equal(new[] { "new one", "read one", "receipt" }, mails.Select(m => m.Envelope.Subject).OrderBy(s => s));
            // Flags is a bit set; masking with HasBeenRead tests that one bit alone.
            Assert.True((mails.Single(m => m.Envelope.Subject == "read one").Flags & MailFlags.HasBeenRead) != 0);
            Assert.True((mails.Single(m => m.Envelope.Subject == "new one").Flags & MailFlags.HasBeenRead) == 0);
        }
        finally
        {
            controller.Dispose();
            Directory.Delete(root, true);
        }
    }
}
