/*
 * Forwards the native UIA disconnect call only when the operating system's major version is above
 * 7.
 */
using System;
using System.Windows.Automation.Provider;
using WinApi;

namespace RenriVel.Common.UI.Automation
{
    public static class UiaCoreProviderApi
    {
        public static void CallDisconnectProvider(IRawElementProviderSimple provider)
        {
            // On major version 7 or lower, nothing is called.
            if (Environment.OSVersion.Version.Major > 7)
                Win32.UiaDisconnectProvider(provider);
        }
    }
}
