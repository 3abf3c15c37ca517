/// <summary>
/// Lets an object that implements IDynamicInterfaceCastable expose IDWriteFontFile at runtime, with
/// a static IDWriteFontFileVtable field whose address stays fixed.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IDWriteFontFileCastable
    : global::Windows.Win32.Graphics.DirectWrite.IDWriteFontFile
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly global::IDWriteFontFileVtable Vtable;
}
