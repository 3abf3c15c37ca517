using RenriVel.Sync;
using Microsoft.Extensions.Logging;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Http.HttpClientLibrary;
namespace RenriVel.Protocols.DravaNor;

/// <summary>
/// Acquires the DravaNor access token from the authentication endpoint and exposes it to the generated API client.
/// The token is requested without an <c>Authorization</c> header.
/// </summary>
public class DravaNorTokenProvider(
	DravaNorAccount account,
	HttpClient? httpClient = null) : IAccessTokenProvider
{
	/// <summary>
	/// Key of the exception data entry that marks rejected authentication credentials.
	/// </summary>
	private const string AuthenticationRejectedDataKey = "DravaNorTokenProvider.IsAuthenticationRejected";

	/// <summary>
	/// Shadows the constructor parameter so a lazily created client can be stored and reused.
	/// </summary>
	private HttpClient? httpClient = httpClient;
	private readonly SemaphoreSlim refreshGate = new(1, 1);
	private TokenCacheEntry? cachedToken;

	/// <inheritdoc/>
	public AllowedHostsValidator AllowedHostsValidator { get; } = new();

	/// <summary>
	/// Returns the current cached access token or retrieves a new one from the server if no token exists.
	/// </summary>
	/// <param name="uri">The target URL of the request.</param>
	/// <param name="additionalAuthenticationContext">Additional parameters required for authorization.</param>
	/// <param name="ct">Cancellation token to cancel token retrieval.</param>
	/// <returns>The access token as a string.</returns>
	public async Task<string> GetAuthorizationTokenAsync(
		Uri uri,
		Dictionary<string, object>? additionalAuthenticationContext = null,
		CancellationToken ct = default)
	{
		// Fast path without the gate. A cached token is returned only while it is non-empty and
		// unexpired.
		if (TryGetCachedToken(out string? accessToken))
		{
			return accessToken;
		}

		// WaitAsync sits inside this try so a cancelled wait is logged and reported like any other
		// failure.
		try
		{
			await this.refreshGate.WaitAsync(ct);
			try
			{
				// Checked again inside the gate, so callers that queued behind a refresh reuse its
				// token instead of signing in again.
				if (TryGetCachedToken(out accessToken))
				{
					return accessToken;
				}

				account.Logger.LogInformation(
					"dravaNor: Acquiring authentication token. Account={AccountId} Endpoint=authentication/authenticate",
					account.Configuration!.ConfigurationUID);
				var tokenResponse =
					await GetAuthorizationTokenFromServerAsync(uri, additionalAuthenticationContext, ct);
				// A missing ExpiresIn expires the entry at once. For example, ExpiresIn 3600 keeps
				// the token for one hour after receipt.
				this.cachedToken = tokenResponse is null
					? null
					: new TokenCacheEntry(
						tokenResponse.AccessToken ?? "",
						DateTimeOffset.UtcNow.AddSeconds(tokenResponse.ExpiresIn ?? 0));
				if (string.IsNullOrEmpty(this.cachedToken?.AccessToken))
				{
					account.Logger.LogWarning(
						"dravaNor: Authentication response is missing the token. Account={AccountId} Endpoint=authentication/authenticate",
						account.Configuration.ConfigurationUID);
				}
				else
				{
					account.Logger.LogInformation(
						"dravaNor: Authentication token acquired. Account={AccountId}",
						account.Configuration.ConfigurationUID);
				}

				// An empty token is returned but never served from cache, so the next call signs
				// in again.
				return this.cachedToken?.AccessToken ?? "";
			}
			finally
			{
				this.refreshGate.Release();
			}
		}
		catch (Exception e) when (IsUnauthorized(e))
		{
			account.Logger.LogWarning(
				"dravaNor: Authentication credentials rejected. Account={AccountId} Endpoint=authentication/authenticate Error={Error}",
				account.Configuration!.ConfigurationUID,
				EmSyncLog.FormatException(e));
			// Marks the exception for IsAuthenticationRejected. The rethrow keeps the original
			// stack.
			e.Data[AuthenticationRejectedDataKey] = true;
			throw;
		}
		catch (Exception e)
		{
			if (e is OperationCanceledException)
			{
				account.Logger.LogInformation(
					"dravaNor: Token acquisition cancelled. Account={AccountId}",
					account.Configuration!.ConfigurationUID);
			}
			else
			{
				account.Logger.LogError(
					"dravaNor: Token acquisition failed. Account={AccountId} Endpoint=authentication/authenticate Error={Error}",
					account.Configuration!.ConfigurationUID,
					EmSyncLog.FormatException(e));
			}

			// Failures other than 401 are reported and swallowed, and the caller gets an empty
			// token.
			account.ReportException(e);
		}

		return "";
	}

	internal static bool IsAuthenticationRejected(Exception exception)
		=> exception.Data[AuthenticationRejectedDataKey] is true;

	/// <summary>
	/// A 401 arrives either as the generated ProblemDetails error model or as a plain ApiException.
	/// </summary>
	private static bool IsUnauthorized(Exception exception)
		=> exception is Sync.Client.Generated.Models.ProblemDetails { ResponseStatusCode: 401 }
			or ApiException { ResponseStatusCode: 401 };

	internal async Task InvalidateCachedTokenAsync(CancellationToken cancellationToken = default)
	{
		// Taking the gate waits out any refresh in progress, so its token cannot outlive this
		// invalidation.
		await this.refreshGate.WaitAsync(cancellationToken).ConfigureAwait(false);
		try
		{
			this.cachedToken = null;
		}
		finally
		{
			this.refreshGate.Release();
		}
	}

	private bool TryGetCachedToken(out string accessToken)
	{
		var tokenEntry = this.cachedToken;
		if (tokenEntry is null || string.IsNullOrEmpty(tokenEntry.AccessToken))
		{
			accessToken = "";
			return false;
		}

		accessToken = tokenEntry.AccessToken;
		return DateTimeOffset.UtcNow < tokenEntry.ExpiresAt;
	}

	private sealed record TokenCacheEntry(string AccessToken, DateTimeOffset ExpiresAt);

	/// <summary>
	/// Requests an access token from the DravaNor authentication endpoint.
	/// </summary>
	/// <param name="uri">The target URI of the request.</param>
	/// <param name="additionalAuthenticationContext">Additional parameters required for authentication.</param>
	/// <param name="cancellationToken">Cancellation token to cancel the operation.</param>
	/// <returns>The token response, or <see langword="null"/> if the server returned none.</returns>
	public async Task<Sync.Client.Generated.Models.AccessTokenResponse?> GetAuthorizationTokenFromServerAsync(
		Uri uri,
		Dictionary<string, object>? additionalAuthenticationContext = null,
		CancellationToken cancellationToken = default)
	{
		this.httpClient ??= new HttpClient();
		// Anonymous provider: the login request carries no Authorization header.
		var requestAdapter =
			new HttpClientRequestAdapter(new AnonymousAuthenticationProvider(), httpClient: this.httpClient);
		var apiClient = new Sync.Client.Generated.GeneratedClient(requestAdapter);

		// The Password field receives the master-password hash, not the plain password.
		var passwordHash = this.GetMasterPasswordHash();
		var loginRequest = new Sync.Client.Generated.Models.LoginRequest
		{
			Email = account.Credentials?.UserName,
			Password = passwordHash ?? ""
		};

		return await apiClient.Authentication
			.Authenticate
			.PostAsync(loginRequest, cancellationToken: cancellationToken);
	}

	private string GetMasterPasswordHash()
	{
		var crypto = new Sync.Crypto.Cryptography();
		var currentPassword = account.Credentials?.Password ?? "";
		return account.UseMasterKey(
			currentPassword,
			account.Credentials?.UserName ?? "",
			masterKey => crypto.GetMasterPasswordHash(currentPassword.AsSpan(), masterKey));
	}
}
