using System.CodeDom.Compiler;
using System.Runtime.InteropServices.ComTypes;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace Windows.Win32.Storage.FileSystem;

/// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct WIN32_FIND_DATAW
{
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.dwFileAttributes"]/*' />
    public uint dwFileAttributes;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.ftCreationTime"]/*' />
    public FILETIME ftCreationTime;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.ftLastAccessTime"]/*' />
    public FILETIME ftLastAccessTime;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.ftLastWriteTime"]/*' />
    public FILETIME ftLastWriteTime;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.nFileSizeHigh"]/*' />
    public uint nFileSizeHigh;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.nFileSizeLow"]/*' />
    public uint nFileSizeLow;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.dwReserved0"]/*' />
    public uint dwReserved0;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.dwReserved1"]/*' />
    public uint dwReserved1;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.cFileName"]/*' />
    public __char_260 cFileName;
    /// <include file='WIN32_FIND_DATAW.xml' path='doc/member[@name="WIN32_FIND_DATAW.cAlternateFileName"]/*' />
    public __char_14 cAlternateFileName;
}
