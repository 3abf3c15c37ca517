/*
 * Lets source-generated interop pass HANDLE as an untyped void pointer in both directions through
 * the Default marshal mode.
 */
namespace Windows.Win32.Foundation.InteropServices;

/// <summary>
/// HANDLEMarshaller
/// </summary>
[global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.Foundation.HANDLE), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.Foundation.InteropServices.HANDLEMarshaller))]
public static class HANDLEMarshaller
{
    public static unsafe void* ConvertToUnmanaged(global::Windows.Win32.Foundation.HANDLE managed)
    {
        // Only the pointer value is copied, so the handle is neither duplicated nor closed here.
        return managed.Value;
    }

    public static unsafe global::Windows.Win32.Foundation.HANDLE ConvertToManaged(void* unmanaged)
    {
        // Wraps the native pointer as is, so ownership of the handle stays with the caller.
        return new global::Windows.Win32.Foundation.HANDLE(unmanaged);
    }
}
