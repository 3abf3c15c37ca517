using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.CodeDom.Compiler;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dxgi;
using Windows.Win32.Graphics.Imaging;
using Windows.Win32.Graphics.DirectWrite;
using Windows.Win32.Graphics.Direct2D.Common;
using Win32 = Windows.Win32;

namespace Windows.Win32.Graphics.Direct2D;

[Guid("06152247-6F50-465A-9245-118BFD3B6007")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1Factory_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* ppvObject2 = default(void*);
        try
        {
            global::System.Guid iID_Guid = typeof(T).GUID;
            HRESULT result = QueryInterface(&iID_Guid, &ppvObject2);
            ppvObject = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.ConvertToManaged(ppvObject2);
            return result;
        }
        finally
        {
            global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.Free(ppvObject2);
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateRectangleGeometry(in D2D_RECT_F rectangle, out ID2D1RectangleGeometry_unmanaged* rectangleGeometry)
    {
        fixed (D2D_RECT_F* rectangle2 = &rectangle)
        {
            CreateRectangleGeometry(rectangle2, out rectangleGeometry);
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateRoundedRectangleGeometry(in D2D1_ROUNDED_RECT roundedRectangle, out ID2D1RoundedRectangleGeometry_unmanaged* roundedRectangleGeometry)
    {
        fixed (D2D1_ROUNDED_RECT* roundedRectangle2 = &roundedRectangle)
        {
            CreateRoundedRectangleGeometry(roundedRectangle2, out roundedRectangleGeometry);
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateEllipseGeometry(in D2D1_ELLIPSE ellipse, out ID2D1EllipseGeometry_unmanaged* ellipseGeometry)
    {
        fixed (D2D1_ELLIPSE* ellipse2 = &ellipse)
        {
            CreateEllipseGeometry(ellipse2, out ellipseGeometry);
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateTransformedGeometry(ID2D1Geometry_unmanaged* sourceGeometry, in D2D_MATRIX_3X2_F transform, out ID2D1TransformedGeometry_unmanaged* transformedGeometry)
    {
        fixed (D2D_MATRIX_3X2_F* transform2 = &transform)
        {
            CreateTransformedGeometry(sourceGeometry, transform2, out transformedGeometry);
        }
    }

    public void CreateStrokeStyle(in D2D1_STROKE_STYLE_PROPERTIES strokeStyleProperties, [Optional] ReadOnlySpan<float> dashes, out ID2D1StrokeStyle_unmanaged* strokeStyle)
    {
        fixed (float* dashes2 = &dashes.GetPinnableReference())
        {
            fixed (D2D1_STROKE_STYLE_PROPERTIES* strokeStyleProperties2 = &strokeStyleProperties)
            {
                CreateStrokeStyle(strokeStyleProperties2, dashes2, (uint)dashes.Length, out strokeStyle);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateWicBitmapRenderTarget(IWICBitmap_unmanaged* target, in D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties, out ID2D1RenderTarget_unmanaged* renderTarget)
    {
        fixed (D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties2 = &renderTargetProperties)
        {
            CreateWicBitmapRenderTarget(target, renderTargetProperties2, out renderTarget);
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateHwndRenderTarget(in D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties, in D2D1_HWND_RENDER_TARGET_PROPERTIES hwndRenderTargetProperties, out ID2D1HwndRenderTarget_unmanaged* hwndRenderTarget)
    {
        fixed (D2D1_HWND_RENDER_TARGET_PROPERTIES* hwndRenderTargetProperties2 = &hwndRenderTargetProperties)
        {
            fixed (D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties2 = &renderTargetProperties)
            {
                CreateHwndRenderTarget(renderTargetProperties2, hwndRenderTargetProperties2, out hwndRenderTarget);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateDxgiSurfaceRenderTarget(IDXGISurface_unmanaged* dxgiSurface, in D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties, out ID2D1RenderTarget_unmanaged* renderTarget)
    {
        fixed (D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties2 = &renderTargetProperties)
        {
            CreateDxgiSurfaceRenderTarget(dxgiSurface, renderTargetProperties2, out renderTarget);
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateDCRenderTarget(in D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties, out ID2D1DCRenderTarget_unmanaged* dcRenderTarget)
    {
        fixed (D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties2 = &renderTargetProperties)
        {
            CreateDCRenderTarget(renderTargetProperties2, out dcRenderTarget);
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x06152247, 0x6F50, 0x465A, 0x92, 0x45, 0x11, 0x8B, 0xFD, 0x3B, 0x60, 0x07);

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, HRESULT> ReloadSystemMetrics_4;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, float*, float*, void> GetDesktopDpi_5;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, D2D_RECT_F*, ID2D1RectangleGeometry_unmanaged**, HRESULT> CreateRectangleGeometry_6;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, D2D1_ROUNDED_RECT*, ID2D1RoundedRectangleGeometry_unmanaged**, HRESULT> CreateRoundedRectangleGeometry_7;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, D2D1_ELLIPSE*, ID2D1EllipseGeometry_unmanaged**, HRESULT> CreateEllipseGeometry_8;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, D2D1_FILL_MODE, ID2D1Geometry_unmanaged*, uint, ID2D1GeometryGroup_unmanaged**, HRESULT> CreateGeometryGroup_9;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, ID2D1Geometry_unmanaged*, D2D_MATRIX_3X2_F*, ID2D1TransformedGeometry_unmanaged**, HRESULT> CreateTransformedGeometry_10;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, ID2D1PathGeometry_unmanaged**, HRESULT> CreatePathGeometry_11;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, D2D1_STROKE_STYLE_PROPERTIES*, float*, uint, ID2D1StrokeStyle_unmanaged**, HRESULT> CreateStrokeStyle_12;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, D2D1_DRAWING_STATE_DESCRIPTION*, IDWriteRenderingParams_unmanaged*, ID2D1DrawingStateBlock_unmanaged**, HRESULT> CreateDrawingStateBlock_13;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, IWICBitmap_unmanaged*, D2D1_RENDER_TARGET_PROPERTIES*, ID2D1RenderTarget_unmanaged**, HRESULT> CreateWicBitmapRenderTarget_14;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, D2D1_RENDER_TARGET_PROPERTIES*, D2D1_HWND_RENDER_TARGET_PROPERTIES*, ID2D1HwndRenderTarget_unmanaged**, HRESULT> CreateHwndRenderTarget_15;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, IDXGISurface_unmanaged*, D2D1_RENDER_TARGET_PROPERTIES*, ID2D1RenderTarget_unmanaged**, HRESULT> CreateDxgiSurfaceRenderTarget_16;
        internal delegate* unmanaged[Stdcall]<ID2D1Factory_unmanaged*, D2D1_RENDER_TARGET_PROPERTIES*, ID2D1DCRenderTarget_unmanaged**, HRESULT> CreateDCRenderTarget_17;
    }
}
