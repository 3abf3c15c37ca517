using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[Guid("9C906818-31D7-4FD3-A151-7C5E225DB55A")]
public unsafe partial struct IDWriteTextFormat_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* ppvObject2 = null;
        try
        {
            var IID = typeof(T).GUID;
            HRESULT __result = this.QueryInterface(&IID, &ppvObject2);
            ppvObject = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.ConvertToManaged(ppvObject2);
            return __result;
        }
        finally
        {
            global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.Free(ppvObject2);
        }
    }

    /// <summary>
    /// <div class="embedded-note"><para><b>Overload Resolution Note: </b>Call with only the required parameter(s)
    /// (<paramref name="trimmingOptions"/>) to use this overload.</para></div>
    /// <br/>
    /// <para>Sets the trimming option and trimming sign for text overflowing the layout box.</para>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritetextformat-settrimming">Read more on docs.microsoft.com</see>.</para>
    /// </summary>
    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public void SetTrimming(in DWRITE_TRIMMING trimmingOptions, [global::System.Runtime.InteropServices.Optional] IDWriteInlineObject_unmanaged* trimmingSign)
    {
        fixed (DWRITE_TRIMMING* trimmingOptions2 = &trimmingOptions)
        {
            this.SetTrimming(trimmingOptions2, trimmingSign);
        }
    }

    /// <summary>
    /// <para>Gets the trimming option and trimming sign that are set on the text format.</para>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritetextformat-gettrimming">Read more on docs.microsoft.com</see>.</para>
    /// </summary>
    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public void GetTrimming(out DWRITE_TRIMMING trimmingOptions, out IDWriteInlineObject_unmanaged* trimmingSign)
    {
        fixed (DWRITE_TRIMMING* trimmingOptions2 = &trimmingOptions)
        {
            this.GetTrimming(trimmingOptions2, out trimmingSign);
        }
    }

    /// <summary>
    /// <para>Gets the method used for line spacing in a layout.</para>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritetextformat-getlinespacing">Read more on docs.microsoft.com</see>.</para>
    /// </summary>
    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public void GetLineSpacing(out DWRITE_LINE_SPACING_METHOD lineSpacingMethod, out float lineSpacing, out float baseline)
    {
        fixed (DWRITE_LINE_SPACING_METHOD* lineSpacingMethod2 = &lineSpacingMethod)
        {
            this.GetLineSpacing(lineSpacingMethod2, out lineSpacing, out baseline);
        }
    }

    /// <summary>
    /// <para>Copies the font family name to the specified buffer.</para>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritetextformat-getfontfamilyname">Read more on docs.microsoft.com</see>.</para>
    /// </summary>
    public void GetFontFamilyName(Span<char> fontFamilyName)
    {
        fixed (char* fontFamilyName2 = &fontFamilyName.GetPinnableReference())
        {
            this.GetFontFamilyName((PWSTR)fontFamilyName2, (uint)fontFamilyName.Length);
        }
    }

    /// <summary>
    /// <para>Copies the locale name to the specified buffer.</para>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritetextformat-getlocalename">Read more on docs.microsoft.com</see>.</para>
    /// </summary>
    public void GetLocaleName(Span<char> localeName)
    {
        fixed (char* localeName2 = &localeName.GetPinnableReference())
        {
            this.GetLocaleName((PWSTR)localeName2, (uint)localeName.Length);
        }
    }

    public static readonly global::System.Guid IID_Guid = new(0x9C906818u, 0x31D7, 0x4FD3, 0xA1, 0x51, 0x7C, 0x5E, 0x22, 0x5D, 0xB5, 0x5A);

    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, global::System.Guid*, void**, HRESULT> QueryInterface2;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, uint> AddRef;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, uint> Release;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_TEXT_ALIGNMENT, HRESULT> SetTextAlignment;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_PARAGRAPH_ALIGNMENT, HRESULT> SetParagraphAlignment;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_WORD_WRAPPING, HRESULT> SetWordWrapping;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_READING_DIRECTION, HRESULT> SetReadingDirection;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_FLOW_DIRECTION, HRESULT> SetFlowDirection;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, float, HRESULT> SetIncrementalTabStop;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_TRIMMING*, IDWriteInlineObject_unmanaged*, HRESULT> SetTrimming2;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_LINE_SPACING_METHOD, float, float, HRESULT> SetLineSpacing;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_TEXT_ALIGNMENT> GetTextAlignment;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_PARAGRAPH_ALIGNMENT> GetParagraphAlignment;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_WORD_WRAPPING> GetWordWrapping;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_READING_DIRECTION> GetReadingDirection;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_FLOW_DIRECTION> GetFlowDirection;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, float> GetIncrementalTabStop;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_TRIMMING*, IDWriteInlineObject_unmanaged**, HRESULT> GetTrimming2;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_LINE_SPACING_METHOD*, float*, float*, HRESULT> GetLineSpacing2;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, IDWriteFontCollection_unmanaged**, HRESULT> GetFontCollection;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, uint> GetFontFamilyNameLength;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, PWSTR, uint, HRESULT> GetFontFamilyName2;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_FONT_WEIGHT> GetFontWeight;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_FONT_STYLE> GetFontStyle;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, DWRITE_FONT_STRETCH> GetFontStretch;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, float> GetFontSize;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, uint> GetLocaleNameLength;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTextFormat_unmanaged*, PWSTR, uint, HRESULT> GetLocaleName2;
    }
}
