/*
 * Declares a marshaller that pairs a static vtable address with an interface ID. It also declares
 * a castable vtable interface for the mesh, whose only member body stubs out the inherited
 * GetFactory.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.Direct2D;
using Windows.Win32.Graphics.Direct2D.Common;

internal class ResourceMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IRenderTargetVTable.Vtable);
    public static Guid Iid { get; } = new Guid(new byte[] { 149, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
[DynamicInterfaceCastableImplementation]
internal interface IMeshVtable : ID2D1Mesh
{
    /// <summary>
    /// Pinned with FixedAddressValueType so that a pointer to this struct stays valid for native
    /// callers.
    /// </summary>
    [FixedAddressValueType]
    public static readonly MeshVtableStruct Vtable;

    /// <summary>
    /// Calling GetFactory through this interface throws UnreachableException.
    /// </summary>
    void ID2D1Resource.GetFactory(out ID2D1Factory factory) => throw new UnreachableException();
}
