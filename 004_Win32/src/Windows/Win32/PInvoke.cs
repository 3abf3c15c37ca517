using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.NetworkManagement.WNet;

namespace Windows.Win32 {
  [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
  public static partial class PInvoke {
    [DllImport("MPR.dll", EntryPoint = "WNetGetUniversalNameW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern WIN32_ERROR WNetGetUniversalName(PCWSTR lpLocalPath, UNC_INFO_LEVEL dwInfoLevel, void* lpBuffer, uint* lpBufferSize);

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe WIN32_ERROR WNetGetUniversalName(string lpLocalPath, UNC_INFO_LEVEL dwInfoLevel, global::System.Span<byte> lpBuffer, ref uint lpBufferSize) {
      fixed (uint* lpBufferSize_native = &lpBufferSize) {
        fixed (byte* lpBuffer_native = &lpBuffer.GetPinnableReference()) {
          fixed (char* lpLocalPath_native = lpLocalPath) {
            return WNetGetUniversalName((PCWSTR)lpLocalPath_native, dwInfoLevel, lpBuffer_native, lpBufferSize_native);
          }
        }
      }
    }
  }
}
