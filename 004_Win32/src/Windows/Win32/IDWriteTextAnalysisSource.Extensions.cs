namespace Windows.Win32;

/// <summary>
/// The returned ushort* values point into memory owned by the native source. No pinning is
/// involved, so their lifetime is not governed by this helper.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
/// <summary>Provides extension methods for working with COM interfaces and structs.</summary>
public static class Graphics_DirectWrite_IDWriteTextAnalysisSource_Extensions
{
    /// <summary>Gets a fragment from the text, beginning at the specified text position.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="textPosition">Starting text position of the String to retrieve.</param>
    /// <param name="textString">
    /// Address of a pointer value that, on successful completion, is set to the address of the text fragment. The method
    /// sets this to <c>NULL</c> if the position is out of range.
    /// </param>
    /// <param name="textLength">Receives the length of the retrieved String or 0 if the position is out of range.</param>
    public static unsafe void GetTextAtPosition(this Windows.Win32.Graphics.DirectWrite.IDWriteTextAnalysisSource @this, uint textPosition, out ushort* textString, out uint textLength)
    {
        // Only the pointer variable is pinned, so that the native method can store the fragment's
        // address into it. The text it points to is not copied.
        fixed (ushort** ptextString = &textString)
        {
            @this.GetTextAtPosition(textPosition, ptextString, out textLength);
        }
    }

    /// <summary>Gets a fragment from the text, ending at the specified text position.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="textPosition">Starting text position of the String to retrieve, which is one position past the last character of the String, because the String progresses backwards.</param>
    /// <param name="textString">
    /// Address of a pointer value that, on completion, is set to the address of the text fragment. The method sets this
    /// to <c>NULL</c> if the position is out of range.
    /// </param>
    /// <param name="textLength">Receives the length of the retrieved String or 0 if the position is out of range.</param>
    public static unsafe void GetTextBeforePosition(this Windows.Win32.Graphics.DirectWrite.IDWriteTextAnalysisSource @this, uint textPosition, out ushort* textString, out uint textLength)
    {
        // The fragment ends at textPosition and runs backwards, so the returned pointer is at the
        // fragment's start, which lies textLength positions before textPosition.
        fixed (ushort** ptextString = &textString)
        {
            @this.GetTextBeforePosition(textPosition, ptextString, out textLength);
        }
    }

    /// <summary>Gets the locale of a range of text and the length for which the locale is valid.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="textPosition">The text position of the locale to obtain.</param>
    /// <param name="textLength">Receives the length until the next locale change, or the length of the rest of the text if there are no subsequent locale changes.</param>
    /// <param name="localeName">
    /// Address of a pointer value that, on successful completion, is set to the address of the locale name. The method
    /// sets this to <c>NULL</c> if the position is out of range.
    /// </param>
    public static unsafe void GetLocaleName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextAnalysisSource @this, uint textPosition, out uint textLength, out ushort* localeName)
    {
        // localeName receives a pointer to a string owned by the native side, and it is null when
        // the position is out of range.
        fixed (ushort** plocaleName = &localeName)
        {
            @this.GetLocaleName(textPosition, out textLength, plocaleName);
        }
    }
}
