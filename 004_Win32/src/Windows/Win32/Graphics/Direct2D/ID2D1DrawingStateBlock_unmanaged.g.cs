using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.DirectWrite;

namespace Windows.Win32.Graphics.Direct2D;

/// <summary>
/// Stores the drawing state of a render target.
/// </summary>
[Guid("28506E39-EBF6-46A1-BB47-FD85565AB957")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1DrawingStateBlock_unmanaged : IComIID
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

    /// <inheritdoc cref="GetDescription(D2D1_DRAWING_STATE_DESCRIPTION*)"/>
    [OverloadResolutionPriority(1)]
    public void GetDescription(out D2D1_DRAWING_STATE_DESCRIPTION stateDescription)
    {
        fixed (D2D1_DRAWING_STATE_DESCRIPTION* pstateDescription = &stateDescription)
        {
            GetDescription(pstateDescription);
        }
    }

    /// <inheritdoc cref="SetDescription(D2D1_DRAWING_STATE_DESCRIPTION*)"/>
    [OverloadResolutionPriority(1)]
    public void SetDescription(in D2D1_DRAWING_STATE_DESCRIPTION stateDescription)
    {
        fixed (D2D1_DRAWING_STATE_DESCRIPTION* pstateDescription = &stateDescription)
        {
            SetDescription(pstateDescription);
        }
    }

    /// <summary>The interface identifier (IID) for the interface.</summary>
    public static readonly Guid IID_Guid = new(676359737u, 60406, 18081, 187, 71, 253, 133, 86, 90, 185, 87);

    /// <summary>Defines the interface's virtual method table (vtbl).</summary>
    public unsafe struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<ID2D1DrawingStateBlock_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<ID2D1DrawingStateBlock_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<ID2D1DrawingStateBlock_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<ID2D1DrawingStateBlock_unmanaged*, ID2D1Factory_unmanaged**, void> GetFactory_4;
        internal delegate* unmanaged[Stdcall]<ID2D1DrawingStateBlock_unmanaged*, D2D1_DRAWING_STATE_DESCRIPTION*, void> GetDescription_5;
        internal delegate* unmanaged[Stdcall]<ID2D1DrawingStateBlock_unmanaged*, D2D1_DRAWING_STATE_DESCRIPTION*, void> SetDescription_6;
        internal delegate* unmanaged[Stdcall]<ID2D1DrawingStateBlock_unmanaged*, IDWriteRenderingParams_unmanaged*, void> SetTextRenderingParams_7;
        internal delegate* unmanaged[Stdcall]<ID2D1DrawingStateBlock_unmanaged*, IDWriteRenderingParams_unmanaged**, void> GetTextRenderingParams_8;
    }
}
