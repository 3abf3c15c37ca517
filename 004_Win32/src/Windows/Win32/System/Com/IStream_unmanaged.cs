using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IStream.xml' path='doc/member[@name="IStream"]/*' />
[Guid("0000000C-0000-0000-C000-000000000046")]
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IStream_unmanaged : IComIID
{
    private void** lpVtbl;
    /// <include file='IStream.xml' path='doc/member[@name="QueryInterface_unknown"]/*' />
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

    public HRESULT Read(global::System.Span<byte> pv, out uint pcbRead)
    {
        fixed(uint* pcbRead_local = &pcbRead)
        fixed(byte* pv_local = pv)
        {
            return Read(pv_local, (uint)pv.Length, pcbRead_local);
        }
    }

    public HRESULT Read(global::System.Span<byte> pv)
    {
        fixed(byte* pv_local = pv)
        {
            return Read(pv_local, (uint)pv.Length, null);
        }
    }

    public HRESULT Write(global::System.ReadOnlySpan<byte> pv, out uint pcbWritten)
    {
        fixed(uint* pcbWritten_local = &pcbWritten)
        fixed(byte* pv_local = pv)
        {
            return Write(pv_local, (uint)pv.Length, pcbWritten_local);
        }
    }

    public HRESULT Write(global::System.ReadOnlySpan<byte> pv)
    {
        fixed(byte* pv_local = pv)
        {
            return Write(pv_local, (uint)pv.Length, null);
        }
    }

    [OverloadResolutionPriority(1)]
    public void Seek(long dlibMove, global::System.IO.SeekOrigin dwOrigin, out ulong plibNewPosition)
    {
        fixed(ulong* plibNewPosition_local = &plibNewPosition)
        {
            Seek(dlibMove, dwOrigin, plibNewPosition_local);
        }
    }

    public void Seek(long dlibMove, global::System.IO.SeekOrigin dwOrigin)
    {
        Seek(dlibMove, dwOrigin, null);
    }

    [OverloadResolutionPriority(1)]
    public void CopyTo(IStream_unmanaged* pstm, ulong cb, out ulong pcbRead, out ulong pcbWritten)
    {
        fixed(ulong* pcbWritten_local = &pcbWritten)
        fixed(ulong* pcbRead_local = &pcbRead)
        {
            CopyTo(pstm, cb, pcbRead_local, pcbWritten_local);
        }
    }

    public void CopyTo(IStream_unmanaged* pstm, ulong cb)
    {
        CopyTo(pstm, cb, null, null);
    }

    [OverloadResolutionPriority(1)]
    public void Stat(out STATSTG pstatstg, uint grfStatFlag)
    {
        fixed(STATSTG* pstatstg_local = &pstatstg)
        {
            Stat(pstatstg_local, grfStatFlag);
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0xc, 0, 0, 0xc0, 0, 0, 0, 0, 0, 0, 0x46);
    public unsafe struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, void*, uint, uint*, HRESULT> Read_4;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, void*, uint, uint*, HRESULT> Write_5;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, long, global::System.IO.SeekOrigin, ulong*, HRESULT> Seek_6;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, ulong, HRESULT> SetSize_7;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, IStream_unmanaged*, ulong, ulong*, ulong*, HRESULT> CopyTo_8;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, uint, HRESULT> Commit_9;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, HRESULT> Revert_10;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, ulong, ulong, uint, HRESULT> LockRegion_11;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, ulong, ulong, uint, HRESULT> UnlockRegion_12;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, STATSTG*, uint, HRESULT> Stat_13;
        internal delegate* unmanaged[Stdcall]<IStream_unmanaged*, IStream_unmanaged**, HRESULT> Clone_14;
    }
}
