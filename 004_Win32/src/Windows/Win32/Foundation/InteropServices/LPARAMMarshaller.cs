/*
 * Lets source-generated interop pass LPARAM as nint in both directions, so its width follows the
 * process: 4 bytes in a 32-bit process and 8 in a 64-bit one.
 */
namespace Windows.Win32.Foundation.InteropServices;

/// <summary>
/// LPARAMMarshaller
/// </summary>
[global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.Foundation.LPARAM), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.Foundation.InteropServices.LPARAMMarshaller))]
public static class LPARAMMarshaller
{
    public static nint ConvertToUnmanaged(global::Windows.Win32.Foundation.LPARAM managed)
    {
        // The signed value is passed unchanged, so pointers and negative numbers both survive the
        // trip.
        return managed.Value;
    }

    public static global::Windows.Win32.Foundation.LPARAM ConvertToManaged(nint unmanaged)
    {
        // Rebuilds LPARAM from the native nint through its constructor.
        return new global::Windows.Win32.Foundation.LPARAM(unmanaged);
    }
}
