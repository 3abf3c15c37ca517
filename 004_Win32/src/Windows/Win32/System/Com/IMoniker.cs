using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.ComTypes;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IMoniker.xml' path='doc/member[@name="IMoniker"]/*' />
[Guid("0000000F-0000-0000-C000-000000000046")]
[SupportedOSPlatform("windows5.0")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IMoniker : global::Windows.Win32.System.Com.IPersistStream
{
    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.BindToObject"]/*' />
    void BindToObject(global::Windows.Win32.System.Com.IBindCtx pbc, [Optional] global::Windows.Win32.System.Com.IMoniker? pmkToLeft, global::System.Guid* riidResult, [MarshalAs(UnmanagedType.Interface)] out object ppvResult);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.BindToStorage"]/*' />
    void BindToStorage(global::Windows.Win32.System.Com.IBindCtx pbc, [Optional] global::Windows.Win32.System.Com.IMoniker? pmkToLeft, global::System.Guid* riid, [MarshalAs(UnmanagedType.Interface)] out object ppvObj);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.Reduce"]/*' />
    void Reduce(global::Windows.Win32.System.Com.IBindCtx pbc, uint dwReduceHowFar, ref global::Windows.Win32.System.Com.IMoniker? ppmkToLeft, out global::Windows.Win32.System.Com.IMoniker? ppmkReduced);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.ComposeWith"]/*' />
    void ComposeWith(global::Windows.Win32.System.Com.IMoniker? pmkRight, BOOL fOnlyIfNotGeneric, out global::Windows.Win32.System.Com.IMoniker? ppmkComposite);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.Enum"]/*' />
    void Enum(BOOL fForward, out global::Windows.Win32.System.Com.IEnumMoniker? ppenumMoniker);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.IsEqual"]/*' />
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.Error)]
    HRESULT IsEqual(global::Windows.Win32.System.Com.IMoniker? pmkOtherMoniker);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.Hash"]/*' />
    void Hash(out uint pdwHash);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.IsRunning"]/*' />
    void IsRunning(global::Windows.Win32.System.Com.IBindCtx pbc, global::Windows.Win32.System.Com.IMoniker? pmkToLeft, global::Windows.Win32.System.Com.IMoniker? pmkNewlyRunning);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.GetTimeOfLastChange"]/*' />
    void GetTimeOfLastChange(global::Windows.Win32.System.Com.IBindCtx pbc, global::Windows.Win32.System.Com.IMoniker? pmkToLeft, global::System.Runtime.InteropServices.ComTypes.FILETIME* pFileTime);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.Inverse"]/*' />
    void Inverse(out global::Windows.Win32.System.Com.IMoniker? ppmk);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.CommonPrefixWith"]/*' />
    void CommonPrefixWith(global::Windows.Win32.System.Com.IMoniker? pmkOther, out global::Windows.Win32.System.Com.IMoniker? ppmkPrefix);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.RelativePathTo"]/*' />
    void RelativePathTo(global::Windows.Win32.System.Com.IMoniker? pmkOther, out global::Windows.Win32.System.Com.IMoniker? ppmkRelPath);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.GetDisplayName"]/*' />
    void GetDisplayName(global::Windows.Win32.System.Com.IBindCtx pbc, global::Windows.Win32.System.Com.IMoniker? pmkToLeft, global::Windows.Win32.Foundation.PWSTR* ppszDisplayName);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.ParseDisplayName"]/*' />
    void ParseDisplayName(global::Windows.Win32.System.Com.IBindCtx pbc, global::Windows.Win32.System.Com.IMoniker? pmkToLeft, global::Windows.Win32.Foundation.PWSTR pszDisplayName, out uint pchEaten, out global::Windows.Win32.System.Com.IMoniker? ppmkOut);

    /// <include file='IMoniker.xml' path='doc/member[@name="IMoniker.IsSystemMoniker"]/*' />
    void IsSystemMoniker(out uint pdwMksys);
}
