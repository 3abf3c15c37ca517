using System;
using System.CodeDom.Compiler;
using System.Runtime.Versioning;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe struct DXGI_MAPPED_RECT
{
    public int Pitch;

    public byte* pBits;
}


[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum DXGI_MAP_FLAGS : uint
{
    DXGI_MAP_READ = 1U,
    DXGI_MAP_WRITE = 2U,
    DXGI_MAP_DISCARD = 4U,
}


[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct DXGI_SURFACE_DESC
{
    public uint Width;

    public uint Height;

    /// <summary>Specifies the DXGI_FORMAT.</summary>
    public DXGI_FORMAT Format;

    /// <summary>Specifies the number of multisamples and the quality level.</summary>
    public DXGI_SAMPLE_DESC SampleDesc;
}
