/// <summary>
/// Supplies an interface identifier and a pointer to IOpaqueImplementation's Vtable, so objects can
/// be exposed to native code under that IID using that method table.
/// </summary>
internal class OpaqueInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in IOpaqueImplementation.Vtable));
    public static global::System.Guid Iid { get; } = new global::System.Guid(new global::System.ReadOnlySpan<byte>(new byte[] { 254, 101, 72, 109, 184, 10, 145, 77, 143, 98, 93, 214, 190, 52, 163, 224 }));
}
