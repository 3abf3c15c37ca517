/*
 * Exposes the Direct2D factory interface to native callers. FactoryInterfaceType reports an IID
 * and a pointer to IFactoryImplementation's fixed-address Vtable. Native code calls
 * ABI_ReloadSystemMetrics, which gets back the managed factory, calls ReloadSystemMetrics, and
 * returns 0 or the exception's HRESULT.
 */
using static System.Runtime.InteropServices.ComWrappers;

internal class FactoryInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    /// <summary>
    /// Unsafe.AsRef removes the readonly part of the in reference so that Unsafe.AsPointer can take
    /// its address. The address stays valid only because the field is marked FixedAddressValueType.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in IFactoryImplementation.Vtable));
    /// <summary>
    /// Guid's ReadOnlySpan&lt;byte&gt; constructor needs exactly 16 bytes; any other length throws.
    /// This value is how the COM interop layer identifies the interface.
    /// </summary>
    public static global::System.Guid Iid { get; } = new global::System.Guid(new global::System.ReadOnlySpan<byte>(new byte[] { 71, 34, 21, 6, 80, 111, 90, 70, 146, 69, 17, 139, 253, 59, 96, 7 }));
}

[System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal interface IFactoryImplementation : global::Windows.Win32.Graphics.Direct2D.ID2D1Factory
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly FactoryVtable Vtable;
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe int ABI_ReloadSystemMetrics(ComInterfaceDispatch* __this_native)
    {
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            ref int __result )
        {
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Factory>(__this_native);
            __this.ReloadSystemMetrics();
        }
        // The body only calls ReloadSystemMetrics and never assigns this, so 0 is returned unless
        // the catch replaces it.
        int __result = 0;
        try
        {

                ABI_MethodBody(__this_native,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
}
