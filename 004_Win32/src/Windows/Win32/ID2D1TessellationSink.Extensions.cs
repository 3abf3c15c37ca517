using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Provides each triangle that makes up the tessellated geometry.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1TessellationSink_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink.AddTriangles(Windows.Win32.Graphics.Direct2D.D2D1_TRIANGLE*, uint)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void AddTriangles(this Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink @this, global::System.ReadOnlySpan<Windows.Win32.Graphics.Direct2D.D2D1_TRIANGLE> triangles)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_TRIANGLE* pTriangles = &triangles.GetPinnableReference())
        {
            @this.AddTriangles(pTriangles, (uint)triangles.Length);
        }
    }
}
