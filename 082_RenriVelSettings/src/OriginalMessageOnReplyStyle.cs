/*
 * Enumerates four reply styles; IncludeOriginal is 1 and Attach is 3 here, unlike
 * OriginalMessageOnForwardStyle.
 */
namespace RenriVel.Settings;

public enum OriginalMessageOnReplyStyle
{
    DoNotIncludeOriginal = 0,
    IncludeOriginal = 1,
    IncludeOriginalAndIndent = 2,
    Attach = 3
}
