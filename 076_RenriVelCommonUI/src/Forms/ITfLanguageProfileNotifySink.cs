/*
 * COM interop sink for input-language changes; IUnknown-based, so method order fixes the vtable
 * slots.
 */
using System;
using System.Runtime.InteropServices;

namespace RenriVel.Common.UI.Forms
{
	[Guid("43C9FE15-F494-4C17-9DE2-B8A4AC350AA8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ITfLanguageProfileNotifySink
	{
		void OnLanguageChange(short langid, [MarshalAs(UnmanagedType.Bool)] out bool bAccept);

		void OnLanguageChanged();
	}
}
