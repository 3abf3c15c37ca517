/*
 * Runs CalDAV commands through one HttpClient per account, built with credentials and an optional
 * client-id header taken from the account configuration. CreateHttpClient calls GetValidRootUris,
 * which reads the configured host and home set, to decide which root URIs get Basic/Digest or
 * NTLM/Negotiate credentials. RunCommand rebuilds the client whenever credentials or options
 * change mid-request. It sends each command synchronously and retries on authentication
 * challenges, 301 redirects and IO failures, then hands the final response to the command to
 * parse. The httpClient and credentials fields are shared state, replaced by calling
 * DisposeHttpClient and then CreateHttpClient.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;

namespace RenriVel.Protocols.CalDav.ProtocolCommands;

internal sealed class Connector : IDisposable
{
    /// <summary>
    /// Null between DisposeHttpClient and CreateHttpClient or after Dispose; RunCommand expects it
    /// set.
    /// </summary>
    private HttpClient? httpClient;
    private readonly CalDavAccount account;
    /// <summary>
    /// Holds either the OAuth2 credential itself or a CredentialCache keyed by root URI and scheme;
    /// RunCommand checks which one it is to decide whether the external-resource retry can add
    /// entries.
    /// </summary>
    private System.Net.ICredentials? credentials;

    /// <summary>
    /// Creates a new CalDav client.
    /// </summary>
    public Connector(CalDavAccount account)
    {
        this.account = account;
        CreateHttpClient();
    }

    /// <inheritdoc cref="IDisposable.Dispose()"/>
    public void Dispose()
    {
        DisposeHttpClient();
    }

    private void CreateHttpClient()
    {
        // Stays true except for OAuth2 network credentials, and is passed on to the controller's
        // client factory.
        bool enforceSecureSocketLayer = true;

        if (account.CalDavConfiguration.AccountCredentialsModel != CredentialsModelTypes.OAuth)
        {
            var clientCredential = account.Credentials?.GetClientCredential();
            if (clientCredential is not null)
            {
                // The cast expects the client credential to be a NetworkCredential; an
                // OAuth2NetworkCredential is then recognised by its runtime type.
                var networkCredential = (NetworkCredential)clientCredential;

                if (networkCredential is OAuth2NetworkCredential) //OAuth2
                {
                    credentials = networkCredential;
                    enforceSecureSocketLayer = false;

                }
                else
                {
                    // Each root URI gets two schemes so the handler can answer whichever challenge
                    // the server sends, and credentials are offered only to roots yielded by
                    // GetValidRootUris.
                    var credentialsCache = new CredentialCache();

                    // NTLM over HTTP
                    // see https://www.ibm.com/support/knowledgecenter/en/SSEQTP_6.0.0/com.ibm.websphere.wssecurity.doc/ae/cwbsu_ntlmcli.html

                    foreach (var validUri in GetValidRootUris())
                    {
                        // Reference comparison against the process default credentials selects
                        // integrated Windows schemes; any other credential is registered for Basic
                        // and Digest.
                        if (networkCredential == CredentialCache.DefaultNetworkCredentials) // Windows Authentication
                        {
                            credentialsCache.Add(validUri, "NTLM", networkCredential);
                            credentialsCache.Add(validUri, "Negotiate", networkCredential);
                        }
                        else
                        {
                            credentialsCache.Add(validUri, "Basic", networkCredential);
                            credentialsCache.Add(validUri, "Digest", networkCredential);
                        }
                    }
                    credentials = credentialsCache;
                }
            }
        }

        // The credentials argument may be null here, for the OAuth model or when the account
        // yields no client credential.
        var client = account.Controller.CreateHttpClient(
            credentials,
            account.LoggingWriter,
            account.EnableAuthLog,
            enforceSecureSocketLayer,
            false,
            null,
            true);

        // The header value is the id type (default "EM-UUID"), a space, then the id (default GetId
        // of the binding account); TryAddWithoutValidation skips header format checks.
        if (account.CalDavConfiguration.DavOptions.HasFlag(DavOptions.ClientId))
        {
            client.DefaultRequestHeaders.TryAddWithoutValidation("X-CLIENTID",
                (account.AdvancedParameters.ClientIdType ?? "EM-UUID") + " " +
                (account.AdvancedParameters.ClientId ?? GetId(account.BindingAccount)));
        }

        httpClient = client;
    }

    /// <summary>
    /// With no binding account a new random GUID is returned, so the id changes on each client
    /// rebuild; otherwise a configuration UID from the binding chain is returned.
    /// </summary>
    private static string GetId(IBindingAccount? account)
    {
        if (account is null)
        {
            return Guid.NewGuid().ToString();
        }

        // Walks down while both the current account and its binding account are IBindableAccount;
        // for A bound to B bound to C, where C is not IBindableAccount, the loop stops at B and
        // B's UID is returned.
        while (true)
        {
            if (account is not IBindableAccount ba || ba.BindingAccount is not IBindableAccount)
            {
                break;
            }
            account = ba.BindingAccount;
        }

        return account.Configuration.ConfigurationUID;
    }

    /// <summary>
    /// Pending requests are cancelled before disposal, and the field is nulled so CreateHttpClient
    /// starts afresh.
    /// </summary>
    private void DisposeHttpClient()
    {
        httpClient?.CancelPendingRequests();
        httpClient?.Dispose();
        httpClient = null;
    }

    /// <summary>
    /// Resets authorized URIs from which challenges are accepted.
    /// </summary>
    public void ResetAuthorizedUris()
    {
        // Rebuilding re-runs GetValidRootUris, so changes to the host or home set reach the
        // credential cache.
        DisposeHttpClient();
        CreateHttpClient();
    }

    /// <summary>
    /// Lazily yields the roots that get credentials: the host root, its https twin, and the roots
    /// of a home set on another host.
    /// </summary>
    private IEnumerable<Uri> GetValidRootUris()
    {
        var hostname = account.CalDavConfiguration.Host;
        if (!hostname.StartsWith("http://") && !hostname.StartsWith("https://"))
        {
            hostname = "http://" + hostname;
        }
        if (Uri.TryCreate(hostname, UriKind.Absolute, out var hostUri))
        {
            // Resolving "/" against the host drops any path, query and fragment so credentials
            // apply to the whole server.
            hostUri = new Uri(hostUri, "/");
            yield return hostUri;

            // UriBuilder with only scheme and host gives the default https port and root path, so
            // a custom http port is not carried over.
            if (hostUri.Scheme.Equals("http", StringComparison.OrdinalIgnoreCase))
            {
                yield return new UriBuilder("https", hostUri.Host).Uri;
            }

            // home-set redirect
            if (account.CalDavConfiguration.HomeSet.Length != 0 &&
                Uri.TryCreate(hostUri, account.CalDavConfiguration.HomeSet[0], out var homeSetUri) &&
                !homeSetUri.Host.Equals(hostUri.Host, StringComparison.OrdinalIgnoreCase))
            {
                // Only the first home-set entry is used, resolved relative to the host root, and
                // only when it points at a different host.
                homeSetUri = new Uri(homeSetUri, "/");
                yield return homeSetUri;
                if (homeSetUri.Scheme.Equals("http", StringComparison.OrdinalIgnoreCase))
                {
                    yield return new UriBuilder("https", homeSetUri.Host).Uri;
                }
            }
        }
    }

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="checkBootstrap">
    /// If <see langword="true"/>, <see cref="CalDavAccount.IsBootstrapped"/> will
    /// be checked and <see cref="ConnectionException"/> will be thrown
    /// if it's <see langword="false"/>. If <see langword="false"/>, the exception
    /// will not be thrown.
    /// </param>
    public IResponse RunCommand(CalDavAccount account, ICommand command, CancellationToken cancellationToken, bool checkBootstrap = true)
    {
        // Fails with ConnectionException before any request when bootstrap is required.
        if (checkBootstrap && !account.IsBootstrapped)
        {
            throw new ConnectionException(account, "Account is not bootstrapped!");
        }

        HttpRequestMessage? message = null;
        HttpResponseMessage? response = null;

        // Captured before the loop so ReacquireCredentials is told which credentials failed, even
        // after client rebuilds.
        var savedCredentials = account.Credentials;

        // Shared by the external-resource retry and the IOException retry in the catch block.
        const int maxReauthenticateRetries = 3;
        var reauthenticateRetries = maxReauthenticateRetries;
        // Allows five 301 redirects; a sixth raises "Too many redirects!".
        const int maxRedirects = 5;
        var redirectCount = maxRedirects;
        Uri? redirectUri = null;

        while (true)
        {
            Uri? requestUri = null;
            try
            {
                // After a redirect the Location header is used as given instead of resolving the
                // command URI again.
                if (redirectUri is not null)
                {
                    requestUri = redirectUri;
                }
                else
                {
                    requestUri = Synchronizer.GetAbsolutePath(account, command.Uri);
                }

                message = new HttpRequestMessage()
                {
                    RequestUri = requestUri
                };
                // With this server workaround, DELETE requests ask the server to close the
                // connection afterwards.
                if ((account.CalDavConfiguration.HackOptions & HackOptions.GoDaddy) != 0)
                {
                    if (command is DeleteCommand)
                    {
                        message.Headers.ConnectionClose = true;
                    }
                }

                // The command fills in method, headers and body after the URI is set.
                command.Prepare(message);

                // Blocks on the async send; cancellation surfaces as TaskCanceledException or
                // HttpRequestException, handled below.
                response = httpClient!.SendAsync(message, cancellationToken).GetAwaiter().GetResult();

                if (response is not null)
                {
                    // 401 always triggers re-authentication; 403 and 400 do so only with the
                    // OAuthAccessTokenExpiresWithForbidden workaround.
                    if (response.StatusCode == HttpStatusCode.Unauthorized
                        || ((response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.BadRequest)
                          && account.CalDavConfiguration.HackOptions.HasFlag(HackOptions.OAuthAccessTokenExpiresWithForbidden)))
                    {
                        // External-resource handling needs a non-OAuth account, a credential
                        // cache, and AuthenticateExternalResources accepting the command and URI.
                        if (account.CalDavConfiguration.AccountCredentialsModel != CredentialsModelTypes.OAuth
                            && credentials is CredentialCache credentialsCache
                            && AuthenticateExternalResources(command, requestUri!))
                        {
                            if ((account.CalDavConfiguration.HackOptions & HackOptions.AuthenticateExternalResources) != 0)
                            {
                                // If a Basic credential is already registered for this URI,
                                // nothing is added and the reacquire path below runs.
                                var networkCredential = response.RequestMessage!.RequestUri is null ? null
                                    : credentialsCache.GetCredential(response.RequestMessage.RequestUri, "Basic");
                                if (networkCredential == null)
                                {
                                    if (reauthenticateRetries >= 0)
                                    {
                                        var uri = new Uri(response.RequestMessage.RequestUri!, "/");
                                        // Otherwise the first cached credential is registered for
                                        // the request's root so a host outside GetValidRootUris
                                        // can be answered, and the request is retried; starting
                                        // from 3 this allows four retries before the loop exits
                                        // holding the challenge response.
                                        networkCredential = credentialsCache.Cast<NetworkCredential>().First();

                                        credentialsCache.Add(uri, "Basic", networkCredential);
                                        credentialsCache.Add(uri, "Digest", networkCredential);

                                        reauthenticateRetries--;
                                        response.Dispose();
                                        response = null;
                                        continue;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // Before bootstrap, refreshing server options may turn on the client-id
                        // flag; the client is then rebuilt with the header and the request retried
                        // without prompting for credentials.
                        if (!account.IsBootstrapped && !account.CalDavConfiguration.DavOptions.HasFlag(DavOptions.ClientId))
                        {
                            if (checkBootstrap)
                            {
                                account.folderSynchronizer.UpdateOptions(new[] { new Uri(account.CalDavConfiguration.Host) }, null, cancellationToken);
                                if (account.CalDavConfiguration.DavOptions.HasFlag(DavOptions.ClientId))
                                {
                                    response.Dispose();
                                    response = null;
                                    DisposeHttpClient();
                                    CreateHttpClient();
                                    continue;
                                }
                            }
                        }

                        // False means credentials were not reacquired; a requested cancellation is
                        // reported in preference to AbortedException.
                        if (!account.Controller.ReacquireCredentials(savedCredentials, response.ReasonPhrase, cancellationToken, false))
                        {
                            response.Dispose();
                            response = null;
                            cancellationToken.ThrowIfCancellationRequested();
                            throw new AbortedException(RenriVel.Protocols.CalDav.Resources.ProtocolCommands.AuthenticationAborted);
                        }

                        // After new credentials arrive, an OAuth account falls back to the default
                        // model so the next CreateHttpClient builds a credential cache.
                        if (account.CalDavConfiguration.AccountCredentialsModel == CredentialsModelTypes.OAuth) //fallback
                        {
                            account.CalDavConfiguration.AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults;
                        }

                        // The rebuilt client picks up the new credentials; this retry is not
                        // counted and repeats as long as credentials are reacquired.
                        response.Dispose();
                        response = null;
                        DisposeHttpClient();
                        CreateHttpClient();
                        continue;
                    }
                }

                // Only 301 is followed here; any other status ends the loop and goes to the
                // command.
                if (response is not null && response.StatusCode == HttpStatusCode.Moved)
                {
                    if (redirectCount == 0)
                    {
                        throw new ConnectionException(account, "Too many redirects!");
                    }

                    redirectCount--;
                    redirectUri = response.Headers.Location;
                    response.Dispose();
                    response = null;
                    continue;
                }

                // Leaving with response set, so the finally block keeps the message alive for the
                // response.
                redirectUri = null;
                break;
            }
            catch (NotSupportedException uriEx)
            {
                throw new ConnectionException(account, Resources.ProtocolCommands.AnInvalidURLHasBeenSupplied, uriEx);
            }
            catch (UriFormatException uriEx)
            {
                throw new ConnectionException(account, Resources.ProtocolCommands.AnInvalidURLHasBeenSupplied, uriEx);
            }
            catch (HttpRequestException httpEx)
            {
                // A cancelled send wrapped in HttpRequestException becomes a
                // CommandAbortedException.
                if (httpEx.InnerException is TaskCanceledException)
                {
                    throw new CommandAbortedException();
                }
                // IO failures retry while the pre-decremented counter stays positive: from 3 that
                // gives two retries, and the third failure becomes a ConnectionException.
                if (httpEx.InnerException is IOException
                    && --reauthenticateRetries > 0)
                {
                    continue;
                }
                throw new ConnectionException(account, httpEx.Message, httpEx);
            }
            catch (TaskCanceledException)
            {
                throw new CommandAbortedException();
            }
            catch (ArgumentException argEx)
            {
                throw new ConnectionException(account, argEx.Message + (requestUri?.ToString() ?? string.Empty), argEx);
            }
            catch (Exception ex)
            {
                throw new ConnectionException(account, ex.Message, ex);
            }
            finally
            {
                // Whenever no response is kept, the request message is released before the next
                // attempt or before the exception leaves.
                if (response is null)
                {
                    message?.Dispose();
                    message = null;
                }

                // 'message' will be used to initialize a response.
            }
        }
        // Guards the case where the loop ends without a response object.
        if (response is null)
        {
            throw new ConnectionException(account, "Response was null");
        }

        // On success CreateResponse keeps the response, so toDispose is cleared and only the
        // message is disposed; on failure both are disposed.
        var toDispose = response;
        try
        {
            var result = command.CreateResponse(response, cancellationToken);
            toDispose = null;
            return result;
        }
        catch (WebException webEx)
        {
            // Errors while reading the response count as aborts if cancellation was requested,
            // otherwise as ConnectionException.
            if (cancellationToken.IsCancellationRequested)
            {
                throw new CommandAbortedException();
            }
            throw new ConnectionException(account, webEx.Message, webEx);
        }
        catch (SystemException sysEx)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                throw new CommandAbortedException();
            }
            throw new ConnectionException(account, sysEx.Message, sysEx);
        }
        finally
        {
            message?.Dispose();
            toDispose?.Dispose();
        }
    }

    /// <summary>
    /// True for every GET and PUT, or when the request host ends with the configured hostname,
    /// compared case-insensitively; a configured "y.z" matches host "a.y.z".
    /// </summary>
    private bool AuthenticateExternalResources(ICommand command, Uri requestUri)
    {
        return command is GetCommand
            || command is PutCommand
            || (account.CalDavConfiguration.AuthenticateExternalResourcesRequiredHostname is not null
                && requestUri.Host.EndsWith(account.CalDavConfiguration.AuthenticateExternalResourcesRequiredHostname, StringComparison.InvariantCultureIgnoreCase));
    }
}
