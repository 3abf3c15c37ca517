/*
 * Lets source-generated interop pass BOOL as a plain int in every marshal mode, because Default
 * mode covers both directions.
 */
namespace Windows.Win32.Foundation.InteropServices;

/// <summary>
/// BOOLMarshaller
/// </summary>
[global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.Foundation.BOOL), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.Foundation.InteropServices.BOOLMarshaller))]
public static class BOOLMarshaller
{
    public static int ConvertToUnmanaged(global::Windows.Win32.Foundation.BOOL managed)
    {
        // The wrapped int is passed unchanged, so no value is mapped to 0 or 1.
        return managed.Value;
    }

    public static global::Windows.Win32.Foundation.BOOL ConvertToManaged(int unmanaged)
    {
        // Wraps the native int through the BOOL constructor, with no check on its value.
        return new global::Windows.Win32.Foundation.BOOL(unmanaged);
    }
}
