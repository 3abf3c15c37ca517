using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IEnumString.xml' path='doc/member[@name="IEnumString"]/*' />
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[ComImport]
[Guid("00000101-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public partial interface IEnumString
{
    /// <include file='IEnumString.xml' path='doc/member[@name="IEnumString.Next"]/*' />
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    unsafe HRESULT Next(uint celt, PWSTR* rgelt, [Optional] uint* pceltFetched);

    /// <include file='IEnumString.xml' path='doc/member[@name="IEnumString.Skip"]/*' />
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    HRESULT Skip(uint celt);

    /// <include file='IEnumString.xml' path='doc/member[@name="IEnumString.Reset"]/*' />
    void Reset();

    /// <include file='IEnumString.xml' path='doc/member[@name="IEnumString.Clone"]/*' />
    void Clone(out IEnumString ppenum);
}
