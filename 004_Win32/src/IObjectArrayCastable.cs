/// <summary>
/// Lets an object that implements IDynamicInterfaceCastable expose IObjectArray at runtime, with a
/// static IObjectArrayVtable field whose address stays fixed.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IObjectArrayCastable
    : global::Windows.Win32.UI.Shell.Common.IObjectArray
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly global::IObjectArrayVtable Vtable;
}
