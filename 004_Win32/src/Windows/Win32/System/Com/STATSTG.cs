using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.ComTypes;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='STATSTG.xml' path='doc/member[@name="STATSTG"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct STATSTG
{
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.pwcsName"]/*' />
    public global::Windows.Win32.Foundation.PWSTR pwcsName;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.type"]/*' />
    public uint type;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.cbSize"]/*' />
    public ulong cbSize;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.mtime"]/*' />
    public global::System.Runtime.InteropServices.ComTypes.FILETIME mtime;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.ctime"]/*' />
    public global::System.Runtime.InteropServices.ComTypes.FILETIME ctime;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.atime"]/*' />
    public global::System.Runtime.InteropServices.ComTypes.FILETIME atime;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.grfMode"]/*' />
    public global::Windows.Win32.System.Com.STGM grfMode;
    private uint _grfLocksSupported;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.grfLocksSupported"]/*' />
    public global::Windows.Win32.System.Com.LOCKTYPE grfLocksSupported { get => (global::Windows.Win32.System.Com.LOCKTYPE)_grfLocksSupported; set => _grfLocksSupported = (uint)value; }
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.clsid"]/*' />
    public global::System.Guid clsid;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.grfStateBits"]/*' />
    public uint grfStateBits;
    /// <include file='STATSTG.xml' path='doc/member[@name="STATSTG.reserved"]/*' />
    public uint reserved;
}
