/// <summary>
/// Lets native code call a managed ID2D1Geometry object. Each ABI_ method receives the COM this
/// pointer as a ComInterfaceDispatch and recovers the managed object with GetInstance. It then
/// turns any interface-pointer arguments into managed objects and forwards the call, passing raw
/// pointers through unchanged. It reports 0 on success, or the exception's HRESULT on failure. The
/// pinned Vtable field is the table whose address GeometryMarshaller hands out. As a
/// DynamicInterfaceCastable implementation, the interface also supplies a GetFactory body, which
/// throws if it is ever reached.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IGeometryNative : global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry
{
    /// <summary>
    /// FixedAddressValueType keeps this static struct at one address for the life of the process.
    /// That lets GeometryMarshaller return a raw pointer to it with Unsafe.AsPointer. Without the
    /// attribute, native code could be left holding an address the runtime no longer uses for this
    /// field.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly GeometryVtable Vtable;
    /// <summary>
    /// Satisfies the inherited ID2D1Resource member so the interface can serve as a dynamic cast
    /// implementation. Any managed call that lands here ends in UnreachableException, not a result.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    /// <summary>
    /// The pattern shared by every ABI_ method starts here. UnmanagedCallersOnly means managed code
    /// cannot call the method directly; native code reaches it through a function pointer.
    /// CallConvMemberFunction matches the calling convention for native member functions, where the
    /// object pointer comes first. The int result is an HRESULT, so all work sits inside try/catch.
    /// An exception must not cross back into native code from such a method.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_GetBounds(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* bounds)
    {
        // Starts at 0 but is assigned on both the success path and the catch path, so the initial
        // value is never what gets returned.
        int __retVal = default;
        try
        {
            // Maps the dispatch pointer that ComWrappers created back to the managed object it
            // wraps. The object is typed as ID2D1Geometry, so the call below dispatches to that
            // object's own implementation.
            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            // worldTransform and bounds stay raw pointers to the caller's memory. The managed
            // implementation writes the result rectangle straight into the native buffer, and no
            // copy-back step follows.
            @this.GetBounds(worldTransform, bounds);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        // On failure, the value is the exception's HResult. For example, an ArgumentException
        // carries 0x80070057, and the native caller receives exactly that number.
        return __retVal;
    }

    /// <summary>
    /// Same shape as ABI_GetBounds, plus a stroke style interface pointer that must be wrapped as a
    /// managed object before the call. The scalar stroke width and flattening tolerance arrive by
    /// value and are forwarded as-is.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_GetWidenedBounds(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, float strokeWidth, void* __strokeStyle_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* bounds)
    {
        // Declared outside the try so the variable already exists in the method's scope when the
        // catch runs. Nothing in the catch uses it.
        global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle = default;
        int __retVal = default;
        try
        {
            // The conversion happens inside the try. If wrapping the native stroke style fails,
            // that exception becomes the returned HRESULT, and GetWidenedBounds on the target is
            // never called.
            strokeStyle = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle>.ConvertToManaged(__strokeStyle_native);

            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// Forwards a hit test against the stroked outline. The point arrives by value as a
    /// D2D_POINT_2F; the stroke style pointer is wrapped first, as in ABI_GetWidenedBounds.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_StrokeContainsPoint(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F point, float strokeWidth, void* __strokeStyle_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Foundation.BOOL* contains)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle = default;
        int __retVal = default;
        try
        {
            strokeStyle = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle>.ConvertToManaged(__strokeStyle_native);

            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            // contains is a pointer to a Win32 BOOL in caller memory. The implementation writes
            // the answer there, while the return value only signals whether the call itself
            // succeeded.
            @this.StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// Needs no interface conversion because every argument is a value or a raw pointer, so only
    /// the this lookup can fail before the forwarded call.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_FillContainsPoint(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F point, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Foundation.BOOL* contains)
    {
        int __retVal = default;
        try
        {
            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.FillContainsPoint(point, worldTransform, flatteningTolerance, contains);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// Takes a second geometry as a native interface pointer. The relation result goes back through
    /// the D2D1_GEOMETRY_RELATION pointer, not through the return value.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_CompareWithGeometry(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, void* __inputGeometry_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.D2D1_GEOMETRY_RELATION* relation)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry inputGeometry = default;
        int __retVal = default;
        try
        {
            // The other geometry is wrapped as a managed ID2D1Geometry, so the target compares
            // against a managed view of it and never handles the raw pointer.
            inputGeometry = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>.ConvertToManaged(__inputGeometry_native);

            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// The output geometry goes to a caller-supplied sink. The sink pointer is wrapped as
    /// ID2D1SimplifiedGeometrySink, and the target writes into it rather than returning data.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_Simplify(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, void* __geometrySink_native)
    {
        global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink = default;
        int __retVal = default;
        try
        {
            geometrySink = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink>.ConvertToManaged(__geometrySink_native);

            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.Simplify(simplificationOption, worldTransform, flatteningTolerance, geometrySink);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// Like ABI_Simplify, output goes to a caller-supplied sink, here wrapped as
    /// ID2D1TessellationSink. ITessellationSinkNative is the matching entry point for sinks that
    /// are implemented in managed code.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_Tessellate(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, void* __tessellationSink_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink tessellationSink = default;
        int __retVal = default;
        try
        {
            tessellationSink = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink>.ConvertToManaged(__tessellationSink_native);

            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.Tessellate(worldTransform, flatteningTolerance, tessellationSink);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// Takes two interface pointers, the other geometry and the output sink, along with a combine
    /// mode enum passed by value.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_CombineWithGeometry(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, void* __inputGeometry_native, global::Windows.Win32.Graphics.Direct2D.D2D1_COMBINE_MODE combineMode, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, void* __geometrySink_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry inputGeometry = default;
        global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink = default;
        int __retVal = default;
        try
        {
            // The sink is converted before the input geometry, the reverse of their parameter
            // order. Both conversions finish before the target is called, so a failure in either
            // one returns its HRESULT and no combine takes place.
            geometrySink = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink>.ConvertToManaged(__geometrySink_native);

            inputGeometry = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>.ConvertToManaged(__inputGeometry_native);

            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.CombineWithGeometry(inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// Same single-sink shape as ABI_Simplify, minus the simplification option.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_Outline(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, void* __geometrySink_native)
    {
        global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink = default;
        int __retVal = default;
        try
        {
            geometrySink = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink>.ConvertToManaged(__geometrySink_native);

            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.Outline(worldTransform, flatteningTolerance, geometrySink);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// Has two output pointers, point and unitTangentVector, and both are forwarded untouched. The
    /// implementation fills them in place. The length argument arrives by value.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_ComputePointAtLength(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, float length, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F* point, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F* unitTangentVector)
    {
        int __retVal = default;
        try
        {
            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.ComputePointAtLength(length, worldTransform, flatteningTolerance, point, unitTangentVector);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }

    /// <summary>
    /// Combines the stroke style wrapping of ABI_GetWidenedBounds with the sink output of
    /// ABI_Outline.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_Widen(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, float strokeWidth, void* __strokeStyle_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, void* __geometrySink_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle = default;
        global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink = default;
        int __retVal = default;
        try
        {
            // As in ABI_CombineWithGeometry, the sink is wrapped before the earlier parameter, and
            // both conversions must succeed before the target runs.
            geometrySink = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink>.ConvertToManaged(__geometrySink_native);

            strokeStyle = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle>.ConvertToManaged(__strokeStyle_native);

            global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>(__this_native);
            @this.Widen(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }
}
