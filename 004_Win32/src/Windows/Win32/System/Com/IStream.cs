using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IStream.xml' path='doc/member[@name="IStream"]/*' />
[Guid("0000000C-0000-0000-C000-000000000046")]
[SupportedOSPlatform("windows5.0")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IStream : global::Windows.Win32.System.Com.ISequentialStream
{
    /// <include file='IStream.xml' path='doc/member[@name="IStream.Seek"]/*' />
    void Seek(long dlibMove, global::System.IO.SeekOrigin dwOrigin, [Optional] ulong* plibNewPosition);

    /// <include file='IStream.xml' path='doc/member[@name="IStream.SetSize"]/*' />
    void SetSize(ulong libNewSize);

    /// <include file='IStream.xml' path='doc/member[@name="IStream.CopyTo"]/*' />
    void CopyTo(global::Windows.Win32.System.Com.IStream pstm, ulong cb, [Optional] ulong* pcbRead, [Optional] ulong* pcbWritten);

    /// <include file='IStream.xml' path='doc/member[@name="IStream.Commit"]/*' />
    void Commit(global::Windows.Win32.System.Com.STGC grfCommitFlags);

    /// <include file='IStream.xml' path='doc/member[@name="IStream.Revert"]/*' />
    void Revert();

    /// <include file='IStream.xml' path='doc/member[@name="IStream.LockRegion"]/*' />
    void LockRegion(ulong libOffset, ulong cb, global::Windows.Win32.System.Com.LOCKTYPE dwLockType);

    /// <include file='IStream.xml' path='doc/member[@name="IStream.UnlockRegion"]/*' />
    void UnlockRegion(ulong libOffset, ulong cb, uint dwLockType);

    /// <include file='IStream.xml' path='doc/member[@name="IStream.Stat"]/*' />
    void Stat(STATSTG* pstatstg, global::Windows.Win32.System.Com.STATFLAG grfStatFlag);

    /// <include file='IStream.xml' path='doc/member[@name="IStream.Clone"]/*' />
    void Clone(out global::Windows.Win32.System.Com.IStream ppstm);

}
