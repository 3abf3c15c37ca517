/*
 * Exposes the interface ID and a pointer to IDynamicComInterface's static vtable through the
 * static members of IIUnknownInterfaceType, which the COM wrappers read when publishing a managed
 * object.
 */
using System;
using System.Runtime.InteropServices.Marshalling;

internal unsafe class DynamicComInterfaceType
	: global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
	public static void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IDynamicComInterface.Vtable);
	public static Guid Iid { get; } = new global::System.Guid((global::System.ReadOnlySpan<byte>)new byte[] { 87, 96, 41, 162, 66, 234, 153, 64, 152, 59, 83, 159, 182, 80, 84, 38 });
}
