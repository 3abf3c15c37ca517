// Stand-in for the Open-Xchange capability account that OXLicenseSource asks for the partner licence
// (the "zaltavik_basic"/"zaltavik_premium" capabilities of the OX server). That server is a licence
// server that cannot be reached here: the check counts as attempted and never succeeds, so the
// source keeps the program's licence-imposed restrictions in force.
using System;
using System.Collections.Generic;

namespace RenriVel.Licensing
{
    /// <summary>
    /// The configuration of an Open-Xchange capability account: the server it checks with.
    /// </summary>
    public class OXLicensingAccountConfiguration
    {
        public OXLicensingAccountConfiguration(string server, string configurationUID)
        {
            Server = server;
            ConfigurationUID = configurationUID;
        }

        public string Server { get; }

        public string ConfigurationUID { get; }
    }

    /// <summary>
    /// The Open-Xchange capability account; its server always refuses.
    /// </summary>
    public class OXLicensingAccount
    {
        public OXLicensingAccount(OXLicensingAccountConfiguration configuration)
        {
            Configuration = configuration;
        }

        public OXLicensingAccountConfiguration Configuration { get; }

        /// <summary>
        /// Raised when a capability check has finished; the stand-in's check has finished (and
        /// failed) before anyone can attach, which <see cref="CapabilityCheckAttempted"/> tells.
        /// </summary>
        public event EventHandler CapabilityCheckFinished
        {
            add { }
            remove { }
        }

        public bool CapabilityCheckAttempted => true;

        public bool CapabilityCheckSuccessful => false;

        public IReadOnlyCollection<string> Capabilities => Array.Empty<string>();
    }
}
