using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>An ID2D1GeometryGroup contains a collection of geometry objects and defines the fill mode that is applied when the geometry group is filled. All the geometries in a geometry group are combined into a single geometry.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1GeometryGroup_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1GeometryGroup.GetSourceGeometries(Windows.Win32.Graphics.Direct2D.ID2D1Geometry[], uint)" />
    [OverloadResolutionPriority(1)]
    public static void GetSourceGeometries(this Windows.Win32.Graphics.Direct2D.ID2D1GeometryGroup @this, Windows.Win32.Graphics.Direct2D.ID2D1Geometry[] geometries)
    {
        @this.GetSourceGeometries(geometries, (uint)(geometries is null ? 0 : geometries.Length));
    }
}
