using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

/// <summary>Represents a collection of gradient stops for linear and radial gradient brushes.</summary>
[Guid("2CD906A7-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1GradientStopCollection_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T? ppvObject)
        where T : class
    {
        void* local_ppvObject = default;
        try
        {
            Guid riid = typeof(T).GUID;
            HRESULT __result = QueryInterface(&riid, &local_ppvObject);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(local_ppvObject);
            return __result;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(local_ppvObject);
        }
    }

    /// <inheritdoc cref="GetGradientStops(D2D1_GRADIENT_STOP*, uint)"/>
    public void GetGradientStops(Span<D2D1_GRADIENT_STOP> gradientStops)
    {
        fixed (D2D1_GRADIENT_STOP* lpgradientStops = &gradientStops.GetPinnableReference())
        {
            GetGradientStops(lpgradientStops, (uint)gradientStops.Length);
        }
    }

    /// <summary>The interface identifier (IID) for the interface.</summary>
    public static readonly Guid IID_Guid = new(0x2CD906A7, 0x12E2, 0x11DC, 159, 237, 0, 17, 67, 160, 85, 249);

    /// <summary>Defines the interface's virtual method table (vtbl).</summary>
    public unsafe struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<ID2D1GradientStopCollection_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<ID2D1GradientStopCollection_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<ID2D1GradientStopCollection_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<ID2D1GradientStopCollection_unmanaged*, ID2D1Factory_unmanaged**, void> GetFactory_4;
        internal delegate* unmanaged[Stdcall]<ID2D1GradientStopCollection_unmanaged*, uint> GetGradientStopCount_5;
        internal delegate* unmanaged[Stdcall]<ID2D1GradientStopCollection_unmanaged*, D2D1_GRADIENT_STOP*, uint, void> GetGradientStops_6;
        internal delegate* unmanaged[Stdcall]<ID2D1GradientStopCollection_unmanaged*, D2D1_GAMMA> GetColorInterpolationGamma_7;
        internal delegate* unmanaged[Stdcall]<ID2D1GradientStopCollection_unmanaged*, D2D1_EXTEND_MODE> GetExtendMode_8;
    }
}
