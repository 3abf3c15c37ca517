/*
 * Looks up and publishes OpenPGP public keys on the keys.openpgp.org key server, using one
 * HttpClient rooted at its /vks/ API. A search by address turns a 200 response into lookup
 * results. Any other outcome gives an empty list. An upload runs in the background and posts the
 * armored key. If some addresses are not yet published, it records the certificate under each of
 * its addresses, asks the server for verification mails and subscribes to the account manager's
 * received-message event. The handler picks out the server's mails for pending addresses and reads
 * the fingerprint and verify link from the plain-text body. It calls the link, marks matching
 * certificates verified and archives the mail, then unsubscribes once nothing is pending. Derived
 * classes decide how a failed upload is reported and how a URL is opened.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Common.JSON;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Security.CertificateStorage.Keys.OpenPGPOrg;

public abstract class OpenPGPOrgServiceBase : ICertificateStorageService
{
    /// <summary>
    /// Cancelled in Dispose; its token is passed to the upload, verify-request and prefetch calls
    /// so background work stops with the service.
    /// </summary>
    private readonly CancellationTokenSource cancellationTokenSource = new();

    /// <summary>
    /// Guards the pending dictionary and the subscription flag, which are touched from background
    /// tasks and from the event handler.
    /// </summary>
    private readonly object stateLock = new();
    /// <summary>
    /// Keyed by email address; the value is the uploaded certificate still waiting for its
    /// verification mail, so one certificate may appear under several keys.
    /// </summary>
    private readonly Dictionary<string, Certificate> uploadedUnverifiedCertificates = [];
    private readonly HttpClient httpClient;
    private readonly ICertificateLookupServiceSettings settings;
    private readonly AccountManager accountManager;

    /// <summary>
    /// True while CheckOnReceivedMessage is attached to ReceivedMessages, so the handler is added
    /// or removed only on a change of state.
    /// </summary>
    private bool monitoringReceivedMessages = false;

    protected OpenPGPOrgServiceBase(
        IInteractionController interactionController,
        ICertificateLookupServiceSettings settings,
        AccountManager accountManager)
    {
        this.httpClient = interactionController.CreateHttpClient(null, null, true, false);

        // The trailing slash makes relative paths such as "v1/upload" resolve under /vks/ instead
        // of replacing its last segment.
        this.httpClient.BaseAddress = new Uri("https://keys.openpgp.org/vks/");

        this.accountManager = accountManager;
        this.settings = settings;
    }

    public bool IsEnabled
        => this.settings.EnableKeysOpenPGPOrg;

    public static string ProviderName
        => "keys.OpenPGP.org";

    public string Name
        => ProviderName;

    public string InformationLink
        => "https://www.mailvendor.example/application/sendmail/key-found-on-keysopenpgporg";

    public bool IsWaitingForVerificationMail
        => false;

    public async Task<List<LookupCertificate>> SearchForCertificatesAsync (string emailAddress, CancellationToken cancellationToken)
    {
        try
        {
            // Only a 200 status is parsed; other statuses, a null parse result or any exception,
            // cancellation included, give an empty list, so callers cannot tell "not found" from a
            // failure.
            var response = await this.httpClient.GetAsync("v1/by-email/" + emailAddress, cancellationToken);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var certificates = Certificate.ManyFromPGP(await response.Content.ReadAsStreamAsync().ConfigureAwait(false), cancellationToken);

                // The response may hold several keys; each is wrapped with this service recorded
                // as its source.
                return certificates?.Select (c => new LookupCertificate (c, this)).ToList() ?? [];
            }

            return [];
        }
        catch
        {
            return [];
        }
    }

    public void Dispose ()
    {
        // Cancels pending background work before the shared client is disposed.
        this.cancellationTokenSource.Cancel();
        this.httpClient?.Dispose();
    }

    public void Initialize ()
    {

    }

    /// <summary>
    /// Subscribes when entries are pending and the handler is not yet attached, and unsubscribes
    /// when none remain while it is attached; otherwise nothing changes. Example: after the last
    /// pending certificate is verified, Count is 0 and the flag is true, so the handler is
    /// detached.
    /// </summary>
    public void ResetWatchForUnverifiedUploadedCertificates ()
    {
        lock (this.stateLock)
        {
            if (this.uploadedUnverifiedCertificates.Count > 0 && !this.monitoringReceivedMessages)
            {
                this.accountManager.ReceivedMessages += CheckOnReceivedMessage;

                this.monitoringReceivedMessages = true;
            }
            else if (!this.uploadedUnverifiedCertificates.Any ()  && this.monitoringReceivedMessages)
            {
                this.accountManager.ReceivedMessages -= CheckOnReceivedMessage;

                this.monitoringReceivedMessages = false;
            }
        }
    }

    public void UploadCertificateToCertificateStore (Certificate certificate, string password, bool ignoreOnlineStatus = false)
    {
        // When offline and not told to ignore it, the derived class is notified and nothing is
        // sent.
        if (!ignoreOnlineStatus && !this.accountManager.IsOnline)
        {
            UploadingPublicKeyFailed(certificate);

            return;
        }

        // Captured on the calling thread because the task body runs on a pool thread; its
        // two-letter language becomes the locale of the verification request.
        var culture = Thread.CurrentThread.CurrentUICulture;

        // Fire-and-forget: the method returns at once and the caller never sees errors raised
        // inside the task.
        _ = Task.Run(async () =>
        {
            // If no armored key can be produced, the task ends without sending anything and
            // without calling the failure hook.
            if (certificate.TryGetPublicKeyArmoredStream(out string key, out var certificatePublicKeyStream))
            {
                // Set before the request is sent, so it marks the attempt even if the server later
                // rejects it.
                certificate.UploadedToOpenPGPOrg = DateTime.UtcNow;

                using var certificatePublicKeyStreamReader = new StreamReader(certificatePublicKeyStream);

                var request = new KeyUploadRequest
                {
                    KeyText = certificatePublicKeyStreamReader.ReadToEnd()
                };

                using var jsonStream = new MemoryStream();

                await JsonSerializer.SerializeAsync(jsonStream, request).ConfigureAwait(false);

                // Rewinds after serializing so StreamContent sends the body from its start.
                jsonStream.Position = 0;

                var uploadApiRequest = new HttpRequestMessage(HttpMethod.Post, "v1/upload")
                {
                    Content = new StreamContent(jsonStream)
                };

                uploadApiRequest.Content.Headers.Add("Content-Type", "application/json");

                var response = await this.httpClient.SendAsync(uploadApiRequest, HttpCompletionOption.ResponseHeadersRead, this.cancellationTokenSource.Token).ConfigureAwait(false);

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var responseData = await response.DeserializeFromHttpMessage<KeyUploadResponse>(this.cancellationTokenSource.Token).ConfigureAwait(false);

                    // Addresses whose status is anything but published still need email
                    // confirmation. Example: {a: published, b: unpublished} gives [b].
                    var unverifiedEmailAddresses = responseData?.Status.Where (s => s.Value != KeyUploadStatus.published).Select (kv => kv.Key).ToArray();

                    // Only an empty array counts as fully verified; a null response body makes
                    // this null and leads to the else branch.
                    if (unverifiedEmailAddresses?.Length == 0)
                    {
                        certificate.VerifiedInOpenPGPOrg = DateTime.UtcNow;
                    }
                    else
                    {
                        // All of the certificate's addresses are tracked, not just the unpublished
                        // ones the server listed.
                        foreach (var email in certificate.Emails)
                        {
                            this.uploadedUnverifiedCertificates[email] = certificate;
                        }

                        // Called after the dictionary is filled, so the check sees Count > 0 and
                        // attaches the handler.
                        ResetWatchForUnverifiedUploadedCertificates();

                        var verifyRequest = new KeyVerifyRequest
                        {
                            Token = responseData?.Token ?? string.Empty,
                            Addresses = unverifiedEmailAddresses ?? [],
                            Locale = [culture.TwoLetterISOLanguageName]
                        };

                        var verificationRequestContent = new StreamContent(await JsonHelpers.GetJsonStream(verifyRequest).ConfigureAwait(false));

                        verificationRequestContent.Headers.Add("Content-Type", "application/json");

                        // Asks the server to mail verification links to the listed addresses;
                        // those mails are later handled by CheckOnReceivedMessage.
                        var verifyResponse = await this.httpClient.PostAsync("v1/request-verify", verificationRequestContent, this.cancellationTokenSource.Token).ConfigureAwait(false);
                    }
                }
            }
        });
    }

    public bool IsVerificationMail (MailItem mailItem)
        => false;

    public void WriteHTMLUserInterface (System.IO.TextWriter writer, MailItem mailItem, string emailMessageId)
    {
        throw new NotSupportedException();
    }


    public Task<VerificationResult> ProcessReceivedMessage (MailItem mail, Certificate certificate, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    public void DeleteCertificateFromCertificateStore (Certificate certificate)
    {
        // Posts the certificate's first address as form field search_term to an absolute manage
        // URL, which overrides the /vks/ base address.
        _ = Task.Run(async () =>
        {
            var formData = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("search_term", certificate.Emails.First())
            };

            var formContent = new FormUrlEncodedContent(formData);

            var response = await this.httpClient.PostAsync("https://keys.openpgp.org/manage", formContent, CancellationToken.None).ConfigureAwait(false);
        });
    }

    public bool IsDeleteVerificationMail (MailItem mailItem) => false;

    public void WriteDeleteHTMLUserInterface (System.IO.TextWriter writer, MailItem mailItem, string emailMessageId)
    {
        throw new NotSupportedException();
    }

    public Task<bool> ProcessReceivedDeleteMessage (MailItem mail, Certificate certificate, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Depth-first search through multipart containers that returns the first text/plain part, or
    /// null when there is none.
    /// </summary>
    private IMimePart FindPlainTextPart (IMimePart part)
    {
        if (part.ContentType.Type.Equals ("multipart"))
        {
            return part.Subparts.Select (subpart => FindPlainTextPart (subpart)).FirstOrDefault (found => found != null);
        }
        else if (part.ContentType.MediaType.Equals ("text/plain", StringComparison.OrdinalIgnoreCase))
            return part;

        return null;
    }

    private void CheckOnReceivedMessage (object sender, ItemWithAccountEventArgs<MailItem> newMails)
    {
        // Runs off the event thread so that prefetching and HTTP calls do not block whoever raised
        // ReceivedMessages.
        _ = Task.Run(async () =>
        {
            List<MailItem> lightMails;

            lock (this.stateLock)
            {
                // Keeps mails sent from the key server's address that have at least one recipient
                // among the pending addresses; the dictionary is read under the lock.
                lightMails = newMails.Items.Where (m => m.Envelope.From.EqualAddress (new MailAddress ("keyserver@keys.openpgp.org"))).Where (m => m.Envelope.To.Any (e => uploadedUnverifiedCertificates.ContainsKey (e.Address))).ToList();
            }

            foreach (var mail in lightMails)
            {
                try
                {
                    // Received items may not carry a body yet, so it is fetched first when the
                    // account supports item synchronization.
                    if (mail.Folder.Account is ISynchronizableAccount account && account.TryGetItemSynchronizer<Storage.Mail.Data.IMailRepositoryItem>(mail.Folder, FolderType.Mail, out var itemSynchronizer))
                        await itemSynchronizer.PrefetchItemsAsync(mail.Folder, [mail.DataObject], PrefetchType.Body, SynchronizationPriority.Background, this.cancellationTokenSource.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation from Dispose stops all remaining mails, while any other
                    // prefetch error skips only this one.
                    break;
                }
                catch
                {
                    continue;
                }

                try
                {                   
                    var plainTextPart = FindPlainTextPart(mail.MimeStructure);

                    if (plainTextPart == null)
                        continue;

                    var verificationResponse = new StreamReader(plainTextPart.ContentStream);

                    string certificateFingerprint = string.Empty;
                    string urlString = string.Empty;

                    string line;

                    // Scans every line; a later match overwrites an earlier one. Substring(12)
                    // drops the length of the 12-character "OpenPGP key:" label.
                    while ((line = verificationResponse.ReadLine()) != null)
                    {
                        if (line.Trim().StartsWith("OpenPGP key:", StringComparison.OrdinalIgnoreCase))
                            certificateFingerprint = line.Substring(12).Trim();

                        if (line.Trim().StartsWith("https://keys.openpgp.org/verify/", StringComparison.OrdinalIgnoreCase))
                            urlString = line.Trim();
                    }

                    // Both the fingerprint and the link are needed; without either the mail is
                    // left untouched.
                    if (certificateFingerprint == string.Empty || urlString == string.Empty)
                        continue;

                    // Collects pending entries whose address is a recipient and whose thumbprint
                    // equals the mailed fingerprint ignoring case, materialized so the dictionary
                    // can be changed below.
                    var uploadedCertificates = this.uploadedUnverifiedCertificates.Where (kv => mail.Envelope.To.Any (ma => ma.EqualAddress (new MailAddress (kv.Key))) && kv.Value.Thumbprint.Equals(certificateFingerprint, StringComparison.OrdinalIgnoreCase)).ToList();

                    var verificationHttpResponse = await this.httpClient.GetAsync(urlString).ConfigureAwait(false);

                    // Only a successful response to the mailed link leads to opening it, marking
                    // certificates verified and archiving the mail.
                    if (verificationHttpResponse.IsSuccessStatusCode)
                    {
                        OpenURL(urlString);

                        foreach (var kv in uploadedCertificates)
                        {
                            kv.Value.VerifiedInOpenPGPOrg = DateTime.UtcNow;
                            this.uploadedUnverifiedCertificates.Remove(kv.Key);
                        }

                        var folder = mail.Folder;

                        // Moves the handled mail into the account's archive folder.
                        folder.MailItems.Move(mail, folder.Account.GetSpecialFolder(SpecialFolderType.Archive, true));

                        // Rechecks so the handler is detached once no pending entries remain.
                        ResetWatchForUnverifiedUploadedCertificates();
                    }
                }
                catch
                {

                }
            }
        });
    }

    /// <summary>
    /// Called synchronously from the upload method when the account manager is offline.
    /// </summary>
    protected abstract void UploadingPublicKeyFailed (Certificate certificate);

    /// <summary>
    /// Receives the verification link after the server answered it with success.
    /// </summary>
    protected abstract void OpenURL(string url);
}
