/*
 * COM interop source: AdviseSink registers a sink and returns a cookie, which UnadviseSink takes
 * to remove it.
 */
using System;
using System.Runtime.InteropServices;

namespace RenriVel.Common.UI.Forms
{
	[Guid("4EA48A35-60AE-446F-8FD6-E6A8D82459F7")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ITfSource
	{
		void AdviseSink(ref Guid riid, [MarshalAs(UnmanagedType.Interface)] object obj, out int cookie);

		void UnadviseSink(int cookie);
	}
}
