/*
 * Declares a source-generated COM interface for a Direct2D ellipse geometry, which adds one call
 * that reads the ellipse back.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;

namespace Windows.Win32.Graphics.Direct2D;

[Guid("2CD906A4-12E2-11DC-9FED-001143A055F9")]
[GeneratedComInterface, SupportedOSPlatform("windows6.1")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public partial interface ID2D1EllipseGeometry : ID2D1Geometry
{
    /// <summary>
    /// The method writes into caller-owned D2D1_ELLIPSE storage and returns nothing.
    /// </summary>
    [PreserveSig]
    unsafe void GetEllipse(D2D1_ELLIPSE* ellipse);
}
