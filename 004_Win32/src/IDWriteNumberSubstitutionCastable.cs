/// <summary>
/// Lets an object that implements IDynamicInterfaceCastable expose IDWriteNumberSubstitution at
/// runtime, with a static IDWriteNumberSubstitutionVtable field whose address stays fixed.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IDWriteNumberSubstitutionCastable
    : global::Windows.Win32.Graphics.DirectWrite.IDWriteNumberSubstitution
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly global::IDWriteNumberSubstitutionVtable Vtable;
}
