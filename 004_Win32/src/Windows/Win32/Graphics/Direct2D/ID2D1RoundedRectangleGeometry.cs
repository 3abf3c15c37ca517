/*
 * Declares a source-generated COM interface for a Direct2D rounded-rectangle geometry, which adds
 * one call that reads the rounded rectangle back.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;

namespace Windows.Win32.Graphics.Direct2D;

[Guid("2CD906A3-12E2-11DC-9FED-001143A055F9")]
[GeneratedComInterface, SupportedOSPlatform("windows6.1")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public partial interface ID2D1RoundedRectangleGeometry : ID2D1Geometry
{
    /// <summary>
    /// The pointer must reference writable D2D1_ROUNDED_RECT storage that the caller owns.
    /// </summary>
    [PreserveSig]
    unsafe void GetRoundedRect(D2D1_ROUNDED_RECT* roundedRect);
}
