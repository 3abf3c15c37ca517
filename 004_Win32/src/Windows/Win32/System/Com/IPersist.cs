using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Windows.Win32.System.Com;

/// <include file='IPersist.xml' path='doc/member[@name="IPersist"]/*' />
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[ComImport]
[Guid("0000010C-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public unsafe partial interface IPersist
{
    /// <include file='IPersist.xml' path='doc/member[@name="IPersist.GetClassID"]/*' />
    void GetClassID(Guid* pClassID);
}
