/*
 * Lets source-generated interop pass HRESULT as its raw int in any marshal mode, reading Value out
 * or passing the int to the HRESULT constructor.
 */
using System.Runtime.InteropServices.Marshalling;

namespace Windows.Win32.Foundation.InteropServices;

// Marshaller for HRESULT
#pragma warning disable
[CustomMarshaller(typeof(HRESULT), MarshalMode.Default, typeof(HRESULTMarshaller))]
public static class HRESULTMarshaller
{
    public static int ConvertToUnmanaged(HRESULT managed) => managed.Value;

    public static HRESULT ConvertToManaged(int unmanaged) => new HRESULT(unmanaged);
}
