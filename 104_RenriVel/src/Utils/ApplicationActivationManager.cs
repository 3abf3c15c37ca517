using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenriVel.Utils
{
	/// <summary>
	/// The shell's application activation manager (COM, Windows 8 and later), used to open a
	/// page of the Windows settings app.
	/// </summary>
	[ComImport, Guid("2e941141-7f97-4756-ba1d-9decde894a3d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IApplicationActivationManager
	{
		void ActivateApplication([In, MarshalAs(UnmanagedType.LPWStr)] string appUserModelId, [In, MarshalAs(UnmanagedType.LPWStr)] string arguments, [In] ActivateOptions options, [Out] out uint processId);
	}

	[ComImport, Guid("45BA127D-10A8-46EA-8AB7-56EA9078943C")]
	internal class ApplicationActivationManager : IApplicationActivationManager
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern void ActivateApplication([In, MarshalAs(UnmanagedType.LPWStr)] string appUserModelId, [In, MarshalAs(UnmanagedType.LPWStr)] string arguments, [In] ActivateOptions options, [Out] out uint processId);
	}
}
