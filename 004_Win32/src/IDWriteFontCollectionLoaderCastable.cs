/// <summary>
/// Lets an object that implements IDynamicInterfaceCastable expose IDWriteFontCollectionLoader at
/// runtime, with a static AlternateVtable field whose address stays fixed.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IDWriteFontCollectionLoaderCastable
    : global::Windows.Win32.Graphics.DirectWrite.IDWriteFontCollectionLoader
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly global::AlternateVtable Vtable;
}
