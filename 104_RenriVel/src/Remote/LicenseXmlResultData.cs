/*
 * Data returned with a retrieved license: encrypted license XML, newest allowed update and
 * version, banner set and settings XML.
 */
using System;

namespace RenriVel.Remote
{
    public struct LicenseXmlResultData
    {
        public string EncryptedLicenseXml;
        public DateTime NewestAllowedUpdate;
        public string NewestAllowedVersion;
        public int BannerSetId;
        public string SettingsXml;
    }
}
