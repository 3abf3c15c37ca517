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
///   The <b>ITypeInfo</b> interface provides access to type information for objects. An object exposing
///   <b><c>ITypeInfo</c></b> makes the following information available: A <a href="https://learn.microsoft.com/windows/desktop/Intro/interface-definition-language">Interface Definition Language (IDL)</a> description of the type, an IDL-to-native binary function call map, a
///   native binary-function-call-to-IDL map.
///  </para>
///  <para>
///   The <b>ITypeInfo</b> interface serves as the standard mechanism for interrogating <i>type structures</i>. Within a 
///   type structure, type information is available to all objects that describe types. It is not available for single
///   instance objects. If an object's type information is also exposed through a type library, the
///   <b><c>ITypeInfo</c></b> interfaces on the two sets of information must return the same data.
///  </para>
///  <para>
///   An IDL compiler can describe the members and functions exported by a dual interface, so that all
///   <b><c>ITypeInfo</c></b> methods can be used on thunks of the dual interface.
///  </para>
/// </summary>
[Guid("00020401-0000-0000-C000-000000000046")]
[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "No need to check again")]
[SuppressMessage("Interoperability", "SYSLIB1096:Convert to 'GeneratedComInterface'", Justification = "Generator issue")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ITypeInfo_unmanaged : IComIID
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

    /// <inheritdoc cref="GetTypeAttr(TYPEATTR**)" />
    [OverloadResolutionPriority(1)]
    public void GetTypeAttr(out TYPEATTR* ppTypeAttr)
    {
        fixed (TYPEATTR** ppTypeAttrLocal = &ppTypeAttr)
        {
            GetTypeAttr(ppTypeAttrLocal);
        }
    }

    /// <inheritdoc cref="GetNames(int, BSTR*, uint, uint*)" />
    public void GetNames(int memid, Span<BSTR> rgBstrNames, out uint pcNames)
    {
        fixed (BSTR* rgBstrNamesLocal = &rgBstrNames.GetPinnableReference())
        {
            GetNames(memid, rgBstrNamesLocal, (uint)rgBstrNames.Length, out pcNames);
        }
    }

    /// <inheritdoc cref="GetImplTypeFlags(uint, IMPLTYPEFLAGS*)" />
    [OverloadResolutionPriority(1)]
    public void GetImplTypeFlags(uint index, out IMPLTYPEFLAGS pImplTypeFlags)
    {
        fixed (IMPLTYPEFLAGS* pImplTypeFlagsLocal = &pImplTypeFlags)
        {
            GetImplTypeFlags(index, pImplTypeFlagsLocal);
        }
    }

    /// <inheritdoc cref="GetIDsOfNames(PWSTR*, uint, int*)" />
    public void GetIDsOfNames(ReadOnlySpan<PWSTR> rgszNames, out int pMemId)
    {
        fixed (PWSTR* rgszNamesLocal = &rgszNames.GetPinnableReference())
        {
            GetIDsOfNames(rgszNamesLocal, (uint)rgszNames.Length, out pMemId);
        }
    }

    /// <inheritdoc cref="Invoke(void*, int, DISPATCH_FLAGS, DISPPARAMS_unmanaged*, ComVariant*, EXCEPINFO*, uint*)" />
    [OverloadResolutionPriority(1)]
    public void Invoke(void* pvInstance, int memid, DISPATCH_FLAGS wFlags, ref DISPPARAMS_unmanaged pDispParams, out ComVariant pVarResult, out EXCEPINFO pExcepInfo, out uint puArgErr)
    {
        fixed (EXCEPINFO* pExcepInfoLocal = &pExcepInfo)
        {
            Invoke(pvInstance, memid, wFlags, ref pDispParams, out pVarResult, pExcepInfoLocal, out puArgErr);
        }
    }

    /// <inheritdoc cref="GetDocumentation(int, BSTR*, BSTR*, uint*, BSTR*)" />
    [OverloadResolutionPriority(1)]
    public void GetDocumentation(int memid, out SysFreeStringSafeHandle pBstrName, out SysFreeStringSafeHandle pBstrDocString, out uint pdwHelpContext, out SysFreeStringSafeHandle pBstrHelpFile)
    {
        pBstrName = new SysFreeStringSafeHandle((nint)0, true);
        pBstrDocString = new SysFreeStringSafeHandle((nint)0, true);
        pBstrHelpFile = new SysFreeStringSafeHandle((nint)0, true);
        BSTR _ = default;
        BSTR _1 = default;
        BSTR _2 = default;
        GetDocumentation(memid, &_, &_1, out pdwHelpContext, &_2);
        Marshal.InitHandle(pBstrName, (nint)_);
        Marshal.InitHandle(pBstrDocString, (nint)_1);
        Marshal.InitHandle(pBstrHelpFile, (nint)_2);
    }

    /// <inheritdoc cref="GetDocumentation(int, BSTR*, BSTR*, uint*, BSTR*)" />
    public void GetDocumentation(int memid, out uint pdwHelpContext)
    {
        GetDocumentation(memid, (BSTR*)null, (BSTR*)null, out pdwHelpContext, (BSTR*)null);
    }

    /// <inheritdoc cref="GetDllEntry(int, INVOKEKIND, BSTR*, BSTR*, ushort*)" />
    [OverloadResolutionPriority(1)]
    public void GetDllEntry(int memid, INVOKEKIND invKind, out SysFreeStringSafeHandle pBstrDllName, out SysFreeStringSafeHandle pBstrName, out ushort pwOrdinal)
    {
        pBstrDllName = new SysFreeStringSafeHandle((nint)0, true);
        pBstrName = new SysFreeStringSafeHandle((nint)0, true);
        BSTR _ = default;
        BSTR _1 = default;
        GetDllEntry(memid, invKind, &_, &_1, out pwOrdinal);
        Marshal.InitHandle(pBstrDllName, (nint)_);
        Marshal.InitHandle(pBstrName, (nint)_1);
    }

    /// <inheritdoc cref="GetDllEntry(int, INVOKEKIND, BSTR*, BSTR*, ushort*)" />
    public void GetDllEntry(int memid, INVOKEKIND invKind, out ushort pwOrdinal)
    {
        GetDllEntry(memid, invKind, (BSTR*)null, (BSTR*)null, out pwOrdinal);
    }

    /// <inheritdoc cref="AddressOfMember(int, INVOKEKIND, void**)" />
    [OverloadResolutionPriority(1)]
    public void AddressOfMember(int memid, INVOKEKIND invKind, out void* ppv)
    {
        fixed (void** ppvLocal = &ppv)
        {
            AddressOfMember(memid, invKind, ppvLocal);
        }
    }

    /// <inheritdoc cref="CreateInstance(IUnknown*, Guid*, void**)" />
    public void CreateInstance<T>(IUnknown* pUnkOuter, out T ppvObj)
        where T : class
    {
        void* __ppvObj = null;
        try
        {
            Guid __riid = typeof(T).GUID;
            CreateInstance(pUnkOuter, &__riid, &__ppvObj);
            ppvObj = ComInterfaceMarshaller<T>.ConvertToManaged(__ppvObj)!;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(__ppvObj);
        }
    }

    /// <inheritdoc cref="GetMops(int, BSTR*)" />
    [OverloadResolutionPriority(1)]
    public void GetMops(int memid, out SysFreeStringSafeHandle pBstrMops)
    {
        pBstrMops = new SysFreeStringSafeHandle((nint)0, true);
        BSTR _;
        GetMops(memid, &_);
        Marshal.InitHandle(pBstrMops, (nint)_);
    }

    /// <inheritdoc cref="ReleaseTypeAttr(TYPEATTR*)" />
    [OverloadResolutionPriority(1)]
    public void ReleaseTypeAttr(in TYPEATTR pTypeAttr)
    {
        fixed (TYPEATTR* pTypeAttrLocal = &pTypeAttr)
        {
            ReleaseTypeAttr(pTypeAttrLocal);
        }
    }

    public static readonly Guid IID_Guid = new(0x00020401, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

    /// <content>
    /// Contains the VTable
    /// </content>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, uint> AddRef_2;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, uint> Release_3;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, TYPEATTR**, HRESULT> GetTypeAttr_4;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, ITypeComp_unmanaged**, HRESULT> GetTypeComp_5;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, uint, FUNCDESC_unmanaged**, HRESULT> GetFuncDesc_6;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, uint, VARDESC_unmanaged**, HRESULT> GetVarDesc_7;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, int, BSTR*, uint, uint*, HRESULT> GetNames_8;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, uint, uint*, HRESULT> GetRefTypeOfImplType_9;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, uint, IMPLTYPEFLAGS*, HRESULT> GetImplTypeFlags_10;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, PWSTR*, uint, int*, HRESULT> GetIDsOfNames_11;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, void*, int, DISPATCH_FLAGS, DISPPARAMS_unmanaged*, ComVariant*, EXCEPINFO*, uint*, HRESULT> Invoke_12;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, int, BSTR*, BSTR*, uint*, BSTR*, HRESULT> GetDocumentation_13;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, int, INVOKEKIND, BSTR*, BSTR*, ushort*, HRESULT> GetDllEntry_14;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, uint, ITypeInfo_unmanaged**, HRESULT> GetRefTypeInfo_15;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, int, INVOKEKIND, void**, HRESULT> AddressOfMember_16;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, IUnknown*, Guid*, void**, HRESULT> CreateInstance_17;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, int, BSTR*, HRESULT> GetMops_18;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, ITypeLib_unmanaged**, uint*, HRESULT> GetContainingTypeLib_19;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, TYPEATTR*, void> ReleaseTypeAttr_20;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, FUNCDESC_unmanaged, void> ReleaseFuncDesc_21;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeInfo_unmanaged*, VARDESC_unmanaged, void> ReleaseVarDesc_22;
    }
}
