using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='ISequentialStream.xml' path='doc/member[@name="ISequentialStream"]/*' />
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[ComImport]
[Guid("0C733A30-2A1C-11CE-ADE5-00AA0044773D")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public partial interface ISequentialStream
{
    /// <include file='ISequentialStream.xml' path='doc/member[@name="ISequentialStream.Read"]/*' />
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    unsafe HRESULT Read(void* pv, uint cb, [Optional] uint* pcbRead);

    /// <include file='ISequentialStream.xml' path='doc/member[@name="ISequentialStream.Write"]/*' />
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    unsafe HRESULT Write(void* pv, uint cb, [Optional] uint* pcbWritten);
}
