/*
 * Client for the licensing server's HTTP API. Each public async call builds an XML body or query
 * string and may attach an encrypted hash of it from SignData. It sends the request through
 * MakeRequestWithRetryAsync, which falls back to proxy URLs on network failure, and turns a
 * non-2xx reply into UnexpectedServerResponseException using the body's error element. Activation,
 * lookup and verification then check the response bytes against the X-Content-Hash header with the
 * RSA key loaded in the constructor, and parse them into a ZaltavexLicense. Any failure inside
 * these calls is rethrown wrapped in ZaltavexLicensingException, and each synchronous method
 * blocks on its async twin.
 */
using System.Collections.Specialized;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace Licensing.Zaltavex;

public class ZaltavexLicensingClient
{
    /// <summary>
    /// Zaltavex API url.
    /// </summary>
    public const string ZALTAVEX_BASE_URL = "https://licensing.zaltavex.example/license-api/client-licenses";

    /// <summary>
    /// Header name for request signature.
    /// </summary>
    private const string HASH_HEADER = "X-Content-Hash";

    /// <summary>
    /// Header name for request secret.
    /// </summary>
    private const string SECRET_HEADER = "X-Content-Secret";

    /// <summary>
    /// Http client.
    /// </summary>
    private readonly HttpClient httpClient;

    /// <summary>
    /// One RSA key serves both directions: SignData encrypts request hashes with it, and
    /// VerifyLicenseXmlWithSignature checks response signatures against it.
    /// </summary>
    private readonly RSACryptoServiceProvider rsa;

    private ICollection<string> _proxyUrls;

    /// <summary>
    /// Base API URL. It can be configured according to serverUrl in license XML.
    /// </summary>
    public string BaseUrl { get; set; }

    /// <summary>
    /// ProxyUrls is a list of URLS that the client will try to connect to, in case the inital request to base URL fails.
    /// Usually used for retrying server requests, when base URL server returns error.
    /// </summary>
    public ICollection<string> ProxyUrls
    {
        get
        {
            return _proxyUrls;
        }
        set
        {
            // A null list switches retry off but keeps whatever list was set before, so ProxyUrls
            // still returns it.
            if (value is null)
            {
                this.RetryWithProxy = false;
                return;
            }

            // Every URL is checked before anything is stored, so one malformed entry throws
            // ArgumentException and leaves the previous list and flag unchanged; this check also
            // runs when the constructor assigns the list.
            foreach (var url in value)
            {
                if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                {
                    throw new ArgumentException("Invalid Proxy URL \"$" + url + "\" in ProxyUrls");
                }
            }

            _proxyUrls = value;
            RetryWithProxy = value.Count > 0;
        }
    }

    /// <summary>
    /// Indicates whether the server request should be retried with any of the proxies is one more proxy is defined.
    /// By default, it is set to true if one or more proxy urls are specified in client constructor.
    /// </summary>
    public bool RetryWithProxy { get; set; }

    public ZaltavexLicensingClient(HttpClient httpClient, string publicKeyXmlString, string baseUrl = null, ICollection<string> proxyUrls = null)
    {
        this.httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        // This changes the Timeout of the HttpClient passed in, which HttpClient allows only
        // before it has sent its first request; a 30-second timeout surfaces as
        // TaskCanceledException, which the retry logic treats as a failed attempt.
        this.httpClient.Timeout = TimeSpan.FromSeconds(30);
        BaseUrl = baseUrl ?? ZALTAVEX_BASE_URL;
        ProxyUrls = proxyUrls;

        // Load public key for verifying server response; without it the provider keeps a key pair of
        // its own, with which no server response verifies.
        this.rsa = new RSACryptoServiceProvider();
        if (publicKeyXmlString != null)
        {
            this.rsa.FromXmlString(publicKeyXmlString);
        }
    }

    private async Task<HttpResponseMessage> MakeRequestWithRetryAsync(string baseUrl, string path, HttpMethod method,
        HttpContent content,
        Stack<string> proxyServers,
        HttpHeaders headers = null)
    {
        // A new request message is built for every attempt because an HttpRequestMessage can be
        // sent only once; the same content and headers are reused across attempts.
        var request = new HttpRequestMessage()
        {
            Method = method,
            Content = content,
            RequestUri = new Uri(baseUrl.TrimEnd('/') + "/" + path)
        };
        if (headers != null)
        {
            foreach (var header in headers)
            {
                request.Headers.Add(header.Key, header.Value);
            }
        }

        try
        {
            return await httpClient.SendAsync(request).ConfigureAwait(false);
        }
        catch (Exception exception) when (exception is HttpRequestException or TaskCanceledException)
        {
            // Only transport failures and timeouts reach here; a reply with an error status code
            // does not throw from SendAsync and is never retried. Retry stops when no proxies
            // remain or retry is off; the emptiness test looks at the bottom of the stack, which
            // is the first URL in ProxyUrls.
            if (
                proxyServers.Count == 0
                || !RetryWithProxy
                || string.IsNullOrEmpty(proxyServers.LastOrDefault())
            )
            {
                throw;
            }

            // Each retry pops the next proxy from the shared stack, so every proxy is tried at
            // most once per call, and the last failure propagates once the stack is exhausted.
            return await MakeRequestWithRetryAsync(proxyServers.Pop(), path, method, content, proxyServers, headers).ConfigureAwait(false);
        }
    }

    private async Task<HttpResponseMessage> MakeRequestWithRetryAsync(string path, HttpMethod method, HttpContent content, HttpHeaders headers = null)
    {
        // A Stack built from the list pops in reverse order: for ProxyUrls A, B the attempts go to
        // the base URL, then B, then A. A fresh stack per call lets every call try all proxies.
        var proxyServers = new Stack<string>(ProxyUrls ?? Array.Empty<string>());
        return await MakeRequestWithRetryAsync(BaseUrl, path, method, content, proxyServers, headers);
    }

    private static string GetErrorMessage(string responseString)
    {
        // Parses the body as XML and returns the text of the first element named error in any
        // namespace, or null when there is none; a non-XML body throws here, and the caller wraps
        // that exception.
        return XDocument
            .Parse(responseString)
            .Root?
            .Descendants()
            .Where(c => c.Name.LocalName == "error")
            .Select(c => c.Value)
            .FirstOrDefault();
    }

    private static bool IsResponseSuccess(string responseString)
    {
        // Success means the first descendant element named status, in any namespace, has exactly
        // the text ok; a missing element or any other value, including "OK", gives false.
        var status = XDocument
            .Parse(responseString)
            .Root?
            .Descendants()
            .Where(c => c.Name.LocalName == "status")
            .Select(c => c.Value)
            .FirstOrDefault();

        return status == "ok";
    }

    private static XElement GetRequestXmlHeaders(UidIdentifier identifier, Dictionary<string, object> headerValues)
    {
        XNamespace ns = "zaltavex:license:client";
        // Builds the header as uid, uidtype and a Unix-seconds UTC timestamp, followed by one
        // element per extra header value in dictionary order; each key becomes an element name, so
        // it must be a valid XML name.
        var headerXml = new XElement(ns + "header",
            new XElement(ns + "uid", identifier.Value),
            new XElement(ns + "uidtype", identifier.Type),
            new XElement(ns + "timestamp", new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds()),
            headerValues.Select(item => new XElement(ns + item.Key, item.Value)));
        return headerXml;
    }

    private static string GetRequestXml(UidIdentifier identifier, Dictionary<string, object> values = null, Dictionary<string, object> headerValues = null)
    {
        values ??= new Dictionary<string, object>();
        headerValues ??= new Dictionary<string, object>();

        XNamespace ns = "zaltavex:license:client";
        // The document is a license root in the client namespace with a local-time createdate
        // attribute, the header, then one element per body value; for an activation key the body
        // is a single data element holding the key.
        var dcXml = new XDocument(
            new XElement(ns + "license",
                new XAttribute("createdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                GetRequestXmlHeaders(identifier, headerValues),
                values.Select(item => new XElement(ns + item.Key, item.Value))
            ));
        // XDocument.ToString omits any XML declaration and indents the output; callers that hash
        // the request use this exact string, so it must not be rebuilt before sending.
        return dcXml.ToString();
    }

    private static string GetActivationXml(UidIdentifier identifier, string key)
    {
        var values = new Dictionary<string, object>()
        {
            {"data", key}
        };
        return GetRequestXml(identifier, values);
    }

    private static string GetActivationXml(UidIdentifier identifier, string purchaseId, string email)
    {
        var values = new Dictionary<string, object>()
        {
            {"email", email},
            {"productcode", "DESKTOP"}
        };

        var headerValues = new Dictionary<string, object>()
        {
            {"purchaseid", purchaseId}
        };

        return GetRequestXml(identifier, values, headerValues);
    }

    private static string GetDeactivationXml(UidIdentifier identifier, string email, string secret)
    {
        var values = new Dictionary<string, object>()
        {
            {"email", email},
            {"secret", secret}
        };
        return GetRequestXml(identifier, values);
    }

    private bool VerifyLicenseXmlWithSignature(byte[] response, string base64Signature)
    {
        try
        {
            var signatureBytes = Convert.FromBase64String(base64Signature);
            // Verification runs over the raw response bytes, before any text decoding, using SHA-1
            // with PKCS#1 v1.5 padding; a mismatch returns false, while malformed Base64 or a key
            // failure becomes SignatureVerificationException.
            return rsa.VerifyData(response, signatureBytes, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
        }
        catch (Exception exception)
        {
            throw new SignatureVerificationException("Could not verify license signature", exception);
        }
    }

    private string SignData(string data)
    {
        // Hashes the UTF-8 bytes with SHA-1 and writes the 20-byte hash as 40 lowercase hex
        // characters without dashes; those characters, not the raw hash, are what gets encrypted.
        var hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(data));
        var sha1 = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();

        var encdata = rsa.Encrypt(Encoding.UTF8.GetBytes(sha1), RSAEncryptionPadding.Pkcs1);
        return Convert.ToBase64String(encdata);
    }

    public async Task<ZaltavexLicense> ActivateAsync(UidIdentifier identifier, string activationKey)
    {
        try
        {
            // The key goes in a data element of the request body, and no request hash header is
            // attached, unlike reactivation.
            var content = new StringContent(GetActivationXml(identifier, activationKey), Encoding.UTF8, "application/xml");
            var result = await MakeRequestWithRetryAsync("activate", HttpMethod.Post, content).ConfigureAwait(false);
            var responseBytes = await result.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            var responseString = Encoding.UTF8.GetString(responseBytes);
            // The body is read before the status check so that a non-2xx reply can report the
            // server's error code as the exception message, which is null when the body holds no
            // error element.
            if (!result.IsSuccessStatusCode)
            {
                throw new UnexpectedServerResponseException(GetErrorMessage(responseString));
            }

            // GetValues throws InvalidOperationException when the header is absent, and that too
            // ends in the wrapped exception below; an empty header value is rejected explicitly.
            var signatureResult = result.Headers.GetValues(HASH_HEADER).FirstOrDefault();
            if (string.IsNullOrEmpty(signatureResult) || !VerifyLicenseXmlWithSignature(responseBytes, signatureResult))
            {
                throw new SignatureVerificationException("Could not verify license signature");
            }

            return ZaltavexLicense.ParseFromXml(responseString);
        }
        catch (Exception exception)
        {
            // Every failure above, including the signature and server-response exceptions thrown
            // on purpose, reaches the caller as the InnerException of this one.
            throw new ZaltavexLicensingException("Could not activate license", exception);
        }
    }

    public ZaltavexLicense Activate(UidIdentifier identifier, string activationKey)
    {
        // Running the async call on the thread pool keeps the blocking wait from deadlocking on a
        // captured synchronization context, and GetAwaiter().GetResult rethrows the
        // ZaltavexLicensingException itself rather than an AggregateException.
        return Task.Run(async () => await ActivateAsync(identifier, activationKey)).GetAwaiter().GetResult();
    }

    public async Task<ZaltavexLicense> ReactivateAsync(UidIdentifier identifier, string email, string purchaseId)
    {
        try
        {
            var xmlRequest = GetActivationXml(identifier, purchaseId, email);

            // The hash is taken over xmlRequest, the same string sent as the body; rebuilding the
            // XML would change its timestamp and createdate, so the hash would no longer match.
            var signature = SignData(xmlRequest);

            // A throwaway request message serves only as an HttpHeaders container;
            // MakeRequestWithRetryAsync copies these headers onto each attempt's real request.
            var headers = new HttpRequestMessage().Headers;
            headers.Add(HASH_HEADER, signature);

            var content = new StringContent(xmlRequest, Encoding.UTF8, "application/xml");
            var result = await MakeRequestWithRetryAsync("activate", HttpMethod.Post, content, headers).ConfigureAwait(false);
            var responseBytes = await result.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            var responseString = Encoding.UTF8.GetString(responseBytes);
            if (!result.IsSuccessStatusCode)
            {
                throw new UnexpectedServerResponseException(GetErrorMessage(responseString));
            }

            var signatureResult = result.Headers.GetValues(HASH_HEADER).FirstOrDefault();
            if (string.IsNullOrEmpty(signatureResult) || !VerifyLicenseXmlWithSignature(responseBytes, signatureResult))
            {
                throw new SignatureVerificationException("Could not verify license signature");
            }

            return ZaltavexLicense.ParseFromXml(responseString);
        }
        catch (Exception exception)
        {
            throw new ZaltavexLicensingException("Could not activate license", exception);
        }
    }

    public ZaltavexLicense Reactivate(UidIdentifier identifier, string email, string purchaseId)
    {
        return Task.Run(async () => await ReactivateAsync(identifier, email, purchaseId)).GetAwaiter().GetResult();
    }

    public async Task<ZaltavexLicense> GetLicenseByHwGuidAndEmailsAsync(HwGuidIdentifier hwGuid, string[] emails)
    {
        try
        {
            // ParseQueryString on an empty string yields a collection whose ToString URL-encodes
            // its pairs, repeating email[] once per address; an empty array sends only uidtype and
            // uid, and a null array throws.
            NameValueCollection queryParams = HttpUtility.ParseQueryString(string.Empty);
            queryParams.Add("uidtype", hwGuid.Type);
            queryParams.Add("uid", hwGuid.Value);
            foreach (var email in emails)
            {
                queryParams.Add("email[]", email);
            }

            var request = queryParams.ToString();
            // The hash covers only the encoded query string, without the get-by-uid path or
            // question mark; the URL below appends that same string.
            var signature = SignData(request);

            var headers = new HttpRequestMessage().Headers;
            headers.Add(HASH_HEADER, signature);

            var result = await MakeRequestWithRetryAsync("get-by-uid?" + queryParams?.ToString(), HttpMethod.Get, null, headers).ConfigureAwait(false);
            var responseBytes = await result.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            var responseString = Encoding.UTF8.GetString(responseBytes);
            if (!result.IsSuccessStatusCode)
            {
                throw new UnexpectedServerResponseException(GetErrorMessage(responseString));
            }

            var signatureResult = result.Headers.GetValues(HASH_HEADER).FirstOrDefault();
            if (string.IsNullOrEmpty(signatureResult) || !VerifyLicenseXmlWithSignature(responseBytes, signatureResult))
            {
                throw new SignatureVerificationException("Could not verify license signature");
            }

            return ZaltavexLicense.ParseFromXml(responseString);
        }
        catch (Exception exception)
        {
            throw new ZaltavexLicensingException("Could not activate license", exception);
        }
    }

    public ZaltavexLicense GetLicenseByHwGuidAndEmails(HwGuidIdentifier hwGuid, string[] emails)
    {
        return Task.Run(async () => await GetLicenseByHwGuidAndEmailsAsync(hwGuid, emails)).GetAwaiter().GetResult();
    }

    public async Task<bool> DeactivateAsync(UidIdentifier identifier, string email, string secret)
    {
        try
        {
            var content = new StringContent(GetDeactivationXml(identifier, email, secret), Encoding.UTF8, "application/xml");
            var result = await MakeRequestWithRetryAsync("deactivate", HttpMethod.Post, content).ConfigureAwait(false);
            // The reply is read as text rather than bytes because no signature is checked; a 2xx
            // reply whose status is not ok returns false instead of throwing.
            var responseString = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!result.IsSuccessStatusCode)
            {
                throw new UnexpectedServerResponseException(GetErrorMessage(responseString));
            }

            // Server doesn't attach a response signature to the deactivation request, so we can't verify the response
            return IsResponseSuccess(responseString);
        }
        catch (Exception exception)
        {
            throw new ZaltavexLicensingException("Could not deactivate license", exception);
        }
    }

    public bool Deactivate(UidIdentifier identifier, string email, string secret)
    {
        return Task.Run(async () => await DeactivateAsync(identifier, email, secret)).GetAwaiter().GetResult();
    }


    /// <summary>
    /// Verifies license by hardware id, email address and the license secret.
    /// In the event something unexpected occurs, <see cref="ZaltavexLicensingException"/> is thrown.
    /// </summary>
    /// <returns>
    ///   A success result holding the license if it is verified; an error result with
    ///   <see cref="LicenseVerificationStatus.Invalid"/> if the activation is inactive, or
    ///   <see cref="LicenseVerificationStatus.CouldNotVerify"/> if the server did not confirm it.
    /// </returns>
    public async Task<Result<ZaltavexLicense, LicenseVerificationStatus>> VerifyAsync(UidIdentifier identifier, string email, string secret)
    {
        try
        {
            // The secret travels in the X-Content-Secret header with no request hash, while email,
            // uidtype and uid go in the query string.
            var queryParams = HttpUtility.ParseQueryString(string.Empty);
            queryParams.Add("email", email);
            queryParams.Add("uidtype", identifier.Type);
            queryParams.Add("uid", identifier.Value);
            var headers = new HttpRequestMessage().Headers;
            headers.Add(SECRET_HEADER, secret);
            var result = await MakeRequestWithRetryAsync("verify-uid?" + queryParams?.ToString(), HttpMethod.Get, null, headers).ConfigureAwait(false);
            var responseBytes = await result.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            var responseString = Encoding.UTF8.GetString(responseBytes);
            if (!result.IsSuccessStatusCode)
            {
                var errorResponse = GetErrorMessage(responseString);
                // An inactive activation is a definite answer, so it returns an Invalid result
                // instead of throwing; any other error code, or none, becomes an exception that is
                // wrapped below.
                if (errorResponse == ZaltavexApiErrorCodes.ACTIVATION_INACTIVE)
                {
                    return Result<ZaltavexLicense, LicenseVerificationStatus>.Error(LicenseVerificationStatus.Invalid);
                }

                throw new UnexpectedServerResponseException(errorResponse);
            }

            var signatureResult = result.Headers.GetValues(HASH_HEADER).FirstOrDefault();
            if (string.IsNullOrEmpty(signatureResult) || !VerifyLicenseXmlWithSignature(responseBytes, signatureResult))
            {
                throw new SignatureVerificationException("Could not verify license signature");
            }

            // The signed body must both carry a status element reading ok and hold the ic:license
            // header fields that ParseFromXml requires; a verified body whose status is anything
            // else gives CouldNotVerify.
            var status = IsResponseSuccess(responseString);
            return (result.IsSuccessStatusCode && status == true)
                ? Result<ZaltavexLicense, LicenseVerificationStatus>.Success(ZaltavexLicense.ParseFromXml(responseString))
                : Result<ZaltavexLicense, LicenseVerificationStatus>.Error(LicenseVerificationStatus.CouldNotVerify);
        }
        catch (Exception exception)
        {
            // Results returned inside the try, including the Invalid one, pass through untouched;
            // only thrown exceptions are wrapped.
            throw new ZaltavexLicensingException("Could not verify license", exception);
        }
    }
    /// <summary>
    /// Synchronous version of <see cref="VerifyAsync(UidIdentifier, string, string)"/>.
    /// </summary>
    /// <param name="email">Customer's email</param>
    /// <param name="secret">Secret from the license</param>
    /// <seealso cref="ZaltavexLicensingClient.VerifyAsync(UidIdentifier, string, string)"/>
    public Result<ZaltavexLicense, LicenseVerificationStatus> Verify(UidIdentifier identifier, string email, string secret)
    {
        return Task.Run(async () => await VerifyAsync(identifier, email, secret)).GetAwaiter().GetResult();
    }
}
