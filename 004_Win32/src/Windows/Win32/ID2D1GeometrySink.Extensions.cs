using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Represents an interface to which geometric paths or simple geometries that contain only arcs, quadratic beziers, or cubic beziers can be written.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1GeometrySink_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink.AddLines(Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F*, uint)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void AddLines(this Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink @this, global::System.ReadOnlySpan<Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F> points)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F* pPoints = &points.GetPinnableReference())
        {
            @this.AddLines(pPoints, (uint)points.Length);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink.AddBeziers(Windows.Win32.Graphics.Direct2D.Common.D2D1_BEZIER_SEGMENT*, uint)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void AddBeziers(this Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink @this, global::System.ReadOnlySpan<Windows.Win32.Graphics.Direct2D.Common.D2D1_BEZIER_SEGMENT> beziers)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D1_BEZIER_SEGMENT* pBeziers = &beziers.GetPinnableReference())
        {
            @this.AddBeziers(pBeziers, (uint)beziers.Length);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink.AddBezier(Windows.Win32.Graphics.Direct2D.Common.D2D1_BEZIER_SEGMENT*)" />
    public static unsafe void AddBezier(this Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink @this, in Windows.Win32.Graphics.Direct2D.Common.D2D1_BEZIER_SEGMENT bezier)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D1_BEZIER_SEGMENT* pBezier = &bezier)
        {
            @this.AddBezier(pBezier);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink.AddQuadraticBezier(Windows.Win32.Graphics.Direct2D.D2D1_QUADRATIC_BEZIER_SEGMENT*)" />
    public static unsafe void AddQuadraticBezier(this Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink @this, in Windows.Win32.Graphics.Direct2D.D2D1_QUADRATIC_BEZIER_SEGMENT bezier)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_QUADRATIC_BEZIER_SEGMENT* pBezier = &bezier)
        {
            @this.AddQuadraticBezier(pBezier);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink.AddQuadraticBeziers(Windows.Win32.Graphics.Direct2D.D2D1_QUADRATIC_BEZIER_SEGMENT*, uint)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void AddQuadraticBeziers(this Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink @this, global::System.ReadOnlySpan<Windows.Win32.Graphics.Direct2D.D2D1_QUADRATIC_BEZIER_SEGMENT> beziers)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_QUADRATIC_BEZIER_SEGMENT* pBeziers = &beziers.GetPinnableReference())
        {
            @this.AddQuadraticBeziers(pBeziers, (uint)beziers.Length);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink.AddArc(Windows.Win32.Graphics.Direct2D.D2D1_ARC_SEGMENT*)" />
    public static unsafe void AddArc(this Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink @this, in Windows.Win32.Graphics.Direct2D.D2D1_ARC_SEGMENT arc)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ARC_SEGMENT* pArc = &arc)
        {
            @this.AddArc(pArc);
        }
    }
}
