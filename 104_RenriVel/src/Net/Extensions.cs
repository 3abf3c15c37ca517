using System.Net;
using System.Net.NetworkInformation;

namespace RenriVel.Net
{
    internal static class Extensions
    {
        /// <summary>
        /// Tries to determine whether or not a system has non-loopback DNS configured.
        /// </summary>
        /// <param name="ipProperties">The IP properties.</param>
        /// <returns>
        /// <c>true</c> if the specified system has non-loopback DNS configured; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasNonLoopbackDns(this IPInterfaceProperties ipProperties)
        {
            IPAddressCollection dnsAddresses = ipProperties.DnsAddresses;
            // A null or empty DNS list counts as having no non-loopback DNS, so the method returns
            // false.
            if (dnsAddresses != null && dnsAddresses.Count > 0)
            {
                foreach (IPAddress dns in dnsAddresses)
                {
                    // The first non-loopback address is enough; an interface listing only loopback
                    // servers (a local resolver) still gives false.
                    if (!IPAddress.IsLoopback(dns))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
