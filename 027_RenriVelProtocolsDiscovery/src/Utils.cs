/*
 * Resolves a host through DNS and turns its addresses into one semicolon-separated string, or null
 * when nothing resolves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Discovery;

	public static class Utils
	{
		public static async Task<string> GetIPv4AddressesHashAsync(string host, CancellationToken cancellationToken = default)
		{
			IPAddress[] addresses = null;

			// An invalid host or a socket-level resolver failure is swallowed, leaving addresses
			// null; cancellation is not caught and reaches the caller.
			try
			{
				addresses = await Dns.GetHostAddressesAsync(host).WaitAsync(cancellationToken).ConfigureAwait(false);
			}
			catch (ArgumentException)
			{
				// host is an invalid IP address
			}
			catch (SocketException)
			{
				// no DNS resolver, ignore
			}

			if (addresses is null || addresses.Length == 0)
			{
				// no extra IP addresses to process
				return null;
			}
			else
			{
				List<string> ipv4Addresses = new(addresses.Length);
				ipv4Addresses.AddRange(addresses.Select(address => address.ToString()));

				// Two resolved addresses give their text forms joined by one semicolon, in
				// resolver order.
				return string.Join(';', ipv4Addresses.ToArray());
			}
		}
	}
