// The AI request options and errors that the AI service code and the UI name but the first commit does not
// declare: what to do with a text, how long and in which tone, which reply to compose, and why the AI service
// refused. The members are the ones the code uses; the service receives them as their names.
namespace RenriVel.Protocols.AI;

/// <summary>What to do with a text.</summary>
public enum AIInstruction
{
    Generate,
    Shorten,
    Lengthen,
    Summarize,
    Proofread,
    Rephrase,
    RewriteInMyVoice,
    Translate,
    // Any other change the user describes to the text.
    TransformedText,
}

/// <summary>How long the produced text should be.</summary>
public enum TextLength
{
    Short,
    Medium,
    Long,
    // No length asked for: the service keeps its own.
    Default,
}

/// <summary>The tone of the produced text.</summary>
public enum Tone
{
    Friendly,
    Formal,
    Strict,
}

/// <summary>Which reply to compose to a message.</summary>
public enum ReplyWithAI
{
    Reply,
    TellMeMoreInterested,
    TellMeMoreNotSure,
    NotInterestedMaybeNextTime,
    NotInterestedNever,
    ResolveWithSomeoneElse,
    ThankYou,
    FromSuggestion,
}

/// <summary>Why the AI service refused a request.</summary>
public enum AIError
{
    OutOfTokens,
    TrialOutOfTokens,
    MissingAddon,
    CreditBalanceLow,
    KeysLimitExceeded,
    QuotaExhausted,
    TermsOfUseNotAccepted,
    TokenLimitExceeded,
}
