/*
 * Lets source-generated interop pass HWND as an untyped void pointer in both directions through
 * the Default marshal mode.
 */
namespace Windows.Win32.Foundation.InteropServices;

/// <summary>
/// HWNDMarshaller
/// </summary>
[global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.Foundation.HWND), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.Foundation.InteropServices.HWNDMarshaller))]
public static class HWNDMarshaller
{
    public static unsafe void* ConvertToUnmanaged(global::Windows.Win32.Foundation.HWND managed)
    {
        // Copies the window handle value only; the window itself is not touched.
        return managed.Value;
    }

    public static unsafe global::Windows.Win32.Foundation.HWND ConvertToManaged(void* unmanaged)
    {
        // Wraps the native pointer through the HWND constructor, with no check that the window
        // exists.
        return new global::Windows.Win32.Foundation.HWND(unmanaged);
    }
}
