/// <summary>
/// Gives ComWrappers the address of IRoundedRectangleGeometryImpl's pinned method table, and an
/// interface ID built once from a fixed 16-byte array.
/// </summary>
internal class InterfaceMarshaller : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IRoundedRectangleGeometryImpl.Vtable);

    public static global::System.Guid Iid { get; } = new global::System.Guid(global::System.MemoryExtensions.AsSpan(new byte[] { 163, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 }));
}
