using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover
{
    /// <summary>
    /// The desktop's list of known mail services: providers.xml in the configuration files folder, which the
    /// configuration file updater replaces and then hands to <see cref="ReloadProvidersXml"/>.
    /// </summary>
    internal static class DesktopAutoDiscover
    {
        private static readonly object providersLock = new object();
        private static XmlProviderServices.ServiceProvidersXml serviceProviders = XmlProviderServices.EmptyProviderXml;

        /// <summary>Reads the providers.xml kept in the configuration files folder, when there is one.</summary>
        static DesktopAutoDiscover()
        {
            string path = Path.Combine(RenriVel.Updates.ConfigFilesUpdater.ConfigFilesPath ?? ".", "providers.xml");
            if (File.Exists(path))
            {
                ReloadProvidersXml(path);
            }
        }

        /// <summary>
        /// The providers the account wizard's search asks, in order: whether the domain exists, the
        /// known services, then the common server names of the domain tried in turn.
        /// </summary>
        public static Provider[] Providers { get; } = { new DomainVerifier(), new KnownServicesProvider(), new ServerAutodiscover(), new MailSettingsProvider() };

        /// <summary>
        /// The mail domain's own discovery endpoints (an Exchange server's autodiscover.xml). A desktop here has no
        /// directory service, so there is no service connection point to ask, and no location set for a domain.
        /// </summary>
        private sealed class ServerAutodiscover : XmlProviderAutodiscover
        {
            public ServerAutodiscover() : base(null, null)
            {
            }

            protected override IEnumerable<Uri> GetCustomLocation(string host) => Enumerable.Empty<Uri>();

            protected override IEnumerable<Uri> GetScpUris(string domainName, string ldapPath, int maxHops) => Enumerable.Empty<Uri>();
        }

        /// <summary>The known services of providers.xml (<see cref="ServiceProviders"/>).</summary>
        private sealed class KnownServicesProvider : XmlProviderServices
        {
            public KnownServicesProvider() : base(null, null)
            {
            }

            public override ServiceProvidersXml GetServiceProviders(string overridenFile = null) => ServiceProviders;

            // No tracking-pixel list of its own: the current one stays.
            protected override Stream GetTrackingPixelProvidersStream(string overridenFile = null) => null;
        }

        /// <summary>The known services read last; an empty list until a providers.xml was read.</summary>
        public static XmlProviderServices.ServiceProvidersXml ServiceProviders
        {
            get
            {
                lock (providersLock)
                {
                    return serviceProviders;
                }
            }
        }

        /// <summary>
        /// Reads the known services from the given providers.xml. A file that cannot be read or is not a provider
        /// list leaves the list read before in place.
        /// </summary>
        public static void ReloadProvidersXml(string path)
        {
            XmlProviderServices.ServiceProvidersXml? loaded = null;
            try
            {
                using var reader = new StreamReader(path);
                loaded = new XmlSerializer(typeof(XmlProviderServices.ServiceProvidersXml)).Deserialize(reader) as XmlProviderServices.ServiceProvidersXml;
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            catch (XmlException) { }
            catch (InvalidOperationException) { }

            if (loaded?.Provider != null)
            {
                lock (providersLock)
                {
                    serviceProviders = loaded;
                }
            }
        }
    }
}
