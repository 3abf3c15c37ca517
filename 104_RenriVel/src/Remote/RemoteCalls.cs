// The product's server (licences, trials, updates, invitations, holiday calendars, translation keys). The
// licence calls are a stand-in that always refuses (no licence is found, no key activates, no trial starts);
// the holiday calendars and the translation key are asked of the server whose address the setting
// RemoteServerUrl holds, through its generated client (012); the other calls find nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Http.HttpClientLibrary;
using RenriVel.Licensing.Client.Generated;

namespace RenriVel.Remote
{
    public sealed class RemoteCalls : IRemoteCalls
    {
        private readonly RenriVel.Settings.Settings settings;

        public RemoteCalls(RenriVel.Settings.Settings settings)
        {
            this.settings = settings;
        }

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

        /// <summary>
        /// The holiday calendars the server lists for the location; none while no server is set.
        /// </summary>
        public IEnumerable<HolidayData> GetHolidaysCalendarUrls(int locationId)
        {
            if (!Uri.TryCreate(settings.RemoteServerUrl, UriKind.Absolute, out var server))
                return Enumerable.Empty<HolidayData>();
            using var httpClient = new System.Net.Http.HttpClient();
            using var adapter = new HttpClientRequestAdapter(new AnonymousAuthenticationProvider(), httpClient: httpClient) { BaseUrl = server.ToString().TrimEnd('/') };
            var holidays = new GeneratedClient(adapter).Api.Calendar.Location[locationId].Holidays.GetAsync().GetAwaiter().GetResult();
            return (holidays ?? []).Select(h => new HolidayData { LocationGeoId = h.LocationGeoId ?? locationId, EnglishName = h.EnglishName, LocalizedName = h.LocalizedName, Url = h.Url }).ToList();
        }

        public string ReportUsage(string url) => null;

        public string GetUpdates(string url) => null;

        public bool ActivateFreeTrial(string applicationName, string guid, string hwGuid, string version) => false;

        /// <summary>
        /// The key of the translation service, as the server at RemoteServerUrl hands it out; null while
        /// no server is set.
        /// </summary>
        public async Task<string> GetTranslationApiKeyAsync(string guid, string hwGuid, string applicationName, CancellationToken cancellationToken)
        {
            if (!Uri.TryCreate(settings.RemoteServerUrl, UriKind.Absolute, out var server))
                return null;
            using var httpClient = new System.Net.Http.HttpClient();
            using var adapter = new HttpClientRequestAdapter(new AnonymousAuthenticationProvider(), httpClient: httpClient) { BaseUrl = server.ToString().TrimEnd('/') };
            var apiKey = await new GeneratedClient(adapter).Api.Translation.ApiKey.GetAsync(request =>
            {
                request.QueryParameters.Guid = guid;
                request.QueryParameters.HwGuid = hwGuid;
                request.QueryParameters.ApplicationName = applicationName;
            }, cancellationToken).ConfigureAwait(false);
            return apiKey?.Key;
        }
    }
}
