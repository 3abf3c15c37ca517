/*
 * Keeps an in-memory index of reactions per message, plus a second list tying each reaction to the
 * Matrix event that created it. Every member locks on the reactions dictionary, so the two
 * collections change together. Lookups by event id drive duplicate detection and removal on
 * redaction. Lookups by message return that message's reactions.
 */
using System.Collections.Generic;
using System.Linq;
using RenriVel.IM;

namespace RenriVel.Protocols.Matrix;

internal class ReactionsCache
{
    /// <summary>
    /// Maps a message id to its reactions in arrival order, and also serves as the lock object for
    /// the class.
    /// </summary>
    private readonly Dictionary<string, List<ItemReaction>> reactions = [];
    /// <summary>
    /// Holds one entry per accepted reaction event and is searched linearly by the Any and First
    /// calls below.
    /// </summary>
    private readonly List<(string eventId, string messageId, ItemReaction reaction)> eventIds = [];

    public void AddReaction(string messageId, ItemReaction reaction, string eventId)
    {
        lock (reactions)
        {
            // An event id that is already present means the event was processed, so nothing is
            // added and the message list does not grow twice.
            if(eventIds.Any(r => r.eventId == eventId))
            {
                return;
            }

            if (!reactions.ContainsKey(messageId))
            {
                reactions.Add(messageId, []);
            }

            reactions[messageId].Add(reaction);
            if (!eventIds.Any(r => r.reaction == reaction && r.messageId == messageId && r.eventId == eventId))
            {
                eventIds.Add((eventId, messageId, reaction));
            }
        }
    }

    public bool HasEvent(string eventId)
    {
        lock (reactions)
        {
            return eventIds.Any(r => r.eventId == eventId);
        }
    }

    public List<ItemReaction> GetMessageReactions(string messageId)
    {
        var retVal = new List<ItemReaction>();

        lock (reactions)
        {
            if (reactions.TryGetValue(messageId, out var msgReactions))
            {
                // The stored list itself is returned, not a copy, so later adds and removals show
                // through it.
                return msgReactions;
            }
        }
        return retVal;
    }

    public string? GetReactionEventId(ItemReaction reaction, string messageId)
    {
        lock(reactions)
        {
            if (eventIds.Any(r => r.messageId == messageId && r.reaction == reaction))
            {
                return eventIds.First(r => r.messageId == messageId && r.reaction == reaction).eventId;
            }
        }

        return null;
    }

    public (ItemReaction reaction, string messageId)? GetReactionByEventId(string eventId)
    {
        if(string.IsNullOrEmpty(eventId))
        {
            return null;
        }

        lock (reactions)
        {
            // Search through all eventIds entries to find the one with matching event ID
            if (eventIds.Any(r => r.eventId == eventId))
            {
                var e = eventIds.First(r => r.eventId == eventId);
                return (e.reaction, e.messageId);
            }
        }
        return null;
    }

    /// <summary>
    /// Only the per-message list is dropped, and the matching eventIds entries stay.
    /// </summary>
    public bool Remove(string messageId)
    {
        lock(reactions)
        {
            return reactions.Remove(messageId);
        }
    }

    public bool RemoveEvent(string eventId)
    {
        lock(reactions)
        {
            // With no match, FirstOrDefault returns a default tuple whose messageId is null, and
            // the next check uses that to return false.
            var existing = eventIds.FirstOrDefault(r => r.eventId == eventId);

            if (existing.messageId != null)
            {
                if (reactions.TryGetValue(existing.messageId, out var msgReactions))
                {
                    msgReactions.Remove(existing.reaction);
                }
                return eventIds.Remove(existing);
            }
        }

        return false;
    }
}
