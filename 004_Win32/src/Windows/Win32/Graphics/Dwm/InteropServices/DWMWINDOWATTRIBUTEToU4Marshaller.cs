/*
 * Converts the DWMWINDOWATTRIBUTE enum to and from a 32-bit unsigned integer for source-generated
 * interop marshalling, in both call directions and for array elements. Each direction is a single
 * cast, so the class keeps no state and needs no call order.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.Marshalling;
using System.Numerics;

namespace Windows.Win32.Graphics.Dwm.InteropServices;
#nullable enable

/// <summary>
/// All six registrations name this same stateless class, so every listed mode shares one pair of
/// conversions.
/// </summary>
[CustomMarshaller(typeof(global::Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE), MarshalMode.ManagedToUnmanagedIn, typeof(global::Windows.Win32.Graphics.Dwm.InteropServices.DWMWINDOWATTRIBUTEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE), MarshalMode.ManagedToUnmanagedOut, typeof(global::Windows.Win32.Graphics.Dwm.InteropServices.DWMWINDOWATTRIBUTEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE), MarshalMode.UnmanagedToManagedIn, typeof(global::Windows.Win32.Graphics.Dwm.InteropServices.DWMWINDOWATTRIBUTEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE), MarshalMode.UnmanagedToManagedOut, typeof(global::Windows.Win32.Graphics.Dwm.InteropServices.DWMWINDOWATTRIBUTEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE), MarshalMode.ElementIn, typeof(global::Windows.Win32.Graphics.Dwm.InteropServices.DWMWINDOWATTRIBUTEToU4Marshaller))]
[CustomMarshaller(typeof(global::Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE), MarshalMode.ElementOut, typeof(global::Windows.Win32.Graphics.Dwm.InteropServices.DWMWINDOWATTRIBUTEToU4Marshaller))]
public static class DWMWINDOWATTRIBUTEToU4Marshaller
{
	/// <summary>
	/// The cast does no range check, so an unlisted native value such as 99 arrives as an undefined
	/// enum value.
	/// </summary>
	public static DWMWINDOWATTRIBUTE ConvertToManaged(uint @unmanaged) => (DWMWINDOWATTRIBUTE)@unmanaged;

	public static uint ConvertToUnmanaged(DWMWINDOWATTRIBUTE @managed) => (uint)@managed;

	/// <summary>
	/// Left empty because ConvertToUnmanaged allocates nothing that would need releasing.
	/// </summary>
	public static void Free(uint @unmanaged)
	{
	}
}
