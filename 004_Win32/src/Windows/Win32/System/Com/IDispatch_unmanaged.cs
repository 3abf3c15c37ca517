using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IDispatch.xml' path='doc/member[@name="IDispatch"]/*' />
[Guid("00020400-0000-0000-C000-000000000046")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IDispatch_unmanaged : IComIID
{
    private void** lpVtbl;
    /// <include file='IDispatch.xml' path='doc/member[@name="QueryInterface_unknown"]/*' />
    public HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* pObject = null;
        try
        {
            global::System.Guid iid = typeof(T).GUID;
            HRESULT hr = QueryInterface(&iid, &pObject);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(pObject);
            return hr;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(pObject);
        }
    }
    /// <include file='IDispatch.xml' path='doc/member[@name="GetIDsOfNames"]/*' />
    public void GetIDsOfNames(in global::System.Guid riid, global::System.ReadOnlySpan<global::Windows.Win32.Foundation.PWSTR> rgszNames, uint lcid, out int rgDispId)
    {
        fixed(global::Windows.Win32.Foundation.PWSTR* pRgszNames = rgszNames)
        fixed(global::System.Guid* pRiid = &riid)
        {
            GetIDsOfNames(pRiid, pRgszNames, (uint)rgszNames.Length, lcid, out rgDispId);
        }
    }
    
    /// <include file='IDispatch.xml' path='doc/member[@name="Invoke_2"]/*' />
    [OverloadResolutionPriority(1)]
    public void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, DISPATCH_FLAGS wFlags, in DISPPARAMS_unmanaged pDispParams, out ComVariant pVarResult, out EXCEPINFO pExcepInfo, out uint puArgErr) 
    {
        fixed(EXCEPINFO* pExcepInfo_local = &pExcepInfo)
        fixed(uint* puArgErr_local = &puArgErr)
        fixed(global::System.Guid* pRiid = &riid)
        {
            Invoke(dispIdMember, pRiid, lcid, wFlags, pDispParams, out pVarResult, pExcepInfo_local, puArgErr_local);
        }
    }

    /// <include file='IDispatch.xml' path='doc/member[@name="Invoke_2"]/*' />
    public void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, DISPATCH_FLAGS wFlags, in DISPPARAMS_unmanaged pDispParams, out ComVariant pVarResult) 
    {
        fixed(global::System.Guid* pRiid = &riid)
        {
            Invoke(dispIdMember, pRiid, lcid, wFlags, pDispParams, out pVarResult, null, null);
        }
    }
    
    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x20400, 0, 0, 0xc0, 0, 0, 0, 0, 0, 0, 0x46);
    public unsafe struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IDispatch_unmanaged*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IDispatch_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IDispatch_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IDispatch_unmanaged*, uint*, HRESULT> GetTypeInfoCount_4;
        internal delegate* unmanaged[Stdcall]<IDispatch_unmanaged*, uint, uint, ITypeInfo_unmanaged**, HRESULT> GetTypeInfo_5;
        internal delegate* unmanaged[Stdcall]<IDispatch_unmanaged*, global::System.Guid*, PWSTR*, uint, uint, int*, HRESULT> GetIDsOfNames_6;
        internal delegate* unmanaged[Stdcall]<IDispatch_unmanaged*, int, global::System.Guid*, uint, DISPATCH_FLAGS, DISPPARAMS_unmanaged, ComVariant*, EXCEPINFO*, uint*, HRESULT> Invoke_7;
    }
}
