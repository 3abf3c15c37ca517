/// <summary>
/// Lets an object that implements IDynamicInterfaceCastable expose ID2D1Resource at runtime, with a
/// static ID2D1ResourceVtable field whose address stays fixed.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface ID2D1ResourceCastable
    : global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly global::ID2D1ResourceVtable Vtable;
}
