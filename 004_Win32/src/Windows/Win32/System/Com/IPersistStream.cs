using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IPersistStream.xml' path='doc/member[@name="IPersistStream"]/*' />
[Guid("00000109-0000-0000-C000-000000000046")]
[SupportedOSPlatform("windows5.0")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IPersistStream : global::Windows.Win32.System.Com.IPersist
{
    /// <include file='IPersistStream.xml' path='doc/member[@name="IPersistStream.IsDirty"]/*' />
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.Error)]
    HRESULT IsDirty();

    /// <include file='IPersistStream.xml' path='doc/member[@name="IPersistStream.Load"]/*' />
    void Load(global::Windows.Win32.System.Com.IStream pStm);

    /// <include file='IPersistStream.xml' path='doc/member[@name="IPersistStream.Save"]/*' />
    void Save(global::Windows.Win32.System.Com.IStream pStm, BOOL fClearDirty);

    /// <include file='IPersistStream.xml' path='doc/member[@name="IPersistStream.GetSizeMax"]/*' />
    void GetSizeMax(out ulong pcbSize);
}
