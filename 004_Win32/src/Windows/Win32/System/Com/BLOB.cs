using System.CodeDom.Compiler;

namespace Windows.Win32.System.Com;

/// <include file='BLOB.xml' path='doc/member[@name="BLOB"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct BLOB
{
    /// <include file='BLOB.xml' path='doc/member[@name="BLOB.cbSize"]/*' />
    public uint cbSize;
    /// <include file='BLOB.xml' path='doc/member[@name="BLOB.pBlobData"]/*' />
    public unsafe byte* pBlobData;
}
