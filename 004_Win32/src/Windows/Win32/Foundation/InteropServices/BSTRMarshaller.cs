/*
 * Lets source-generated interop pass BSTR as a raw char pointer in every direction, unlike
 * BStrStringMarshaller, which its inheritdoc names.
 */
namespace Windows.Win32.Foundation.InteropServices;

/// <summary>
/// BSTRMarshaller
/// </summary>
[global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.Foundation.BSTR), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.Foundation.InteropServices.BSTRMarshaller))]
public static class BSTRMarshaller
{
    /// <inheritdoc cref="global::System.Runtime.InteropServices.Marshalling.BStrStringMarshaller.ConvertToUnmanaged" />
    public static unsafe char* ConvertToUnmanaged(global::Windows.Win32.Foundation.BSTR managed)
    {
        // Only the pointer is copied, and the class has no Free step, so whoever produced the BSTR
        // still owns it and must release it.
        return managed.Value;
    }

    /// <inheritdoc cref="global::System.Runtime.InteropServices.Marshalling.BStrStringMarshaller.ConvertToManaged" />
    public static unsafe global::Windows.Win32.Foundation.BSTR ConvertToManaged(char* unmanaged)
    {
        // Wraps the native pointer without copying its characters, so the native string must stay
        // alive while the BSTR is in use.
        return new global::Windows.Win32.Foundation.BSTR(unmanaged);
    }
}
