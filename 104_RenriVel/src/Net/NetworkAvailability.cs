using System;
using System.Net.NetworkInformation;
using RenriVel.Accounts;

namespace RenriVel.Net
{
    /// <summary>
    /// Whether the computer has a usable network: a connected interface (not loopback or tunnel)
    /// with a non-loopback DNS server. Tells its listeners when the system reports a change.
    /// </summary>
    public static class NetworkAvailability
    {
        static NetworkAvailability()
        {
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
        }

        /// <summary>
        /// Raised (with a null sender) when the network goes up or down.
        /// </summary>
        public static event EventHandler<OnlineStatusEventArgs> NetworkAvailabilityChanged;

        public static bool IsNetworkAvailable
        {
            get
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return false;
                }

                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.OperationalStatus == OperationalStatus.Up &&
                        networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                        networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                        networkInterface.GetIPProperties().HasNonLoopbackDns())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            NetworkAvailabilityChanged?.Invoke(null, e.IsAvailable && IsNetworkAvailable ? new OnlineStatusEventArgs() : new OnlineStatusEventArgs(OfflineReason.NetworkAvailability));
        }
    }
}
