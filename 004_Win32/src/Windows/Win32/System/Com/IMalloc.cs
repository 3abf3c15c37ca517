using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Windows.Win32.System.Com;

/// <include file='IMalloc.xml' path='doc/member[@name="IMalloc"]/*' />
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[ComImport]
[Guid("00000002-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public unsafe partial interface IMalloc
{
    /// <include file='IMalloc.xml' path='doc/member[@name="IMalloc.Alloc"]/*' />
    [PreserveSig]
    void* Alloc(nuint cb);

    /// <include file='IMalloc.xml' path='doc/member[@name="IMalloc.Realloc"]/*' />
    [PreserveSig]
    void* Realloc([Optional] void* pv, nuint cb);

    /// <include file='IMalloc.xml' path='doc/member[@name="IMalloc.Free"]/*' />
    [PreserveSig]
    void Free([Optional] void* pv);

    /// <include file='IMalloc.xml' path='doc/member[@name="IMalloc.GetSize"]/*' />
    [PreserveSig]
    nuint GetSize([Optional] void* pv);

    /// <include file='IMalloc.xml' path='doc/member[@name="IMalloc.DidAlloc"]/*' />
    [PreserveSig]
    int DidAlloc([Optional] void* pv);

    /// <include file='IMalloc.xml' path='doc/member[@name="IMalloc.HeapMinimize"]/*' />
    [PreserveSig]
    void HeapMinimize();
}
