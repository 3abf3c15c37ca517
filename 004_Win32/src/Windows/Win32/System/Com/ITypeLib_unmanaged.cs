using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <summary>
///  <para>
///   The <b>ITypeLib</b> interface is implemented by objects that provide a library of type descriptions. An automation
///   controller may access the parameters provided in an instance of <b>ITypeLib</b> to manage objects. An object may
///   use an implementation of ITypeLib to provide descriptions of its exposed objects, data types, and modules.
///  </para>
/// </summary>
/// <remarks>
///  <para>
///   The <b>ITypeLib</b> interface is implemented by in-process servers to expose the type information provided by a
///   type library. The type library, in turn, provides access to each of its classes in terms of an instance of
///   <b><c>ITypeInfo</c></b>. <b>ITypeLib</b> also exposes a lookup mechanism that can be used to retrieve type
///   information without actually loading the type library.
///  </para>
///  <para>
///   The <b><c>LoadTypeLib</c></b> and <b><c>LoadRegTypeLib</c></b> functions are used to load and instantiate type
///   libraries. The type library is loaded in read-mostly cache. This read-mostly cache is a memory buffer that parts of
///   the type library are read into on an as-needed basis. This buffer can be of a limited size to reduce memory
///   consumption. The compiled image in a file can also be larger than the available address space, because the data in
///   the file never has to be present in
///   the address space at the same time. The methods on the interface directly support this virtual memory model.
///  </para>
/// </remarks>
[Guid("00020402-0000-0000-C000-000000000046")]
[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "No need to check again")]
[SuppressMessage("Interoperability", "SYSLIB1096:Convert to 'GeneratedComInterface'", Justification = "Generator issue")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ITypeLib_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* pObject = null;
        try
        {
            Guid riid = typeof(T).GUID;
            HRESULT __retVal = QueryInterface(&riid, &pObject);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(pObject)!;
            return __retVal;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(pObject);
        }
    }

    /// <inheritdoc cref="GetTypeInfoType(uint, TYPEKIND*)" />
    [OverloadResolutionPriority(1)]
    public void GetTypeInfoType(uint index, out TYPEKIND pTKind)
    {
        fixed (TYPEKIND* pTKindLocal = &pTKind)
        {
            GetTypeInfoType(index, pTKindLocal);
        }
    }

    /// <inheritdoc cref="GetTypeInfoOfGuid(Guid*, ITypeInfo_unmanaged**)" />
    [OverloadResolutionPriority(1)]
    public void GetTypeInfoOfGuid(in Guid guid, out ITypeInfo_unmanaged* ppTinfo)
    {
        fixed (Guid* guidLocal = &guid)
        {
            GetTypeInfoOfGuid(guidLocal, out ppTinfo);
        }
    }

    /// <inheritdoc cref="GetLibAttr(TLIBATTR**)" />
    [OverloadResolutionPriority(1)]
    public void GetLibAttr(out TLIBATTR* ppTLibAttr)
    {
        fixed (TLIBATTR** ppTLibAttrLocal = &ppTLibAttr)
        {
            GetLibAttr(ppTLibAttrLocal);
        }
    }

    /// <inheritdoc cref="GetDocumentation(int, BSTR*, BSTR*, uint*, BSTR*)" />
    [OverloadResolutionPriority(1)]
    public void GetDocumentation(int index, out SysFreeStringSafeHandle pBstrName, out SysFreeStringSafeHandle pBstrDocString, out uint pdwHelpContext, out SysFreeStringSafeHandle pBstrHelpFile)
    {
        pBstrName = new SysFreeStringSafeHandle((nint)0, true);
        pBstrDocString = new SysFreeStringSafeHandle((nint)0, true);
        pBstrHelpFile = new SysFreeStringSafeHandle((nint)0, true);
        BSTR _ = default;
        BSTR _1 = default;
        BSTR _2 = default;
        GetDocumentation(index, &_, &_1, out pdwHelpContext, &_2);
        Marshal.InitHandle(pBstrName, (nint)_);
        Marshal.InitHandle(pBstrDocString, (nint)_1);
        Marshal.InitHandle(pBstrHelpFile, (nint)_2);
    }

    /// <inheritdoc cref="GetDocumentation(int, BSTR*, BSTR*, uint*, BSTR*)" />
    public void GetDocumentation(int index, out uint pdwHelpContext)
    {
        GetDocumentation(index, (BSTR*)null, (BSTR*)null, out pdwHelpContext, (BSTR*)null);
    }

    /// <inheritdoc cref="IsName(PWSTR, uint, BOOL*)" />
    [OverloadResolutionPriority(1)]
    public void IsName(ref Span<char> szNameBuf, uint lHashVal, out BOOL pfName)
    {
        if (szNameBuf != default && !szNameBuf.Contains('\0'))
        {
            throw new ArgumentException("Required null terminator missing.", nameof(szNameBuf));
        }

        fixed (BOOL* pfNameLocal = &pfName)
        fixed (char* szNameBufLocal = &szNameBuf.GetPinnableReference())
        {
            PWSTR szNameBuf2 = szNameBufLocal;
            IsName(szNameBuf2, lHashVal, pfNameLocal);
            szNameBuf = szNameBuf.Slice(0, szNameBuf2.Length);
        }
    }

    /// <inheritdoc cref="FindName(PWSTR, uint, ITypeInfo_unmanaged**, int*, ushort*)" />
    [OverloadResolutionPriority(1)]
    public void FindName(ref Span<char> szNameBuf, uint lHashVal, out ITypeInfo_unmanaged* ppTInfo, out int rgMemId, ref ushort pcFound)
    {
        if (szNameBuf != default && !szNameBuf.Contains('\0'))
        {
            throw new ArgumentException("Required null terminator missing.", nameof(szNameBuf));
        }

        fixed (char* szNameBufLocal = &szNameBuf.GetPinnableReference())
        {
            PWSTR szNameBuf2 = szNameBufLocal;
            FindName(szNameBuf2, lHashVal, out ppTInfo, out rgMemId, ref pcFound);
            szNameBuf = szNameBuf.Slice(0, szNameBuf2.Length);
        }
    }

    /// <inheritdoc cref="ReleaseTLibAttr(TLIBATTR*)" />
    [OverloadResolutionPriority(1)]
    public void ReleaseTLibAttr(in TLIBATTR pTLibAttr)
    {
        fixed (TLIBATTR* pTLibAttrLocal = &pTLibAttr)
        {
            ReleaseTLibAttr(pTLibAttrLocal);
        }
    }

    public static readonly Guid IID_Guid = new(0x00020402, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

    /// <content>
    /// Contains the VTable
    /// </content>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, uint> AddRef_2;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, uint> Release_3;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, uint> GetTypeInfoCount_4;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, uint, ITypeInfo_unmanaged**, HRESULT> GetTypeInfo_5;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, uint, TYPEKIND*, HRESULT> GetTypeInfoType_6;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, Guid*, ITypeInfo_unmanaged**, HRESULT> GetTypeInfoOfGuid_7;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, TLIBATTR**, HRESULT> GetLibAttr_8;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, ITypeComp_unmanaged**, HRESULT> GetTypeComp_9;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, int, BSTR*, BSTR*, uint*, BSTR*, HRESULT> GetDocumentation_10;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, PWSTR, uint, BOOL*, HRESULT> IsName_11;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, PWSTR, uint, ITypeInfo_unmanaged**, int*, ushort*, HRESULT> FindName_12;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib_unmanaged*, TLIBATTR*, void> ReleaseTLibAttr_13;
    }
}
