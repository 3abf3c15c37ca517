using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>The <c>IDWriteFontFile</c> represents a font file.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWriteFontFile_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFile.GetReferenceKey(void**, uint*)" />
    public static unsafe void GetReferenceKey(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFile @this, out void* fontFileReferenceKey, out uint fontFileReferenceKeySize)
    {
        fixed (void** pFontFileReferenceKey = &fontFileReferenceKey)
        {
            @this.GetReferenceKey(pFontFileReferenceKey, out fontFileReferenceKeySize);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFile.Analyze(Windows.Win32.Foundation.BOOL*, Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FILE_TYPE*, Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FACE_TYPE*, uint*)" />
    public static unsafe void Analyze(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFile @this, out Windows.Win32.Foundation.BOOL isSupportedFontType, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FILE_TYPE fontFileType, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FACE_TYPE fontFaceType, out uint numberOfFaces)
    {
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FACE_TYPE* pFontFaceType = &fontFaceType)
        {
            fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FILE_TYPE* pFontFileType = &fontFileType)
            {
                fixed (Windows.Win32.Foundation.BOOL* pIsSupportedFontType = &isSupportedFontType)
                {
                    @this.Analyze(pIsSupportedFontType, pFontFileType, pFontFaceType, out numberOfFaces);
                }
            }
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFile.Analyze(Windows.Win32.Foundation.BOOL*, Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FILE_TYPE*, uint*)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void Analyze(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFile @this, out Windows.Win32.Foundation.BOOL isSupportedFontType, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FILE_TYPE fontFileType, out uint numberOfFaces)
    {
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FILE_TYPE* pFontFileType = &fontFileType)
        {
            fixed (Windows.Win32.Foundation.BOOL* pIsSupportedFontType = &isSupportedFontType)
            {
                @this.Analyze(pIsSupportedFontType, pFontFileType, null, out numberOfFaces);
            }
        }
    }
}
