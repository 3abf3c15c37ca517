// Plain stand-in for the loader of the office suite's licensing configuration. The suite (a Windows
// installation that brings the product, customer and authentication values of the licensing library)
// cannot be installed here, so it is never found and no security values are handed out: Init fails
// and the licence source shows the "office suite is not installed" warning.
using System;
using System.IO;
using NalpeironLicensing;

namespace RenriVel.Licensing.Drameza
{
    internal sealed class DramezaConfigurationLoader
    {
        /// <summary>The folder of the licensing library's working files, logs and RegFile.xml.</summary>
        public static string NalpeironLicensingDir => Path.Join(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nalpeiron");

        /// <summary>Whether the office suite that carries the licensing configuration is installed.</summary>
        public static bool IsDramezaInstalled => false;

        public ShaferParams GetShaferConfig()
        {
            return new ShaferParams();
        }

        public ShaferSecurityParams GetSecurityParams()
        {
            throw new InvalidOperationException("The office suite's licensing configuration is not installed.");
        }
    }
}
