#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using RenriVel.Attachments;
using RenriVel.Authentication;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.CloudStorage.Common;
using RenriVel.Protocols.CloudStorage.IceWarp.Objects;
using RenriVel.Protocols.CloudStorage.Progress;
using RenriVel.Protocols.CloudStorage.Resources;

#endregion

namespace RenriVel.Protocols.CloudStorage.IceWarp;

#region Using Aliases

using IAccountConfiguration = Accounts.IAccountConfiguration;
using CredentialsConfiguration = Accounts.CredentialsConfiguration;
using IInteractionController = Accounts.IInteractionController;
using SharedLink = Attachments.CloudAttachment.SharedLink;
using AsyncLock = Utils.Threading.AsyncLock;
using OperationException = Storage.Application.OperationException;
using ProgressableStreamContent = Streams.ProgressableStreamContent;
using ProgressReporter = Streams.StreamHelper.ProgressReporter;
using IceWarpJsonSourceGenerationContext = CloudStorageIceWarpJsonSourceGenerationContext;

#endregion

/// <summary>
/// Implementation of a cloud storage provide for an IceWarp server
/// </summary>
public class IceWarpCloudStorageProvider: CloudStorageProviderBase
{
   private readonly AsyncLock folderCreateLock;
   private readonly object httpClientSetupLock = new();

   private string ServerHost => (baseConfiguration as IceWarpAccountConfiguration)?.ServerHost ?? string.Empty;

   private string MountPoint => (baseConfiguration as IceWarpAccountConfiguration)?.MountPoint ?? string.Empty;

   /// <summary>
   /// Constructor
   /// </summary>
   /// <param name="interactionController">Controller that handles user interactions</param>
   /// <param name="configuration">The configuration of the account that the instance is responsible for, not null</param>
   public IceWarpCloudStorageProvider(IInteractionController interactionController, IceWarpAccountConfiguration configuration)
      : base(interactionController, configuration)
   {
      folderCreateLock = new AsyncLock();
   }

   /// <summary>
   /// Load any configuration from the installed cloud storage provider application
   /// to aid in automatic configuration creation 
   /// </summary>
   /// <returns>Encapsulated cloud storage configurations, or none found</returns>
   public static IEnumerable<ICloudStorageAccountConfiguration> LoadConfigurationFromInstalledProvider()
   {
      string iniFileName;

      // Only Windows and macOS have a known settings location; on any other platform the
      // enumeration yields nothing.
      if(OperatingSystem.IsWindows())
         iniFileName = Path.Combine(
            Environment.GetFolderPath(
               Environment.SpecialFolder.LocalApplicationData),
               "IceWarp\\FileSync\\settings.ini");
      else if(OperatingSystem.IsMacOS())
         iniFileName = Path.Combine(
            Environment.GetFolderPath(
               Environment.SpecialFolder.ApplicationData),
               "org.form.icewarp/FileSync/settings.ini");
      else
         yield break;

      if(!File.Exists(iniFileName))
         yield break;

      string? serverHost = null, syncPath = null, mountPoint = null, userName = null;

      foreach(string line in File.ReadLines(iniFileName))
      {
         // Stops reading once all four keys are found, so any later duplicate keys are ignored
         // only in that case; otherwise a later matching line overwrites an earlier one.
         if(serverHost != null && syncPath != null && mountPoint != null && userName != null)
            break;

         // Values are taken from the first line for each key onward until all four are set; an
         // empty value such as "server=" is skipped because the length check needs at least one
         // character after the '='.
         if(line.StartsWith("syncPath=", StringComparison.OrdinalIgnoreCase) && line.Length > 9)
            syncPath = Path.GetFullPath(line[9..]);
         else if(line.StartsWith("mountPoint=", StringComparison.OrdinalIgnoreCase) && line.Length > 11)
            mountPoint = line[11..];
         else if(line.StartsWith("server=", StringComparison.OrdinalIgnoreCase) && line.Length > 7)
            serverHost = line[7..];
         else if(line.StartsWith("userName=", StringComparison.OrdinalIgnoreCase) && line.Length > 9)
            userName = line[9..];

      }

      // A configuration is offered only when both the server and the local sync folder are known;
      // the user name and mount point may still be null here.
      if(!string.IsNullOrWhiteSpace(serverHost) && !string.IsNullOrWhiteSpace(syncPath))
         yield return new IceWarpAccountConfiguration
         {
            ServerHost = serverHost,
            ProviderRootPath = syncPath,
            ConfigurationUID = Guid.NewGuid().ToString(),
            Credentials = CredentialsConfiguration.FromUsername(userName),
            MountPoint = mountPoint
         };
   }

   /// <summary>
   /// Gets the capabilities supported by the provider
   /// </summary>
   public override Common.Capabilities SupportedCapabilities => Common.Capabilities.PasswordProtection;

   /// <summary>
   /// Create a shareable link to an already existing file pointed to by <paramref name="fullFilePath"/>
   /// </summary>
   /// <param name="fullFilePath">Absolute path to an existing file in the folder associated with the cloud storage provider</param>
   /// <param name="cancellationToken">To check for cancellation requests</param>
   /// <returns>On completion, the result conttains the shareable link created; otherwise <b>null</b></returns>
   public override async Task<SharedLink?> CreateShareableLinkAsync(
      string fullFilePath,
      CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine($">>> CreateShareableLinkAsync(fullFilePath: {fullFilePath})");

      try
      {
         if(!SetHttpClientAuthentication(cancellationToken, out string? userName, false))
            return null;

         var icewarpPath = fullFilePath;
            
         // The mount point check runs second and starts again from the full path, so when both
         // prefixes match, the mount point result wins over the sync folder result.
         if(!string.IsNullOrWhiteSpace(baseConfiguration.ProviderRootPath) &&
            fullFilePath.StartsWith(baseConfiguration.ProviderRootPath, StringComparison.OrdinalIgnoreCase)) 
            icewarpPath = fullFilePath.Replace(baseConfiguration.ProviderRootPath, string.Empty);

         if(!string.IsNullOrWhiteSpace(MountPoint) &&
            fullFilePath.StartsWith(MountPoint, StringComparison.OrdinalIgnoreCase))
            icewarpPath = fullFilePath.Replace(MountPoint, string.Empty);

         loggingWriter?.WriteLine($"    icewarpPath: {icewarpPath}");

         var filePropertiesRequestString =
            @"<?xml version=""1.0"" encoding=""utf-8""?>" +
            @"<propfind xmlns=""DAV:""><prop><filepublicurl xmlns=""http://icewarp.com/ns/""/>" +
            @"<getetag /></prop></propfind>";

         var filePropertiesRequest = new HttpRequestMessage
         {
            Method = new HttpMethod("PROPFIND"),
            RequestUri = new Uri($"{ServerHost}/webdav/{userName}/{icewarpPath}"),
            Content = new StringContent(filePropertiesRequestString)
         };

         using var filePropertiesResponse = await httpClient.SendAsync(filePropertiesRequest, cancellationToken).ConfigureAwait(false);
         loggingWriter?.WriteLine($"    PROPFIND {(int)filePropertiesResponse.StatusCode} {icewarpPath}");

         // A 401 drops the stored credentials, asks for new ones and retries the whole call; the
         // recursion ends only when the user supplies working credentials or declines, which makes
         // SetHttpClientAuthentication return false.
         if(filePropertiesResponse.StatusCode == HttpStatusCode.Unauthorized)
         {
            ClearSavedCredentials();

            if(!SetHttpClientAuthentication(cancellationToken, out userName, true))
               return null;

            return await CreateShareableLinkAsync(fullFilePath, cancellationToken).ConfigureAwait(false);
         }

         if(!filePropertiesResponse.IsSuccessStatusCode)
            return null;

         var xmlDocument = new XmlDocument();
         // Namespaces are turned off so the XPath below can match the DAV and server elements by
         // their bare local names without a namespace manager.
         using var nsReader = new XmlTextReader(await filePropertiesResponse.Content.ReadAsStreamAsync().ConfigureAwait(false))
         {
            Namespaces = false,
            DtdProcessing = DtdProcessing.Ignore
         };

         xmlDocument.Load(nsReader);

         var linkElement = xmlDocument.SelectSingleNode("//multistatus/response/propstat/prop/filepublicurl");
         var idElement = xmlDocument.SelectSingleNode("//multistatus/response/propstat/prop/getetag");

         // Both the public link and the etag are required; a file without a public URL yields null
         // rather than a partial link.
         if(linkElement == null || idElement == null)
            return null;

         loggingWriter?.WriteLine($"    shareUrl: {linkElement.InnerText}");

         return new SharedLink(
            baseConfiguration.ConfigurationUID, 
            idElement.InnerText.Trim('"').Split(':')[0],
            new Uri(linkElement.InnerText),
            Path.GetFileName(fullFilePath)).WithFullFilePath(fullFilePath);
      }
      catch(HttpRequestException ex)
      {
         loggingWriter?.WriteLine($"!!! {ex}");
         return null;
      }
      catch(HttpResponseException ex)
      {
         loggingWriter?.WriteLine($"!!! {ex}");
         return null;
      }
   }

   /// <summary>
   /// Acquires a new access token to be used in its corresponding message data
   /// </summary>
   /// <param name="cancellationToken">To check for cancellation requests</param>
   /// <returns>On completion, the result contains a new access token; otherwise <b>null</b></returns>
   private async Task<string?> AcquireNewAccessToken(CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine(">>> AcquireNewAccessToken()");

      // Credentials are not reacquired here, so an expired token request simply fails and the
      // caller keeps the existing link.
      var credentials = Credentials(cancellationToken, false);

      if(credentials == null)
         return null;

      ClientCredential clientCredential = credentials.GetClientCredential();

      var request = new AuthenticationRequest(clientCredential.AuthenticationIdWithDomain,
         clientCredential.Password);

      HttpResponseMessage response = await httpClient.PostAsJsonAsync("/teamchatapi/iwauthentication.login.plain", request,
         IceWarpJsonSourceGenerationContext.Default.AuthenticationRequest, cancellationToken).ConfigureAwait(false);

      if(!response.IsSuccessStatusCode) return null;

      AuthenticationResponse result = await response.Content.ReadFromJsonAsync(
            IceWarpJsonSourceGenerationContext.Default.AuthenticationResponse, cancellationToken).
         ConfigureAwait(false) ?? throw new OperationException("Not parsed");

      // A successful reply without a token is treated like a failed login.
      return result is {Token: not null} ? result.Token : null;
   }

   /// <summary>
   /// Release a previously acquired access <paramref name="accessToken"/> for an icewarp user
   /// </summary>
   /// <param name="accessToken">A previously acquired access token</param>
   /// <param name="cancellationToken">To check for cancellation requests</param>
   /// <returns>Task that may execute asynchronously</returns>
   private async Task ReleaseAccessToken(string? accessToken, CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine(">>> ReleaseAccessToken()");

      var request = new LogoutRequest(accessToken);

      await httpClient.PostAsJsonAsync("/teamchatapi/iwauthentication.logout", request,
         IceWarpJsonSourceGenerationContext.Default.LogoutRequest, cancellationToken).ConfigureAwait(false);
   }

   /// <summary>
   /// Check if a file at absolute path <paramref name="fullFilePath"/> is located in the cloud storage folder
   /// </summary>
   /// <param name="fullFilePath">The absolute path to the file to check</param>
   /// <returns>True if the file is located in the cloud storage folder, otherwise false</returns>
   public override bool IsFileInCloudStorage(string fullFilePath)
   {
      if(base.IsFileInCloudStorage(fullFilePath))
         return true;

      return !string.IsNullOrWhiteSpace(MountPoint) &&
         fullFilePath.StartsWith(MountPoint, StringComparison.InvariantCultureIgnoreCase);
   }

   /// <summary>
   /// Download the shared file pointed out by an already <paramref name="existingLink"/>
   /// </summary>
   /// <param name="existingLink">The link to the share that contains the shared file</param>
   /// <param name="cancellationToken">to check for cancellation requests</param>
   /// <returns>On completion, the result contains an empty stream</returns>
   public override Task<Stream?> DownloadAsync(SharedLink existingLink, CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine($">>> DownloadAsync(itemId: {existingLink.ItemUniqueId})");

      // This provider does not download shared files; callers always receive an empty stream.
      return Task.FromResult<Stream?>(Stream.Null);
   }

   /// <summary>
   /// Set a new expiration date for a previously shared link, not supported by this provider
   /// </summary>
   /// <param name="existingLink">The shared link to modify</param>
   /// <param name="expirationDate">The new expiration date to set for the shared link</param>
   /// <param name="cancellationToken">To check for cancellation requests</param>
   /// <returns>Never returns</returns>
   public override Task<SharedLink?> SetExpirationDate(SharedLink existingLink, DateTime? expirationDate,
      CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine($">>> SetExpirationDate(itemId: {existingLink.ItemUniqueId}, expirationDate: {expirationDate})");
      throw new NotSupportedException();
   }

   /// <summary>
   /// Set edit rights for a previously shared link, not supported by this provider
   /// </summary>
   /// <param name="existingLink">The shared link to modify</param>
   /// <param name="canEdit">If true, the receiver of the shared link can edit the shared file</param>
   /// <param name="cancellationToken">To check for cancellation requests</param>
   /// <returns>Never returns</returns>
   public override Task<SharedLink?> SetFileEditRights(SharedLink existingLink, bool canEdit, CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine($">>> SetFileEditRights(itemId: {existingLink.ItemUniqueId}, canEdit: {canEdit})");
      throw new NotSupportedException();
   }

   /// <summary>
   /// Set password protection for a previously shared link, or uses the default server password if <paramref name="newPassword"/> is <b>null</b>
   /// </summary>
   /// <param name="existingLink">The shared link to modify</param>
   /// <param name="newPassword">A password to protect the shared link, or <b>null</b> to set the server default</param>
   /// <param name="cancellationToken">To check for cancellation requests</param>
   /// <returns>On completion, the result contains the modified shared link, on an error <paramref name="existingLink"/></returns>
   public override async Task<SharedLink?> SetPasswordProtection(SharedLink existingLink, string? newPassword,
      CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine($">>> SetPasswordProtection(itemId: {existingLink.ItemUniqueId})");

      return await SetSharedLinkProperites(existingLink, existingLink.ExpirationDate, newPassword, cancellationToken).ConfigureAwait(false);
   }

   /// <summary>
   /// Update a shared link's properties common to the 3 operation above: setting expiration date,
   /// file editing rights and new or server default password protection
   /// </summary>
   /// <param name="existingLink">The shared link to modify</param>
   /// <param name="expiration">The new expiration date to set for the shared link</param>
   /// <param name="newPassword">A password to protect the shared link, or <b>null</b> to set the server default</param>
   /// <param name="cancellationToken">To check for cancellation requests</param>
   /// <returns>On completion, the result contains the modified shared link, on an error <paramref name="existingLink"/></returns>
   private async Task<SharedLink?> SetSharedLinkProperites(SharedLink existingLink, DateTime? expiration,
      string? newPassword, CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine($">>> SetSharedLinkProperites(itemId: {existingLink.ItemUniqueId}, expiration: {expiration})");

      // Each change uses its own short-lived session token, released after a successful update.
      var accessToken = await AcquireNewAccessToken(cancellationToken);

      // Every failure path returns the unchanged link, so callers cannot tell a failure from a
      // no-op by a null result.
      if(accessToken == null) return existingLink;

      var request = new FilesInviteRequest
      {
         Token = accessToken,
         DeviceId = interactionController.ApplicationName,
         Id = existingLink.ItemUniqueId,
         Password = newPassword
      };

      HttpResponseMessage response = await httpClient.PostAsJsonAsync("/teamchatapi/files.invite",
         request, IceWarpJsonSourceGenerationContext.Default.FilesInviteRequest, cancellationToken).
         ConfigureAwait(false);

      if(!response.IsSuccessStatusCode) return existingLink;

      FilesInviteResponse result = await response.Content.ReadFromJsonAsync(
            IceWarpJsonSourceGenerationContext.Default.FilesInviteResponse, cancellationToken).
         ConfigureAwait(false) ?? throw new OperationException("Not parsed");

      if(result is not {InviteTicket: not null} || !Uri.TryCreate(result.InviteTicket,
            UriKind.Absolute, out Uri? linkUri))
         return existingLink;

      SharedLink? link = new SharedLink(baseConfiguration.ConfigurationUID, existingLink.ItemUniqueId,
            linkUri, existingLink.Filename).WithFullFilePath(existingLink.FullFilePath).
         WithPasswordProtection(newPassword != null).
         WithExpirationDate(expiration);

      // The logout is started and not awaited, so the returned link does not wait on it and any
      // error from it is not observed here.
      _ = ReleaseAccessToken(accessToken, cancellationToken);

      return link;
   }

   /// <summary>
   /// Upload a file to the account's cl,oud storage.
   /// </summary>
   /// <param name="fileName">Name of the file</param>
   /// <param name="stream">The stream containing the file data to be shared</param>
   /// <param name="progress">For reporting the operation's progress</param>
   /// <param name="cancellationToken">to check for action cancellation</param>
   /// <returns>On completion, the result contains the created shared link,
   /// on error <b>null</b></returns>
   public override async Task<SharedLink?> UploadAsync(string fileName, Stream stream,
      CloudStorageActionProgress progress, CancellationToken cancellationToken)
   {
      loggingWriter?.WriteLine($">>> UploadAsync(fileName: {fileName})");

      if(!SetHttpClientAuthentication(cancellationToken, out string? userName, false))
         return null;

      // The upload folder name combines the application name with the shared upload folder name
      // and is created on demand at the WebDAV root of the user.
      string uploadFolderName = $"{interactionController.ApplicationName} {Base.UploadFolderName}";
      Uri folderUri = new Uri($"{ServerHost}/webdav/{userName}/{uploadFolderName}/");

      var folderExistRequest = new HttpRequestMessage
      {
         Method = new HttpMethod("PROPFIND"),
         RequestUri = folderUri
      };

      // The lock keeps parallel uploads from racing to create the same folder; the existence check
      // and MKCOL must stay inside it.
      using(await folderCreateLock.LockAsync(cancellationToken).ConfigureAwait(false))
      {
         using(var folderExistResponse = await httpClient.SendAsync(folderExistRequest, cancellationToken).ConfigureAwait(false))
         {
            // The retry happens while the folder lock is still held, and the lock is acquired
            // again by the recursive call.
            if(folderExistResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
               ClearSavedCredentials();

               if(!SetHttpClientAuthentication(cancellationToken, out userName, true))
                  return null;

               return await UploadAsync(fileName, stream, progress, cancellationToken).ConfigureAwait(false);
            }

            if(folderExistResponse.StatusCode == HttpStatusCode.NotFound)
            {
               var folderMkdirRequest = new HttpRequestMessage
               {
                  Method = new HttpMethod("MKCOL"),
                  RequestUri = folderUri
               };

               using(var folderMkdirResponse =
                      await httpClient.SendAsync(folderMkdirRequest, cancellationToken).ConfigureAwait(false))

                  if(!folderMkdirResponse.IsSuccessStatusCode)
                     return null;
            }
            else if(folderExistResponse.StatusCode != (HttpStatusCode)207)
               return null;
         }
      }

      // Progress is split as 5% for the folder check, 5% for choosing the target name, 80% for the
      // transfer and the rest for creating the link.
      progress.PercentCompleted += 5;

      // The helper picks the upload address and final file name, which may differ from the
      // requested name; both are needed to build the link path below.
      var (uploadUri, uploadFilename) = await CommonOperations.
         GetWebDavUploadUriAndFilename(httpClient, folderUri, fileName, cancellationToken).
         ConfigureAwait(false);

      if(uploadUri == null || uploadFilename == null)
         return null;

      progress.PercentCompleted += 5;

      var reporter = new ProgressReporter
      {
         ReportingPeriod = new TimeSpan(0, 0, 0, 0, 100),
         Tracker = read =>
         {
            // The transfer fills the range 10 to 90 percent; for example 50 of 200 bytes read
            // gives 10 + 0.25 × 80 = 30. Streams whose length cannot be read are ignored.
            try { if(stream.Length > 0) progress.PercentCompleted = 10 + ((decimal) ((double) read / stream.Length) * 80); }
            catch {/* ignored */}
         }
      };

      var streamContent = new ProgressableStreamContent(stream, reporter);

      using var uploadResponse = await httpClient.PutAsync(uploadUri, streamContent, cancellationToken).ConfigureAwait(false);

      // This adds 80 on top of whatever the tracker already set, so the value can pass 100 before
      // it is fixed below.
      progress.PercentCompleted += 80;

      if(!uploadResponse.IsSuccessStatusCode)
         return null;

      // The link is looked up via the local sync path, which CreateShareableLinkAsync turns back
      // into a server path by removing the root prefix.
      var link = await CreateShareableLinkAsync(Path.Combine(baseConfiguration.ProviderRootPath, uploadFolderName, uploadFilename),
         cancellationToken).ConfigureAwait(false);

      progress.PercentCompleted = 100;

      // For uploads from a local file, the link keeps the original local path rather than the path
      // inside the sync folder.
      if(link != null && stream is FileStream fileStream)
         return link.WithFullFilePath(fileStream.Name);

      return link;
   }

   /// <summary>
   /// Initialize the Http client with the needed authentication headers
   /// </summary>
   /// <param name="cancellationToken">To check for cancellation requests</param>
   /// <param name="userName">Authentication id of the user used, on true</param>
   /// <param name="reacquireCredentials">If true, the credentials are acquired anew</param>
   /// <returns>True the http client was initialized with authentication headers, on error false</returns>
   private bool SetHttpClientAuthentication(CancellationToken cancellationToken, out string userName,
      bool reacquireCredentials = false)
   {
      // The lock keeps two callers from disposing and replacing the shared client at the same
      // time.
      lock(httpClientSetupLock)
      {
         Accounts.Credentials? credentials = Credentials(cancellationToken, reacquireCredentials);

         if(cancellationToken.IsCancellationRequested || credentials == null)
         {
            userName = string.Empty;
            return false;
         }

         ClientCredential clientCredential = credentials.GetClientCredential();
         // The header holds "id:password" in UTF-8 and Base64, as Basic authentication requires.
         var encodedCredentials = Convert.ToBase64String(Encoding.GetEncoding("UTF-8").
            GetBytes($"{clientCredential.AuthenticationIdWithDomain}:{clientCredential.Password}"));
         userName = clientCredential.AuthenticationIdWithDomain;

         // ReSharper disable once InvertIf
         if(httpClient == null || httpClient.DefaultRequestHeaders.Authorization == null ||
            httpClient.DefaultRequestHeaders.Authorization.Parameter != encodedCredentials)
         {
            // Disposing the old client here can affect requests still running on it from other
            // callers.
            httpClient?.Dispose();

            httpClient = interactionController.CreateHttpClient(
               credentials.GetCredentials(new Uri(ServerHost), false), loggingWriter);

            // The base address lets the token requests use relative paths on the same server.
            httpClient.BaseAddress = new Uri(ServerHost);
            httpClient.DefaultRequestHeaders.Authorization =
               new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", encodedCredentials);
         }

         return true;
      }
   }

   /// <summary>
   /// Performs application-defined tasks associated with freeing, releasing, 
   /// or resetting unmanaged resources.
   /// </summary>
   public override void Dispose()
   {
      folderCreateLock.Dispose();
      base.Dispose();
   }
}
