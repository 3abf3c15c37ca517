using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

/// <summary>Paints an area with a solid color.</summary>
[Guid("2CD906A9-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1SolidColorBrush_unmanaged : IComIID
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

    /// <inheritdoc cref="SetColor(D2D1_COLOR_F*)"/>
    [OverloadResolutionPriority(1)]
    public void SetColor(in D2D1_COLOR_F color)
    {
        fixed (D2D1_COLOR_F* pcolor = &color)
        {
            SetColor(pcolor);
        }
    }

    /// <summary>The interface identifier (IID) for the interface.</summary>
    public static readonly Guid IID_Guid = new(0x2CD906A9, 0x12E2, 0x11DC, 159, 237, 0, 17, 67, 160, 85, 249);
}
