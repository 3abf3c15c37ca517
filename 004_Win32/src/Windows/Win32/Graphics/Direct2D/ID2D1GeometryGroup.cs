/*
 * Declares a source-generated COM interface for a Direct2D geometry group, which lets callers read
 * its fill mode and the geometries it contains.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[Guid("2CD906A6-12E2-11DC-9FED-001143A055F9")]
[GeneratedComInterface, SupportedOSPlatform("windows6.1")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public partial interface ID2D1GeometryGroup : ID2D1Geometry
{
    [PreserveSig]
    D2D1_FILL_MODE GetFillMode();

    /// <summary>
    /// Call this first to size the array that is passed to GetSourceGeometries.
    /// </summary>
    [PreserveSig]
    uint GetSourceGeometryCount();

    /// <summary>
    /// SizeParamIndex = 1 makes geometriesCount the array length, and [Out] copies the filled
    /// elements back to the caller's array.
    /// </summary>
    [PreserveSig]
    void GetSourceGeometries([Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] ID2D1Geometry[] geometries, uint geometriesCount);
}
