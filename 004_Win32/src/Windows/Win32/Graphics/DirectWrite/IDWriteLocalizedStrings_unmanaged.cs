using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

/// <unmanaged href="IDWriteLocalizedStrings" />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[SupportedOSPlatform("windows6.1")]
[Guid("08256209-099A-4B34-B86D-C22B110E7771")]
public unsafe partial struct IDWriteLocalizedStrings_unmanaged : IComIID
{
    private void** lpVtbl;

    public static readonly Guid IID_Guid = new Guid(0x08256209, 0x099A, 0x4B34, 0xB8, 0x6D, 0xC2, 0x2B, 0x11, 0x0E, 0x77, 0x71);

    /// <unmanaged href="IUnknown" />.
    public HRESULT QueryInterface<T>(out T? ppvObject)
        where T : class
    {
        void* local = null;
        try
        {
            var guid = typeof(T).GUID;
            HRESULT __result = QueryInterface(&guid, &local);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(local);
            return __result;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(local);
        }
    }

    /// <summary>
    /// <para>Gets the index of the string with the given locale name.</para>
    /// </summary>
    /// <param name="localeName">
    /// <para>Type: <b>const WCHAR*</b> The locale name to look for.</para>
    /// </param>
    /// <param name="index">
    /// <para>Type: <b>UINT32*</b> The index of the specified string. If the string does not exist, the index value is UINT_MAX.</para>
    /// </param>
    /// <param name="exists">
    /// <para>Type: <b>BOOL*</b> The existence of the given locale name.</para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-findlocalename"/>
    [OverloadResolutionPriority(1)]
    public void FindLocaleName(string localeName, out uint index, out BOOL exists)
    {
        fixed (BOOL* existsLocal = &exists)
        fixed (char* localeNameLocal = localeName)
        {
            FindLocaleName(localeNameLocal, out index, existsLocal);
        }
    }

    /// <summary>
    /// <para>Gets the locale name at the specified index.</para>
    /// </summary>
    /// <param name="index">
    /// <para>Type: <b>UINT32</b> The zero-based index of the locale name to get.</para>
    /// </param>
    /// <param name="localeName">
    /// <para>Type: <b>WCHAR*</b> The character array that receives the locale name. It should be large
    /// enough to contain the null terminating character.</para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-getlocalename"/>
    public void GetLocaleName(uint index, Span<char> localeName)
    {
        fixed (char* localeNameLocal = &localeName.GetPinnableReference())
        {
            GetLocaleName(index, localeNameLocal, (uint)localeName.Length);
        }
    }

    /// <summary>
    /// <para>Gets a copy of the string at the specified index.</para>
    /// </summary>
    /// <param name="index">
    /// <para>Type: <b>UINT32</b> The zero-based index of the string.</para>
    /// </param>
    /// <param name="stringBuffer">
    /// <para>Type: <b>WCHAR*</b> The character array that receives the string. It should be large
    /// enough to contain the null terminating character.</para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-getstring"/>
    public void GetString(uint index, Span<char> stringBuffer)
    {
        fixed (char* stringBufferLocal = &stringBuffer.GetPinnableReference())
        {
            GetString(index, stringBufferLocal, (uint)stringBuffer.Length);
        }
    }

    /// <unmanaged href="dwrite/nn-dwrite-idwritelocalizedstrings">IDWriteLocalizedStrings</unmanaged>
    [StructLayout(LayoutKind.Sequential)]
    public struct VTable
    {
        /// <inheritdoc cref="IUnknown_unmanaged.QueryInterface"/>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, Guid*, void**, HRESULT> QueryInterface9;

        /// <inheritdoc cref="IUnknown_unmanaged.AddRef"/>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, uint> AddRef;

        /// <inheritdoc cref="IUnknown_unmanaged.Release"/>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, uint> Release;

        /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-getcount">IDWriteLocalizedStrings::GetCount</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, uint> GetCount;

        /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-findlocalename">IDWriteLocalizedStrings::FindLocaleName</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, PCWSTR, uint*, BOOL*, HRESULT> FindLocaleName2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-getlocalenamelength">IDWriteLocalizedStrings::GetLocaleNameLength</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, uint, uint*, HRESULT> GetLocaleNameLength;

        /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-getlocalename">IDWriteLocalizedStrings::GetLocaleName</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, uint, PWSTR, uint, HRESULT> GetLocaleName4;

        /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-getstringlength">IDWriteLocalizedStrings::GetStringLength</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, uint, uint*, HRESULT> GetStringLength;

        /// <unmanaged href="dwrite/nf-dwrite-idwritelocalizedstrings-getstring">IDWriteLocalizedStrings::GetString</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteLocalizedStrings_unmanaged*, uint, PWSTR, uint, HRESULT> GetString2;

    }
}
