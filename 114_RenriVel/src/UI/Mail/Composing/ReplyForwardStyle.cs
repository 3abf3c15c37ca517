namespace RenriVel.UI.Mail.Composing;
/// <summary>
/// Defines how to present the original mail while replying/forwarding/redirecting.
/// </summary>
public enum ReplyForwardStyle
{
    /// <summary>
    /// Undetermined, below, is the only member whose style comes from elsewhere instead of being
    /// fixed.
    /// </summary>
    DoNotIncludeOriginal,
    IncludeOriginal,
    IncludeOriginalAndIndent,
    Attach,
    /// <summary>
    /// Reply style is taken from PAPOp data.
    /// </summary>
    Undetermined
}
