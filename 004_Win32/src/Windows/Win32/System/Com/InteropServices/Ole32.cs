using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32.System.Com.InteropServices;

#region STGCToU4Marshaller

/// <include file='Marshaller/STGCToU4Marshaller.xml' path='doc/ManagedToUnmanagedIn/member[@name="T:System.Runtime.InteropServices.Marshalling.STGCToU4Marshaller"]/*' />
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STGC), MarshalMode.ManagedToUnmanagedIn, typeof(STGCToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STGC), MarshalMode.ManagedToUnmanagedOut, typeof(STGCToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STGC), MarshalMode.UnmanagedToManagedIn, typeof(STGCToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STGC), MarshalMode.UnmanagedToManagedOut, typeof(STGCToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STGC), MarshalMode.ElementIn, typeof(STGCToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STGC), MarshalMode.ElementOut, typeof(STGCToU4Marshaller))]
public static class STGCToU4Marshaller
{
    /// <include file='Marshaller/STGCToU4Marshaller.xml' path='doc/ConvertToManaged/member[@name="M:System.Runtime.InteropServices.Marshalling.STGCToU4Marshaller.ConvertToManaged(System.UInt32)"]/*' />
    public static global::Windows.Win32.System.Com.STGC ConvertToManaged(uint unmanaged) => (global::Windows.Win32.System.Com.STGC)unmanaged;

    /// <include file='Marshaller/STGCToU4Marshaller.xml' path='doc/ConvertToUnmanaged/member[@name="M:System.Runtime.InteropServices.Marshalling.STGCToU4Marshaller.ConvertToUnmanaged(Windows.Win32.System.Com.STGC)"]/*' />
    public static uint ConvertToUnmanaged(global::Windows.Win32.System.Com.STGC managed) => (uint)managed;

    /// <include file='Marshaller/STGCToU4Marshaller.xml' path='doc/Free/member[@name="M:System.Runtime.InteropServices.Marshalling.STGCToU4Marshaller.Free(System.UInt32)"]/*' />
    public static void Free(uint unmanaged) { }
}
#endregion

#region LOCKTYPEToU4Marshaller

/// <include file='Marshaller/LOCKTYPEToU4Marshaller.xml' path='doc/ManagedToUnmanagedIn/member[@name="T:System.Runtime.InteropServices.Marshalling.LOCKTYPEToU4Marshaller"]/*' />
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.LOCKTYPE), MarshalMode.ManagedToUnmanagedIn, typeof(LOCKTYPEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.LOCKTYPE), MarshalMode.ManagedToUnmanagedOut, typeof(LOCKTYPEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.LOCKTYPE), MarshalMode.UnmanagedToManagedIn, typeof(LOCKTYPEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.LOCKTYPE), MarshalMode.UnmanagedToManagedOut, typeof(LOCKTYPEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.LOCKTYPE), MarshalMode.ElementIn, typeof(LOCKTYPEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.LOCKTYPE), MarshalMode.ElementOut, typeof(LOCKTYPEToU4Marshaller))]
public static class LOCKTYPEToU4Marshaller
{
    /// <include file='Marshaller/LOCKTYPEToU4Marshaller.xml' path='doc/ConvertToManaged/member[@name="M:System.Runtime.InteropServices.Marshalling.LOCKTYPEToU4Marshaller.ConvertToManaged(System.UInt32)"]/*' />
    public static global::Windows.Win32.System.Com.LOCKTYPE ConvertToManaged(uint unmanaged) => (global::Windows.Win32.System.Com.LOCKTYPE)unmanaged;

    /// <include file='Marshaller/LOCKTYPEToU4Marshaller.xml' path='doc/ConvertToUnmanaged/member[@name="M:System.Runtime.InteropServices.Marshalling.LOCKTYPEToU4Marshaller.ConvertToUnmanaged(Windows.Win32.System.Com.LOCKTYPE)"]/*' />
    public static uint ConvertToUnmanaged(global::Windows.Win32.System.Com.LOCKTYPE managed) => (uint)managed;

    /// <include file='Marshaller/LOCKTYPEToU4Marshaller.xml' path='doc/Free/member[@name="M:System.Runtime.InteropServices.Marshalling.LOCKTYPEToU4Marshaller.Free(System.UInt32)"]/*' />
    public static void Free(uint unmanaged) { }
}
#endregion

#region STATFLAGToU4Marshaller

/// <include file='Marshaller/STATFLAGToU4Marshaller.xml' path='doc/ManagedToUnmanagedIn/member[@name="T:System.Runtime.InteropServices.Marshalling.STATFLAGToU4Marshaller"]/*' />
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STATFLAG), MarshalMode.ManagedToUnmanagedIn, typeof(STATFLAGToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STATFLAG), MarshalMode.ManagedToUnmanagedOut, typeof(STATFLAGToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STATFLAG), MarshalMode.UnmanagedToManagedIn, typeof(STATFLAGToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STATFLAG), MarshalMode.UnmanagedToManagedOut, typeof(STATFLAGToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STATFLAG), MarshalMode.ElementIn, typeof(STATFLAGToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.System.Com.STATFLAG), MarshalMode.ElementOut, typeof(STATFLAGToU4Marshaller))]
public static class STATFLAGToU4Marshaller
{
    /// <include file='Marshaller/STATFLAGToU4Marshaller.xml' path='doc/ConvertToManaged/member[@name="M:System.Runtime.InteropServices.Marshalling.STATFLAGToU4Marshaller.ConvertToManaged(System.UInt32)"]/*' />
    public static global::Windows.Win32.System.Com.STATFLAG ConvertToManaged(uint unmanaged) => (global::Windows.Win32.System.Com.STATFLAG)unmanaged;

    /// <include file='Marshaller/STATFLAGToU4Marshaller.xml' path='doc/ConvertToUnmanaged/member[@name="M:System.Runtime.InteropServices.Marshalling.STATFLAGToU4Marshaller.ConvertToUnmanaged(Windows.Win32.System.Com.STATFLAG)"]/*' />
    public static uint ConvertToUnmanaged(global::Windows.Win32.System.Com.STATFLAG managed) => (uint)managed;

    /// <include file='Marshaller/STATFLAGToU4Marshaller.xml' path='doc/Free/member[@name="M:System.Runtime.InteropServices.Marshalling.STATFLAGToU4Marshaller.Free(System.UInt32)"]/*' />
    public static void Free(uint unmanaged) { }
}
#endregion
