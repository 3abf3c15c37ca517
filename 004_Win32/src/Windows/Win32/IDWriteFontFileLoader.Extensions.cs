using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Represents a loader for a particular file resource type.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWriteFontFileLoader_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFileLoader.CreateStreamFromKey(void*, uint, Windows.Win32.Graphics.DirectWrite.IDWriteFontFileStream)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void CreateStreamFromKey(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFileLoader @this, global::System.ReadOnlySpan<byte> fontFileReferenceKey, out Windows.Win32.Graphics.DirectWrite.IDWriteFontFileStream fontFileStream)
    {
        fixed (byte* pFontFileReferenceKey = &fontFileReferenceKey.GetPinnableReference())
        {
            @this.CreateStreamFromKey(pFontFileReferenceKey, (uint)fontFileReferenceKey.Length, out fontFileStream);
        }
    }
}
