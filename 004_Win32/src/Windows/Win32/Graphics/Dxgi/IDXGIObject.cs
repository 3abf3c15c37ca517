using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

[GeneratedComInterface]
[Guid("AEC22FB8-76F3-4639-9BE0-28EB43A67A2E")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IDXGIObject
{
    void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    void SetPrivateDataInterface(Guid* Name, [Optional, MarshalAs(UnmanagedType.Interface)] object? pUnknown);

    void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    void GetParent(Guid* riid, [MarshalAs(UnmanagedType.Interface)] out object ppParent);
}
