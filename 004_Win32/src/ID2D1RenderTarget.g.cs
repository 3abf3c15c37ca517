using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using static System.Runtime.InteropServices.ComWrappers;

[DynamicInterfaceCastableImplementation]
internal unsafe interface IRenderTargetExports : 
    global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget, 
    global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
    [FixedAddressValueType]
    public static readonly RenderTargetVTableData Vtable;
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory)"/>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory) => throw new System.Diagnostics.UnreachableException();
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawLine(global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, float, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_DrawLine(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F point0, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F point1, void* __brush_native, float strokeWidth, void* __strokeStyle_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle? __strokeStyle = default;
        try
        {
            __strokeStyle = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle>.ConvertToManaged(__strokeStyle_native));
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).DrawLine(point0, point1, __brush, strokeWidth, __strokeStyle);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawRectangle(global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F*, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, float, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_DrawRectangle(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect, void* __brush_native, float strokeWidth, void* __strokeStyle_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle? __strokeStyle = default;
        try
        {
            __strokeStyle = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle>.ConvertToManaged(__strokeStyle_native));
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).DrawRectangle(rect, __brush, strokeWidth, __strokeStyle);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillRectangle(global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F*, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_FillRectangle(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect, void* __brush_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        try
        {
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).FillRectangle(rect, __brush);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawRoundedRectangle(global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT*, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, float, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_DrawRoundedRectangle(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRect, void* __brush_native, float strokeWidth, void* __strokeStyle_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle? __strokeStyle = default;
        try
        {
            __strokeStyle = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle>.ConvertToManaged(__strokeStyle_native));
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).DrawRoundedRectangle(roundedRect, __brush, strokeWidth, __strokeStyle);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillRoundedRectangle(global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT*, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_FillRoundedRectangle(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRect, void* __brush_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        try
        {
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).FillRoundedRectangle(roundedRect, __brush);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawEllipse(global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE*, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, float, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_DrawEllipse(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse, void* __brush_native, float strokeWidth, void* __strokeStyle_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle? __strokeStyle = default;
        try
        {
            __strokeStyle = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle>.ConvertToManaged(__strokeStyle_native));
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).DrawEllipse(ellipse, __brush, strokeWidth, __strokeStyle);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillEllipse(global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE*, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_FillEllipse(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse, void* __brush_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        try
        {
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).FillEllipse(ellipse, __brush);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawGeometry(global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, float, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_DrawGeometry(ComInterfaceDispatch* __this_native, void* __geometry_native, void* __brush_native, float strokeWidth, void* __strokeStyle_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry? __geometry = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle? __strokeStyle = default;
        try
        {
            __strokeStyle = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle>.ConvertToManaged(__strokeStyle_native));
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            __geometry = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>.ConvertToManaged(__geometry_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).DrawGeometry(__geometry, __brush, strokeWidth, __strokeStyle);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillGeometry(global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_FillGeometry(ComInterfaceDispatch* __this_native, void* __geometry_native, void* __brush_native, void* __opacityBrush_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry? __geometry = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __opacityBrush = default;
        try
        {
            __opacityBrush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__opacityBrush_native));
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            __geometry = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry>.ConvertToManaged(__geometry_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).FillGeometry(__geometry, __brush, __opacityBrush);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillMesh(global::Windows.Win32.Graphics.Direct2D.ID2D1Mesh, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_FillMesh(ComInterfaceDispatch* __this_native, void* __mesh_native, void* __brush_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Mesh? __mesh = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        try
        {
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            __mesh = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Mesh>.ConvertToManaged(__mesh_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).FillMesh(__mesh, __brush);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillOpacityMask(global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, global::Windows.Win32.Graphics.Direct2D.D2D1_OPACITY_MASK_CONTENT, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F*, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_FillOpacityMask(ComInterfaceDispatch* __this_native, void* __opacityMask_native, void* __brush_native, global::Windows.Win32.Graphics.Direct2D.D2D1_OPACITY_MASK_CONTENT content, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* destinationRectangle, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* sourceRectangle)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap? __opacityMask = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __brush = default;
        try
        {
            __brush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__brush_native));
            __opacityMask = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>.ConvertToManaged(__opacityMask_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).FillOpacityMask(__opacityMask, __brush, content, destinationRectangle, sourceRectangle);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawBitmap(global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F*, float, global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_INTERPOLATION_MODE, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_DrawBitmap(ComInterfaceDispatch* __this_native, void* __bitmap_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* destinationRectangle, float opacity, global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_INTERPOLATION_MODE interpolationMode, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* sourceRectangle)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap? __bitmap = default;
        try
        {
            __bitmap = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>.ConvertToManaged(__bitmap_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).DrawBitmap(__bitmap, destinationRectangle, opacity, interpolationMode, sourceRectangle);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawText(global::Windows.Win32.Foundation.PCWSTR, uint, global::Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F*, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS, global::Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_DrawText(ComInterfaceDispatch* __this_native, global::Windows.Win32.Foundation.PCWSTR @string, uint stringLength, void* __textFormat_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* layoutRect, void* __defaultFillBrush_native, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS options, global::Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode)
    {
        global::Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat? __textFormat = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __defaultFillBrush = default;
        try
        {
            __defaultFillBrush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__defaultFillBrush_native));
            __textFormat = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat>.ConvertToManaged(__textFormat_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).DrawText(@string, stringLength, __textFormat, layoutRect, __defaultFillBrush, options, measuringMode);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawTextLayout(global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F, global::Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_DrawTextLayout(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F origin, void* __textLayout_native, void* __defaultFillBrush_native, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS options)
    {
        global::Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout? __textLayout = default;
        global::Windows.Win32.Graphics.Direct2D.ID2D1Brush? __defaultFillBrush = default;
        try
        {
            __defaultFillBrush = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>.ConvertToManaged(__defaultFillBrush_native));
            __textLayout = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout>.ConvertToManaged(__textLayout_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).DrawTextLayout(origin, __textLayout, __defaultFillBrush, options);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetTransform(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_SetTransform(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).SetTransform(transform);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetTransform(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_GetTransform(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).GetTransform(transform);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetAntialiasMode(global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_SetAntialiasMode(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE antialiasMode)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).SetAntialiasMode(antialiasMode);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetAntialiasMode()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE ABI_GetAntialiasMode(ComInterfaceDispatch* __this_native)
    {
        global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE __retVal = global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE.D2D1_ANTIALIAS_MODE_PER_PRIMITIVE;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).GetAntialiasMode();
        }
        catch (System.Exception ex)
        {
            __retVal = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE>.ConvertToUnmanaged(ex);
        }
        return __retVal;
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetTextAntialiasMode(global::Windows.Win32.Graphics.Direct2D.D2D1_TEXT_ANTIALIAS_MODE)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_SetTextAntialiasMode(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).SetTextAntialiasMode(textAntialiasMode);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetTextAntialiasMode()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static global::Windows.Win32.Graphics.Direct2D.D2D1_TEXT_ANTIALIAS_MODE ABI_GetTextAntialiasMode(ComInterfaceDispatch* __this_native)
    {
        global::Windows.Win32.Graphics.Direct2D.D2D1_TEXT_ANTIALIAS_MODE __retVal = global::Windows.Win32.Graphics.Direct2D.D2D1_TEXT_ANTIALIAS_MODE.D2D1_TEXT_ANTIALIAS_MODE_DEFAULT;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).GetTextAntialiasMode();
        }
        catch (System.Exception ex)
        {
            __retVal = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.D2D1_TEXT_ANTIALIAS_MODE>.ConvertToUnmanaged(ex);
        }
        return __retVal;
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetTextRenderingParams(global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_SetTextRenderingParams(ComInterfaceDispatch* __this_native, void* __textRenderingParams_native)
    {
        global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams? __textRenderingParams = default;
        try
        {
            __textRenderingParams = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams>.ConvertToManaged(__textRenderingParams_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).SetTextRenderingParams(__textRenderingParams);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetTags(ulong, ulong)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_SetTags(ComInterfaceDispatch* __this_native, ulong tag1, ulong tag2)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).SetTags(tag1, tag2);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetTags(ulong*, ulong*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_GetTags(ComInterfaceDispatch* __this_native, ulong* tag1, ulong* tag2)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).GetTags(tag1, tag2);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.PopLayer()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_PopLayer(ComInterfaceDispatch* __this_native)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).PopLayer();
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.Flush(ulong*, ulong*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_Flush(ComInterfaceDispatch* __this_native, ulong* tag1, ulong* tag2)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).Flush(tag1, tag2);
            return 0;
        }
        catch (System.Exception ex)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SaveDrawingState(global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_SaveDrawingState(ComInterfaceDispatch* __this_native, void* __drawingStateBlock_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock? __drawingStateBlock = default;
        try
        {
            __drawingStateBlock = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock>.ConvertToManaged(__drawingStateBlock_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).SaveDrawingState(__drawingStateBlock);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.RestoreDrawingState(global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_RestoreDrawingState(ComInterfaceDispatch* __this_native, void* __drawingStateBlock_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock? __drawingStateBlock = default;
        try
        {
            __drawingStateBlock = (ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock>.ConvertToManaged(__drawingStateBlock_native));
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).RestoreDrawingState(__drawingStateBlock);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.PushAxisAlignedClip(global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F*, global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_PushAxisAlignedClip(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* clipRect, global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE antialiasMode)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).PushAxisAlignedClip(clipRect, antialiasMode);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.PopAxisAlignedClip()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_PopAxisAlignedClip(ComInterfaceDispatch* __this_native)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).PopAxisAlignedClip();
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.Clear(global::Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_Clear(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F* clearColor)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).Clear(clearColor);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.BeginDraw()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_BeginDraw(ComInterfaceDispatch* __this_native)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).BeginDraw();
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.EndDraw(ulong*, ulong*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_EndDraw(ComInterfaceDispatch* __this_native, ulong* tag1, ulong* tag2)
    {
        try
        {
            return Unsafe.BitCast<global::Windows.Win32.Foundation.HRESULT, int>(ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).EndDraw(tag1, tag2));
        }
        catch (System.Exception ex)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetPixelFormat()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static global::Windows.Win32.Graphics.Direct2D.Common.D2D1_PIXEL_FORMAT ABI_GetPixelFormat(ComInterfaceDispatch* __this_native)
    {
        global::Windows.Win32.Graphics.Direct2D.Common.D2D1_PIXEL_FORMAT __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).GetPixelFormat();
        }
        catch (System.Exception ex)
        {
            __retVal = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.D2D1_PIXEL_FORMAT>.ConvertToUnmanaged(ex);
        }
        return __retVal;
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetDpi(float, float)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_SetDpi(ComInterfaceDispatch* __this_native, float dpiX, float dpiY)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).SetDpi(dpiX, dpiY);
        }
        catch (System.Exception ex)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(ex);
        }
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetSize()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F ABI_GetSize(ComInterfaceDispatch* __this_native)
    {
        global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).GetSize();
        }
        catch (System.Exception ex)
        {
            __retVal = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F>.ConvertToUnmanaged(ex);
        }
        return __retVal;
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetPixelSize()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U ABI_GetPixelSize(ComInterfaceDispatch* __this_native)
    {
        global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).GetPixelSize();
        }
        catch (System.Exception ex)
        {
            __retVal = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U>.ConvertToUnmanaged(ex);
        }
        return __retVal;
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetMaximumBitmapSize()"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static uint ABI_GetMaximumBitmapSize(ComInterfaceDispatch* __this_native)
    {
        uint __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).GetMaximumBitmapSize();
        }
        catch (System.Exception ex)
        {
            __retVal = ExceptionAsHResultMarshaller<uint>.ConvertToUnmanaged(ex);
        }
        return __retVal;
    }
    /// <inheritdoc cref="global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.IsSupported(global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES*)"/>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_IsSupported(ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties)
    {
        int __retVal = default;
        try
        {
            __retVal = global::Windows.Win32.Foundation.InteropServices.BOOLMarshaller.ConvertToUnmanaged(ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>(__this_native).IsSupported(renderTargetProperties));
        }
        catch (System.Exception ex)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(ex);
        }
        return __retVal;
    }
}
