/*
 * Wraps a Direct2D geometry sink, which receives figure data such as lines, Bézier curves and
 * arcs. Span-based overloads such as AddLines and AddBeziers pin managed memory and forward a
 * pointer plus an element count to the pointer-based calls. The single-segment overloads pin an in
 * parameter and forward its address the same way. QueryInterface<T> and IID_Guid follow the same
 * pattern as the other interface structs here.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.Runtime.InteropServices.Guid("2CD9069F-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial struct ID2D1GeometrySink_unmanaged : IComIID
{
    /// <summary>
    /// Sole field, so the struct's address is the native object's address. It points at the method
    /// table laid out by Vtbl.
    /// </summary>
    private unsafe void** lpVtbl;

    /// <summary>
    /// Looks up the interface for T's GUID and returns a managed wrapper. The native HRESULT is
    /// passed back unchanged for the caller to check.
    /// </summary>
    public unsafe HRESULT QueryInterface<T>(out T ppvObject) where T : class
    {
        void* pInterface = null;
        try
        {
            Guid iid = typeof(T).GUID;
            HRESULT hr = QueryInterface(&iid, &pInterface);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(pInterface);
            return hr;
        }
        finally
        {
            // Executes even if conversion throws, so the raw reference obtained by the lookup is
            // always given back to the marshaller.
            ComInterfaceMarshaller<T>.Free(pInterface);
        }
    }

    /// <inheritdoc cref="ID2D1GeometrySink_unmanaged.AddLines(Common.D2D_POINT_2F*, uint)"/>
    public unsafe void AddLines(ReadOnlySpan<Common.D2D_POINT_2F> points)
    {
        // Pins the span's memory only for the duration of the native call, so the callee must not
        // keep the pointer. For an empty span, GetPinnableReference yields a null reference, so
        // the call receives a null pointer with a count of 0.
        fixed (Common.D2D_POINT_2F* pPoints = &points.GetPinnableReference())
        {
            // A span's Length is never negative, so the uint cast keeps its value. For example,
            // three points pass pPoints with a count of 3.
            AddLines(
                pPoints,
                (uint)points.Length);
        }
    }

    /// <inheritdoc cref="ID2D1GeometrySink_unmanaged.AddBeziers(Common.D2D1_BEZIER_SEGMENT*, uint)"/>
    public unsafe void AddBeziers(ReadOnlySpan<Common.D2D1_BEZIER_SEGMENT> beziers)
    {
        // Same pinning rule as AddLines: the buffer is fixed only during the call, and an empty
        // span gives a null pointer with a count of 0.
        fixed (Common.D2D1_BEZIER_SEGMENT* pBeziers = &beziers.GetPinnableReference())
        {
            AddBeziers(
                pBeziers,
                (uint)beziers.Length);
        }
    }

    /// <inheritdoc cref="ID2D1GeometrySink_unmanaged.AddBezier(Common.D2D1_BEZIER_SEGMENT*)"/>
    [OverloadResolutionPriority(1)]
    public unsafe void AddBezier(in Common.D2D1_BEZIER_SEGMENT bezier)
    {
        // Taking the address of the in parameter passes the caller's segment by reference without
        // copying it into a new buffer. The address is valid only inside this block.
        fixed (Common.D2D1_BEZIER_SEGMENT* pBezier = &bezier)
        {
            AddBezier(pBezier);
        }
    }

    /// <inheritdoc cref="ID2D1GeometrySink_unmanaged.AddQuadraticBezier(D2D1_QUADRATIC_BEZIER_SEGMENT*)"/>
    [OverloadResolutionPriority(1)]
    public unsafe void AddQuadraticBezier(in D2D1_QUADRATIC_BEZIER_SEGMENT bezier)
    {
        // Pins the caller's quadratic segment only for the single native call, then releases it.
        fixed (D2D1_QUADRATIC_BEZIER_SEGMENT* pBezier = &bezier)
        {
            AddQuadraticBezier(pBezier);
        }
    }

    /// <inheritdoc cref="ID2D1GeometrySink_unmanaged.AddQuadraticBeziers(D2D1_QUADRATIC_BEZIER_SEGMENT*, uint)"/>
    public unsafe void AddQuadraticBeziers(ReadOnlySpan<D2D1_QUADRATIC_BEZIER_SEGMENT> beziers)
    {
        // An empty span forwards a null pointer with a count of 0, and the count always equals the
        // number of segments in the span.
        fixed (D2D1_QUADRATIC_BEZIER_SEGMENT* pBeziers = &beziers.GetPinnableReference())
        {
            AddQuadraticBeziers(
                pBeziers,
                (uint)beziers.Length);
        }
    }

    /// <inheritdoc cref="ID2D1GeometrySink_unmanaged.AddArc(D2D1_ARC_SEGMENT*)"/>
    [OverloadResolutionPriority(1)]
    public unsafe void AddArc(in D2D1_ARC_SEGMENT arc)
    {
        // The arc is passed by address, and the pin ends as soon as AddArc returns.
        fixed (D2D1_ARC_SEGMENT* pArc = &arc)
        {
            AddArc(pArc);
        }
    }

    /// <summary>
    /// Carries the same identity as the Guid attribute above, readable as a field through IComIID.
    /// </summary>
    public static readonly Guid IID_Guid = new Guid(0x2CD9069Fu, 0x12E2, 0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9);

    /// <summary>
    /// Slot order must match the native table exactly. Slots 4 to 10 form the base sink methods and
    /// slots 11 to 15 add single-segment and quadratic methods. Every slot except QueryInterface
    /// and Close returns void or a count, so in this table only Close reports a failure.
    /// </summary>
    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, uint> Release_3;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Common.D2D1_FILL_MODE, void> SetFillMode_4;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Common.D2D1_PATH_SEGMENT, void> SetSegmentFlags_5;
        /// <summary>
        /// Starts a figure at the given point. Segment calls belong between this and EndFigure, all
        /// before Close.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Common.D2D_POINT_2F, Common.D2D1_FIGURE_BEGIN, void> BeginFigure_6;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Common.D2D_POINT_2F*, uint, void> AddLines_7;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Common.D2D1_BEZIER_SEGMENT*, uint, void> AddBeziers_8;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Common.D2D1_FIGURE_END, void> EndFigure_9;
        /// <summary>
        /// Ends input to the sink and returns the only HRESULT among the figure-building slots.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, HRESULT> Close_10;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Common.D2D_POINT_2F, void> AddLine_11;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, Common.D2D1_BEZIER_SEGMENT*, void> AddBezier_12;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, D2D1_QUADRATIC_BEZIER_SEGMENT*, void> AddQuadraticBezier_13;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, D2D1_QUADRATIC_BEZIER_SEGMENT*, uint, void> AddQuadraticBeziers_14;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometrySink_unmanaged*, D2D1_ARC_SEGMENT*, void> AddArc_15;
    }
}
