/*
 * Handles sign-in, account registration and password changes against a sync server through a
 * generated HTTP client, and turns every outcome into an EmSyncAuthResult code instead of
 * throwing. Login and registration each build their own HttpClient with an anonymous
 * authentication provider, derive password hashes and protected keys through
 * ApplicationCryptographyWorkflows, and post to the authentication endpoints. Both password-change
 * overloads funnel into one core method that validates input, derives new secrets and posts them
 * with a caller-supplied client. That method calls a caller-supplied callback to store the new
 * credentials only after the server returns a user ID. Instances keep only the controller, server
 * URL and logger, so calls share no state.
 */
using System.Buffers;
using System.Runtime.CompilerServices;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Authentication;
using RenriVel.Mail;
using RenriVel.Accounts;
using RenriVel.Protocols.DravaNor;
using RenriVel.Sync.Client.Generated;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Sync.Crypto;
using ProtectedSymmetricKeyWithHashDto = RenriVel.Sync.Crypto.ProtectedSymmetricKeyWithHashDto;
using ProtectedAsymmetricKeyDto = RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Http.HttpClientLibrary;
using Microsoft.Extensions.Logging;

namespace RenriVel.Sync;

public sealed class EmSyncAccountRegistrationService
{
    /// <summary>
    /// Supplies the HttpClient for login and registration, and supplies the fallback logger when
    /// none is given.
    /// </summary>
    private readonly IInteractionController interactionController;
    private readonly ILogger logger;
    /// <summary>
    /// Becomes the BaseAddress of each per-call HttpClient; a malformed or relative value makes new
    /// Uri throw inside the try, so it surfaces as a ServerError result.
    /// </summary>
    private readonly string serverUrl;

    public EmSyncAccountRegistrationService(IInteractionController interactionController, string serverUrl, ILogger logger)
    {
        this.interactionController = interactionController;
        this.serverUrl = serverUrl;
        // If no logger is supplied, logging falls back to the controller's EmSync logger, so
        // logger is never null as long as that property is not null.
        this.logger = logger ?? interactionController.EmSyncLogger;
    }

    /// <summary>
    /// Casts the typed logger to ILogger? and forwards it, so a null argument reaches the fallback
    /// in the other constructor.
    /// </summary>
    public EmSyncAccountRegistrationService(IInteractionController interactionController, string serverUrl, ILogger<EmSyncAccountRegistrationService>? logger = null)
        : this(interactionController, serverUrl, (ILogger?)logger)
    {
    }

    /// <summary>
    /// Checks credentials locally before any network call: missing input is reported before a bad
    /// address. Success means only that the response had a non-empty access token; the token itself
    /// is not placed in the result.
    /// </summary>
    public async Task<EmSyncAuthResult> LoginAsync(string email, Secret<char> password, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(email) || Sensitive.IsClear(password))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.MissingCredentials);
        }

        // Rejects both an address that fails to parse and one that parses but equals the
        // MailAddress.Invalid sentinel.
        if (!MailAddress.TryCreate(email, out var address) || address.EqualAddress(MailAddress.Invalid))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.InvalidEmail);
        }

        logger.LogInformation("dravaNor: Login started. Endpoint=authentication/authenticate");
        try
        {
            // The client is disposed when the method returns; the adapter and generated client are
            // rebuilt on each call, so nothing is reused between logins.
            using var httpClient = interactionController.CreateHttpClient(null, null);
            httpClient.BaseAddress = new Uri(serverUrl);

            var authProvider = new AnonymousAuthenticationProvider();
            var adapter = new HttpClientRequestAdapter(authProvider, httpClient: httpClient);
            var client = new GeneratedClient(adapter);
            var cryptographyWorkflows = new ApplicationCryptographyWorkflows();
            // Only the derived PasswordHash is sent in the request body; the plain password stays
            // local.
            var secrets = cryptographyWorkflows.CreateLoginSecrets(email, password);

            var response = await client.Authentication.Authenticate.PostAsync(new LoginRequest
            {
                Email = email,
                Password = secrets.PasswordHash
            }, cancellationToken: cancellationToken).ConfigureAwait(false);
            // A missing token is logged as a warning, and the same condition decides the result
            // below.
            logger.Log(string.IsNullOrEmpty(response?.AccessToken) ? LogLevel.Warning : LogLevel.Information, "dravaNor: Login completed. TokenPresent={TokenPresent}", !string.IsNullOrEmpty(response?.AccessToken));

            return !string.IsNullOrEmpty(response?.AccessToken)
                ? new EmSyncAuthResult(EmSyncAuthResultCode.Success)
                : new EmSyncAuthResult(EmSyncAuthResultCode.ServerError, "Missing access token.");
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            logger.LogInformation("dravaNor: Login cancelled.");
            return new EmSyncAuthResult(EmSyncAuthResultCode.Cancelled);
        }
        catch (ProblemDetails ex) when (ex.ResponseStatusCode == 401)
        {
            logger.LogWarning("dravaNor: Login credentials rejected. Endpoint=authentication/authenticate HTTP=401");
            return new EmSyncAuthResult(EmSyncAuthResultCode.InvalidCredentials, ex.Message, ex);
        }
        catch (Exception ex)
        {
            logger.LogError("dravaNor: Login failed. Endpoint=authentication/authenticate Error={Error}", EmSyncLog.FormatException(ex));
            return new EmSyncAuthResult(EmSyncAuthResultCode.ServerError, ex.Message, ex);
        }
    }

    /// <summary>
    /// Follows the same validation order as login, plus a strength check, so a weak password never
    /// reaches the server. On success the result carries the new protected keys, so the caller can
    /// keep them.
    /// </summary>
    public async Task<EmSyncAuthResult> RegisterAsync(string email, Secret<char> password, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(email) || Sensitive.IsClear(password))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.MissingCredentials);
        }

        if (!MailAddress.TryCreate(email, out var address) || address.EqualAddress(MailAddress.Invalid))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.InvalidEmail);
        }

        if (!IsPasswordStrong(password))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.PasswordWeak);
        }

        logger.LogInformation("dravaNor: Registration started. Endpoint=authentication/register");
        try
        {
            using var httpClient = interactionController.CreateHttpClient(null, null);
            httpClient.BaseAddress = new Uri(serverUrl);

            var authProvider = new AnonymousAuthenticationProvider();
            var adapter = new HttpClientRequestAdapter(authProvider, httpClient: httpClient);
            var client = new GeneratedClient(adapter);
            var cryptographyWorkflows = new ApplicationCryptographyWorkflows();
            // Registration secrets hold the password hash and freshly protected symmetric and
            // asymmetric keys. These keys are converted to the server's key shape through
            // KeysConversions before being sent.
            var secrets = cryptographyWorkflows.CreateRegistrationSecrets(email, password);

            var response = await client.Authentication.Register.PostAsync(new UserRegistration
            {
                Email = email,
                Password = secrets.PasswordHash,
                UserSymmetricKey = KeysConversions.ToServerKey(secrets.ProtectedSymmetricKey.Value),
                UserAsymmetricKey = KeysConversions.ToServerKey(secrets.ProtectedAsymmetricKey)
            }, cancellationToken: cancellationToken).ConfigureAwait(false);

            logger.Log(response?.UserId == null ? LogLevel.Warning : LogLevel.Information, "dravaNor: Registration completed. UserIdPresent={UserIdPresent}", response?.UserId != null);
            // The protected keys are attached only when the server returned a user ID; the
            // missing-ID path returns ServerError without them.
            return response?.UserId == null
                ? new EmSyncAuthResult(EmSyncAuthResultCode.ServerError, "Missing user id.")
                : new EmSyncAuthResult(EmSyncAuthResultCode.Success)
                {
                    ProtectedSymmetricKey = secrets.ProtectedSymmetricKey,
                    ProtectedAsymmetricKey = secrets.ProtectedAsymmetricKey
                };
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            logger.LogInformation("dravaNor: Registration cancelled.");
            return new EmSyncAuthResult(EmSyncAuthResultCode.Cancelled);
        }
        catch (Exception ex)
        {
            // Client errors (400–499 ProblemDetails) are logged as warnings and everything else as
            // errors. Unlike login, no status gets its own result code: every failure here becomes
            // ServerError.
            logger.Log(ex is ProblemDetails problemDetails && problemDetails.ResponseStatusCode is >= 400 and < 500 ? LogLevel.Warning : LogLevel.Error, "dravaNor: Registration failed. Endpoint=authentication/register Error={Error}", EmSyncLog.FormatException(ex));
            // For ProblemDetails, the user-facing message is the first server validation error
            // when there is one.
            var message = ex is ProblemDetails pd
                ? GetProblemDetailsException(pd)
                : ex.Message;
            return new EmSyncAuthResult(EmSyncAuthResultCode.ServerError, message, ex);
        }
    }

    /// <summary>
    /// Runs the core change inside the account's authenticated operation. The old password comes
    /// from the stored configuration credentials, the keys come from its stored protected keys, and
    /// account.ApplyPasswordChangeAsync persists the result. No cancellation is possible here
    /// because CancellationToken.None is passed.
    /// </summary>
    public async Task<EmSyncAuthResult> ChangePasswordAsync(string email, Secret<char> newPassword, DravaNorAccount account)
    {
        try
        {
            return await account.RunOperationWithAuthenticationAsync(
                authenticatedClient => ChangePasswordCoreAsync(
                    email,
                    newPassword,
                    account.DravaNorConfiguration!.Credentials.Secret,
                    account.DravaNorConfiguration.ProtectedSymmetricKey,
                    account.DravaNorConfiguration.ProtectedAsymmetricKey,
                    authenticatedClient,
                    account.ApplyPasswordChangeAsync),
                CancellationToken.None,
                null,
                "user/change-password");
        }
        catch (AuthenticationAbortedException ex)
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.Cancelled, ex.Message, ex);
        }
        catch (ProblemDetails ex) when (ex.ResponseStatusCode == 401)
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.InvalidCredentials, ex.Message, ex);
        }
    }

    /// <summary>
    /// Overload for callers that already hold a client and keys; the new credentials are written
    /// straight into accountConfiguration. A 401 rethrown by the core method propagates to this
    /// caller.
    /// </summary>
    public async Task<EmSyncAuthResult> ChangePasswordAsync(string email, Secret<char> newPassword, Secret<char> oldPassword, ProtectedSymmetricKeyWithHashDto protectedSymmetricKey, ProtectedAsymmetricKeyDto protectedAsymmetricKey, GeneratedClient client, DravaNorAccountConfiguration accountConfiguration)
    {
        return await ChangePasswordCoreAsync(
            email,
            newPassword,
            oldPassword,
            protectedSymmetricKey,
            protectedAsymmetricKey,
            client,
            (password1, newProtectedSymmetricKey, newProtectedAsymmetricKey) =>
            {
                // The update is synchronous, so a completed task satisfies the callback's Task
                // signature.
                accountConfiguration.UpdateCredentials(password1, newProtectedSymmetricKey, newProtectedAsymmetricKey);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
    }

    /// <summary>
    /// Validates in this order: presence, address, new-password strength, stored key material. Only
    /// then does it contact the server, and it calls updateCredentialsAsync only after the server
    /// confirms with a user ID.
    /// </summary>
    private async Task<EmSyncAuthResult> ChangePasswordCoreAsync(string email, Secret<char> newPassword, Secret<char> oldPassword, ProtectedSymmetricKeyWithHashDto protectedSymmetricKey, ProtectedAsymmetricKeyDto protectedAsymmetricKey, GeneratedClient client, Func<Secret<char>, ProtectedSymmetricKeyWithHashDto, ProtectedAsymmetricKeyDto, Task> updateCredentialsAsync)
    {
        if (string.IsNullOrWhiteSpace(email) || Sensitive.IsClear(newPassword) || Sensitive.IsClear(oldPassword))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.MissingCredentials);
        }

        if (!MailAddress.TryCreate(email, out var address) || address.EqualAddress(MailAddress.Invalid))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.InvalidEmail);
        }

        if (!IsPasswordStrong(newPassword))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.PasswordWeak);
        }

        // Every piece of stored key material must be non-empty, or the call returns
        // InvalidCredentials with no request made; a null key object also fails through the
        // null-conditional access.
        if (string.IsNullOrEmpty(protectedSymmetricKey?.Value.EncryptedSymmetricKey) || string.IsNullOrEmpty(protectedSymmetricKey?.Hash) ||
            string.IsNullOrEmpty(protectedAsymmetricKey?.EncryptedAsymmetricKey) || string.IsNullOrEmpty(protectedAsymmetricKey?.PublicKey))
        {
            return new EmSyncAuthResult(EmSyncAuthResultCode.InvalidCredentials);
        }

        logger.LogInformation("dravaNor: Password change started. Endpoint=user/change-password");
        try
        {
            var cryptographyWorkflows = new ApplicationCryptographyWorkflows();
            // Derives the old-password hash for the server to verify, the new-password hash, and
            // new protected keys computed from the existing ones.
            var passwordChangeSecrets = cryptographyWorkflows.CreatePasswordChangeSecrets(
                email,
                oldPassword,
                newPassword,
                protectedSymmetricKey,
                protectedAsymmetricKey);

            var request = new UserChangePassword
            {
                Email = email,
                OldPassword = passwordChangeSecrets.OldPasswordHash,
                Password = passwordChangeSecrets.NewPasswordHash,
                UserSymmetricKey = KeysConversions.ToServerKey(passwordChangeSecrets.ProtectedSymmetricKey.Value),
                UserAsymmetricKey = KeysConversions.ToServerKey(passwordChangeSecrets.ProtectedAsymmetricKey)
            };

            // No cancellation token is passed, so this request runs to completion or failure.
            var response = await client.User.ChangePassword.PostAsync(request).ConfigureAwait(false);
            if (response?.UserId == null)
            {
                logger.LogWarning("dravaNor: Password change response is missing the user ID.");
                return new EmSyncAuthResult(EmSyncAuthResultCode.ServerError, "Missing user id.");
            }

            // Runs only after the server accepted the change. An exception thrown by the callback
            // is caught by the generic handler below and returned as ServerError.
            await updateCredentialsAsync(
                newPassword,
                passwordChangeSecrets.ProtectedSymmetricKey,
                passwordChangeSecrets.ProtectedAsymmetricKey).ConfigureAwait(false);
            logger.LogInformation("dravaNor: Password change completed; local credentials updated.");

            return new EmSyncAuthResult(EmSyncAuthResultCode.Success);
        }
        catch (ProblemDetails ex) when (ex.ResponseStatusCode == 401)
        {
            logger.LogWarning("dravaNor: Password change credentials rejected. Endpoint=user/change-password HTTP=401");
            throw;
        }
        catch (Exception ex)
        {
            logger.Log(ex is ProblemDetails problemDetails && problemDetails.ResponseStatusCode is >= 400 and < 500 ? LogLevel.Warning : LogLevel.Error, "dravaNor: Password change failed. Endpoint=user/change-password Error={Error}", EmSyncLog.FormatException(ex));
            var message = ex is ProblemDetails pd
                ? GetProblemDetailsException(pd)
                : ex.Message;
            return new EmSyncAuthResult(EmSyncAuthResultCode.ServerError, message, ex);
        }
    }

    /// <summary>
    /// The secret is exposed only inside the callback. The static lambda cannot capture locals, so
    /// the StrongBox passed as state carries the boolean back out.
    /// </summary>
    public static bool IsPasswordStrong(Secret<char> password)
    {
        var result = new StrongBox<bool>();
        password.RevealAndUse(result, static (passwordSpan, state) => state.Value = IsPasswordStrong(passwordSpan));

        return result.Value;
    }

    /// <summary>
    /// Requires at least 8 characters plus at least one lowercase letter, one uppercase letter and
    /// one digit, as classified by char.IsLower, IsUpper and IsDigit. For example, "abcdEFG1"
    /// returns true at its last character, while "abcdefgh" and "Abcdefgh" return false.
    /// </summary>
    public static bool IsPasswordStrong(ReadOnlySpan<char> password)
    {
        if (password.Length < 8)
        {
            return false;
        }

        bool hasLower = false;
        bool hasUpper = false;
        bool hasDigit = false;

        foreach (var ch in password)
        {
            // Each flag's guard skips its check once it is set, and a character counts toward at
            // most one category; returning as soon as all three flags are set avoids scanning the
            // rest.
            if (!hasLower && char.IsLower(ch))
            {
                hasLower = true;
            }
            else if (!hasUpper && char.IsUpper(ch))
            {
                hasUpper = true;
            }
            else if (!hasDigit && char.IsDigit(ch))
            {
                hasDigit = true;
            }

            if (hasLower && hasUpper && hasDigit)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first entry of the "errors" array when that entry is an untyped string, or an
    /// empty string when it is some other type. When there is no "errors" array, it returns the
    /// exception's own Message.
    /// </summary>
    private static string GetProblemDetailsException(ProblemDetails pd)
    {
        if (pd.AdditionalData.TryGetValue("errors", out var errorsObj))
        {
            if (errorsObj is UntypedArray arr)
            {
                return (arr.GetValue().First() as UntypedString)?.GetValue() ?? "";
            }
        }

        return pd.Message;
    }
}
