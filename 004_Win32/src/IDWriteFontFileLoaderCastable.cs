/// <summary>
/// Lets an object that implements IDynamicInterfaceCastable expose IDWriteFontFileLoader at
/// runtime, with a static IDWriteFontFileLoaderVtable field whose address stays fixed.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IDWriteFontFileLoaderCastable
    : global::Windows.Win32.Graphics.DirectWrite.IDWriteFontFileLoader
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly global::IDWriteFontFileLoaderVtable Vtable;
}
