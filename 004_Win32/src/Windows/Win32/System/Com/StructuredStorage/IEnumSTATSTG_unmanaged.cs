using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.InteropServices.ComTypes;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com.StructuredStorage;

/// <include file='IEnumSTATSTG.xml' path='doc/member[@name="IEnumSTATSTG"]/*' />
[Guid("0000000D-0000-0000-C000-000000000046")]
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IEnumSTATSTG_unmanaged : IComIID
{
    private void** lpVtbl;
    /// <include file='IEnumSTATSTG.xml' path='doc/member[@name="QueryInterface_unknown"]/*' />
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
    /// <include file='IEnumSTATSTG.xml' path='doc/member[@name="IEnumSTATSTG.Next"]/*' />
    public void Next(global::System.Span<global::Windows.Win32.System.Com.STATSTG> rgelt, out uint pceltFetched)
    {
        fixed(uint* pceltFetched_local = &pceltFetched)
        fixed(global::Windows.Win32.System.Com.STATSTG* rgelt_local = rgelt)
        {
            Next((uint)rgelt.Length, rgelt_local, pceltFetched_local);
        }
    }

    /// <inheritdoc cref="Next(uint, global::Windows.Win32.System.Com.STATSTG*, uint*)" path="/param|/summary|/returns"/>
    public void Next(global::System.Span<global::Windows.Win32.System.Com.STATSTG> rgelt)
    {
        fixed(global::Windows.Win32.System.Com.STATSTG* rgelt_local = rgelt)
        {
            Next((uint)rgelt.Length, rgelt_local, null);
        }
    }
    
    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0xd, 0x0, 0x0, 0xc0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x46);
    public unsafe struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IEnumSTATSTG_unmanaged*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IEnumSTATSTG_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IEnumSTATSTG_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IEnumSTATSTG_unmanaged*, uint, global::Windows.Win32.System.Com.STATSTG*, uint*, HRESULT> Next_4;
        internal delegate* unmanaged[Stdcall]<IEnumSTATSTG_unmanaged*, uint, HRESULT> Skip_5;
        internal delegate* unmanaged[Stdcall]<IEnumSTATSTG_unmanaged*, HRESULT> Reset_6;
        internal delegate* unmanaged[Stdcall]<IEnumSTATSTG_unmanaged*, IEnumSTATSTG_unmanaged**, HRESULT> Clone_7;
    }
}
