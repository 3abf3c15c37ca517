/*
 * Lets source-generated interop pass COLORREF as its plain uint in both directions through the
 * Default marshal mode.
 */
namespace Windows.Win32.Foundation.InteropServices;

/// <summary>
/// COLORREFMarshaller
/// </summary>
[global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.Foundation.COLORREF), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.Foundation.InteropServices.COLORREFMarshaller))]
public static class COLORREFMarshaller
{
    public static uint ConvertToUnmanaged(global::Windows.Win32.Foundation.COLORREF managed)
    {
        // The bits are copied unchanged, so no channel is reordered or masked here.
        return managed.Value;
    }

    public static global::Windows.Win32.Foundation.COLORREF ConvertToManaged(uint unmanaged)
    {
        // Rebuilds COLORREF from the uint through its constructor, doing no check on the value.
        return new global::Windows.Win32.Foundation.COLORREF(unmanaged);
    }
}
