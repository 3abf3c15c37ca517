using System.CodeDom.Compiler;

namespace Windows.Win32;

/// <summary>
/// <para>Provides read access to the data of a font file.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWriteFontFileStream_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFileStream.ReadFileFragment(void**, ulong, ulong, void**)" />
    public static unsafe void ReadFileFragment(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFileStream @this, out void* fragmentStart, ulong fileOffset, ulong fragmentSize, out void* fragmentContext)
    {
        fixed (void** pFragmentContext = &fragmentContext)
        {
            fixed (void** pFragmentStart = &fragmentStart)
            {
                @this.ReadFileFragment(pFragmentStart, fileOffset, fragmentSize, pFragmentContext);
            }
        }
    }
}
