using System.Linq;
using RenriVel.Mail.Resources;

namespace RenriVel.Mail;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
/// <summary>
/// All mutation goes through the four overrides below, so setting readOnly blocks Add, Insert,
/// indexer set, Remove and Clear alike.
/// </summary>
[Serializable]
public sealed class MessageIdCollection : Collection<MessageId>
{
    /// <summary>
    /// This can only be set from the object initializer in AsReadOnly.
    /// </summary>
    bool readOnly;

    public MessageIdCollection()
    {
    }

    /// <summary>
    /// The base Collection wraps the given list without copying it, so later changes to that list
    /// show through here.
    /// </summary>
    public MessageIdCollection(IList<MessageId> collection) : base(collection)
    {
    }

    /// <summary>
    /// This wraps the source collection's Items rather than copying them.
    /// </summary>
    public MessageIdCollection(MessageIdCollection collection) : base(collection)
    {
    }

    public MessageIdCollection(MessageId item)
    {
        Add(item);
    }

    protected override void ClearItems()
    {
        if (readOnly)
            throw new InvalidOperationException();

        base.ClearItems();
    }

    protected override void InsertItem(int index, MessageId item)
    {
        if (readOnly)
            throw new InvalidOperationException();

        base.InsertItem(index, item);
    }

    protected override void SetItem(int index, MessageId item)
    {
        if (readOnly)
            throw new InvalidOperationException();

        base.SetItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
        if (readOnly)
            throw new InvalidOperationException();

        base.RemoveItem(index);
    }
    public void AddRange(IEnumerable<MessageId> messageIds)
    {
        foreach (var messageId in messageIds)
        {
            // Each Add goes through InsertItem, so a read-only collection throws on the first
            // element. Elements added before an exception remain.
            Add(messageId);
        }
    }
    /// <summary>
    /// Gets whether or not the collection is read-only.
    /// </summary>
    /// <returns><c>true</c> if this instance is read only; otherwise, <c>false</c>.</returns>
    public bool IsReadOnly()
    {
        return readOnly;
    }

    /// <summary>
    /// Returns a read-only version of the collection.
    /// </summary>
    /// <returns>The read only.</returns>
    public MessageIdCollection AsReadOnly()
    {
        // The read-only instance wraps this collection instead of copying it. Changes made later
        // through the writable original remain visible.
        return new MessageIdCollection(this) { readOnly = true };
    }

    /// <summary>
    /// Join the message-id's together to form a human-readable string representation.
    /// </summary>
    public override string ToString()
    {
        // Commas here are only for display. Use ToEncodedString for header values, which separates
        // with spaces.
        return string.Join(",", this.Select(messageId => messageId.ToEncodedString()));
    }

    /// <summary>
    /// Serializes the <see cref="MessageIdCollection"/> to an encoded string, suitable for
    /// storing in a header value.
    /// </summary>
    /// <remarks>
    /// Serializes the <see cref="MessageIdCollection"/> to an encoded string, suitable for
    /// storing in a header value.
    /// </remarks>
    /// <returns>The encoded string.</returns>
    public string ToEncodedString()
    {
        return string.Join(" ", this.Select(messageId => messageId.ToEncodedString()));
    }
    /// <summary>
    /// Tries to parse the given text into a new <see cref="MessageIdCollection"/> instance.
    /// </summary>
    /// <remarks>
    /// Tries to parse one or more message-ids from the supplied text.
    /// </remarks>
    /// <returns><c>true</c> if message-ids were successfully parsed; otherwise, <c>false</c>.</returns>
    /// <param name="encoded">The encoded text.</param>
    /// <param name="collection">The parsed <see cref="MessageIdCollection"/>.</param>
    public static bool TryParse(string encoded, out MessageIdCollection collection)
    {
        collection = new MessageIdCollection();

        // Null input gives an empty collection and success. Empty or whitespace-only text also
        // ends with an empty collection, because the loop finds no character.
        if (encoded is null)
            return true;
        // Unlike MessageId.TryParse, the bare "<>" is treated as a failure here.
        if (encoded is "<>")
            return false;

        var parser = new HeaderParser(encoded.AsSpan());

        try
        {
            parser.SkipCommentAndWhitespace();

            while (parser.NextCharacter() != -1)
            {
                string addrspec;

                if (parser.NextCharacter() == '<')
                {
                    parser.ReadCharacter();
                    addrspec = parser.ReadWord(strict: true);

                    // Only one word is read before '@', so a colon-joined local part is not
                    // rebuilt the way it is in MessageId.TryParse.
                    if (parser.ReadCharacter() == '@')
                    {
                        addrspec += "@" + parser.ReadAddressSpecDomain();
                    }

                    // Consume '>'
                    parser.ReadCharacter();
                }
                else if (parser.NextCharacter() == '"')
                {
                    // Handle quoted string MessageId
                    addrspec = parser.ReadPhrase();
                }
                else
                {
                    // Handle atom MessageId
                    addrspec = parser.ReadWord(strict: true);
                }

                // An empty word means nothing more can be parsed. The loop stops and keeps what
                // has been collected so far, instead of spinning on the same position.
                if (addrspec.Length == 0)
                    break;

                collection.Add(new MessageId(addrspec));

                // Skips the whitespace and comments between ids so the next iteration starts on an
                // id or at the end.
                parser.SkipCommentAndWhitespace();
            }
        }
        catch (FormatException)
        {
            // The out collection is still set on failure, but may hold ids parsed before the
            // error.
            return false;
        }

        return true;
    }
    /// <summary>
    /// Parses the given text into a new <see cref="MessageIdCollection"/> instance.
    /// </summary>
    /// <remarks>
    /// Parses one or more message-ids from the supplied text.
    /// </remarks>
    /// <returns>The parsed <see cref="MessageIdCollection"/>.</returns>
    /// <param name="encoded">The encoded text to parse.</param>
    /// <exception cref="System.FormatException">
    /// Could not detect valid message-ids.
    /// </exception>
    public static MessageIdCollection Parse(string encoded)
    {
        if (TryParse(encoded, out var collection))
            return collection;
        
        // The message text comes from the resource class.
        throw new FormatException(Mail_base.MessageIdInvalid);
    }
}
