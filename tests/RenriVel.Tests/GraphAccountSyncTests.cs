using System.Net.Http;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.MSGraph;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;
using Xunit;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Tests;

// Job M1: a Graph account (signed in with its mail account's refresh token) against the Graph server's replacement:
// the folders come in, a message another user sends comes into the Inbox, a draft made in the program goes up and a
// change made to it on the server comes back on the next sync, a personal distribution list and an event go up (the calendar's
// delta asking for a window with its end); each folder is
// synchronized by the synchronizer of its own kind.
[Collection(nameof(OAuthSignInTests))]
public class GraphAccountSyncTests
{
    [Fact]
    public void FoldersAndMailComeInAndADraftGoesUpAndItsServerChangeComesBack()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-graph-" + Guid.NewGuid().ToString("N"));
        var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
        var settingsBefore = programSettings.GetValue(null);
        var programClassifier = typeof(Program).GetProperty(nameof(Program.MailClassifier))!;
        var classifierBefore = programClassifier.GetValue(null);
        using var signIn = new SignInService.SignInService();
        var requests = new StringWriter();
        using var server = new GraphServer.GraphServer(new[] { ("Anna Gray", "anna@example.org"), ("Rene Novak", "rene@example.org") }) { Log = TextWriter.Synchronized(requests) };
        RegistrySettings.SetValue("OAuthServiceUri", signIn.Root.AbsoluteUri);
        RegistrySettings.SetValue("MSGraphServiceUri", server.ServiceUri.AbsoluteUri);
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            // New mail is marked recent as the program's settings say, and classified by the program's classifier.
            using var settings = new RenriVel.Settings.Settings(dataStore);
            programSettings.SetValue(null, settings);
            programClassifier.SetValue(null, new RenriVel.Mail.Classification.DummyMailClassifier());
            using var controller = new InteractionController();
            typeof(Credentials).GetField("authLog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
                .SetValue(null, TextWriter.Synchronized(new StringWriter()));
            var mail = new MailAccountConfiguration("Work", "Anna Gray", "anna@example.org", AuthenticationSource.Stored,
                new CredentialsConfiguration(SecretType.OAuthRefreshToken, "anna@example.org", Sensitive.From(GoogleContactsSyncTests.SignIn(signIn, "anna@example.org")), true), true, true, 0)
                { ProviderName = "MSGraph", ConfigurationUID = "mail-" + Guid.NewGuid().ToString("N") };
            var configuration = new MSGraphAccountConfiguration("anna@example.org", CredentialsConfiguration.FromUsername("anna@example.org"), true, 0,
                CredentialsModelTypes.UseBindingAccount, new NotificationSettingCollection()) { BindingConfigurationUID = mail.ConfigurationUID };
            using var account = new MSGraphAccount(dataStore, null!, null!, configuration, controller);
            // The Graph account signs in with its mail account's credentials (those of the binding account).
            typeof(RenriVel.Protocols.Common.AccountBase).GetField("credentials", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
                .SetValue(account, new Credentials(mail, controller));

            // Another user of the server sends Anna a message.
            using var rene = new HttpClient();
            rene.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer",
                "eyJhbGciOiJub25lIn0." + Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"preferred_username\":\"rene@example.org\"}")).TrimEnd('=') + ".");
            var sent = rene.PostAsync(new Uri(server.ServiceUri + "/me/sendMail"), new StringContent(Convert.ToBase64String(Encoding.ASCII.GetBytes(
                "From: Rene Novak <rene@example.org>\r\nTo: Anna Gray <anna@example.org>\r\nSubject: Quarterly report\r\nMessage-ID: <q1@example.org>\r\n\r\nThe report is ready.\r\n")), Encoding.ASCII, "text/plain")).Result;
            Assert.True(sent.IsSuccessStatusCode);

            account.GoOnline();
            Folder? inbox = null, drafts = null;
            // The folders are added one by one, the calendars last.
            for (int i = 0; i < 600 && (inbox == null || drafts == null || account.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false) == null || account.GetSpecialFolder(SpecialFolderType.DefaultTasks, false) == null); i++, Thread.Sleep(100))
                (inbox, drafts) = (account.GetSpecialFolder(SpecialFolderType.Inbox, false), account.GetSpecialFolder(SpecialFolderType.Draft, false));
            Assert.Superset(new HashSet<string> { "Inbox", "Drafts", "Sent Items", "Calendar", "Tasks" }, new HashSet<string>(account.GetHomeSet(FolderType.Mail).Single().Subfolders.Select(f => f.DisplayName)));
            // A task list is synchronized as a task list only (its calendar view asked the server for the list's events).
            Assert.False(account.TryGetItemSynchronizer<RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>(account.GetSpecialFolder(SpecialFolderType.DefaultTasks, false)!, FolderType.Event, out _));

            for (int i = 0; i < 30 && inbox!.MailItems.Count == 0; i++, Thread.Sleep(500))
                Assert.True(inbox.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("Quarterly report", Assert.Single(inbox!.MailItems).Envelope.Subject);

            drafts!.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                "From: Anna Gray <anna@example.org>\r\nTo: Rene Novak <rene@example.org>\r\nSubject: Re: Quarterly report\r\nMessage-ID: <d1@example.org>\r\n\r\nThanks.\r\n"))));
            string? id = null;
            for (int i = 0; i < 300 && id == null; i++, Thread.Sleep(100))
                id = drafts.MailItems.SingleOrDefault()?.DataObject.UniqueId?.ToString();
            Assert.NotNull(id);

            // Anna's other client changes the draft on the server.
            rene.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", account.Credentials.Password);
            var patched = rene.SendAsync(new HttpRequestMessage(new HttpMethod("PATCH"), new Uri(server.ServiceUri + "/me/messages/" + id))
                { Content = new StringContent("{\"subject\":\"Re: Quarterly report (final)\"}", Encoding.UTF8, "application/json") }).Result;
            Assert.True(patched.IsSuccessStatusCode);
            Assert.True(drafts.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("Re: Quarterly report (final)", Assert.Single(drafts.MailItems).Envelope.Subject);

            // A task made on the server comes in and is not sent back (each downloaded item went up again as a change).
            var tasks = account.GetSpecialFolder(SpecialFolderType.DefaultTasks, false)!;
            var task = rene.PostAsync(new Uri(server.ServiceUri + "/me/todo/lists/" + tasks.dataObject.UniqueId + "/tasks"),
                new StringContent("{\"title\":\"Call the bank\"}", Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            Assert.True(tasks.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("Call the bank", Assert.Single(tasks.TaskItems).DataObject.Summary);

            // A personal distribution list made in the program goes up with its member.
            var lists = account.GetHomeSet(FolderType.Mail).Single().Subfolders.Single(MSGraphFolderSynchronizer.IsDistributionListFolder);
            var team = new ContactComposer(ContactType.DistributionList) { Name = new ContactName("", "", "", "", "", "Project team", "", "", ""), FileAs = "Project team" };
            team.Members.Add(new ContactMember(new Uri("mailto:rene@example.org"), "rene@example.org", "Rene Novak"));
            lists.ContactItems.Add(new ContactItem(team));
            string? members = null;
            for (int i = 0; i < 300 && members?.Contains("rene@example.org") != true; i++, Thread.Sleep(100))
                members = rene.GetStringAsync(new Uri(server.ServiceUri + "/me/distributionLists")).Result;
            Assert.Contains("\"displayName\":\"Project team\"", members);
            // The list went up after the task's download, in the account's queue: the task is as the server made it.
            var changeKey = new System.Text.RegularExpressions.Regex("\"changeKey\":\"[^\"]*\"");
            Assert.Equal(changeKey.Match(task).Value, changeKey.Match(rene.GetStringAsync(new Uri(server.ServiceUri + "/me/todo/lists/" + tasks.dataObject.UniqueId + "/tasks")).Result).Value);

            // A contact made on the server comes into the Contacts folder, and one made in the program goes up.
            var contacts = account.GetHomeSet(FolderType.Mail).Single().Subfolders.Single(f => f.DisplayName == "Contacts");
            Assert.True(rene.PostAsync(new Uri(server.ServiceUri + "/me/contacts"), new StringContent(
                "{\"givenName\":\"Carl\",\"surname\":\"Berg\",\"emails\":[{\"address\":\"carl@example.org\",\"type\":\"work\"}]}", Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);
            Assert.True(contacts.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("carl@example.org", Assert.Single(contacts.ContactItems).Emails.Single().Email.Address);
            contacts.ContactItems.Add(new ContactItem(new ContactComposer(ContactType.Contact) { Name = new ContactName("", "Dora", "", "Lind", "", "Dora Lind", "", "", "") }));
            string? all = null;
            for (int i = 0; i < 300 && all?.Contains("\"surname\":\"Lind\"") != true; i++, Thread.Sleep(100))
                all = rene.GetStringAsync(new Uri(server.ServiceUri + "/me/contacts")).Result;
            Assert.Contains("\"surname\":\"Lind\"", all);

            // An event made in the program goes up with its end.
            var calendar = account.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false)!;
            var ics = new RenriVel.VObject.Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:e1@example.org\r\nSUMMARY:Budget review\r\n" +
                "DTSTART:20261216T121500Z\r\nDTEND:20261216T124500Z\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            calendar.EventItems.Add(new RenriVel.Storage.Application.Event.EventItem(new RenriVel.Schedule.Event.EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));
            string? events = null;
            for (int i = 0; i < 300 && events?.Contains("Budget review") != true; i++, Thread.Sleep(100))
                events = rene.GetStringAsync(new Uri(server.ServiceUri + "/me/events")).Result;
            Assert.Contains("\"end\":{\"dateTime\":\"2026-12-16T12:45:00", events);
            // The calendar's delta asks for a window with its end (the service refuses an empty endDateTime), and the event keeps its end.
            Assert.True(calendar.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(new DateTime(2026, 12, 16, 12, 45, 0), Assert.Single(calendar.EventItems).EndUtc);
            Assert.Matches("/events/delta\\(\\)\\?endDateTime=9999-12-31T", requests.ToString());
        }
        finally
        {
            RegistrySettings.SetValue<string>("OAuthServiceUri", null);
            RegistrySettings.SetValue<string>("MSGraphServiceUri", null);
            programSettings.SetValue(null, settingsBefore);
            programClassifier.SetValue(null, classifierBefore);
            Directory.Delete(location, true);
        }
    }
}
