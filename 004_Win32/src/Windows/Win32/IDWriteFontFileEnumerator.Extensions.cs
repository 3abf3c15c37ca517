namespace Windows.Win32;

/// <summary>
/// This class wraps MoveNext so that callers receive the result as an out BOOL instead of writing
/// through a raw pointer.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
/// <summary>Provides extension methods for working with COM interfaces and structs.</summary>
public static class Graphics_DirectWrite_IDWriteFontFileEnumerator_Extensions
{
    /// <summary>Advances to the next font file in the collection.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="hasCurrentFile">When this method returns, contains <c>TRUE</c> if the enumerator has advanced to a font; <c>FALSE</c> if the enumerator has advanced past the last font or the collection is empty.</param>
    public static unsafe void MoveNext(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFileEnumerator @this, out Windows.Win32.Foundation.BOOL hasCurrentFile)
    {
        // The BOOL is written by the native method. FALSE means iteration is finished, including
        // when the collection is empty.
        fixed (Windows.Win32.Foundation.BOOL* phasCurrentFile = &hasCurrentFile)
        {
            @this.MoveNext(phasCurrentFile);
        }
    }
}
