namespace Windows.Win32;

/// <summary>
/// This class lets the collection key be supplied as a span, pinned for the call, with its length
/// passed alongside.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
/// <summary>Provides extension methods for working with COM interfaces and structs.</summary>
public static class Graphics_DirectWrite_IDWriteFontCollectionLoader_Extensions
{
    /// <summary>Creates an enumerator of the font files in the collection identified by the given key.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="factory">Factory object that will be used to create a font file reference.</param>
    /// <param name="collectionKey">
    /// The key that identifies the font collection. It must be unique relative to the loader that
    /// interprets the collection key.
    /// </param>
    /// <param name="fontFileEnumerator">Receives an <c>IDWriteFontFileEnumerator</c> object that can be used to enumerate the font files.</param>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void CreateEnumeratorFromKey(this Windows.Win32.Graphics.DirectWrite.IDWriteFontCollectionLoader @this, Windows.Win32.Graphics.DirectWrite.IDWriteFactory factory, global::System.ReadOnlySpan<byte> collectionKey, out Windows.Win32.Graphics.DirectWrite.IDWriteFontFileEnumerator fontFileEnumerator)
    {
        // An empty key gives a null pointer and a length of 0. The key bytes are passed through
        // uninterpreted.
        fixed (byte* pcollectionKey = &collectionKey.GetPinnableReference())
        {
            @this.CreateEnumeratorFromKey(factory, pcollectionKey, (uint)collectionKey.Length, out fontFileEnumerator);
        }
    }
}
