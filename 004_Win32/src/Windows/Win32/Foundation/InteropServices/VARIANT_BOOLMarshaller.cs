/*
 * Lets source-generated interop pass VARIANT_BOOL as a raw short in any marshal mode.
 */
using System.Runtime.InteropServices.Marshalling;

namespace Windows.Win32.Foundation.InteropServices;

// Marshaller for VARIANT_BOOL
#pragma warning disable
[CustomMarshaller(typeof(VARIANT_BOOL), MarshalMode.Default, typeof(VARIANT_BOOLMarshaller))]
public static class VARIANT_BOOLMarshaller
{
    public static short ConvertToUnmanaged(VARIANT_BOOL managed) => managed.Value;

    /// <summary>
    /// The short is stored as is, so a native 1 stays 1 rather than becoming VARIANT_TRUE (-1); it
    /// still converts to bool true.
    /// </summary>
    public static VARIANT_BOOL ConvertToManaged(short unmanaged) => new VARIANT_BOOL(unmanaged);
}
