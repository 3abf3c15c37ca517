using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IEnumMoniker.xml' path='doc/member[@name="IEnumMoniker"]/*' />
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[ComImport]
[Guid("00000102-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public partial interface IEnumMoniker
{
    /// <include file='IEnumMoniker.xml' path='doc/member[@name="IEnumMoniker.Next"]/*' />
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    unsafe HRESULT Next(uint celt, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IMoniker[] rgelt, [Optional] uint* pceltFetched);

    /// <include file='IEnumMoniker.xml' path='doc/member[@name="IEnumMoniker.Skip"]/*' />
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    HRESULT Skip(uint celt);

    /// <include file='IEnumMoniker.xml' path='doc/member[@name="IEnumMoniker.Reset"]/*' />
    void Reset();

    /// <include file='IEnumMoniker.xml' path='doc/member[@name="IEnumMoniker.Clone"]/*' />
    void Clone(out IEnumMoniker ppenum);
}
