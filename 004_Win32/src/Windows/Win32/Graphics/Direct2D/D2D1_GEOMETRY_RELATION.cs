/*
 * Result of comparing two geometries; UNKNOWN is 0. IS_CONTAINED means this geometry lies inside
 * the other, and CONTAINS means the reverse.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_GEOMETRY_RELATION : int
{
    D2D1_GEOMETRY_RELATION_UNKNOWN = 0,
    D2D1_GEOMETRY_RELATION_DISJOINT = 1,
    D2D1_GEOMETRY_RELATION_IS_CONTAINED = 2,
    D2D1_GEOMETRY_RELATION_CONTAINS = 3,
    D2D1_GEOMETRY_RELATION_OVERLAP = 4,
}
