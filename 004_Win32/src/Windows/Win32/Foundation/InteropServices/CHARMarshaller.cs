/*
 * Lets source-generated interop pass CHAR as a raw sbyte in any marshal mode, reading Value out or
 * wrapping it back.
 */
using System.Runtime.InteropServices.Marshalling;

namespace Windows.Win32.Foundation.InteropServices;

// Marshaller for CHAR
#pragma warning disable
[CustomMarshaller(typeof(CHAR), MarshalMode.Default, typeof(CHARMarshaller))]
public static class CHARMarshaller
{
    public static sbyte ConvertToUnmanaged(CHAR managed) => managed.Value;

    public static CHAR ConvertToManaged(sbyte unmanaged) => new CHAR(unmanaged);
}
