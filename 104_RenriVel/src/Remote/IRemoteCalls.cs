/*
 * Lists the calls made to a remote service for licensing, release updates, trial activation,
 * tell-friends, holiday calendars, usage reports and a translation key. All calls are synchronous
 * except the translation key call, which returns a Task and takes a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Remote
{
    public interface IRemoteCalls
    {
        /// <summary>
        /// Returns the status and the license data together in one tuple rather than through an out
        /// parameter.
        /// </summary>
        Tuple<RetrieveLicenseResult, LicenseXmlResultData> RetrieveLicenseXml(string brandName, string guid, string hwGuid, string clientTag);
        Tuple<LicenseActivationResult, LicenseResultData> ActivateLicenseFromApplication(string guid, string hwGuid, string activationKey, string applicationName, string version);
        LicenseDeactivationResult DeactivateLicense(string applicationName, string guid, string hwGuid);
        /// <summary>
        /// The tuple pairs a bool with a string.
        /// </summary>
        Tuple<bool, string> GetHeadReleaseVersionUrl(string applicationName, string guid, string hwGuid, string version);
        TellFriendsResult TellFriends(string applicationName, string fromName, string fromAddress, string language, string hwGuid, string[] emailAddresses);
        Tuple<bool, TellFriendsDialogData> GetTellFriendsDialog(string applicationName, string version, string language, string hwGuid);
        IEnumerable<HolidayData> GetHolidaysCalendarUrls(int locationId);
        string ReportUsage(string url);
        string GetUpdates(string url);
        bool ActivateFreeTrial(string applicationName, string guid, string hwGuid, string version);
        Task<string> GetTranslationApiKeyAsync(string guid, string hwGuid, string applicationName, CancellationToken cancellationToken);
    }
}
