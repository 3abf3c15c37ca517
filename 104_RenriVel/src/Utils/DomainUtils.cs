/*
 * Asks Windows NetGetJoinInformation whether this machine is joined to a domain. The buffer the
 * API allocates is freed, and a failed call or any other join status gives false.
 */
using RenriVel.Logging;
using System;
using WinApi;
using static WinApi.Win32;

namespace RenriVel.Utils
{
  internal class DomainUtils
  {
    public static bool IsJoinedToDomain()
    {
      var status = default(NetJoinStatus);
      nint buffer = IntPtr.Zero;

      var result = Win32.NetGetJoinInformation(null, ref buffer, ref status);
      if (buffer != IntPtr.Zero)
      {
        Win32.NetApiBufferFree(buffer);
      }

      return result == 0 && status == NetJoinStatus.NetSetupDomainName;
    }
  }
}
