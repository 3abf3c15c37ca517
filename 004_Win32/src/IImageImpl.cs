/*
 * Supplies a COM vtable for managed ID2D1Image objects. A static constructor fills the start of
 * Vtable from the ID2D1Resource vtable that the default strategy finds, and ImageComType gives the
 * interface ID and Vtable's fixed address to the COM wrappers.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

[DynamicInterfaceCastableImplementation]
internal unsafe interface IImageImpl
	:
		global::Windows.Win32.Graphics.Direct2D.ID2D1Image,
		global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	static readonly ImageVtable Vtable;
	void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory)
		=> throw new UnreachableException();
	static unsafe IImageImpl()
	{
		// Copies four pointer-sized slots, the three IUnknown methods plus GetFactory; in a 64-bit
		// process that is 4 × 8 = 32 bytes. Reading Vtable through ImageComType runs this
		// constructor first.
		NativeMemory.Copy(global::System.Runtime.InteropServices.Marshalling.StrategyBasedComWrappers.DefaultIUnknownInterfaceDetailsStrategy.GetIUnknownDerivedDetails(typeof(global::Windows.Win32.Graphics.Direct2D.ID2D1Resource).TypeHandle).ManagedVirtualMethodTable, global::System.Runtime.CompilerServices.Unsafe.AsPointer(in Vtable), (nuint)(sizeof(void*) * 4));
	}
}
internal unsafe class ImageComType
	: global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
	public static void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IImageImpl.Vtable);
	public static Guid Iid { get; } = new global::System.Guid((global::System.ReadOnlySpan<byte>)new byte[] { 117, 159, 1, 101, 162, 141, 124, 73, 179, 44, 223, 163, 78, 72, 237, 230 });
}
