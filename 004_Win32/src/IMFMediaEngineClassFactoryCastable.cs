/// <summary>
/// Lets an object that implements IDynamicInterfaceCastable expose IMFMediaEngineClassFactory at
/// runtime, with a static CallbackVtable field whose address stays fixed.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IMFMediaEngineClassFactoryCastable
    : global::Windows.Win32.Media.MediaFoundation.IMFMediaEngineClassFactory
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly global::CallbackVtable Vtable;
}
