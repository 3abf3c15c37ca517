/*
 * Enumerates three forward styles, with IncludeOriginal as the zero default value.
 */
namespace RenriVel.Settings;

public enum OriginalMessageOnForwardStyle
{
    IncludeOriginal = 0,
    IncludeOriginalAndIndent = 1,
    Attach = 2
}
