/*
 * Declares the COM interface through which Direct2D hands over a geometry already reduced to
 * straight lines and cubic Béziers. The native side calls SetFillMode and SetSegmentFlags first.
 * For each figure it then calls BeginFigure, any number of AddLines or AddBeziers, and EndFigure,
 * and it calls Close last.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;
using Windows.Win32.System.Com;

namespace Windows.Win32.Graphics.Direct2D.Common
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    [global::System.Runtime.InteropServices.GuidAttribute("2CD9069E-12E2-11DC-9FED-001143A055F9")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.Marshalling.GeneratedComInterface]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<UnknownInterfaceMarshal, InterfaceImplementation>]
    public partial interface ID2D1SimplifiedGeometrySink
    {

        /// <summary>
        /// PreserveSig keeps the native void signature, so the runtime checks no HRESULT for this
        /// call or for the next five.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig)]
        void SetFillMode(D2D1_FILL_MODE fillMode);

        [global::System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig)]
        void SetSegmentFlags(D2D1_PATH_SEGMENT vertexFlags);

        [global::System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig)]
        void BeginFigure(D2D_POINT_2F startPoint, D2D1_FIGURE_BEGIN figureBegin);

        /// <summary>
        /// points addresses pointsCount consecutive points, and each point ends a line that starts
        /// at the previous point.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe void AddLines(D2D_POINT_2F* points, uint pointsCount);

        /// <summary>
        /// beziers addresses beziersCount consecutive segments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe void AddBeziers(D2D1_BEZIER_SEGMENT* beziers, uint beziersCount);

        [global::System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig)]
        void EndFigure(D2D1_FIGURE_END figureEnd);

        /// <summary>
        /// Without PreserveSig, a failing HRESULT from Close surfaces as an exception, while the
        /// other methods return nothing to check.
        /// </summary>
        void Close();

    }

}
