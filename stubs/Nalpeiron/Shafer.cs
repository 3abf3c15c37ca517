// Stand-in for the licensing vendor's client library (the Shafer class over its native library, which
// talks to the vendor's licence server). Neither the library nor the server can be had here, so every
// library call answers as a missing native library does (NSL_HAL_ERROR) and no licence is ever granted:
// the program stays in its unlicensed state.
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace NalpeironLicensing
{
    public class Shafer
    {
        private const int LibraryMissing = -1112;

        /// <summary>
        /// License status numbers as the library reports them; the stand-in names none.
        /// </summary>
        public enum LicenseStatus
        {
        }

        public static string ToStringEnums(LicenseStatus status) => status.ToString();

        public static int GetErrorMessage(int errorCode, out string message)
        {
            message = null;
            return LibraryMissing;
        }

        public static uint CalculateSecurityOffSet(uint seed, uint x, uint y, uint z) => 0;

        /// <summary>
        /// The parameters as one XML element named tagName with an element per key.
        /// </summary>
        public static string ConstructXMLVariableTag(Dictionary<string, string> parameters, string tagName)
        {
            var xml = new StringBuilder("<" + tagName + ">");
            foreach (var parameter in parameters)
                xml.Append('<').Append(parameter.Key).Append('>').Append(SecurityElement.Escape(parameter.Value)).Append("</").Append(parameter.Key).Append('>');
            return xml.Append("</" + tagName + ">").ToString();
        }

        public int Init(ShaferSecurityParams securityParams, ShaferParams parameters, out bool isPlatformIncorrect)
        {
            isPlatformIncorrect = false;
            return LibraryMissing;
        }

        public int GetLicenseStatus(out int status)
        {
            status = 0;
            return LibraryMissing;
        }

        public int GetLicenseInfo(out uint licenseType, out uint activationType)
        {
            licenseType = activationType = 0;
            return LibraryMissing;
        }

        public int GetTrialExpirySecs(out int seconds) { seconds = 0; return LibraryMissing; }

        public int GetSubscriptionExpirySecs(out int seconds) { seconds = 0; return LibraryMissing; }

        public int GetLeaseExpirySecs(out int seconds) { seconds = 0; return LibraryMissing; }

        public int GetMaintenanceExpirySecs(out int seconds) { seconds = 0; return LibraryMissing; }

        public int GetNumbAvailProc(out int maxActivations, out int availableActivations)
        {
            maxActivations = availableActivations = 0;
            return LibraryMissing;
        }

        public int NSLTestInternetConnection() => LibraryMissing;

        public int ObtainLicense(string activationKey, string registrationData, string transactionId) => LibraryMissing;

        public int ReturnLicense(string activationKey) => LibraryMissing;

        public int GetNSAComputerID(out string computerId)
        {
            computerId = string.Empty;
            return LibraryMissing;
        }

        public int ApplicationEndNSL() => LibraryMissing;
    }
}
