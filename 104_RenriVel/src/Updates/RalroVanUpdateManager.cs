/*
 * Checks for updates and reports usage through an authenticated HTTP client taken from a RalroVan
 * account, overriding hooks of UpdateManager. GetUpdateXml and ReportUsageAsync both go through
 * CallUpdateService. That method builds its query from GetBasicUpdateRequestParams, which is
 * GeneratePersonalString plus language and operating system. Usage reports run on a pool thread
 * and discard their result, while update checks block the caller until the body arrives.
 * GetUpdateURL builds a full URL from UpdateUrl with the same parameters and, when a setting
 * allows it, the mail account addresses. MakeUpdateRequest always throws, and CheckConfigFiles
 * does nothing.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Licensing;
using RenriVel.Logging;
using RenriVel.Protocols.RalroVan;
using RenriVel.Remote;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel;
using RenriVel.Utils;

namespace RenriVel.Updates;

public class RalroVanUpdateManager : UpdateManager
{
    readonly ILogger<RalroVanUpdateManager> logger = new TraceBasedLogger<RalroVanUpdateManager>(Tracing.UpdateTrace);

    protected override void CheckConfigFiles()
    {
        // Do nothing
    }

    protected override void ReportUsageAsync()
    {
        // Runs on a pool thread so the caller is not blocked. Any exception, including the one
        // raised for an unsuccessful status, is logged here instead of reaching the caller.
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                // Fire and forget
                CallUpdateService(true);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Update - UpdateManager.ReportUsageAsync Exception");
            }
        });

    }

    protected override string GetUpdateXml()
    {
        return CallUpdateService(false);
    }

    /// <summary>
    /// Synchronous on purpose: callers are synchronous overrides. Returns empty when no RalroVan
    /// account or authenticated client exists, so the caller sees no update rather than an error.
    /// </summary>
    private string CallUpdateService(bool reportUsageOnly)
    {
        var account = GetUpdateRalroVanAccount();
        if (account == null)
        {
            return string.Empty;
        }

        var parameters = GetBasicUpdateRequestParams();
        if (reportUsageOnly)
        {
            // Marks the call as a usage report; a successful reply then has its body left unread
            // and empty is returned.
            parameters += "&report_usage=1";
        }

        var httpClient = account.GetAuthenticatedHttpClient();
        if (httpClient == null)
        {
            return string.Empty;
        }

        // The path is relative, so it is resolved against the base address of the client the
        // account hands out.
        var url = $"desktop-client/check-update?{parameters}";
        // Blocks until the response arrives; the using declaration disposes the response when the
        // method returns.
        using var response = httpClient.GetAsync(url, CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();
        if (!response.IsSuccessStatusCode)
        {
            response.Content.ReadAsStringAsync(CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();
            // The status is already known to be unsuccessful, so this throws HttpRequestException
            // and the return below is not reached; callers of GetUpdateXml receive that exception.
            response.EnsureSuccessStatusCode();
            return string.Empty;
        }
        else
        {
            if (reportUsageOnly)
            {
                return string.Empty;
            }
            else
            {
                // Only update checks read the body, with a null result mapped to empty.
                return response.Content.ReadAsStringAsync(CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult() ?? string.Empty;
            }
        }
    }

    public static RalroVanAccount GetUpdateRalroVanAccount()
    {
        // Try to use a RalroVan account of the default local account first, then check all accounts
        var loggedInRalroVanAccount = Program.AccountManager.DefaultLocalAccount
            .Accounts
            .OfType<RalroVanAccount>()
            .FirstOrDefault();
        if (loggedInRalroVanAccount != null)
        {
            return loggedInRalroVanAccount;
        }

        // Falls back to the first RalroVan account among all accounts. It returns null when there
        // is none, which CallUpdateService turns into an empty result.
        return Program.AccountManager.AllAccounts
            .OfType<RalroVanAccount>()
            .FirstOrDefault();
    }

    protected override Tuple<bool, string> MakeUpdateRequest()
    {
        throw new RemoteCallException("Failed to contact update server");
    }

    public override string GetUpdateURL()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append($"{UpdateUrl}?");

        stringBuilder.Append(GetBasicUpdateRequestParams());

        if (Program.Settings.SendAllEmailAddressesInUpdateRequest)
        {
            // The emails parameter is added even when no address follows. Each address found is
            // escaped and followed by a semicolon, which leaves a trailing separator.
            stringBuilder.Append("&emails=");

            foreach (var account in Program.AccountManager.Accounts)
            {
                // Only mail accounts whose configuration is a MailAccountConfiguration with a
                // non-null address contribute.
                if (account is MailAccount mailAccount && mailAccount.Configuration is MailAccountConfiguration mailAccountConfiguration)
                {
                    if (mailAccountConfiguration.EmailAddress != null)
                    {
                        stringBuilder.Append(Uri.EscapeDataString(mailAccountConfiguration.EmailAddress.Address));
                        stringBuilder.Append(";");
                    }
                }
            }
        }

        return stringBuilder.ToString();
    }

    private string GetRalroVanPlatformIdentifier()
    {
        switch (PlatformIdentifier)
        {
            case "mac":
                return "Mac";
            case "win":
                return "Windows";
            default:
                // Any other identifier throws here, and the exception then propagates out of
                // GetBasicUpdateRequestParams and every request built from it.
                throw new ArgumentOutOfRangeException(nameof(PlatformIdentifier));
        }
    }

    public override string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append(GeneratePersonalString(skipFieldsFromDb));
        // The UI culture name is appended without escaping.
        stringBuilder.Append($"&lang={Thread.CurrentThread.CurrentUICulture.Name}");
        stringBuilder.Append($"&operating_system={Uri.EscapeDataString(GetRalroVanPlatformIdentifier())}");

        return stringBuilder.ToString();
    }

    public override string GeneratePersonalString(bool skipFieldsFromDb = false)
    {
        // Every call overwrites the shared clientTag field with the current UTC time in the
        // sortable pattern, to the second, so each new parameter string refreshes it.
        clientTag = DateTime.UtcNow.ToString("s");
        var stringBuilder = new StringBuilder();

        // With skipFieldsFromDb the settings are not read: the text of Guid.Empty replaces the
        // stored GUID and the count becomes 0.
        var guid = skipFieldsFromDb ? Guid.Empty.ToString() : Program.Settings.ApplicationGUID;
        var executionCount = skipFieldsFromDb ? 0 : Program.Settings.ExecutionCount;

        stringBuilder.Append($"guid={guid}");
        stringBuilder.Append($"&hw_guid={Uri.EscapeDataString(LicensingManager.HwGuid)}");
        stringBuilder.Append($"&version={AdjustProductVersion("10.4.5674.0")}");
        stringBuilder.Append($"&execution_count={executionCount}");
        stringBuilder.Append($"&client_tag={ClientTag}");

        // The email parameter is left out when skipping settings or when there is no default local
        // account.
        if (!skipFieldsFromDb && Program.AccountManager.DefaultLocalAccount != null)
        {
            var mailAddress = Program.AccountManager.DefaultLocalAccount.MailConfiguration.EmailAddress.Address;
            stringBuilder.Append($"&email={Uri.EscapeDataString(mailAddress)}");
        }

        return stringBuilder.ToString();
    }
}
