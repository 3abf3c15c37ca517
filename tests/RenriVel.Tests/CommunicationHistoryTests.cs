/*
 * Checks the query BaseEmailHistoryProvider builds for a contact's mail history by flattening it
 * into address conditions. Provider exposes the protected BuildBaseQuery with the user's own
 * address fixed to one value. Leaves walks nested BooleanQuery conditions, and Addresses prints
 * each MailAddressQuery as type, address and a star for wildcards. The vCard helper reads a card
 * with two e-mail addresses into a contact owner.
 */
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.History;
using RenriVel.UI.History.Provider;
using RenriVel.UI.History.Provider.Modules;
using RenriVel.VObject;
using Xunit;
using MailAddressQuery = RenriVel.Storage.Mail.Query.MailAddressQuery;

namespace RenriVel.Tests;

// Job X2: the history of a contact is the mail exchanged with the contact's addresses; the e-mail history provider
// builds that search from the owner (HistoryOwner.NewByContact) and the directions the user keeps.
public class CommunicationHistoryTests
{
    sealed class Provider : BaseEmailHistoryProvider<ICommunicationItem>
    {
        public Provider() : base(null) { }
        public override IAsyncEnumerable<RenriVel.Storage.Views.ICollectionView<ICommunicationItem>> LoadAsync(HistoryRequest<ICommunicationItem> request) => throw new NotSupportedException();
        public QueryCondition Build(HistoryOwner owner, bool incoming, bool outgoing, bool other, bool domain) =>
            BuildBaseQuery(owner, incoming, outgoing, other, domain, new List<string> { "me@example.org" });
    }

    /// <summary>
    /// Recurses into every BooleanQuery and returns the other conditions in tree order, so the
    /// address order in the assertions follows the tree.
    /// </summary>
    static IEnumerable<QueryCondition> Leaves(QueryCondition query) =>
        query is BooleanQuery b ? b.Conditions.SelectMany(Leaves) : new[] { query };

    static string Addresses(QueryCondition query) => string.Join(" ", Leaves(query).OfType<MailAddressQuery>()
        .Select(q => $"{q.Type}:{q.Address}{(q.AllowWildcards ? "*" : "")}"));

    static HistoryOwner Jane()
    {
        var card = new Card();
        using (var reader = new CardReader(new StringReader("BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Jane Doe\r\nEMAIL:jane@example.org\r\n" +
                                                              "EMAIL:j.doe@example.org\r\nEND:VCARD\r\n")))
            reader.LoadCard(card);
        return HistoryOwner.NewByContact(ContactConvert.ToContact(card));
    }

    [Fact]
    public void ContactHistorySearchesTheContactsAddressesInBothDirections()
    {
        var owner = Jane();
        Assert.Equal("Jane Doe", owner.Name);

        // With incoming and outgoing chosen, the contact's addresses appear as To together with
        // the user's own address, then as Cc, From and Bcc for each address. The last condition is
        // a NotQuery.
        var query = new Provider().Build(owner, true, true, false, false);
        Assert.Equal("To:jane@example.org To:j.doe@example.org To:me@example.org " +
                     "Cc:jane@example.org From:jane@example.org Bcc:jane@example.org Cc:j.doe@example.org From:j.doe@example.org Bcc:j.doe@example.org",
            Addresses(query));
        Assert.IsType<NotQuery>(((BooleanQuery)query).Conditions.Last());
    }

    [Fact]
    public void DomainOthersAndEmptyRequestsFollowTheirRules()
    {
        var provider = new Provider();
        // The whole domain: both addresses collapse into one wildcard pattern; with other people's
        // conversations the user's own address is not required.
        Assert.Equal("Cc:*@example.org* From:*@example.org* Bcc:*@example.org*", Addresses(provider.Build(Jane(), false, true, true, true)));

        // With no direction chosen there is nothing to search, so no query is built.
        Assert.Null(provider.Build(Jane(), false, false, false, false));
        // A contact without any e-mail address also gives null.
        Assert.Null(provider.Build(HistoryOwner.NewByContact(ContactConvert.ToContact(new Card())), true, true, false, false));
        // The all-owner case with no direction still yields a query whose first condition is
        // TrueQuery.
        Assert.IsType<TrueQuery>(((BooleanQuery)provider.Build(HistoryOwner.NewForAll(), false, false, false, false)).Conditions[0]);

        // Three hundred and one addresses make BuildBaseQuery throw HistoryProviderException.
        var crowd = new HistoryOwner { EmailAddresses = Enumerable.Range(0, 301).Select(i => new MailAddress($"p{i}@example.org")).ToList() };
        Assert.Throws<HistoryProviderException>(() => provider.Build(crowd, true, false, false, false));
    }
}
