using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx"]/*' />
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[ComImport]
[Guid("0000000E-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public partial interface IBindCtx
{
    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.RegisterObjectBound"]/*' />
    void RegisterObjectBound([MarshalAs(UnmanagedType.Interface)] object punk);

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.RevokeObjectBound"]/*' />
    void RevokeObjectBound([MarshalAs(UnmanagedType.Interface)] object punk);

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.ReleaseBoundObjects"]/*' />
    void ReleaseBoundObjects();

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.SetBindOptions"]/*' />
    unsafe void SetBindOptions(BIND_OPTS* pbindopts);

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.GetBindOptions"]/*' />
    unsafe void GetBindOptions(BIND_OPTS* pbindopts);

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.GetRunningObjectTable"]/*' />
    void GetRunningObjectTable(out IRunningObjectTable pprot);

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.RegisterObjectParam"]/*' />
    void RegisterObjectParam(PWSTR pszKey, [MarshalAs(UnmanagedType.Interface)] object punk);

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.GetObjectParam"]/*' />
    void GetObjectParam(PWSTR pszKey, [MarshalAs(UnmanagedType.Interface)] out object ppunk);

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.EnumObjectParam"]/*' />
    void EnumObjectParam(out IEnumString ppenum);

    /// <include file='IBindCtx.xml' path='doc/member[@name="IBindCtx.RevokeObjectParam"]/*' />
    void RevokeObjectParam(PWSTR pszKey);
}
