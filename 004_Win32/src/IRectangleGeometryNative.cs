/// <summary>
/// Lets native code call the one ID2D1RectangleGeometry method this interface exposes as an
/// unmanaged entry point, ABI_GetRect. The inherited ID2D1Resource and ID2D1Geometry members get
/// explicit bodies that throw UnreachableException. Those bodies satisfy the interface so it can
/// act as a DynamicInterfaceCastable implementation. The pinned Vtable is the table
/// RectangleGeometryMarshaller hands out.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IRectangleGeometryNative : global::Windows.Win32.Graphics.Direct2D.ID2D1RectangleGeometry
{
    /// <summary>
    /// Pinned with FixedAddressValueType so the address taken by RectangleGeometryMarshaller
    /// through Unsafe.AsPointer stays valid for the life of the process.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly RectangleGeometryVtable Vtable;
    /// <summary>
    /// Reaching this body through the cast implementation throws UnreachableException instead of
    /// producing a factory.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    /// <summary>
    /// This and the inherited ID2D1Geometry members below all share the same body. Each one throws
    /// UnreachableException, so a managed call routed here fails loudly and never returns default
    /// values.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.GetBounds(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* bounds)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.GetWidenedBounds(float strokeWidth, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* bounds)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.StrokeContainsPoint(global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F point, float strokeWidth, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Foundation.BOOL* contains)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.FillContainsPoint(global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F point, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Foundation.BOOL* contains)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.CompareWithGeometry(global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry inputGeometry, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.D2D1_GEOMETRY_RELATION* relation)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Simplify(global::Windows.Win32.Graphics.Direct2D.D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Tessellate(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink tessellationSink)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.CombineWithGeometry(global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry inputGeometry, global::Windows.Win32.Graphics.Direct2D.D2D1_COMBINE_MODE combineMode, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Outline(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    /// <summary>
    /// The out parameter is never assigned, which the language allows here only because the body
    /// always throws.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.ComputeArea(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, out float area)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.ComputeLength(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, out float length)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.ComputePointAtLength(float length, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F* point, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F* unitTangentVector)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Widen(float strokeWidth, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
    {
        throw new global::System.Diagnostics.UnreachableException();
    }

    /// <summary>
    /// Returns void, not an HRESULT, so the native caller gets no status code from this entry
    /// point. Success and failure look the same from the native side. The rectangle pointer belongs
    /// to the caller and is filled in place.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static void ABI_GetRect(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect)
    {
        try
        {
            // The instance is typed as ID2D1RectangleGeometry, not ID2D1Geometry, because GetRect
            // exists only on the derived interface.
            global::Windows.Win32.Graphics.Direct2D.ID2D1RectangleGeometry @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RectangleGeometry>(__this_native);
            @this.GetRect(rect);
        }
        catch (global::System.Exception e)
        {
            // With no return slot to carry an HRESULT, the exception goes to
            // ExceptionAsVoidMarshaller. That keeps it from crossing into native code, which an
            // UnmanagedCallersOnly method must not allow.
            global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(e);
        }
    }
}
