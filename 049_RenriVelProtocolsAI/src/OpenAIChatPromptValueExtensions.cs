/*
 * Converts the app's enums into the lowercase, hyphen-separated strings the prompts expect, with
 * one ToPromptValue overload per enum. Each overload is a switch expression with no fallback
 * mapping. A value outside the listed cases, such as an integer cast to the enum, throws
 * ArgumentOutOfRangeException carrying that value. The factory calls these while it builds its
 * payload objects, so such a failure happens before anything is serialized.
 */
using RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.Protocols.AI;

internal static class OpenAIChatPromptValueExtensions
{
    /// <summary>
    /// Multi-word members become kebab-case, so RewriteInMyVoice gives "rewrite-in-my-voice".
    /// </summary>
    public static string ToPromptValue(this AIInstruction value)
    {
        return value switch
        {
            AIInstruction.Generate => "generate",
            AIInstruction.Shorten => "shorten",
            AIInstruction.Lengthen => "lengthen",
            AIInstruction.Summarize => "summarize",
            AIInstruction.Proofread => "proofread",
            AIInstruction.Rephrase => "rephrase",
            AIInstruction.RewriteInMyVoice => "rewrite-in-my-voice",
            AIInstruction.Translate => "translate",
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }

    /// <summary>
    /// A new TextLength member needs its own arm here, or any request that uses it will throw.
    /// </summary>
    public static string ToPromptValue(this TextLength value)
    {
        return value switch
        {
            TextLength.Short => "short",
            TextLength.Medium => "medium",
            TextLength.Long => "long",
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }

    /// <summary>
    /// A new Tone member needs its own arm here, or any request that uses it will throw.
    /// </summary>
    public static string ToPromptValue(this Tone value)
    {
        return value switch
        {
            Tone.Friendly => "friendly",
            Tone.Formal => "formal",
            Tone.Strict => "strict",
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }

    /// <summary>
    /// FromSuggestion is sent as "reply", the same string as Reply, so the payload does not tell
    /// the two apart.
    /// </summary>
    public static string ToPromptValue(this ReplyWithAI value)
    {
        return value switch
        {
            ReplyWithAI.Reply => "reply",
            ReplyWithAI.TellMeMoreInterested => "tell-me-more-interested",
            ReplyWithAI.TellMeMoreNotSure => "tell-me-more-not-sure",
            ReplyWithAI.NotInterestedMaybeNextTime => "not-interested-maybe-next-time",
            ReplyWithAI.NotInterestedNever => "not-interested-never",
            ReplyWithAI.ResolveWithSomeoneElse => "resolve-with-someone-else",
            ReplyWithAI.ThankYou => "thank-you",
            ReplyWithAI.FromSuggestion => "reply",
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }

    /// <summary>
    /// IndexedAttachment is the only multi-word member here and becomes "indexed-attachment".
    /// </summary>
    public static string ToPromptValue(this SearchItemType value)
    {
        return value switch
        {
            SearchItemType.Mail => "mail",
            SearchItemType.Event => "event",
            SearchItemType.Task => "task",
            SearchItemType.Contact => "contact",
            SearchItemType.Note => "note",
            SearchItemType.IndexedAttachment => "indexed-attachment",
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }
}
