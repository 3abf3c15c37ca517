// The common base of the online meeting providers (Zoom, Webex, Teams, ...), which the first commit names but
// does not hold: an account over the provider's configuration with the HTTP client, configuration and
// interaction controller its providers use; each provider schedules and deletes its meetings itself.
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.Common;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;

namespace RenriVel.Protocols.OnlineMeeting;

public abstract class OnlineMeetingProviderBase : AccountBase, IOnlineMeetingProvider
{
    protected readonly IInteractionController interactionController;
    protected readonly OnlineMeetingProviderConfigurationBase baseConfiguration;
    /// <summary>The provider's HTTP client, writing to the account's protocol log; providers set its base address.</summary>
    protected readonly HttpClient httpClient;

    protected OnlineMeetingProviderBase(IInteractionController interactionController, OnlineMeetingProviderConfigurationBase configuration)
        : base(null!, configuration, interactionController)
    {
        this.interactionController = interactionController;
        baseConfiguration = configuration;
        httpClient = interactionController.CreateHttpClient(null, interactionController.GetProtocolLog(configuration), false, true, false, null);
    }

    public override AccountType AccountType => AccountType.OnlineMeeting;

    public virtual bool SupportsOnlineMeeting => true;

    /// <summary>A provider of its own is enabled with its configuration.</summary>
    public virtual bool OnlineMeetingEnabled
    {
        get => baseConfiguration.Enabled;
        set => baseConfiguration.Enabled = value;
    }

    public virtual string OnlineMeetingProviderName => baseConfiguration.ProviderName;

    /// <summary>The signed-in user as the credentials name it.</summary>
    public virtual string OnlineMeetingUsername => baseConfiguration.Credentials?.Username ?? string.Empty;

    /// <summary>"Provider - user", or the provider alone while no user is known.</summary>
    public virtual string OnlineMeetingProviderNameWithUsername => string.IsNullOrEmpty(OnlineMeetingUsername)
        ? OnlineMeetingProviderName
        : OnlineMeetingProviderName + " - " + OnlineMeetingUsername;

    public abstract OnlineMeetingProperties OnlineMeetingProperties { get; }

    public abstract Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken);

    public abstract Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken);

    public abstract Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken);

    public abstract Task DeleteOnlineMeetingAsync(EventItem eventItem, CancellationToken cancellationToken);

    /// <summary>Providers that sign in (OAuth) acquire their credentials here; the others have nothing to acquire.</summary>
    public virtual bool AcquireOnlineMeeetingProviderCredentials() => true;

    /// <summary>
    /// The account's credentials, asking the user (or fetching an OAuth access token) when none are at hand or when
    /// reacquire is set; null when none could be had.
    /// </summary>
    protected Credentials? GetCredentials(CancellationToken cancellationToken, bool reacquire = false)
    {
        if (!reacquire && Credentials.OAuthHelper == null && Credentials.PasswordIsSet)
            return Credentials;
        return Credentials.ReacquireCredentials(login => { login(); return true; }, cancellationToken, string.Empty, reacquire) ? Credentials : null;
    }

    /// <summary>Forgets the credentials held for the provider, so the next request asks again.</summary>
    public virtual void ClearSavedCredentials() => Credentials.Clear();

    /// <summary>Puts the OAuth access token on the HTTP client as a bearer token; false when none could be had.</summary>
    protected virtual bool SetHttpClientAuthentication(CancellationToken cancellationToken, bool refreshToken = false)
    {
        Credentials? credentials = GetCredentials(cancellationToken, refreshToken);
        if (cancellationToken.IsCancellationRequested || credentials == null)
            return false;
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", credentials.GetClientCredential().Password);
        return true;
    }

    /// <summary>Reads the signed-in user's name from the provider into the credentials; providers that know none do nothing.</summary>
    protected virtual Task GetUsernameAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    /// <summary>Going online refreshes the user name shown beside the provider.</summary>
    protected override void GoOnlineInt() => _ = GetUsernameAsync(CancellationToken.None);

    protected override void GoOfflineInt(OfflineReason reason)
    {
    }

    public override void Dispose()
    {
        httpClient.Dispose();
        base.Dispose();
    }
}
