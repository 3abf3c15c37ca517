/*
 * Satisfies IIUnknownInterfaceType with this IID and a pointer to IShellFolderNative's fixed
 * static Vtable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.Marshalling;

internal class UnknownComCallableMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IShellFolderNative.Vtable);

    /// <inheritdoc cref="Guid" />
    public static Guid Iid { get; } = new(0x000214E6, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);
}
