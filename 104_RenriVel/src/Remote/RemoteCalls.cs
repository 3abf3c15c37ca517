// Stand-in for the product's server (licences, trials, updates, invitations, holiday calendars,
// translation keys), which this build does not reach: the licence server always refuses (no licence
// is found, no key activates, no trial starts), and the other calls find nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Remote
{
    public sealed class RemoteCalls : IRemoteCalls
    {
        public Tuple<RetrieveLicenseResult, LicenseXmlResultData> RetrieveLicenseXml(string brandName, string guid, string hwGuid, string clientTag) =>
            Tuple.Create(RetrieveLicenseResult.LicenseNotFound, default(LicenseXmlResultData));

        public Tuple<LicenseActivationResult, LicenseResultData> ActivateLicenseFromApplication(string guid, string hwGuid, string activationKey, string applicationName, string version) =>
            Tuple.Create(LicenseActivationResult.InvalidActivationKey, default(LicenseResultData));

        public LicenseDeactivationResult DeactivateLicense(string applicationName, string guid, string hwGuid) =>
            LicenseDeactivationResult.ActivationNotFound;

        public Tuple<bool, string> GetHeadReleaseVersionUrl(string applicationName, string guid, string hwGuid, string version) =>
            Tuple.Create(false, (string)null);

        public TellFriendsResult TellFriends(string applicationName, string fromName, string fromAddress, string language, string hwGuid, string[] emailAddresses) =>
            TellFriendsResult.InternalError;

        public Tuple<bool, TellFriendsDialogData> GetTellFriendsDialog(string applicationName, string version, string language, string hwGuid) =>
            Tuple.Create(false, default(TellFriendsDialogData));

        public IEnumerable<HolidayData> GetHolidaysCalendarUrls(int locationId) => Enumerable.Empty<HolidayData>();

        public string ReportUsage(string url) => null;

        public string GetUpdates(string url) => null;

        public bool ActivateFreeTrial(string applicationName, string guid, string hwGuid, string version) => false;

        public Task<string> GetTranslationApiKeyAsync(string guid, string hwGuid, string applicationName, CancellationToken cancellationToken) =>
            Task.FromResult<string>(null);
    }
}
