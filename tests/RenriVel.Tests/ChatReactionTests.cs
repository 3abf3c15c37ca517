/*
 * Feeds Matrix reaction contents into a ReactionProcessor backed by a ReactionsCache, then reads
 * back what the cache stores per message and per event id. Sender builds a minimal Matrix contact
 * whose IM uin becomes the reaction's user. On wraps an emoji as an m.annotation relation to a
 * message id. The second test checks ItemReaction equality without the cache.
 */
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Matrix;
using RenriVel.Storage.Application.Contact;
using Xunit;

namespace RenriVel.Tests;

// Job H8 (reactions): a reaction event's emoji becomes a Slack short name with its skin tone, is counted once per
// event, is found again by its event id when it is redacted, and two reactions are the same when user, short name
// and tone match.
public class ChatReactionTests
{
    /// <summary>
    /// The uin passed in is used both as the IM entry's id and as the item id; the other fields are
    /// left empty or default.
    /// </summary>
    static ContactItem Sender(string uin)
    {
        var im = new ContactIM("Bob", IMType.Matrix, uin, string.Empty, uin, string.Empty, string.Empty, string.Empty,
            null, null, 0, IMContactType.Contact, ChatNotificationsType.None, null, null, default, default, default);
        var name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Bob", "Bob", string.Empty, string.Empty);
        var now = DateTime.UtcNow;
        return new ContactItem(new ContactComposer(ContactType.Contact, Gender.Unknown, default, name, "Bob",
            string.Empty, string.Empty, string.Empty, null, null, null, null, new[] { im },
            string.Empty, string.Empty, string.Empty, string.Empty, null, null, null, null,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, default,
            string.Empty, string.Empty, now, now,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, ContactClass.None),
            uin, string.Empty);
    }

    static MessageReactionContent On(string messageId, string emoji) =>
        new() { RelatesTo = new RelatesTo { RelType = "m.annotation", EventId = messageId, Key = emoji } };

    [Fact]
    public void ReactionsAreCountedOncePerEventWithTheirToneAndRemovedByEventId()
    {
        var cache = new ReactionsCache();
        var processor = new ReactionProcessor(null!, cache);
        var bob = Sender("@bob:example.org");

        processor.HandleReactionContent(On("$m1", "\U0001F44D"), "$r1", bob);
        // The same event id $r1 again adds no second reaction, since the expected list holds a
        // single plain +1.
        processor.HandleReactionContent(On("$m1", "\U0001F44D"), "$r1", bob);
        // The skin-tone modifier is split off: the name becomes "+1::skin-tone-4", with ShortName
        // "+1" and SkinTone "skin-tone-4".
        processor.HandleReactionContent(On("$m1", "\U0001F44D\U0001F3FD"), "$r2", bob);
        // Text that is not an emoji is dropped, so its event $r3 is never recorded.
        processor.HandleReactionContent(On("$m1", "not an emoji"), "$r3", bob);

        var reactions = cache.GetMessageReactions("$m1");
        Assert.Equal(new[] { "+1", "+1::skin-tone-4" }, reactions.Select(r => r.Name));
        Assert.Equal("+1", reactions[1].ShortName);
        Assert.Equal("skin-tone-4", reactions[1].SkinTone);
        Assert.All(reactions, r => Assert.Equal("@bob:example.org", r.UserUin));
        Assert.False(cache.HasEvent("$r3"));

        var redacted = cache.GetReactionByEventId("$r1");
        Assert.Equal("$m1", redacted!.Value.messageId);
        // Removing by event id returns true once and false for the same id afterwards. Only the
        // toned reaction is left under $m1.
        Assert.True(cache.RemoveEvent("$r1"));
        Assert.Equal(new[] { "+1::skin-tone-4" }, cache.GetMessageReactions("$m1").Select(r => r.Name));
        Assert.Equal("$r2", cache.GetReactionEventId(new ItemReaction(0, "@bob:example.org", "+1::skin-tone-4", null!), "$m1"));
        Assert.False(cache.RemoveEvent("$r1"));
    }

    [Fact]
    public void TwoReactionsAreTheSameWhenUserShortNameAndToneMatch()
    {
        // These two compare equal even though their first and last arguments differ, so only user
        // and name take part here.
        Assert.Equal(new ItemReaction(1, "u1", "wave::skin-tone-2", null!), new ItemReaction(2, "u1", "wave::skin-tone-2", "http://x/"));
        Assert.NotEqual(new ItemReaction(1, "u1", "wave::skin-tone-2", null!), new ItemReaction(1, "u1", "wave", null!));
        Assert.NotEqual(new ItemReaction(1, "u1", "wave", null!), new ItemReaction(1, "u2", "wave", null!));
    }
}
