using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

/// <summary>
/// Defines the area that a paint operation will be applied to. You don't create a brush directly. Rather you create a
/// brush of some subclass type, and then use the brush as the input brush in a paint method.
/// </summary>
[Guid("2CD906A8-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1Brush_unmanaged : IComIID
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

    /// <inheritdoc cref="SetTransform(D2D_MATRIX_3X2_F*)"/>
    [OverloadResolutionPriority(1)]
    public void SetTransform(in D2D_MATRIX_3X2_F transform)
    {
        fixed (D2D_MATRIX_3X2_F* ptransform = &transform)
        {
            SetTransform(ptransform);
        }
    }

    /// <inheritdoc cref="GetTransform(D2D_MATRIX_3X2_F*)"/>
    [OverloadResolutionPriority(1)]
    public void GetTransform(out D2D_MATRIX_3X2_F transform)
    {
        fixed (D2D_MATRIX_3X2_F* ptransform = &transform)
        {
            GetTransform(ptransform);
        }
    }

    /// <summary>The interface identifier (IID) for the interface.</summary>
    public static readonly Guid IID_Guid = new(0x2CD906A8, 0x12E2, 0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9);

    /// <summary>Defines the interface's virtual method table (vtbl).</summary>
    public unsafe struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<ID2D1Brush_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<ID2D1Brush_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<ID2D1Brush_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<ID2D1Brush_unmanaged*, ID2D1Factory_unmanaged**, void> GetFactory_4;
        internal delegate* unmanaged[Stdcall]<ID2D1Brush_unmanaged*, float, void> SetOpacity_5;
        internal delegate* unmanaged[Stdcall]<ID2D1Brush_unmanaged*, D2D_MATRIX_3X2_F*, void> SetTransform_6;
        internal delegate* unmanaged[Stdcall]<ID2D1Brush_unmanaged*, float> GetOpacity_7;
        internal delegate* unmanaged[Stdcall]<ID2D1Brush_unmanaged*, D2D_MATRIX_3X2_F*, void> GetTransform_8;
    }
}
