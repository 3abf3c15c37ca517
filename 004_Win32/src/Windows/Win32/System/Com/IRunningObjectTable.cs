using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using System.Runtime.Versioning;

namespace Windows.Win32.System.Com;

/// <include file='IRunningObjectTable.xml' path='doc/member[@name="IRunningObjectTable"]/*' />
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[ComImport]
[Guid("00000010-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public partial interface IRunningObjectTable
{
    /// <include file='IRunningObjectTable.xml' path='doc/member[@name="IRunningObjectTable.Register"]/*' />
    void Register(ROT_FLAGS grfFlags, [MarshalAs(UnmanagedType.Interface)] object punkObject, IMoniker pmkObjectName, out uint pdwRegister);

    /// <include file='IRunningObjectTable.xml' path='doc/member[@name="IRunningObjectTable.Revoke"]/*' />
    void Revoke(uint dwRegister);

    /// <include file='IRunningObjectTable.xml' path='doc/member[@name="IRunningObjectTable.IsRunning"]/*' />
    void IsRunning(IMoniker pmkObjectName);

    /// <include file='IRunningObjectTable.xml' path='doc/member[@name="IRunningObjectTable.GetObject"]/*' />
    void GetObject(IMoniker pmkObjectName, [MarshalAs(UnmanagedType.Interface)] out object ppunkObject);

    /// <include file='IRunningObjectTable.xml' path='doc/member[@name="IRunningObjectTable.NoteChangeTime"]/*' />
    unsafe void NoteChangeTime(uint dwRegister, FILETIME* pfiletime);

    /// <include file='IRunningObjectTable.xml' path='doc/member[@name="IRunningObjectTable.GetTimeOfLastChange"]/*' />
    unsafe void GetTimeOfLastChange(IMoniker pmkObjectName, FILETIME* pfiletime);

    /// <include file='IRunningObjectTable.xml' path='doc/member[@name="IRunningObjectTable.EnumRunning"]/*' />
    void EnumRunning(out IEnumMoniker ppenumMoniker);
}
