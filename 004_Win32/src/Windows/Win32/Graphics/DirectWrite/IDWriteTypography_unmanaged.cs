using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[Guid("55F1112B-1DC2-4B3C-9541-F46894ED85B6")]
public unsafe partial struct IDWriteTypography_unmanaged : IComIID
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
    /// <para>Gets a pointer to the font features at the specified index.</para>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritetypography-getfontfeature">Read more on docs.microsoft.com</see>.</para>
    /// </summary>
    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public void GetFontFeature(uint fontFeatureIndex, out DWRITE_FONT_FEATURE fontFeature)
    {
        fixed (DWRITE_FONT_FEATURE* fontFeature2 = &fontFeature)
        {
            this.GetFontFeature(fontFeatureIndex, fontFeature2);
        }
    }

    public static readonly global::System.Guid IID_Guid = new(0x55F1112Bu, 0x1DC2, 0x4B3C, 0x95, 0x41, 0xF4, 0x68, 0x94, 0xED, 0x85, 0xB6);

    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTypography_unmanaged*, global::System.Guid*, void**, HRESULT> QueryInterface4;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTypography_unmanaged*, uint> AddRef;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTypography_unmanaged*, uint> Release;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTypography_unmanaged*, DWRITE_FONT_FEATURE, HRESULT> AddFontFeature;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTypography_unmanaged*, uint> GetFontFeatureCount;
        internal unsafe delegate* unmanaged[Stdcall]<IDWriteTypography_unmanaged*, uint, DWRITE_FONT_FEATURE*, HRESULT> GetFontFeature2;
    }
}
