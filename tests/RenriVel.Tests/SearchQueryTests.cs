/*
 * Checks how search-box text turns into the mail query the repository runs. Each case parses text
 * with StringToQuery for mail items and compares the resulting condition tree, or the exception
 * thrown, with what is expected. Structural equality of BooleanQuery and the leaf queries lets a
 * whole expected tree be compared with one Assert.Equal.
 */
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using Xunit;

namespace RenriVel.Tests;

// Job M16: the search box's query language becomes the query the mail repository runs: clauses are
// ANDed, the fields of a clause ORed, a quoted value is a phrase, yes/no flags in the UI culture.
public class SearchQueryTests
{
    /// <summary>
    /// The culture source is static and is set before each parse so yes/no values are read in the
    /// current UI culture. A null result from the converter gives null here.
    /// </summary>
    static QueryCondition? Query(string text)
    {
        // As the program's start sets it.
        QueryTextConverter.CultureSource = RenriVel.Utils.CurrentCultureSource.Instance;
        return QueryTextConverter.StringToQuery(text, ItemType.Mail)?.Condition;
    }

    static BooleanQuery Any(params QueryCondition[] conditions) => BooleanQuery.MatchAny(conditions);

    [Fact]
    public void KeyedClausesBecomeAnAndOfTheirFields()
    {
        // There is one MatchAny per clause inside a MatchAll. "from,to" gives two fields, each
        // wrapped in its own MatchAny. The quoted subject becomes a phrase (true), read:no becomes
        // a NOT of the read flag, and attachment:yes becomes a flags query with no inner wrapping.
        var expected = BooleanQuery.MatchAll(
            Any(Any(new FuzzyMailAddressQuery(RenriVel.Storage.Mail.MailAddressType.From, "bob", false)), Any(new FuzzyMailAddressQuery(RenriVel.Storage.Mail.MailAddressType.To, "bob", false))),
            Any(Any(new SubjectQuery("weekly report", true))),
            Any(new NotQuery(new ItemFlagsQuery((ItemFlags)MailFlags.HasBeenRead))),
            Any(new ItemFlagsQuery(ItemFlags.HasAttachments)));

        Assert.Equal(expected, Query("from,to:bob subject:\"weekly report\" read:no attachment:yes"));
    }

    [Fact]
    public void UnkeyedWordsSearchEveryTextFieldByContainment()
    {
        // A bare word gives one OR clause over the text fields, each a containment match (false),
        // not a phrase.
        var clause = Assert.IsType<BooleanQuery>(Assert.Single(((BooleanQuery)Query("report")!).Conditions));
        Assert.False(clause.IsMatchAll);
        Assert.Contains(Any(new SubjectQuery("report", false)), clause.Conditions);
        Assert.Contains(Any(new BodyQuery("report", false)), clause.Conditions);
        // The address field of that clause is a single fuzzy address query whose type covers at
        // least From and Bcc.
        Assert.Contains(clause.Conditions, c => ((BooleanQuery)c).Conditions.Single() is FuzzyMailAddressQuery { Type: var t } && t.HasFlag(RenriVel.Storage.Mail.MailAddressType.From | RenriVel.Storage.Mail.MailAddressType.Bcc));
    }

    [Fact]
    public void BadSearchTextIsRefusedAndEmptyTextIsNoQuery()
    {
        Assert.Null(Query(""));
        Assert.ThrowsAny<QueryTextConverter.TextConversionKeyException>(() => Query("colour:red"));
        Assert.ThrowsAny<QueryTextConverter.TextConversionInvalidValueException>(() => Query("read:maybe"));
        // A 10,001-character query is refused as an invalid value, not as a bad key.
        Assert.ThrowsAny<QueryTextConverter.TextConversionInvalidValueException>(() => Query(new string('x', 10001)));
    }
}
