/*
 * Lets source-generated interop pass PWSTR as a raw char pointer in every direction, unlike
 * Utf16StringMarshaller, which its inheritdoc names.
 */
namespace Windows.Win32.Foundation.InteropServices;

/// <summary>
/// PWSTRMarshaller
/// </summary>
[global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.Foundation.PWSTR), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.Foundation.InteropServices.PWSTRMarshaller))]
public static class PWSTRMarshaller
{
    /// <inheritdoc cref="global::System.Runtime.InteropServices.Marshalling.Utf16StringMarshaller.ConvertToUnmanaged" />
    public static unsafe char* ConvertToUnmanaged(global::Windows.Win32.Foundation.PWSTR managed)
    {
        // Only the pointer is copied: no string is created or allocated here, and the class has no
        // Free step, so the caller keeps ownership of the buffer.
        return managed.Value;
    }

    /// <inheritdoc cref="global::System.Runtime.InteropServices.Marshalling.Utf16StringMarshaller.ConvertToManaged" />
    public static unsafe global::Windows.Win32.Foundation.PWSTR ConvertToManaged(char* unmanaged)
    {
        // Wraps the native pointer without copying its UTF-16 characters, so the buffer must stay
        // alive while the PWSTR is used.
        return new global::Windows.Win32.Foundation.PWSTR(unmanaged);
    }
}
