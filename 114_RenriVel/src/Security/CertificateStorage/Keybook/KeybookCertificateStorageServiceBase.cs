using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Security;
using RenriVel.Utils.Text;

namespace RenriVel.Security.CertificateStorage.Keybook
{
    /// <summary>
    /// A base class for a remote certificate service based on the Keybook infrastructure.
    /// </summary>
    public abstract class KeybookCertificateStorageServiceBase : ICertificateStorageService, ICertificateLookupService, IDisposable
    {
        private const string FlagHeaderName = "X-RenriVel-CertificateStore-Verification";
        private const string FlagDeleteHeaderName = "X-RenriVel-CertificateStore-DeleteVerification";
        private string keybookEndpoint = "https://keybook.zaltavik.com/api/Keybook/";

        private readonly object stateLock = new object();

        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private readonly HttpClient httpClient;

        private bool monitoringReceivedMessages = false;
        private bool monitoringReceivedDeletedMessages = false;

        private readonly Dictionary<Certificate, string> passwords = new Dictionary<Certificate, string>();
        private readonly Dictionary<string, Certificate> uploadedUnverifiedCertificates = new Dictionary<string, Certificate>();
        private readonly Dictionary<string, Certificate> deletedUnverifiedCertificates = new Dictionary<string, Certificate>();

        private readonly SecurityManager securityManager;
        private readonly PassphraseSource passphraseSource;
        private readonly AccountManager accountManager;

        /// <summary>
        /// Inicializes a new instance of the <see cref="KeybookCertificateStorageServiceBase"/> class.
        /// </summary>
        /// <param name="securityManager">Manager instance.</param>
        /// <param name="passphraseSource">Passphrase Source.</param>
        /// <param name="accountManager">An account manager.</param>
        /// <param name="controller">The interaction controller.</param>
        public KeybookCertificateStorageServiceBase( SecurityManager securityManager, PassphraseSource passphraseSource, AccountManager accountManager, IInteractionController controller )
        {
            this.securityManager = securityManager;
            this.passphraseSource = passphraseSource;
            this.accountManager = accountManager;
            // This one client is shared by all requests of the service and is disposed in Dispose.
            httpClient = controller.CreateHttpClient( null, null, true, false );
            httpClient.DefaultRequestHeaders.Accept.Add( new MediaTypeWithQualityHeaderValue( "application/json" ) );
            // The base address ends with a slash, so relative paths such as "verify/..." and the
            // address lookups are appended to it and do not replace its last segment.
            httpClient.BaseAddress = new Uri( keybookEndpoint );
        }

        /// <inheritdoc />
        public abstract bool IsEnabled { get; }

        /// <inheritdoc />
        public static string ProviderName
        {
            get { return "eM Keybook"; }
        }

        /// <inheritdoc />
        public string Name
        {
            get { return ProviderName; }
        }

        /// <inheritdoc />
        public string InformationLink
        {
            get { return "https://www.zaltavik.com/application/sendmail/key-found-on-keybook"; }
        }

        /// <inheritdoc />
        public bool IsWaitingForVerificationMail
        {
            get
            {
                lock ( stateLock )
                {
                    // Pending uploads and pending deletions both count as waiting.
                    return uploadedUnverifiedCertificates.Any() || deletedUnverifiedCertificates.Any();
                }
            }
        }

        /// <summary>
        /// Must decide whether to continue monitoring for the verification mail or not.
        /// </summary>
        /// <param name="certificate">An unverified certificate.</param>
        /// <returns>If <see langword="true"/>, keep monitoring for an incoming verification mail; otherwise, <see langword="false"/>.</returns>
        /// <remarks>
        /// This method is called when the verification mail has not arrived into the account inbox yet.
        /// If <see langword="true"/>, than the monitoring is kept with the hope that the incoming mail will arrive in the near future.
        /// If <see langword="false"/>, than the monitoring is stopped and the request is abandoned.
        /// </remarks>
        protected abstract Task<bool> ShouldKeepMonitoringIncomingEmailsForUnverifiedCertificateAsync( Certificate certificate );

        /// <summary>
        /// Called when the passed certificate is related to more than one email address and there's no way of uploading the public key.
        /// </summary>
        /// <param name="certificate">A not valid certificate.</param>
        /// <remarks>
        /// The <see cref="UploadCertificateToCertificateStore"/> method does nothing if there's problem with the certificate.
        /// This method is supposed to indicate this fact to an user.
        /// </remarks>
        protected abstract void KeybookStoreErrorMoreThenOneEmail( Certificate certificate );

        /// <summary>
        /// Called when the process of uploading the public key to Keybook has failed.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        protected abstract void KeybookUploadingPublicKeyFailed( Certificate certificate );

        /// <summary>
        /// Should show a warning that the process to upload the public key to Keybook has failed.
        /// </summary>
        protected abstract Task ShowCertificateStoreActionErrorAsync();

        /// <summary>
        /// Should show a warning that the process to delete the public key after Keybook verification has failed.
        /// </summary>
        protected abstract Task ShowCertificateDeleteActionErrorAsync();

        /// <summary>
        /// Called when the process of deleting the public key has failed.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        protected abstract void KeybookDeleteFailed( Certificate certificate );

        /// <summary>
        /// Must show a message confirming the delete request has been received.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        protected abstract Task KeybookDeleteRequestRegisteredAsync( Certificate certificate );

        /// <summary>
        /// Hook for acquiring an UI for passphrase entering.
        /// </summary>
        /// <returns>UI Interaction object.</returns>
        protected abstract IPassphraseSourceUIInteraction GetPassphraseSourceUIInteraction();

        /// <summary>
        /// Permanently initializes this storage service.
        /// </summary>
        public void Initialize()
        {
            lock ( stateLock )
            {
                // Initialize uploadedUnverifiedCertificates
                foreach ( Certificate cert in securityManager.FindUploadedAndUnverifiedCertificates() )
                    uploadedUnverifiedCertificates[cert.Emails.First()] = cert;

                // The long-unverified check is scheduled only when something is pending at
                // startup.
                if ( uploadedUnverifiedCertificates.Any() )
                    CheckForLongUnverifiedCertificates();
            }
            // This method takes the state lock itself, so it can be called after the lock above is
            // released.
            ResetWatchForUnverifiedUploadedCertificates();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Cancelling the token stops background uploads, deletes and mail checks that were
            // started with it.
            cancellationTokenSource.Cancel();
            httpClient?.Dispose();
        }

        /// <summary>
        /// Starts or stops monitoring for received messages based on the presence of unverified certificates that has been uploaded to the Keybook.
        /// </summary>
        public void ResetWatchForUnverifiedUploadedCertificates()
        {
            lock ( stateLock )
            {
                // Reset monitoring for verification mail if needed
                if ( uploadedUnverifiedCertificates.Count > 0 && monitoringReceivedMessages == false )
                {
                    accountManager.ReceivedMessages += CheckOnReceivedMessage;
                    monitoringReceivedMessages = true;
                }
                else if ( uploadedUnverifiedCertificates.Any() == false && monitoringReceivedMessages )
                {
                    accountManager.ReceivedMessages -= CheckOnReceivedMessage;
                    monitoringReceivedMessages = false;
                }
            }
        }

        /// <summary>
        /// Starts or stops monitoring for received messages based on the presence of unverified and already deleted certificates.
        /// </summary>
        public void ResetWatchForUnverifiedDeletedCertificates()
        {
            lock ( stateLock )
            {
                // Reset monitoring for verification mail if needed.
                if ( deletedUnverifiedCertificates.Count > 0 && monitoringReceivedDeletedMessages == false )
                {
                    accountManager.ReceivedMessages += CheckOnReceivedDeletedMessage;
                    monitoringReceivedDeletedMessages = true;
                }
                else if ( deletedUnverifiedCertificates.Any() == false && monitoringReceivedDeletedMessages )
                {
                    accountManager.ReceivedMessages -= CheckOnReceivedDeletedMessage;
                    monitoringReceivedDeletedMessages = false;
                }
            }
        }

        /// <summary>
        /// Starts a task that checks for long unverified certificates that need a user attention.
        /// </summary>
        private void CheckForLongUnverifiedCertificates()
        {
            _ = Task.Run( async () =>
               {
                   // The check runs 90 seconds after initialization, not immediately, so it does
                   // not compete with startup work.
                   await Task.Delay( 90 * 1000 ).ConfigureAwait( false );
                   List<Certificate> unverifiedCertificates;
                   lock ( stateLock )
                   {
                       // A certificate counts as long unverified once seven days have passed since
                       // upload. For example, one uploaded on day 0 at noon qualifies from day 7
                       // at noon. Certificates without an upload time are never selected.
                       unverifiedCertificates = uploadedUnverifiedCertificates.Values.Where( c => c.UploadedToKeybook.HasValue && DateTime.UtcNow >= c.UploadedToKeybook.Value.AddDays( 7 ) ).ToList();
                   }
                   foreach ( var cert in unverifiedCertificates )
                   {
                       if ( await ShouldKeepMonitoringIncomingEmailsForUnverifiedCertificateAsync( cert ).ConfigureAwait( false ) )
                       {
                           lock ( stateLock )
                           {
                               cert.UploadedToKeybook = null;
                               uploadedUnverifiedCertificates.Remove( cert.Emails.First() );
                           }
                       }
                   }
               } );
        }

        /// <inheritdoc />
        public void UploadCertificateToCertificateStore( Certificate certificate, string password, bool ignoreOnlineStatus = false )
        {
            // Only certificates with a single address are uploaded. The caller is notified and
            // nothing is sent.
            if ( certificate.Emails.Count() > 1 )
            {
                KeybookStoreErrorMoreThenOneEmail( certificate );
            }
            else if ( !ignoreOnlineStatus && !accountManager.IsOnline )
            {
                KeybookUploadingPublicKeyFailed( certificate );
            }
            else
            {
                // The upload time is stamped before the background task starts. Every failure path
                // clears it again, together with the tracking entry.
                certificate.UploadedToKeybook = DateTime.UtcNow;

                // We are running certificate upload on a different thread. This is a bit of a hack,
                // but we need to load the same culture in the new thread because we will be using
                // this to localize status messages on the screen.
                var culture = Thread.CurrentThread.CurrentUICulture;

                _ = Task.Run( () => UploadCertificateToCertificateStoreInternalAsync( certificate, password, culture, cancellationTokenSource.Token ) );
            }
        }

        /// <inheritdoc />
        public Task<List<LookupCertificate>> SearchForCertificatesAsync( string emailAddress, CancellationToken ct )
        {
            return DownloadCertificateToCertificateStoreInternalAsync( emailAddress, ct );
        }

        /// <summary>
        /// Recognizes if the <paramref name="mailItem"/> has a valid encrypted Certificate transfer encapsulated as itself.
        /// </summary>
        /// <param name="mailItem">A <see cref="MailItem"/> object.</param>
        /// <returns>If <see langword="true"/>, the <paramref name="mailItem"/> contains valid Certificate transfer; otherwise, <see langword="false"/>.</returns>
        public bool IsVerificationMail( MailItem mailItem )
        {
            return IsEnabled && IsVerificationMailByHeader( mailItem.MimeStructure );
        }

        private bool IsVerificationMailByHeader( IMimePart part )
        {
            // Multipart containers are searched recursively, and any leaf part with a verification
            // media type is enough.
            if ( part.ContentType.Type.Equals( "multipart" ) )
            {
                return part.Subparts.Any( subpart => IsVerificationMailByHeader( subpart ) );
            }
            else
                return part.ContentType.MediaType.Equals( "renrivel/certificate-verification", StringComparison.OrdinalIgnoreCase ) ||
                       part.ContentType.MediaType.Equals( "text/certificate-verification", StringComparison.OrdinalIgnoreCase );
        }

        /// <summary>
        /// Recognizes if the <paramref name="mailItem"/> has a valid encrypted Certificate delete transfer encapsulated as itself.
        /// </summary>
        /// <param name="mailItem">A <see cref="MailItem"/> object.</param>
        /// <returns>If <see langword="true"/>, the <paramref name="mailItem"/> contains valid Certificate transfer; otherwise, <see langword="false"/>.</returns>
        public bool IsDeleteVerificationMail( MailItem mailItem )
        {
            return IsEnabled && IsDeleteVerificationMailByHeader( mailItem.MimeStructure );
        }

        private bool IsDeleteVerificationMailByHeader( IMimePart part )
        {
            if ( part.ContentType.Type.Equals( "multipart" ) )
            {
                return part.Subparts.Any( subpart => IsDeleteVerificationMailByHeader( subpart ) );
            }
            else
                return part.ContentType.MediaType.Equals( "renrivel/certificate-delete-verification", StringComparison.OrdinalIgnoreCase ) ||
                       part.ContentType.MediaType.Equals( "text/certificate-delete-verification", StringComparison.OrdinalIgnoreCase );
        }

        /// <inheritdoc />
        public void WriteHTMLUserInterface( TextWriter html, MailItem mailItem, string emailMessageId )
        {
            string flagString = mailItem.Headers[FlagHeaderName];

            // The header holds the key id as hexadecimal text. For example, "1A2B" parses to 6699.
            // When parsing fails, flagOK is false and the panel reports a missing private key,
            // whatever the lookup returns.
            bool flagOK = long.TryParse( flagString, NumberStyles.HexNumber, CultureInfo.InvariantCulture.NumberFormat, out long flagNumber );
            // The header comes from a received mail and is written into an element id, visible
            // text and a link. It is HTML-encoded once here and only the encoded form is used
            // below.
            string flagHtml = WebUtility.HtmlEncode( flagString );

            html.WriteLineI( $"<div class=\"renrilio-container\" id=\"certificate-verification-{flagHtml}\" translatable=\"false\">" );  // Disable translation warning by specifying it for the root element.
            html.WriteLine( "<div class=\"renrilio-invitation\">" );
            html.WriteLine( "<section class=\"clearfix\" id=\"renrilioInvitationTopMessage\">" );
            html.WriteLineI( $"<p>{Security_base.eMKeybookMailHeader} {flagHtml}</p>" );
            html.WriteLine( "</section>" );
            html.WriteLine( "<section class=\"clearfix\" id=\"renrilioInvitationData\">" );
            html.WriteLine( "<div class=\"renrilio-invitation__item-content\">" );
            html.WriteLineI( $"<p class=\"renrilio-invitation__description-text\">{Security_base.eMKeybookMailBody}</p>" );
            html.WriteLine( "</div>" );
            html.WriteLine( "</section>" );
            // A mail already marked as processed shows the processed text only, with no button.
            if ( ( mailItem.Flags & MailFlags.Reserved1 ) > 0 )
            {
                html.WriteLine( "<section class=\"clearfix\" id =\"renrilioInvitationResponded\"> " );
                html.WriteLineI( $"<p>{Security_base.eMKeybookMailProcessed}</p>" );
                html.WriteLine( "</section>" );
            }
            else
            {
                var certificate = securityManager.FindPgpCertificateByKeyId( flagNumber, PgpCertificateFindOptions.Any );
                // Confirming requires the private key of the key id named in the header. Otherwise
                // only a notice is shown.
                if ( !flagOK || certificate is null || !certificate.HasPrivateKey )
                {
                    html.WriteLine( "<section class=\"clearfix\" id =\"renrilioInvitationResponded\"> " );
                    html.WriteLineI( $"<p>{Security_base.PrivateKeyMissingForSigning}</p>" );
                    html.WriteLine( "</section>" );
                }
                else
                {
                    html.WriteLine( "<section class=\"clearfix\" id=\"renrilioInvitationButtons\">" );
                    // The link carries the service name, the message id and the encoded key id for
                    // the certificatestore handler.
                    html.WriteLine( "<a class=\"renrilio-invitation__button accept\"  href=\"certificatestore:verify/{0}/{1}/{2}\" class=\"button_link\">{3}</a></div>\n", Name, emailMessageId, flagHtml, Security_base.eMKeybookMailButtonText );
                    html.WriteLine( "</section>" );
                }
            }
            html.WriteLine( "</div>" );
            html.WriteLine( "</div>" );
        }

        /// <inheritdoc />
        public void WriteDeleteHTMLUserInterface( TextWriter html, MailItem mailItem, string emailMessageId )
        {
            string flagString = mailItem.Headers[FlagDeleteHeaderName];
            string flagHtml = WebUtility.HtmlEncode( flagString );
            html.WriteLineI( $"<div class=\"renrilio-container\" id=\"certificate-verification-{flagHtml}\" translatable=\"false\">" );  // Disable translation warning by specifying it for the root element.
            html.WriteLine( "<div class=\"renrilio-invitation\">" );
            html.WriteLine( "<section class=\"clearfix\" id=\"renrilioInvitationTopMessage\">" );
            html.WriteLineI( $"<p>{Security_base.eMKeybookDeleteMailHeader} {flagHtml}</p>" );
            html.WriteLine( "</section>" );
            html.WriteLine( "<section class=\"clearfix\" id=\"renrilioInvitationData\">" );
            html.WriteLine( "<div class=\"renrilio-invitation__item-content\">" );
            html.WriteLineI( $"<p class=\"renrilio-invitation__description-text\">{Security_base.eMKeybookDeleteMailBody}</p>" );
            html.WriteLine( "</div>" );
            html.WriteLine( "</section>" );
            if ( ( mailItem.Flags & MailFlags.Reserved1 ) > 0 )
            {
                html.WriteLine( "<section class=\"clearfix\" id =\"renrilioInvitationResponded\"> " );
                html.WriteLineI( $"<p>{Security_base.eMKeybookMailProcessed}</p>" );
                html.WriteLine( "</section>" );
            }
            else if ( string.IsNullOrWhiteSpace( flagString ) )
            {
                html.WriteLine( "<section class=\"clearfix\" id =\"renrilioInvitationResponded\"> " );
                html.WriteLineI( $"<p>{Security_base.eMKeybookDeleteNoKeyId}</p>" );
                html.WriteLine( "</section>" );
            }
            else
            {
                html.WriteLine( "<section class=\"clearfix\" id=\"renrilioInvitationButtons\">" );
                html.WriteLine( "<a class=\"renrilio-invitation__button accept\"  href=\"certificatestore:verifyDelete/{0}/{1}/{2}\" class=\"button_link\">{3}</a></div>\n", Name, emailMessageId, flagHtml, Security_base.eMKeybookDeleteMailButtonText );
                html.WriteLine( "</section>" );
            }
            html.WriteLine( "</div>" );
            html.WriteLine( "</div>" );
        }

        /// <summary>
        /// Starts the upload certificate to certificate store.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="password">Certificate passwword.</param>
        /// <param name="culture">Locale information.</param>
        /// <param name="cancellationToken">Token for cancellation of pending operation.</param>
        /// <returns>Task.</returns>
        private async Task UploadCertificateToCertificateStoreInternalAsync( Certificate certificate, string password, CultureInfo culture, CancellationToken cancellationToken )
        {
            VerifyPublicKeyResult result = VerifyPublicKeyResult.Failed;
            try
            {
                result = await UploadCertificateToCertificateStoreAsync( certificate, culture, cancellationToken ).ConfigureAwait( false );

                // Update our records with the upload result.
                // These records are used when cleaning up certificates after they expire.
                lock ( stateLock )
                {
                    // Failed and AlreadyVerified both mean no verification mail will follow for
                    // this upload. The certificate stops being tracked and its stored password is
                    // dropped.
                    if ( result == VerifyPublicKeyResult.Failed || result == VerifyPublicKeyResult.AlreadyVerified )
                    {
                        certificate.UploadedToKeybook = null;
                        uploadedUnverifiedCertificates.Remove( certificate.Emails.First() );
                        passwords.Remove( certificate );
                    }
                    else
                    {
                        // The password is kept only while a verification mail is awaited. The
                        // PassphraseNeeded handler in ProcessReceivedMessage uses it once instead
                        // of asking the user.
                        if ( password != null )
                            passwords[certificate] = password;
                    }
                }
                ResetWatchForUnverifiedUploadedCertificates();
            }
            catch ( Exception )
            {
                ClearUploadState();
            }
            finally
            {
                switch ( result )
                {
                    case VerifyPublicKeyResult.Failed:
                        await ShowCertificateStoreActionErrorAsync().ConfigureAwait( false );
                        break;
                }
            }

            void ClearUploadState()
            {
                certificate.UploadedToKeybook = null;
                lock ( stateLock )
                {
                    uploadedUnverifiedCertificates.Remove( certificate.Emails.First() );
                    passwords.Remove( certificate );
                }
                ResetWatchForUnverifiedUploadedCertificates();
            }
        }

        /// <inheritdoc />
        public void DeleteCertificateFromCertificateStore( Certificate certificate )
        {
            if ( !accountManager.IsOnline )
            {
                KeybookDeleteFailed( certificate );
            }
            else
            {
                // We are running certificate deletion on a different thread. This is a bit of a hack,
                // but we need to load the same culture in the new thread because we will be using
                // this to localize status messages on the screen.
                var culture = Thread.CurrentThread.CurrentUICulture;

                _ = Task.Run( () => DeleteCertificateFromCertificateStoreInternalAsync( certificate, culture, cancellationTokenSource.Token ) );
            }
        }

        /// <summary>
        /// Starts the delete certificate from certificate store.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="culture">Locale information.</param>
        /// <param name="cancellationToken">Token for cancellation of pending operation.</param>
        /// <returns>Task.</returns>
        private async Task DeleteCertificateFromCertificateStoreInternalAsync( Certificate certificate, CultureInfo culture, CancellationToken cancellationToken )
        {
            try
            {
                // The first encryption key of the certificate identifies what is removed from the
                // directory.
                var primaryPgpKeyToDelete = certificate.PgpPublicKeyList.FirstOrDefault( p => p.IsEncryptionKey );
                // Load and use Elliptic Curve Encryption key if available
                var ecdh = securityManager.FindPgpCertificateByKeyId( primaryPgpKeyToDelete.KeyId, PgpCertificateFindOptions.Any ); // We load the same key from our stored keyring file to get a full information about Elliptic Curve key.
                if ( ecdh != null )
                {
                    certificate = ecdh;
                    primaryPgpKeyToDelete = certificate.PgpPublicKeyList.FirstOrDefault( p => p.IsEncryptionKey );
                }

                // The address is taken from the first user id of the key. When the key has no user
                // id this is null, TryCreate fails and nothing is sent.
                string emailAddress = primaryPgpKeyToDelete.GetUserIds().Cast<string>().FirstOrDefault(); // KeyId was created in CertificateFromPGPKey( key ) from data acquired by key.GetUserIds().FirstOrDefault(), so the search is done with the first userID ( if exists).
                if ( MailAddress.TryCreate( emailAddress, out var emailAddressParsed ) )
                {
                    string emailAddressString = emailAddressParsed.Address; // So we won't convert the same parts of the emailAddress string multiple times.
                    // An address that parses to the Invalid sentinel is replaced by the
                    // certificate's first address, which is also the form the received-mail filter
                    // looks up.
                    if ( emailAddressString == MailAddress.Invalid.Address )
                        emailAddressString = certificate.Emails.First();
                    // The pending entry and the mail watch are set up before the delete request is
                    // sent. This way a confirmation mail that arrives quickly is still recognised.
                    lock ( stateLock )
                        deletedUnverifiedCertificates[emailAddressString] = certificate;
                    // Start watch for possible verification mail
                    ResetWatchForUnverifiedDeletedCertificates();
                    // The key id is sent in the fingerprint position of the request path.
                    bool result = await DeleteCertificateFromCertificateStoreAsync( emailAddressString, primaryPgpKeyToDelete.KeyId, culture, cancellationToken ).ConfigureAwait( false );

                    if ( result == true )
                    {
                        await KeybookDeleteRequestRegisteredAsync( certificate ).ConfigureAwait( false );
                    }
                    else
                    {
                        await ShowCertificateDeleteActionErrorAsync().ConfigureAwait( false );
                    }
                }
            }
            catch ( OperationCanceledException )
            {
                // Cancellation propagates out of the background task and is not reported to the
                // user as a delete error.
                throw;
            }
            catch ( Exception )
            {
                await ShowCertificateDeleteActionErrorAsync().ConfigureAwait( false );
            }
        }

        /// <summary>
        /// Checks the newly received mails, if any of the mails is certificate verification reply.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="newMails">Received mails.</param>
        private void CheckOnReceivedMessage( object sender, ItemWithAccountEventArgs<MailItem> newMails )
        {
            _ = Task.Run( async () =>
             {
                 List<MailItem> mails;
                 lock ( stateLock )
                     mails = newMails.Items.Where( m => m.Envelope.To.Count == 1 && uploadedUnverifiedCertificates.ContainsKey( m.Envelope.To.Single().Address ) && IsVerificationMail( m ) ).ToList();
                 foreach ( var mail in mails )
                 {
                     Certificate certificate;
                     // The dictionary is read again under the lock because the filter above ran in
                     // an earlier lock scope. The handlers of other threads may change the
                     // dictionary between the two.
                     lock ( stateLock )
                         certificate = uploadedUnverifiedCertificates[mail.Envelope.To.Single().Address];

                     // If we are going to read the mail, include it in the folder cache.
                     if ( mail.Folder.Account is ISynchronizableAccount isa &&
                         isa.TryGetItemSynchronizer( mail.Folder, FolderType.Mail, out IItemSynchronizer<IMailRepositoryItem> synchronizer ) )
                     {
                         try
                         {
                             await synchronizer.PrefetchItemsAsync( mail.Folder, new[] { mail.DataObject }, PrefetchType.BodyAndAttachments, SynchronizationPriority.Foreground, cancellationTokenSource.Token ).ConfigureAwait( false );
                         }
                         catch ( OperationCanceledException )
                         {
                             // On cancellation the remaining mails of this batch are skipped.
                             // Other download errors only skip the prefetch, and the mail is still
                             // processed.
                             break;
                         }
                         catch
                         {
                             // ignore if the mail content download fails.
                         }
                     }

                     // We know the certificate from database always have flags, since those were generated from mail headers and if the flag isn't there we wouldn't be there in this part of code
                     string flagString = mail.Headers[FlagHeaderName];
                     // The verification header must match one of this certificate's serial
                     // numbers. Otherwise the mail belongs to another key sent to the same address
                     // and is left alone.
                     if ( !certificate.SerialNumbers.Contains( flagString ) )
                         continue;

                     // Already has private key when processing the mail?
                     if ( !certificate.HasPrivateKey )
                         continue;

                     VerificationResult result = await ProcessReceivedMessage( mail, certificate, cancellationTokenSource.Token ).ConfigureAwait( false );
                     switch ( result )
                     {
                         case VerificationResult.VerificationFailed:
                             await ShowCertificateStoreActionErrorAsync().ConfigureAwait( false );
                             break;
                         case VerificationResult.VerificationCancelled:
                             // ignore if the operation was cancelled.
                             break;
                         case VerificationResult.VerificationSuccessful:
                             {
                                 // Mark message and move it to the archive.
                                 var folder = mail.Folder;
                                 // Reserved1 is the "processed" marker. WriteHTMLUserInterface
                                 // checks it to show the processed text instead of the confirm
                                 // button, so it must be set before the mail is moved.
                                 mail.Flags |= MailFlags.Reserved1 | MailFlags.HasBeenRead;
                                 folder.MailItems.Move( mail, folder.Account.GetSpecialFolder( SpecialFolderType.Archive, true ) );
                             }
                             break;
                     }
                 }
             } );
        }

        /// <summary>
        /// Handles the incoming verification mail.
        /// </summary>
        /// <param name="mail">Mail containing the verification.</param>
        /// <param name="certificate">Certificate.</param>
        /// <param name="cancellationToken">Token for cancellation of pending operation.</param>
        /// <returns><see cref="VerificationResult"/> with the result of the attempt to verify the Certificate Store transfer.</returns>
        public async Task<VerificationResult> ProcessReceivedMessage( MailItem mail, Certificate certificate, CancellationToken cancellationToken )
        {
            // Check if the incoming mail is a valid verification mail
            if ( IsVerificationMail( mail ) == false )
                return VerificationResult.VerificationFailed;

            // Check that the records are there
            if ( certificate is null )
                return VerificationResult.VerificationFailed;

            if ( !accountManager.IsOnline )
                return VerificationResult.VerificationCancelled;

            var mailView = new MailView( mail );
            // Both the binary and the armored attachment name are accepted, and the first match
            // wins.
            Attachment verificationAttachment = mailView.Attachments.FirstOrDefault( x => x.FileName == "verification.bin" || x.FileName == "verification.asc" );
            if ( verificationAttachment is null )
                return VerificationResult.VerificationFailed;

            // Decrypt the message
            string verificationMessage;
            try
            {
                using ( var verificationReader = new StreamReader( verificationAttachment.ContentStream ) )
                using ( cancellationToken.Register( () => verificationReader.Dispose() ) )
                {
                    verificationMessage = await verificationReader.ReadToEndAsync().ConfigureAwait( false );
                }
            }
            catch ( IOException )
            {
                if ( cancellationToken.IsCancellationRequested )
                    return VerificationResult.VerificationCancelled;
                else
                    return VerificationResult.VerificationFailed;
            }
            catch ( ObjectDisposedException )
            {
                if ( cancellationToken.IsCancellationRequested )
                    return VerificationResult.VerificationCancelled;
                else
                    return VerificationResult.VerificationFailed;
            }
            catch ( OperationCanceledException )
            {
                return VerificationResult.VerificationCancelled;
            }

            var pgpEncryptor = new PGPEncryptor( securityManager, async args =>
            {
                // Only secret keys belonging to this certificate are answered here. Requests for
                // any other key id are left unanswered by this handler.
                if ( certificate.IsPgpCertificate )
                {
                    // Avoid double passphrase dialog from security manager.
                    if ( certificate.PgpSecretKeyList.FirstOrDefault( k => k.KeyId == args.KeyId ) is not null )
                    {
                        bool showPassphraseDialog = false;
                        lock ( stateLock )
                        {
                            // The stored password is consumed on first use. A later decryption of
                            // the same certificate falls back to the passphrase dialog.
                            if ( passwords.TryGetValue( certificate, out var pwd ) )
                            {
                                args.Passphrase = pwd;
                                passwords.Remove( certificate );
                            }
                            else
                            {
                                showPassphraseDialog = true;
                            }
                        }

                        if ( showPassphraseDialog )
                        {
                            await passphraseSource.GetPassphraseAsync( args, GetPassphraseSourceUIInteraction(), true, Security_base.eMKeybookVerify );
                        }
                    }
                }
            } );
            pgpEncryptor.PassphraseValidated += ( s, e ) => passphraseSource.ProcessPassphraseValidated( e );

            PGPDecodedMessage decodedMessage;
            try
            {
                // The attachment is decrypted with the current time as reference. A missing
                // passphrase is treated as cancellation, not failure, so no error is shown.
                decodedMessage = await pgpEncryptor.DecryptMessage( verificationMessage, DateTime.UtcNow, null );
            }
            catch ( NoPassphraseException )
            {
                return VerificationResult.VerificationCancelled;
            }

            // Check if the message was successfuly decrypted
            if ( decodedMessage.IsDecryptedSuccessfuly == false )
                return VerificationResult.VerificationFailed;

            if ( decodedMessage.Message is null )
                return VerificationResult.VerificationFailed;

            CertificateVerificationPayload decryptedPayload = JsonSerializer.Deserialize<CertificateVerificationPayload>( decodedMessage.Message );

            // Check the parsed message
            if ( decryptedPayload is null )
                return VerificationResult.VerificationFailed;

            try
            {
                // Send it verification request
                bool result = await VerifyCertificateWithVerificationIdAsync( decryptedPayload.CertificateId, decryptedPayload.VerificationId, cancellationToken ).ConfigureAwait( false );

                // Remove from tracked unverified certificates
                if ( result )
                {
                    // The verification time is recorded before the certificate leaves the pending
                    // set.
                    certificate.VerifiedInKeybook = DateTime.UtcNow;

                    lock ( stateLock )
                    {
                        uploadedUnverifiedCertificates.Remove( certificate.Emails.First() );
                    }

                    // Start or stop verification mail monitoring
                    ResetWatchForUnverifiedUploadedCertificates();
                    return VerificationResult.VerificationSuccessful;
                }
                else
                {
                    return VerificationResult.VerificationFailed;
                }
            }
            catch ( OperationCanceledException )
            {
                return VerificationResult.VerificationCancelled;
            }
            catch ( Exception )
            {
                return VerificationResult.VerificationFailed;
            }
        }

        /// <summary>
        /// Checks the newly received mails, if any of the mails is certificate verification reply.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="newMails">Received mails.</param>
        private void CheckOnReceivedDeletedMessage( object sender, ItemWithAccountEventArgs<MailItem> newMails )
        {
            _ = Task.Run( async () =>
             {
                 List<MailItem> mails;
                 lock ( stateLock )
                     mails = newMails.Items.Where( m => m.Envelope.To.Count == 1 && deletedUnverifiedCertificates.ContainsKey( m.Envelope.To.Single().Address ) && IsDeleteVerificationMail( m ) ).ToList();
                 foreach ( var mail in mails )
                 {
                     Certificate certificate;
                     lock ( stateLock )
                         certificate = deletedUnverifiedCertificates[mail.Envelope.To.Single().Address];


                     // If we are going to read the mail, include it in the folder cache.
                     if ( mail.Folder.Account is ISynchronizableAccount isa &&
                         isa.TryGetItemSynchronizer( mail.Folder, FolderType.Mail, out IItemSynchronizer<IMailRepositoryItem> synchronizer ) )
                     {
                         try
                         {
                             await synchronizer.PrefetchItemsAsync( mail.Folder, new[] { mail.DataObject }, PrefetchType.BodyAndAttachments, SynchronizationPriority.Foreground, cancellationTokenSource.Token ).ConfigureAwait( false );
                         }
                         catch ( OperationCanceledException ) when ( cancellationTokenSource.IsCancellationRequested )
                         {
                             break;
                         }
                         catch
                         {
                             // ignore if the mail content download fails.
                         }
                     }

                     // We know the certificate from database always have flags, since those were generated from mail headers and if the flag isn't there we wouldn't be there in this part of code
                     string flagString = mail.Headers[FlagDeleteHeaderName];
                     // The delete header must match one of this certificate's serial numbers, as
                     // in the upload path.
                     if ( !certificate.SerialNumbers.Contains( flagString ) )
                         continue;

                     bool result = false;
                     try
                     {
                         result = await ProcessReceivedDeleteMessage( mail, certificate, cancellationTokenSource.Token ).ConfigureAwait( false );
                     }
                     catch ( OperationCanceledException ) when ( cancellationTokenSource.IsCancellationRequested )
                     {
                         break;
                     }

                     if ( result )
                     {
                         // Mark message and move it to archive.
                         var folder = mail.Folder;
                         mail.Flags |= MailFlags.Reserved1 | MailFlags.HasBeenRead;
                         folder.MailItems.Move( mail, folder.Account.GetSpecialFolder( SpecialFolderType.Archive, true ) );
                     }
                 }
             } );
        }

        /// <summary>
        /// Handles the incoming verification mail for certificate deletion.
        /// </summary>
        /// <param name="mail">Mail containing the verification.</param>
        /// <param name="certificate">Certificate.</param>
        /// <param name="cancellationToken">Token for cancellation of pending operation.</param>
        /// <returns>Outcome of the certificate deletion verification.</returns>
        /// <exception cref="OperationCanceledException">Task was canceled.</exception>
        public async Task<bool> ProcessReceivedDeleteMessage( MailItem mail, Certificate certificate, CancellationToken cancellationToken )
        {
            // Check if the incoming mail is a valid verification mail
            if ( !IsDeleteVerificationMail( mail ) )
                return false;

            if ( !accountManager.IsOnline )
                return false;

            var mailView = new MailView( mail );
            // Unlike the upload path, the delete confirmation is read as a plain JSON attachment
            // and is not decrypted.
            Attachment verificationAttachment = mailView.Attachments.FirstOrDefault( x => x.FileName == "verification.txt" );
            if ( verificationAttachment is null )
                return false;

            // Decrypt the message
            string verificationMessage;
            try
            {
                using ( var verificationReader = new StreamReader( verificationAttachment.ContentStream ) )
                using ( cancellationToken.Register( () => verificationReader.Dispose() ) )
                {
                    verificationMessage = await verificationReader.ReadToEndAsync().ConfigureAwait( false );
                }
            }
            catch ( IOException )
            {
                return false;
            }
            catch ( ObjectDisposedException ) when ( cancellationToken.IsCancellationRequested )
            {
                throw new OperationCanceledException();
            }
            catch ( ObjectDisposedException )
            {
                return false;
            }

            CertificateVerificationPayload verificationPayload = JsonSerializer.Deserialize<CertificateVerificationPayload>( verificationMessage );

            // Check the parsed message
            if ( verificationPayload is null )
                return false;

            // Send it verification request
            try
            {
                bool verificationResult = await VerifyCertificateDeleteWithVerificationIdAsync( verificationPayload.CertificateId, verificationPayload.VerificationId, cancellationToken ).ConfigureAwait( false );

                // Remove from tracked unverified certificates
                if ( verificationResult )
                {
                    if ( certificate != null )
                    {
                        certificate.UploadedToKeybook = default;
                        lock ( stateLock )
                        {
                            deletedUnverifiedCertificates.Remove( certificate.Emails.First() );
                        }
                    }
                    // Start or stop verification mail monitoring
                    ResetWatchForUnverifiedDeletedCertificates();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch ( OperationCanceledException )
            {
                throw;
            }
            catch ( Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are removed from builds without the
        /// DEBUG symbol.
        /// </summary>
        [System.Diagnostics.Conditional( "DEBUG" )]
        private void SetDebugCertificateStoreEndpoint()
        {
            keybookEndpoint = "https://keybook.zaltavik.com/api/Keybook/";
        }

        /// <summary>
        /// Queries the Keybook endpoint for Certificates.
        /// </summary>
        /// <param name="emailAddress">Email address to query for.</param>
        /// <param name="cancellationToken">Token for operation cancellation.</param>
        /// <returns>List of all available Certificates claiming to own <paramref name="emailAddress"/>.</returns>
        public async Task<List<LookupCertificate>> DownloadCertificateToCertificateStoreInternalAsync( string emailAddress, CancellationToken cancellationToken )
        {
            List<LookupCertificate> resultCertificates;
            try
            {
                // The address is the relative path of the lookup. A null address becomes an empty
                // path, which requests the base address itself.
                HttpResponseMessage response = await httpClient.GetAsync( $"{emailAddress ?? ""}", cancellationToken );
                // Any status other than 200, and any exception below, yields an empty list instead
                // of an error.
                if ( response.StatusCode != HttpStatusCode.OK )
                {
                    return new List<LookupCertificate>();
                }
                string[] ArmoredASCIIcertificates = await JsonSerializer.DeserializeAsync<string[]>( await response.Content.ReadAsStreamAsync(), cancellationToken: cancellationToken );
                // The response is a JSON array of armored texts, and one text may contain several
                // keys. All of them are flattened into one list.
                List<Certificate> certificateObjects = ArmoredASCIIcertificates.SelectMany( ac =>
                {
                    // Armored key text is ASCII, so this encoding keeps it unchanged.
                    using ( var ms = new MemoryStream( Encoding.ASCII.GetBytes( ac ) ) )
                        return Certificate.ManyFromPGP( ms, cancellationToken );
                } ).ToList();
                resultCertificates = certificateObjects.Select( c => new LookupCertificate( c, this ) ).ToList();
            }
            catch
            {
                resultCertificates = new List<LookupCertificate>();
            }

            return resultCertificates;
        }

        /// <summary>
        /// Uploads given public key to the Keybook endpoint.
        /// </summary>
        /// <param name="certificate">Certificate that will be uploaded.</param>
        /// <param name="culture">Locale information.</param>
        /// <param name="cancellationToken">Token for cancellation of pending operation.</param>
        /// <returns><see cref="VerifyPublicKeyResult.Failed"/> if the public key cannot be exported. Otherwise returns based on respond from the service.</returns>
        public async Task<VerifyPublicKeyResult> UploadCertificateToCertificateStoreAsync( Certificate certificate, CultureInfo culture, CancellationToken cancellationToken )
        {
            // A certificate whose public key cannot be exported as armored text is reported as
            // Failed without contacting the service.
            if ( !certificate.TryGetPublicKeyArmoredStream( out string emailAddress, out Stream publicKeyStream ) )
                return VerifyPublicKeyResult.Failed;

            using var sr = new StreamReader( publicKeyStream );
            VerifyPublicKeyResult resultCertificate;
            var content = new KeybookRequest { ArmoredASCIICertificate = sr.ReadToEnd() };
            using ( var ms = new MemoryStream() )
            {
                await JsonSerializer.SerializeAsync( ms, content ).ConfigureAwait( false );
                // The stream is rewound so that the request content starts from the serialized
                // JSON.
                ms.Position = 0;
                var request = new HttpRequestMessage( HttpMethod.Post, "" );
                // The language tells the service which language the user interface uses, for
                // example "en" for an English UI culture.
                request.Headers.Add( "Accept-Language", culture.TwoLetterISOLanguageName );
                request.Content = new StreamContent( ms );
                request.Content.Headers.Add( "Content-Type", "application/json" );

                HttpResponseMessage result = await httpClient.SendAsync( request, HttpCompletionOption.ResponseHeadersRead, cancellationToken ).ConfigureAwait( false );
                // 200 means the key is already verified, 201 means a verification mail was sent,
                // and any other status is a failure.
                if ( result.StatusCode == HttpStatusCode.OK )   // Means certificate with ClientCertificate.VerificationId is already there
                {
                    resultCertificate = VerifyPublicKeyResult.AlreadyVerified;
                }
                else if ( result.StatusCode == HttpStatusCode.Created ) //Means certificate is either uploaded for the first time or updated
                {
                    resultCertificate = VerifyPublicKeyResult.SentVerificationMail;
                }
                else
                {
                    resultCertificate = VerifyPublicKeyResult.Failed;
                }
            }

            return resultCertificate;
        }

        /// <summary>
        /// Sends request to verify the Certificate with the provided <paramref name="verificationId"/>.
        /// </summary>
        /// <param name="certificateId">Certificate ID.</param>
        /// <param name="verificationId">Verification ID.</param>
        /// <param name="cancellationToken">Token for cancellation of pending operation.</param>
        /// <returns>True if Certificate was verified successfully, false otherwise.</returns>
        public async Task<bool> VerifyCertificateWithVerificationIdAsync( Guid certificateId, Guid verificationId, CancellationToken cancellationToken )
        {
            // The confirmation is a PUT without a body. Only 200 counts as success.
            HttpResponseMessage response = await httpClient.PutAsync( $"verify/{certificateId}/{verificationId}", null, cancellationToken );
            if ( response.StatusCode == HttpStatusCode.OK )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the certificate from Keybook endpoint.
        /// </summary>
        /// <param name="emailAddress">Email address.</param>
        /// <param name="fingerprint">Primary key identifier.</param>
        /// <param name="culture">Locale information.</param>
        /// <param name="cancellationToken">Token for cancellation of pending operation.</param>
        /// <returns>True, if delete succeeded. Otherwise, false.</returns>
        public async Task<bool> DeleteCertificateFromCertificateStoreAsync( string emailAddress, long fingerprint, CultureInfo culture, CancellationToken cancellationToken )
        {
            HttpResponseMessage response = await httpClient.DeleteAsync( $"{emailAddress}/{fingerprint}", cancellationToken );
            // 202 means the request was accepted. The actual removal happens after the
            // confirmation mail is answered through confirmDelete.
            if ( response.StatusCode == HttpStatusCode.Accepted )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends verification of the delete verification mail.
        /// </summary>
        /// <param name="certificateId">Certificate ID.</param>
        /// <param name="verificationId">Delete verification ID.</param>
        /// <param name="cancellationToken">Token for cancellation of pending operation.</param>
        /// <returns>True, if verification succeeded. Otherwise, false.</returns>
        public async Task<bool> VerifyCertificateDeleteWithVerificationIdAsync( Guid certificateId, Guid verificationId, CancellationToken cancellationToken )
        {
            // Only 200 confirms the deletion. Any other status is reported as false.
            HttpResponseMessage response = await httpClient.PutAsync( $"confirmDelete/{certificateId}/{verificationId}", null, cancellationToken );
            if ( response.StatusCode == HttpStatusCode.OK )
                return true;

            return false;
        }
    }
}
