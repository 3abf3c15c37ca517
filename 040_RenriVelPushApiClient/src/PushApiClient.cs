using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Push.Api.Contracts;
using RenriVel.Push.DataAccess;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace RenriVel.Push.Api.Client;

/// <summary>
/// Provides a client for cross-calling Push API.
/// </summary>
public class PushApiClient : IDisposable
{
    /// <summary>
    /// Falls back to a null logger when built through the config-only constructor, so logging calls
    /// never need a null check.
    /// </summary>
    private readonly ILogger<PushApiClient> logger;
    private const string ApplicationJson = "application/json";

    private readonly HttpClient httpClient;
    private readonly PushApiClientConfig config;
    private readonly X509Certificate2 clientCert;
    private readonly X509Certificate2 serverCert;
    private readonly JsonWebTokenGenerator? jwtGenerator;

    /// <summary>
    /// Captured once at construction so SwitchBase can tell whether the current target differs from
    /// the configured one, even after several switches.
    /// </summary>
    private readonly Uri defaultBase;

    /// <summary>
    /// Initializes new instance of <see cref="PushApiClient"/>.
    /// </summary>
    /// <param name="config">A configuration settings for the client.</param>
    public PushApiClient(PushApiClientConfig config)
        : this(new NullLogger<PushApiClient>(), config)
    {
    }

    /// <summary>
    /// Initializes new instance of <see cref="PushApiClient"/>.
    /// </summary>
    /// <param name="logger">A logging function from service bus.</param>
    /// <param name="config">A configuration settings for the client.</param>
    /// <param name="customClient">A client, passed for testing purposes only.</param>
    public PushApiClient(ILogger<PushApiClient> logger, PushApiClientConfig config, HttpClient? customClient = null)
    {
        this.logger = logger;
        this.config = config;
        defaultBase = config.Base;

        // Loaded before any other field depends on them; the virtual overload lets subclasses
        // supply certificates without touching the file system or resources.
        var (clientCert, serverCert) = LoadCertificates();

        // An empty or missing resource yields null from LoadCertificates, which is turned into an
        // exception here so the instance never holds a null certificate.
        this.clientCert = clientCert ?? throw new ArgumentNullException(nameof(clientCert), $"Failed to load client certificate {config.ClientCert.Name}.");
        this.serverCert = serverCert ?? throw new ArgumentNullException(nameof(serverCert), $"Failed to load server certificate {config.ServerCert.Name}.");

        // Only the Jwt kind builds a token generator; with any other kind no Authorization
        // header is ever added and EncryptAuthMetadata always throws.
        if (config.Authentication == AuthenticationKind.Jwt)
        {
            if (config.JwtOptions is null)
            {
                throw new ArgumentNullException(nameof(config.JwtOptions));
            }

            jwtGenerator = new JsonWebTokenGenerator(config.JwtOptions, this.clientCert, this.serverCert);

            // A supplied client is taken over and disposed together with this instance.
            httpClient = (customClient ?? new HttpClient());
        }
        else
        {
            httpClient = (customClient ?? new HttpClient());
        }
    }

    /// <summary>
    /// Returns current configuration settings.
    /// </summary>
    /// <returns>Configuration settings.</returns>
    public PushApiClientConfig GetConfig()
    {
        // Returns a JSON round-trip copy, so callers cannot change Base or headers of the live
        // client through the result.
        return config.Clone();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Replaces the target base URI after construction (rebalancing support).
    /// </summary>
    /// <param name="newBase">New absolute base URI.</param>
    public void SwitchBase(Uri newBase)
    {
        // Mutates the shared config object itself, so the new base applies to every later request,
        // including health probes.
        config.Base = newBase;

        if (!config.Base.AbsoluteUri.Equals(defaultBase.AbsoluteUri, StringComparison.OrdinalIgnoreCase))
        {
            logger.LogWarning("Overriding default base {DefaultBaseUri} to {NewBaseUri}.", defaultBase, newBase);
        }
    }

    /// <summary>
    /// Registers new device.
    /// </summary>
    /// <param name="addRegistration">Request info.</param>
    /// <param name="cancellationToken">Task cancellation token.</param>
    public async Task<RequestStatusResponse> RegisterAsync(AddRegistrationRequest addRegistration, CancellationToken cancellationToken)
    {
        return await SendAsync(addRegistration, PushApiContractsJsonContext.Default.AddRegistrationRequest, PushApiContractsJsonContext.Default.RequestStatusResponse, cancellationToken);
    }

    /// <summary>
    /// Synchronizes existing registration.
    /// </summary>
    /// <param name="syncRegistration">Request info.</param>
    /// <param name="cancellationToken">Task cancellation token.</param>
    public async Task<RequestStatusResponse> SynchronizeAsync(SyncRegistrationRequest syncRegistration, CancellationToken cancellationToken)
    {
        return await SendAsync(syncRegistration, PushApiContractsJsonContext.Default.SyncRegistrationRequest, PushApiContractsJsonContext.Default.RequestStatusResponse, cancellationToken);
    }

    /// <summary>
    /// Unregisters existing registration.
    /// </summary>
    /// <param name="remRegistration">Request info.</param>
    /// <param name="cancellationToken">Task cancellation token.</param>
    public async Task<RequestStatusResponse> UnregisterAsync(RemoveRegistrationRequest remRegistration, CancellationToken cancellationToken)
    {
        return await SendAsync(remRegistration, PushApiContractsJsonContext.Default.RemoveRegistrationRequest, PushApiContractsJsonContext.Default.RequestStatusResponse, cancellationToken);
    }

    /// <summary>
    /// Returns registration status.
    /// </summary>
    /// <param name="getRegistrationStatus">Request info.</param>
    /// <param name="cancellationToken">Task cancellation token.</param>
    public async Task<RegistrationStatusResponse> GetRegistrationStatus(GetRegistrationStatusRequest getRegistrationStatus, CancellationToken cancellationToken)
    {
        return await SendAsync(getRegistrationStatus, PushApiContractsJsonContext.Default.GetRegistrationStatusRequest, PushApiContractsJsonContext.Default.RegistrationStatusResponse, cancellationToken);
    }

    /// <summary>
    /// Returns status of the service bus instance.
    /// </summary>
    /// <param name="instanceName">Name of the service bus instance.</param>
    /// <param name="cancellationToken">Task cancellation token.</param>
    public async Task<ServiceInfoResponse> GetStatusAsync(string instanceName, CancellationToken cancellationToken)
    {
        var request = new DirectInstanceGetStatusRequest { InstanceName = instanceName };

        // No request type info is passed, so this request must not use POST; SendAsync serializes
        // a body only for POST.
        return await SendAsync(request, null, PushApiContractsJsonContext.Default.ServiceInfoResponse, cancellationToken);
    }

    /// <summary>
    /// Returns whether any instance is submitting health status.
    /// </summary>
    /// <param name="cancellationToken">Task cancellation token.</param>
    public async Task<bool> IsAliveAsync(CancellationToken cancellationToken)
    {
        var info = await GetLiveInstanceAsync(cancellationToken);

        return info.HasValue;
    }

    /// <summary>
    /// Returns whether service instance is submitting health status.
    /// </summary>
    /// <param name="instanceName">Instance name</param>
    /// <param name="cancellationToken">Task cancellation token.</param>
    public async Task<bool> IsAliveAsync(string instanceName, CancellationToken cancellationToken)
    {
        // An empty name would probe whichever instance answers, so it is treated as not alive
        // without a request.
        var alive = !string.IsNullOrEmpty(instanceName);

        if (alive)
        {
            alive = (await GetHealthAsync(new CodeRequestOptions(InstanceName: instanceName, FirebaseToken: null, IgnorePersistence: false, SuppressErrorLog: true), cancellationToken)).HasValue;
        }

        return alive;
    }

    /// <summary>
    /// Returns identity of internal instance responding to a request.
    /// </summary>
    /// <param name="cancellationToken">Task cancellation token.</param>
    /// <returns>Information about responding internal instance or null.</returns>
    public async Task<InstanceInfo?> GetLiveInstanceAsync(CancellationToken cancellationToken)
    {
        return await GetHealthAsync(new CodeRequestOptions(InstanceName: null, FirebaseToken: null, IgnorePersistence: false, SuppressErrorLog: true), cancellationToken);
    }

    /// <summary>
    /// Probes a named instance as seen from the balancer, ignoring persistence.
    /// </summary>
    public async Task<InstanceInfo?> GetBalancerPovHealthAsync(string instanceName, CancellationToken cancellationToken)
    {
        return await GetHealthAsync(new CodeRequestOptions(InstanceName: instanceName, FirebaseToken: null, IgnorePersistence: true, SuppressErrorLog: true), cancellationToken);
    }

    /// <summary>
    /// Starts up to <paramref name="maxAttempts"/> concurrent <see cref="GetLiveInstanceAsync"/> probes
    /// and returns the distinct responding instances by name ignoring ordinal case.
    /// </summary>
    public async Task<InstanceInfo[]> TryDetectLiveInstancesAsync(int maxAttempts = 100, CancellationToken cancellationToken = default)
    {
        // All probes are started before any is awaited, so they run concurrently; with maxAttempts
        // of zero or less the result is empty.
        List<Task<InstanceInfo?>> tasks = [];

        for (var i = 0; i < maxAttempts; i++)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }

            tasks.Add(GetLiveInstanceAsync(cancellationToken));
        }

        Dictionary<string, InstanceInfo> result = new(StringComparer.OrdinalIgnoreCase);

        while (tasks.Count > 0)
        {
            // Wakes on each completion and then drains every finished task, so several results
            // arriving together are handled in one pass.
            await Task.WhenAny(tasks);

            foreach (var done in tasks.Where(t => t.IsCompleted).ToArray())
            {
                tasks.Remove(done);

                // Faulted, cancelled and null probes are dropped; the first probe seen for a name
                // wins and later duplicates are ignored.
                if (done is { Status: TaskStatus.RanToCompletion, Result: { } probe })
                {
                    result.TryAdd(probe.Name, probe);
                }
            }

            // Returns the instances collected so far; the remaining probes keep running but their
            // results are discarded.
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }
        }

        return result.Values.ToArray();
    }

    /// <summary>
    /// Probes each distinct requested name in parallel and returns the instances
    /// whose responding identity matches the requested name.
    /// </summary>
    public async Task<InstanceInfo[]> DetectLiveInstancesAsync(
        IEnumerable<string> instanceNames,
        CancellationToken cancellationToken = default)
    {
        // Names differing only in case are probed once; the result keeps only probes whose
        // responding instance has the requested name, so a balancer routing to another instance
        // does not count.
        var probes = await Task.WhenAll(instanceNames
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .Select(async name => (name, await GetBalancerPovHealthAsync(name, cancellationToken))));

        return probes
            .Where(probe => probe.Item2 is { } health && health.Name.Equals(probe.Item1, StringComparison.OrdinalIgnoreCase))
            .Select(probe => probe.Item2!.Value)
            .ToArray();
    }

    /// <summary>
    /// Loads client and server certificates from provided location.
    /// </summary>
    /// <param name="asm">Calling process assembly</param>
    /// <param name="dir">Calling process directory</param>
    protected (X509Certificate2? ClientCert, X509Certificate2? ServerCert) LoadCertificates(Assembly asm, string dir)
    {
        var loader = new DataLoader(asm, dir);

        var (_, clientCert) = loader.LoadResourceData(config.ClientCert.Name);
        var (_, serverCert) = loader.LoadResourceData(config.ServerCert.Name);

        // A zero-length resource yields null instead of an exception from the PKCS#12 loader.
        return
        (
            clientCert.Length != 0 ? X509CertificateLoader.LoadPkcs12(clientCert, config.ClientCert.Password) : null,
            serverCert.Length != 0 ? X509CertificateLoader.LoadPkcs12(serverCert, config.ServerCert.Password) : null
        );
    }

    /// <summary>
    /// Loads client and server certificates using the executing assembly and current directory.
    /// </summary>
    protected virtual (X509Certificate2? ClientCert, X509Certificate2? ServerCert) LoadCertificates()
    {
        var asm = Assembly.GetExecutingAssembly();
        var dir = Directory.GetCurrentDirectory();

        return LoadCertificates(asm, dir);
    }

    /// <summary>
    /// Any failure, including cancellation and non-OK status, is reported as null so health checks
    /// never throw.
    /// </summary>
    private async Task<InstanceInfo?> GetHealthAsync(CodeRequestOptions options, CancellationToken cancellationToken)
    {
        try
        {
            var (statusCode, instanceInfo) = await GetCodeAsync("health", options, cancellationToken);

            return (statusCode == HttpStatusCode.OK) ? instanceInfo : null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Encapsulates request ASM and returns encrypted (encapsulated) data as JWT token.
    /// </summary>
    /// <param name="asm">ASM object to be encapsulated.</param>
    public string EncryptAuthMetadata(PushAuthorizationServerMetadata asm)
    {
        if (jwtGenerator is null)
        {
            throw new InvalidOperationException("JWT Not properly configured to be used for ASM encapsulation.");
        }

        return jwtGenerator.CreateToken(asm);
    }

    /// <summary>
    /// Releases the HTTP client and loaded certificates.
    /// </summary>
    protected virtual void Dispose(bool isDisposing)
    {
        // Owns the HTTP client and both certificates; calling this twice disposes them again.
        httpClient.Dispose();
        clientCert.Dispose();
        serverCert.Dispose();
    }

    /// <summary>
    /// Sends JSON-serialized request to Push API.
    /// </summary>
    /// <typeparam name="TRequest">One of <see cref="RequestBase"/> compliant value.</typeparam>
    /// <typeparam name="TResponse">One of <see cref="ResponseBase"/> compliant value.</typeparam>
    /// <param name="request">Request object to be sent.</param>
    /// <param name="requestTypeInfo">JSON type info for actual request type.</param>
    /// <param name="responseTypeInfo">JSON type info for actual response type.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    protected async Task<TResponse> SendAsync<TRequest, TResponse>(TRequest request, JsonTypeInfo<TRequest>? requestTypeInfo, JsonTypeInfo<TResponse> responseTypeInfo, CancellationToken cancellationToken) where TRequest : RequestBase where TResponse : ResponseBase
    {
        MemoryStream? requestStream = null;
        StreamContent? requestContent = null;

        // Only POST requests carry a JSON body; other methods are sent without content.
        if (request.Method == HttpMethod.Post)
        {
            requestStream = new MemoryStream();

            await JsonSerializer.SerializeAsync(requestStream, request, requestTypeInfo!, cancellationToken);

            // Rewinds the stream after serializing, otherwise StreamContent would send an empty
            // body.
            requestStream.Position = 0;

            requestContent = new StreamContent(requestStream);

            requestContent.Headers.ContentType = new MediaTypeHeaderValue(ApplicationJson);
        }

        using var httpRequest = new HttpRequestMessage(request.Method, new Uri(config.Base, request.Path));

        if (requestContent is not null)
        {
            httpRequest.Content = requestContent;
        }

        if (jwtGenerator is not null)
        {
            // A fresh token is created per request, so an expired token is never reused.
            httpRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", jwtGenerator.CreateToken());
        }

        if (request is IDirectInstanceRouteRequest directRouteRequest &&
            !string.IsNullOrEmpty(directRouteRequest.InstanceName))
        {
            httpRequest.Headers.Add("X-Push-Service-Instance-Name", directRouteRequest.InstanceName);
        }

        if (config.ServicePayload.Count > 0)
        {
            foreach (var pair in config.ServicePayload)
            {
                httpRequest.Headers.Add(pair.Key, pair.Value);
            }
        }

        // Runs after the service payload headers, so an x-host entry in ServicePayload takes
        // priority over TargetHost.
        AddCustomHostHeader(httpRequest.Headers, config.TargetHost);

        try
        {
            try
            {
                // Reading headers only lets the content type be checked before the body is
                // streamed.
                using var httpResponse = await httpClient.SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, cancellationToken);

                var mediaType = httpResponse.Content.Headers.ContentType?.MediaType;

                var isAppJson = mediaType is not null && mediaType.Equals(ApplicationJson, StringComparison.OrdinalIgnoreCase);

                var instanceInfo = InstanceInfo.From(httpResponse);

                // A non-JSON response is rejected even on success; on failure the status and
                // reason phrase are kept in the message.
                if (!isAppJson)
                {
                    throw httpResponse.IsSuccessStatusCode ?
                        new PushApiClientException("Unexpected response type", httpResponse.StatusCode, instanceInfo) :
                        new PushApiClientException($"Error receiving response, status code: {(int)httpResponse.StatusCode}, message: {httpResponse.ReasonPhrase}", httpResponse.StatusCode, instanceInfo);
                }

                var responseStream = await httpResponse.Content.ReadAsStreamAsync(cancellationToken);

                using (responseStream)
                {
                    // A JSON null body deserializes to null and is reported as a parse error
                    // rather than returned.
                    if (await JsonSerializer.DeserializeAsync(responseStream, responseTypeInfo, cancellationToken) is TResponse responseObject)
                    {
                        responseObject.InstanceInfo = InstanceInfo.From(httpResponse);

                        return responseObject;
                    }
                    else
                    {
                        throw httpResponse.IsSuccessStatusCode ?
                            new PushApiClientException("Error parsing the response", httpResponse.StatusCode, instanceInfo) :
                            new PushApiClientException($"Error receiving response, status code: {(int)httpResponse.StatusCode}, message: {httpResponse.ReasonPhrase}", httpResponse.StatusCode, instanceInfo);
                    }
                }
            }
            // Bubble up structured API failures without double-wrapping as internal errors.
            catch (PushApiClientException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, including cancellation, is wrapped without a status code or
                // instance info.
                throw new PushApiClientException("Error sending request", ex);
            }
        }
        finally
        {
            // Disposed in finally so the body buffer is released on every path, including
            // exceptions thrown before sending.
            if (requestStream is not null)
            {
                await requestStream.DisposeAsync();
            }
            requestContent?.Dispose();
        }
    }

    private async Task<(HttpStatusCode StatusCode, InstanceInfo InstanceInfo)> GetCodeAsync(string path, CodeRequestOptions options, CancellationToken cancellationToken)
    {
        var ub = new UriBuilder(new Uri(config.Base, path));
        var query = new Dictionary<string, string>();

        if (!string.IsNullOrEmpty(options.InstanceName))
        {
            query.Add("instanceName", options.InstanceName);
        }

        if (options.IgnorePersistence)
        {
            query.Add("nofp", "1");
        }

        if (options.FirebaseToken is not null)
        {
            query.Add("key", KeyId.FromRegistrationId(options.FirebaseToken).ToString());
            query.Add("sessionId", SessionId.FromRegistrationId(options.FirebaseToken).ToString());
        }

        if (query.Any())
        {
            // Values are joined without URL encoding, so names or ids must not contain characters
            // such as '&' or '='.
            ub.Query = string.Join("&", query.Select(kv => kv.Key + '=' + kv.Value));
        }

        // Sent without the Authorization or service payload headers that SendAsync adds.
        var httpRequest = new HttpRequestMessage(HttpMethod.Get, ub.Uri);

        HttpResponseMessage? httpResponse = null;

        try
        {
            AddCustomHostHeader(httpRequest.Headers, config.TargetHost);

            httpResponse = await httpClient.SendAsync(httpRequest, cancellationToken);

            return (httpResponse.StatusCode, InstanceInfo.From(httpResponse));
        }
        catch (Exception ex)
        {
            if (!options.SuppressErrorLog)
            {
                // Health probes pass SuppressErrorLog, so unreachable instances during detection
                // do not flood the error log.
                logger.LogError(ex, "Error sending {Method} request to {Uri}. Code {Code}, reason {Reason}.", httpRequest.Method, httpRequest.RequestUri, (int?)httpResponse?.StatusCode, httpResponse?.ReasonPhrase);
            }

            throw new PushApiClientException("Error sending request", ex);
        }
        finally
        {
            httpResponse?.Dispose();
            httpRequest.Dispose();
        }
    }

    private static void AddCustomHostHeader(HttpHeaders headers, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        // Adds only when absent, so an existing x-host header is never duplicated or overwritten.
        if (!headers.Contains("x-host"))
        {
            headers.Add("x-host", value);
        }
    }
}
