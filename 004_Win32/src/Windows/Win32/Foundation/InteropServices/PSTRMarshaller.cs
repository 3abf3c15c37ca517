/*
 * Lets source-generated interop pass PSTR as a raw byte pointer in every direction, unlike
 * AnsiStringMarshaller, which its inheritdoc names.
 */
namespace Windows.Win32.Foundation.InteropServices;

/// <summary>
/// PSTRMarshaller
/// </summary>
[global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.Foundation.PSTR), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.Foundation.InteropServices.PSTRMarshaller))]
public static class PSTRMarshaller
{
    /// <inheritdoc cref="global::System.Runtime.InteropServices.Marshalling.AnsiStringMarshaller.ConvertToUnmanaged" />
    public static unsafe byte* ConvertToUnmanaged(global::Windows.Win32.Foundation.PSTR managed)
    {
        // Only the pointer is copied: no ANSI conversion or allocation happens here, and the class
        // has no Free step, so the caller keeps ownership.
        return managed.Value;
    }

    /// <inheritdoc cref="global::System.Runtime.InteropServices.Marshalling.AnsiStringMarshaller.ConvertToManaged" />
    public static unsafe global::Windows.Win32.Foundation.PSTR ConvertToManaged(byte* unmanaged)
    {
        // Wraps the native pointer without copying its bytes, so the buffer must outlive the PSTR.
        return new global::Windows.Win32.Foundation.PSTR(unmanaged);
    }
}
