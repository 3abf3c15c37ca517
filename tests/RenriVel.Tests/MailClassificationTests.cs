/*
 * Checks two layers of mail classification. One is per-account address rules stored in a data
 * store and consulted by AccountMailClassifier ahead of a general classifier. The other is the
 * shipped, JSON-configured SimpleMailClassifier, which looks at list and automation headers. A
 * further test checks that every MailClassification name parses back and that the tabs sort by
 * GetNaturalOrder.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols;
using RenriVel.Protocols.Pop3;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

public class MailClassificationTests
{
    /// <summary>
    /// Parses a From/To/Subject header block once and returns both an envelope over it and the
    /// headers themselves, since Classify takes both.
    /// </summary>
    static (IMailEnvelope, MailHeaderDictionary) Mail(string from, string to)
    {
        var headers = new MailHeaderDictionary(new MemoryStream(Encoding.ASCII.GetBytes($"From: {from}\r\nTo: {to}\r\nSubject: Hello\r\n\r\n")));
        return (new MailEnvelope(headers), headers);
    }

    [Fact]
    public void AddressRulesKeptWithTheAccountDecideBeforeTheGeneralClassifier()
    {
        // A fresh directory per run keeps the store isolated; the finally block deletes it even
        // when an assertion fails.
        var location = Path.Combine(Path.GetTempPath(), "renrivel-classify-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var configuration = new Pop3AccountConfiguration("Home", "anna", "secret", true, true, 0, "localhost", 110, TlsType.NoTls,
                CredentialsModelTypes.UseAccountDefaults, leaveMessagesOnServer: true, deleteMessageInDays: 0, removeWhenDeleted: false, new NotificationSettingCollection());
            configuration.ConfigurationUID = "pop3-home";
            using var account = new Pop3Account(dataStore, null!, configuration, new DummyInteractionController());
            var general = new DummyMailClassifier();

            // Rules are written through one ItemRepositories and read through a second one opened
            // on the same store and name. The assertions below therefore pass only if the rules
            // were persisted, not just held in memory.
            using (var repositories = new ItemRepositories(dataStore, general, account, "classify", AccountType.Mail))
            {
                var rules = repositories.MailClassificationsRepository!;
                rules.ClassifyFromAs(new MailAddress("News@Shop.example"), MailClassification.Social);
                rules.ClassifyFromAs(new MailAddress("news@shop.example"), MailClassification.Promotions);
                rules.ClassifyToAs(new MailAddress("bob@example.org"), MailClassification.Personal);
                rules.ClassifyFromAs(new MailAddress("alerts@example.org"), MailClassification.Updates);
                // Adding and then removing a From rule leaves that sender with no rule, which the
                // last assertion checks.
                rules.RemoveFrom(new MailAddress("alerts@example.org"));
            }

            using (var repositories = new ItemRepositories(dataStore, general, account, "classify", AccountType.Mail))
            {
                // GetOrCreate ties the stored rules, the general classifier and the account
                // together; the DummyMailClassifier decides nothing for these messages, so None
                // means that no address rule applied.
                var classifier = AccountMailClassifier.GetOrCreate(repositories.MailClassificationsRepository!, general, account);
                MailClassification Classify((IMailEnvelope envelope, MailHeaderDictionary headers) mail, bool sent) => classifier.Classify(mail.envelope, mail.headers, sent);

                // The later rule for the same sender replaced the first, whatever the letter case.
                Assert.Equal(MailClassification.Promotions, Classify(Mail("Shop <NEWS@shop.example>", "anna@example.org"), false));
                // A rule for mail sent to an address does not classify mail received from it.
                Assert.Equal(MailClassification.None, Classify(Mail("bob@example.org", "anna@example.org"), false));
                // With sent set, the To rules are used: one of the two recipients has a Personal
                // rule, and that is enough.
                Assert.Equal(MailClassification.Personal, Classify(Mail("anna@example.org", "carol@example.org, Bob <bob@example.org>"), true));
                Assert.Equal(MailClassification.None, Classify(Mail("alerts@example.org", "anna@example.org"), false));
            }
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void ClassificationNamesReadBackAndTabsComeInTheirNaturalOrder()
    {
        foreach (MailClassification value in Enum.GetValues(typeof(MailClassification)))
        {
            // Upper-casing the parsable name still parses, so TryParseMailClassification ignores
            // letter case for every enum value.
            Assert.True(value.ToParsableString().ToUpperInvariant().TryParseMailClassification(out var parsed));
            Assert.Equal(value, parsed);
        }

        Assert.True("promotion".TryParseMailClassification(out var singular));
        Assert.Equal(MailClassification.Promotions, singular);
        // Blank or unknown input returns false and yields Missing rather than None.
        Assert.False(" ".TryParseMailClassification(out var blank));
        Assert.Equal(MailClassification.Missing, blank);
        Assert.False("newsletters".TryParseMailClassification(out var unknown));
        Assert.Equal(MailClassification.Missing, unknown);

        // GetNaturalOrder puts None and Missing after all the real categories.
        var tabs = Enum.GetValues(typeof(MailClassification)).Cast<MailClassification>().OrderBy(c => c.GetNaturalOrder()).ToArray();
        Assert.Equal(new[] { MailClassification.Personal, MailClassification.Promotions, MailClassification.Social, MailClassification.Updates,
            MailClassification.Forums, MailClassification.None, MailClassification.Missing }, tabs);
    }

    [Fact]
    public void ShippedRulesClassifyListAndAutomaticMailAndLeaveOtherMailAlone()
    {
        // Reads the rules file copied beside the test binaries, under the file name given by
        // ConfigFile.
        var classifier = new SimpleMailClassifier(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RenriVel.Settings.ConfigFile.MailClassifierConfigJson));
        MailClassification Classify(string extraHeaders, bool sent = false)
        {
            var headers = new MailHeaderDictionary(new MemoryStream(Encoding.ASCII.GetBytes("From: a@example.org\r\nSubject: Hi\r\n" + extraHeaders + "\r\n")));
            return classifier.Classify(new MailEnvelope(headers), headers, sent);
        }

        // With List-Post present, the list counts as Forums even though it also has
        // List-Unsubscribe; a List-Unsubscribe alone with an https link gives Promotions.
        Assert.Equal(MailClassification.Forums, Classify("List-Post: <mailto:dev@lists.example.org>\r\nList-Unsubscribe: <mailto:leave@lists.example.org>\r\n"));
        Assert.Equal(MailClassification.Promotions, Classify("List-Unsubscribe: <https://shop.example/leave>\r\n"));
        Assert.Equal(MailClassification.Updates, Classify("Auto-Submitted: auto-generated\r\n"));
        Assert.Equal(MailClassification.None, Classify(""));
        // Sent mail is left unclassified even when it carries a header that would classify
        // received mail.
        Assert.Equal(MailClassification.None, Classify("List-Unsubscribe: <https://shop.example/leave>\r\n", sent: true));
    }
}
