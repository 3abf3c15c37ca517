/*
 * Uploads files to an ownCloud server over WebDAV and manages public link shares for them through
 * the OCS sharing API. Two HTTP clients are created lazily: one for OCS share requests and one for
 * WebDAV paths. Both carry the same Basic authorization header, which SetHttpClientAuthentication
 * installs at the start of the upload, link, password, expiration and download operations. An
 * upload makes sure the upload folder exists, chooses a target name, PUTs the stream while
 * reporting progress, and then looks up or creates a link share. Static helpers read an installed
 * desktop client's configuration file to build an account configuration and move the stored
 * credentials into it.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Attachments;
using RenriVel.Attachments.CloudAttachment;
using RenriVel.Protocols.CloudStorage.Common;
using RenriVel.Protocols.CloudStorage.OwnCloud.Objects;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Streams;

namespace RenriVel.Protocols.CloudStorage.OwnCloud;

public class OwnCloudCloudStorageProvider : CloudStorageProviderBase {

  /// <summary>
  /// Each client has its own lock, so concurrent first accesses create that client only once.
  /// </summary>
  private readonly object ocsHttpClientLock = new();
  private readonly object davHttpClientLock = new();
  private HttpClient? ocsHttpClient;
  private HttpClient? davHttpClient;

  /// <summary>
  /// The OCS client is created on first use, and its base address is fixed from ServerHost at that
  /// moment. Requests then pass only relative strings such as "?format=json" or
  /// "shares/{id}?format=json".
  /// </summary>
  protected HttpClient OcsHttpClient {
    get {
      lock (ocsHttpClientLock) {
        if (ocsHttpClient != null) return ocsHttpClient;
        ocsHttpClient = interactionController.CreateHttpClient(null, loggingWriter, false, true, false, null, true);
        ocsHttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // The base address has no trailing slash, so relative references replace its last segment.
        // For example, "shares/5?format=json" resolves to ".../api/v1/shares/5?format=json", and
        // "?format=json" resolves to ".../api/v1/shares?format=json".
        ocsHttpClient.BaseAddress = new Uri(ServerHost + "/ocs/v1.php/apps/files_sharing/api/v1/shares");
        ocsHttpClient.DefaultRequestHeaders.Add("OCS-APIREQUEST", "true");
        return ocsHttpClient;
      }
    }
  }

  /// <summary>
  /// The WebDAV client has no base address, so every caller passes a full URI built from
  /// ServerHost.
  /// </summary>
  protected HttpClient DavHttpClient {
    get {
      lock(davHttpClientLock) {
        if (davHttpClient != null) return davHttpClient;
        davHttpClient = interactionController.CreateHttpClient(null, loggingWriter, false, true, false, null, true);
        return davHttpClient;
      }
    }
  }

  /// <summary>
  /// Returns an empty string when the configuration is not an OwnCloudAccountConfiguration or has
  /// no host, and that empty value then prefixes every request URI.
  /// </summary>
  protected string ServerHost {
    get {
      if (baseConfiguration is OwnCloudAccountConfiguration c) return c.ServerHost ?? string.Empty;
      return string.Empty;
    }
  }

  public OwnCloudCloudStorageProvider(
      IInteractionController interactionController,
      OwnCloudAccountConfiguration configuration
    )
    : base(interactionController, configuration) {
  }

  #region static

  /// <summary>
  /// Loads the configuration of the installed ownCloud client and migrates the stored credentials.
  /// </summary>
  public static IEnumerable<ICloudStorageAccountConfiguration>
    LoadConfigurationFromInstalledProvider(Settings.Settings settings, IMasterPasswordManager masterPasswordManager) {
    // This is an iterator, so nothing runs until it is enumerated, and it yields at most one
    // configuration.
    OwnCloudAccountConfiguration? c = GetProviderConfigurationFromFile(GetConfigurationFilePath());
    if (c != null) {
      string username = settings.OwnCloudUsername;
      // If decryption throws, the password stays Sensitive.None and the configuration is still
      // yielded with the stored username.
      System.Buffers.Secret<char> password = Sensitive.None;
      try {
        password = Sensitive.From(masterPasswordManager.Decrypt(settings.OwnCloudPassword));
      } catch {
        // ignore
      }
      // The with expression replaces only the type, username and secret, and keeps the other
      // credential fields from the parsed configuration.
      c.Credentials = c.Credentials with { Type = SecretType.Password, Username = username, Secret = password };
      yield return c;
      // Because of deferred execution, the stored username and password are deleted only when the
      // caller resumes enumeration after receiving the yielded configuration.
      settings.DeleteValue("OwnCloudUsername");
      settings.DeleteValue("OwnCloudPassword");
    }
  }

  /// <summary>
  /// Essential data from the official ownCloud client might be loaded from its configuration file, hence the upgrade is painless.
  /// </summary>
  protected static OwnCloudAccountConfiguration? GetProviderConfigurationFromFile(string? configurationFile) {
    // Scans the client's settings file line by line for the server URL and the local sync folder,
    // and returns null unless both are found.
    if (configurationFile == null) return null;

    string? ownCloudServerHost = null;
    string? ownCloudLocation = null;
    try {
      foreach (string line in File.ReadLines(configurationFile)) {
        // Stops reading once both values are known, so a later folder line can overwrite the
        // location only while the URL is still missing.
        if (ownCloudServerHost != null && ownCloudLocation != null) break;
        // The offset 22 is the length of the prefix "0\Folders\1\localPath=", so the remainder is
        // the path. This branch and the next must come before the generic "0\Folders\" branch,
        // which would also match these lines.
        if (line.StartsWith("0\\Folders\\1\\localPath=", StringComparison.OrdinalIgnoreCase)) {
          ownCloudLocation = Path.GetFullPath(line.Substring(22));
        } else if (line.StartsWith("0\\FoldersWithPlaceholders\\1\\localPath=", StringComparison.OrdinalIgnoreCase)) {
          // The offset 38 is the length of "0\FoldersWithPlaceholders\1\localPath=".
          ownCloudLocation = Path.GetFullPath(line.Substring(38));
        } else if (line.StartsWith("0\\Folders\\", StringComparison.OrdinalIgnoreCase) &&
            line.Contains("localPath", StringComparison.OrdinalIgnoreCase)) {
          // Any other folder entry keeps the text after its last "=" without normalizing it
          // through GetFullPath; only the slashes are converted, and only on Windows.
          ownCloudLocation = line.Substring(line.LastIndexOf("=") + 1);
          if (OperatingSystem.IsWindows()) {
            ownCloudLocation = ownCloudLocation.Replace("/", "\\");
          }
        } else if (line.StartsWith("0\\url", StringComparison.OrdinalIgnoreCase)) {
          ownCloudServerHost = line.Substring(6);
        }
      }
    } catch {
      // ignore
    }
    if (ownCloudServerHost != null && ownCloudLocation != null) {
      // A new random ConfigurationUID is generated on every call, so repeated loads produce
      // distinct configurations.
      return new OwnCloudAccountConfiguration {
        ServerHost = ownCloudServerHost,
        ProviderRootPath = ownCloudLocation,
        ConfigurationUID = Guid.NewGuid().ToString()
      };
    }

    return null;
  }

  /// <summary>
  /// Returns the settings file path only when the file exists. Only macOS and Windows are searched,
  /// and any other platform gets null.
  /// </summary>
  protected static string? GetConfigurationFilePath() {
    if (OperatingSystem.IsMacOS()) {
      string file = Path.Combine(
        Environment.GetEnvironmentVariable("HOME") ?? "",
        "Library/Preferences/ownCloud/owncloud.cfg"
      );
      if (!File.Exists(file)) return null;
      return file;
    }

    if (!OperatingSystem.IsWindows()) return null;
#pragma warning disable CA1416
    Dictionary<string, string?> registryKeys = new();
    registryKeys.Add(
      "Software\\ownCloud GmbH\\ownCloudonline",
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ownCloudonline\\ownCloudonline.cfg")
    );
    registryKeys.Add(
      "Software\\ownCloud\\ownCloud",
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ownCloud\\ownCloud.cfg")
    );
    // Each registry key is checked in turn, and a key counts only when its "installed" value
    // converts to the string "1" and its matching settings file exists.
    foreach (KeyValuePair<string, string?> kv in registryKeys) {
      using (Microsoft.Win32.RegistryKey? key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(kv.Key)) {
        if (key == null) continue;
        object? installed = key.GetValue("installed");
        if (installed == null) continue;
        if (installed.ToString() == "1" && File.Exists(kv.Value)) {
          return kv.Value;
        }
      }
    }
#pragma warning restore CA1416
    return null;
  }

  #endregion static

  /// <summary>
  /// Returns an existing public link for the file when the server has one, and otherwise creates a
  /// new link. Both results carry the caller's local path.
  /// </summary>
  public override async Task<SharedLink?> CreateShareableLinkAsync(
      string fullFilePath,
      CancellationToken cancellationToken
    ) {
    loggingWriter?.WriteLine(">>> CreateShareableLinkAsync(fullFilePath: " + fullFilePath + ")");

    try {
      // Only the authentication outcome matters here, so the user name output is discarded.
      if (!SetHttpClientAuthentication(cancellationToken, out _)) {
        return null;
      }

      string ownCloudPath = fullFilePath;
      if (!string.IsNullOrWhiteSpace(baseConfiguration.ProviderRootPath)) {
        // Turns the local path into a server path by removing the sync root. For example, root
        // "C:\ownCloud" and file "C:\ownCloud\Docs\a.pdf" give "\Docs\a.pdf". Replace removes
        // every occurrence of the root, not just a leading one.
        ownCloudPath = fullFilePath.Replace(baseConfiguration.ProviderRootPath, string.Empty);
      }
      loggingWriter?.WriteLine("    ownCloudPath: " + ownCloudPath);

      using (HttpResponseMessage response = await OcsHttpClient.GetAsync(
        "?format=json" +
        "&path=" + Uri.EscapeDataString(ownCloudPath),
        cancellationToken
      ).ConfigureAwait(false)) {
        loggingWriter?.WriteLine($"    GET {(int)response.StatusCode} ?format=json&path=" + ownCloudPath);
        // On 401 the saved credentials are cleared and fresh ones are requested. If that succeeds,
        // the whole operation recurses, so each new 401 repeats this cycle for as long as
        // credentials keep being supplied.
        if (response.StatusCode == HttpStatusCode.Unauthorized) {
          // Try to re-authenticate
          ClearSavedCredentials();
          if (!SetHttpClientAuthentication(cancellationToken, out _, reacquireCredentials: true)) {
            return null;
          }
          return await CreateShareableLinkAsync(fullFilePath, cancellationToken).ConfigureAwait(false);
        }
        SharedLink? link = await GetLinkFromResponse(response, cancellationToken); 
        if (link != null) {
          loggingWriter?.WriteLine("    existing link found");
          return link.WithFullFilePath(fullFilePath);
        }
        return (await CreateNewShareableLinkAsync(ownCloudPath, cancellationToken).ConfigureAwait(false))?.WithFullFilePath(fullFilePath);
      }
    } catch (HttpRequestException ex) {
      loggingWriter?.WriteLine($"!!! {ex}");
    } catch (Protocols.Common.HttpResponseException ex) {
      loggingWriter?.WriteLine($"!!! {ex}");
    }

    // Only HttpRequestException and HttpResponseException are turned into a null result; any other
    // exception reaches the caller.
    return null;
  }

  /// <summary>
  /// Creates a share with shareType 3, the public link type, for a server-relative path. This
  /// method does not set authentication itself and relies on the header installed by an earlier
  /// SetHttpClientAuthentication call.
  /// </summary>
  public async Task<SharedLink?> CreateNewShareableLinkAsync(
      string ownCloudPath,
      CancellationToken cancellationToken
    ) {
    loggingWriter?.WriteLine(">>> CreateNewShareableLinkAsync(ownCloudPath: " + ownCloudPath + ")");
    HttpContent formData = new FormUrlEncodedContent([
      new KeyValuePair<string, string>("shareType", "3"), new KeyValuePair<string, string>("path", ownCloudPath)
    ]);
    HttpResponseMessage response = await OcsHttpClient.PostAsync("?format=json", formData, cancellationToken);
    try {
      loggingWriter?.WriteLine($"    POST {(int)response.StatusCode} ?format=json");
      return await GetLinkFromCreateResponse(response, cancellationToken);
    } finally {
      if (response != null) ((IDisposable)response).Dispose();
    }
  }

  /// <summary>
  /// Parses the share list returned by a path lookup. The code accepts only OCS status 100, then
  /// takes the first public link that has no shareWith value, and marks the link as not new.
  /// </summary>
  private async Task<SharedLink?> GetLinkFromResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
    loggingWriter?.WriteLine(">>> GetLinkFromResponse()");
    GetSharingLinkResponse? data = await response.Content
      .ReadFromJsonAsync(OwnCloudJsonSourceGenerationContext.Default.GetSharingLinkResponse, cancellationToken).ConfigureAwait(false);
    loggingWriter?.WriteLine($"    statusCode: {data?.Ocs?.Meta?.StatusCode}");
    if (data == null || data.Ocs?.Meta?.StatusCode != 100) return null;

    ShareDetails? entry = data.Ocs.ShareDetails?.FirstOrDefault(static s =>
      s.ShareType == 3 && // ShareLink
      s.ShareWith == null // not quick share
    );
    // An entry missing its URL, path or id is treated the same as having no link, and the file
    // name comes from the server path.
    if (entry == null || entry.Url == null || entry.Path == null || entry.Id == null) return null;

    loggingWriter?.WriteLine("    url: " + entry.Url);
    return new SharedLink(
      baseConfiguration.ConfigurationUID,
      entry.Id,
      new Uri(entry.Url),
      Path.GetFileName(entry.Path)
    ).WithIsNew(false);
  }

  /// <summary>
  /// The create response holds a single share object rather than a list. A successful parse yields
  /// a link marked as new, which lets EnsureNewShareLink skip re-creating it.
  /// </summary>
  private async Task<SharedLink?> GetLinkFromCreateResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
    loggingWriter?.WriteLine(">>> GetLinkFromCreateResponse()");
    try {
      CreateSharingLinkResponse? data = await response.Content
        .ReadFromJsonAsync(OwnCloudJsonSourceGenerationContext.Default.CreateSharingLinkResponse, cancellationToken).ConfigureAwait(false);
      loggingWriter?.WriteLine($"    statusCode: {data?.Ocs?.Meta?.StatusCode}");
      if (data == null || data.Ocs?.Meta?.StatusCode != 100) return null;

      ShareDetails? entry = data.Ocs.ShareDetails;
      if (entry?.Url == null || entry.Path == null || entry.Id == null) return null;

      loggingWriter?.WriteLine("    url: " + entry.Url);
      return new SharedLink(
        baseConfiguration.ConfigurationUID,
        entry.Id,
        new Uri(entry.Url),
        Path.GetFileName(entry.Path)
      ).WithIsNew(true);
    } catch (JsonException ex) {
      loggingWriter?.WriteLine($"!!! {ex}");
    }
    return null;
  }

  /// <summary>
  /// Progress runs as follows: 5 percent after the folder check, 10 after choosing a name, 10 to 90
  /// while the body is sent, 90 after the PUT, and 100 once the link is resolved.
  /// </summary>
  public override async Task<SharedLink?> UploadAsync(
      string fileName,
      Stream stream,
      Progress.CloudStorageActionProgress progress,
      CancellationToken cancellationToken
    ) {
    loggingWriter?.WriteLine(">>> UploadAsync(fileName: " + fileName + ")");

    if (!SetHttpClientAuthentication(cancellationToken, out string userName)) {
      return null;
    }

    // The upload folder name combines the application name and a localized suffix, and it is
    // reused below to rebuild the local path for the link lookup.
    string uploadFolderName = $"{interactionController.ApplicationName} {Resources.Base.UploadFolderName}";
    Uri folderUri = new($"{ServerHost}/remote.php/dav/files/{userName}/{uploadFolderName}/");
    HttpRequestMessage folderExistsRequest = new() {
      Method = new HttpMethod("PROPFIND"),
      RequestUri = folderUri
    };


    HttpResponseMessage folderExistResponse = await DavHttpClient
      .SendAsync(folderExistsRequest, cancellationToken).ConfigureAwait(false);
    // Any return inside this block, including the recursive retry, still disposes the folder
    // response in the outer finally.
    try {
      // Try to re-authenticate
      if (folderExistResponse.StatusCode == HttpStatusCode.Unauthorized) {
        ClearSavedCredentials();
        // The retry call authenticates again itself, so the refreshed user name is used there
        // rather than this local one.
        if (!SetHttpClientAuthentication(cancellationToken, out userName, reacquireCredentials: true)) {
          return null;
        }
        return await UploadAsync(fileName, stream, progress, cancellationToken).ConfigureAwait(false);
      }

      // Ensure upload folder exists
      if (folderExistResponse.StatusCode == HttpStatusCode.NotFound) {
        HttpRequestMessage folderCreateRequest = new() {
          Method = new HttpMethod("MKCOL"),
          RequestUri = folderUri
        };
        using (var folderResponse = await DavHttpClient
            .SendAsync(folderCreateRequest, cancellationToken).ConfigureAwait(false)) {
          if (!folderResponse.IsSuccessStatusCode) return null;
        }
      } else if (folderExistResponse.StatusCode != (HttpStatusCode)207) {
        return null;
      }

      progress.PercentCompleted += 5;
      (Uri? TargetUri, string? FileName) u = await CommonOperations.GetWebDavUploadUriAndFilename(
        DavHttpClient,
        folderUri,
        fileName,
        cancellationToken
      ).ConfigureAwait(false);
      if (u.TargetUri == null || u.FileName == null) return null;
      progress.PercentCompleted += 5;

      StreamHelper.ProgressReporter reporter = new() {
        ReportingPeriod = new TimeSpan(0, 0, 0, 0, 100),
        Tracker =  read => {
          try {
            if (stream.Length > 0) {
              progress.PercentCompleted = 10 + (decimal)((double)read / stream.Length) * 80;
            }
          } catch {
            // ignore
          }
        }
      };
      ProgressableStreamContent uploadContent = new(stream, reporter);

     
      HttpResponseMessage uploadResponse = await DavHttpClient.PutAsync(u.TargetUri, uploadContent, cancellationToken).ConfigureAwait(false);
      try {
        progress.PercentCompleted = 90;
        if (!uploadResponse.IsSuccessStatusCode) return null;

        // Rebuilds the file's would-be local path under the sync root so CreateShareableLinkAsync
        // can strip the root again. For example, root "/home/u/ownCloud" with file "a.pdf" becomes
        // "/home/u/ownCloud/{uploadFolderName}/a.pdf", which turns into
        // "/{uploadFolderName}/a.pdf". The null-forgiving operator assumes ProviderRootPath is
        // set.
        SharedLink? result = await CreateShareableLinkAsync(Path.Combine(
          baseConfiguration.ProviderRootPath!,
          uploadFolderName,
          u.FileName
        ), cancellationToken).ConfigureAwait(false);
        progress.PercentCompleted = 100;

        if (result != null) {
          // For a FileStream the link points at the source file on disk. Otherwise the link keeps
          // the synthesized path under the sync root.
          if (stream is FileStream s) return result.WithFullFilePath(s.Name);
        }
        return result;
      } finally {
       if (uploadResponse != null) ((IDisposable)uploadResponse).Dispose();
      }
    } finally {
      if (folderExistResponse != null) ((IDisposable)folderExistResponse).Dispose();
    }
  }

  /// <summary>
  /// Sets or clears a password on the link by sending an OCS share update. A null or empty password
  /// is sent as an empty string.
  /// </summary>
  public override async Task<SharedLink?> SetPasswordProtection(
      SharedLink existingLink,
      string? newPassword,
      CancellationToken cancellationToken
    ) {
    loggingWriter?.WriteLine($">>> SetPasswordProtection(itemId: {existingLink.ItemUniqueId}, filename: {existingLink.Filename})");
    if (!SetHttpClientAuthentication(cancellationToken, out _)) {
      return null;
    }
    // The update targets the link returned by EnsureNewShareLink, so a reused link is first
    // replaced by a newly created one.
    SharedLink link = await EnsureNewShareLink(existingLink, cancellationToken).ConfigureAwait(false);
    HttpContent content = new FormUrlEncodedContent([
      new KeyValuePair<string, string>("password", string.IsNullOrEmpty(newPassword) ? string.Empty : newPassword)
    ]);
    HttpResponseMessage shareResponse = await OcsHttpClient.PutAsync(
      "shares/" + link.ItemUniqueId + "?format=json",
      content,
      cancellationToken
    ).ConfigureAwait(false);
    using (shareResponse) {
      string responseText = await shareResponse.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
      try {
        // The body is read as text first so it can be parsed a second time in the catch block if
        // it does not fit the create-response shape.
        CreateSharingLinkResponse? data = JsonSerializer.Deserialize(
          responseText,
          OwnCloudJsonSourceGenerationContext.Default.CreateSharingLinkResponse
        );
        if (data != null && data.Ocs?.Meta?.StatusCode == 100) {
          // The share is created, determine whether it's password-protected or not
          return link.WithPasswordProtection(
            !string.IsNullOrEmpty(data.Ocs?.ShareDetails?.Password) || // password is returned when share set but is encrypted
            !string.IsNullOrEmpty(data.Ocs?.ShareDetails?.ShareWith) // shareWith is returned when share by password wasn't created yet
          );
        }
      } catch (Exception ex) {
        loggingWriter?.WriteLine($"!!! {ex}");
        // When the success shape fails to parse, the body is read as the list shape. A non-100
        // status there returns the link carrying the server's message, and a parse failure here
        // reaches the caller.
        GetSharingLinkResponse? data2 = JsonSerializer.Deserialize(
          responseText,
          OwnCloudJsonSourceGenerationContext.Default.GetSharingLinkResponse
        );
        if (data2 != null && data2.Ocs?.Meta?.StatusCode != 100) {
          // A password is not valid or too short, the password hasn't set
          // Return the share but it's not password-protected
          return link.WithErrorMessage(data2.Ocs?.Meta?.Message);
        }
      }
    }
    // Every other outcome returns the caller's original link, not the one obtained from
    // EnsureNewShareLink.
    return existingLink;
  }

  /// <summary>
  /// Sets or clears the link's expiration date through the same update, parse and fallback pattern
  /// as SetPasswordProtection.
  /// </summary>
  public override async Task<SharedLink?> SetExpirationDate(
      SharedLink existingLink,
      DateTime? expirationDate,
      CancellationToken cancellationToken
    ) {
    loggingWriter?.WriteLine($">>> SetExpirationDate(itemId: {existingLink.ItemUniqueId}, expirationDate: {expirationDate})");
    if (!SetHttpClientAuthentication(cancellationToken, out _)) {
      return null;
    }
    SharedLink link = await EnsureNewShareLink(existingLink, cancellationToken).ConfigureAwait(false);
    // Only the date part is sent, in yyyy-MM-dd form, and a null date is sent as an empty string
    // to clear the expiration.
    HttpContent content = new FormUrlEncodedContent([
      new KeyValuePair<string, string>("expireDate", expirationDate.HasValue ? $"{expirationDate.Value:yyyy-MM-dd}" : string.Empty)
    ]);
    HttpResponseMessage shareResponse = await OcsHttpClient.PutAsync(
      "shares/" + link.ItemUniqueId + "?format=json",
      content,
      cancellationToken
    ).ConfigureAwait(false);
    using (shareResponse) {
      string responseText = await shareResponse.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
      try {
        CreateSharingLinkResponse? data = JsonSerializer.Deserialize(
          responseText,
          OwnCloudJsonSourceGenerationContext.Default.CreateSharingLinkResponse
        );
        if (data != null && data.Ocs?.Meta?.StatusCode == 100) {
          // The share is created correctly, determine whether it has expiration date set up
          if (data.Ocs?.ShareDetails?.Expiration == null) {
            return link.WithExpirationDate(null);
          }
          // A server value without an offset parses with Unspecified kind and is then marked as
          // Local, while a value with an offset is already converted by Parse.
          DateTime d = DateTime.Parse(data.Ocs.ShareDetails.Expiration);
          if (d.Kind == DateTimeKind.Unspecified) {
            d = DateTime.SpecifyKind(d, DateTimeKind.Local);
          }
          return link.WithExpirationDate(d);
        }
      } catch (Exception ex) {
        loggingWriter?.WriteLine($"!!! {ex}");
        GetSharingLinkResponse? data2 = JsonSerializer.Deserialize(
          responseText,
          OwnCloudJsonSourceGenerationContext.Default.GetSharingLinkResponse
        );
        if( data2 != null && data2.Ocs?.Meta?.StatusCode != 100) {
          // An expiration date is not valid, the expiration date hasn't set
          // Return the share but it doesn't have the expiration date set up
          return link.WithErrorMessage(data2.Ocs?.Meta?.Message);
        }
      }
    }
    return existingLink;
  }

  /// <summary>
  /// A link already marked as new is returned unchanged. Otherwise the share is looked up by id
  /// and, when exactly one entry with a path comes back, a fresh public link is created for that
  /// path and keeps the original local file path.
  /// </summary>
  protected async Task<SharedLink> EnsureNewShareLink(SharedLink existingLink, CancellationToken cancellationToken) {
    loggingWriter?.WriteLine($">>> EnsureNewShareLink(itemId: { existingLink.ItemUniqueId})");
    // Ensure this is a new share link
    if (existingLink.IsNew.HasValue && existingLink.IsNew.Value) {
      return existingLink;
    }
    HttpResponseMessage shareInfoResponse = await OcsHttpClient.GetAsync(
      "shares/" + existingLink.ItemUniqueId + "?format=json",
      cancellationToken
   ).ConfigureAwait(false);
    using (shareInfoResponse) {
      GetSharingLinkResponse? infoData = await shareInfoResponse.Content
        .ReadFromJsonAsync(OwnCloudJsonSourceGenerationContext.Default.GetSharingLinkResponse, cancellationToken).ConfigureAwait(false);
      // A missing response, or zero or several entries, leaves the existing link in place.
      if (infoData == null || infoData.Ocs?.ShareDetails?.Length != 1) {
        return existingLink;
      }
      string? sharedPath = infoData.Ocs?.ShareDetails?[0].Path;
      if (sharedPath == null) return existingLink;
      SharedLink? newShareLink = await CreateNewShareableLinkAsync(sharedPath, cancellationToken).ConfigureAwait(false);
      if (newShareLink == null) return existingLink;
      return newShareLink.WithFullFilePath(existingLink.FullFilePath);
    }
  }

  /// <summary>
  /// Resolves the share id to a server path through OCS, then streams the file from the user's
  /// WebDAV folder. Any failure returns Stream.Null instead of throwing.
  /// </summary>
  public override async Task<Stream> DownloadAsync(
      SharedLink sharedLink,
      CancellationToken cancellationToken
    ) {
    loggingWriter?.WriteLine($">>> DownloadAsync(itemId: {sharedLink.ItemUniqueId})");

    if (!SetHttpClientAuthentication(cancellationToken, out string userName)) {
      return Stream.Null;
    }

    try {
      HttpResponseMessage shareInfoResponse = await OcsHttpClient.GetAsync(
        "shares/" + sharedLink.ItemUniqueId + "?format=json",
        HttpCompletionOption.ResponseHeadersRead,
        cancellationToken
      ).ConfigureAwait(false);
      using (shareInfoResponse) {
        // Only the first share entry is used, and its path already starts with "/". For example,
        // "/Docs/a.pdf" becomes "{ServerHost}/remote.php/dav/files/{user}/Docs/a.pdf".
        string? filePath = (await shareInfoResponse.Content
          .ReadFromJsonAsync(OwnCloudJsonSourceGenerationContext.Default.GetSharingLinkResponse, cancellationToken).ConfigureAwait(false))?.Ocs?.ShareDetails?[0].Path;
        if (filePath == null) return Stream.Null;

        HttpResponseMessage response = await DavHttpClient.GetAsync(
          $"{ServerHost}/remote.php/dav/files/{userName}" + filePath,
          HttpCompletionOption.ResponseHeadersRead,
          cancellationToken
        ).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode) return Stream.Null;
        // The download response is not disposed here because the returned stream reads from its
        // content; only the share-info response is disposed.
        return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
      }
    } catch (HttpRequestException ex) {
      loggingWriter?.WriteLine($"!!! {ex}");
    } catch (TaskCanceledException ex) {
      loggingWriter?.WriteLine($"!!! {ex}");
    }

    return Stream.Null;
  }

  /// <summary>
  /// Disposes both clients outside their locks and clears the fields, so a later property access
  /// would create new clients.
  /// </summary>
  public override void Dispose() {
    base.Dispose();
    if (ocsHttpClient != null) {
      ocsHttpClient.Dispose();
      ocsHttpClient = null;
    }
    if (davHttpClient != null) {
      davHttpClient.Dispose();
      davHttpClient = null;
    }
  }

  /// <summary>
  /// Edit rights are not among the advertised capabilities, which matches SetFileEditRights
  /// throwing after it logs the call.
  /// </summary>
  public override Common.Capabilities SupportedCapabilities => Capabilities.PasswordProtection | Capabilities.ExpirationDate;

  public override Task<SharedLink?> SetFileEditRights(SharedLink existingLink, bool canEdit, CancellationToken cancellationToken) {
    loggingWriter?.WriteLine($">>> SetFileEditRights(itemId: {existingLink.ItemUniqueId}, canEdit: {canEdit})");
    throw new NotSupportedException();
  }

  /// <summary>
  /// Fetches credentials from the base class, reacquiring them when asked. Cancellation or missing
  /// credentials return false with an empty user name.
  /// </summary>
  protected bool SetHttpClientAuthentication(
      CancellationToken cancellationToken,
      out string userName,
      bool reacquireCredentials = false
    ) {
    Credentials? credentials = Credentials(cancellationToken, reacquireCredentials);
    if (cancellationToken.IsCancellationRequested || credentials == null) {
      userName = string.Empty;
      return false;
    }
    ClientCredential clientCredential = credentials.GetClientCredential();
    // This user name also forms the WebDAV path segment under /remote.php/dav/files/.
    userName = clientCredential.AuthenticationIdWithDomain!;
    // The token is the Base64 form of the UTF-8 bytes of "id:password". For example, "user:pw"
    // becomes "dXNlcjpwdw==".
    string token = Convert.ToBase64String(Encoding.GetEncoding("UTF-8").GetBytes(
      clientCredential.AuthenticationIdWithDomain + ":" + clientCredential.Password));
    // Setting the header on both clients creates them if needed. Because default headers are
    // shared, requests sent later from other calls also use the new credentials.
    DavHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);
    OcsHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);
    return true;
  }

}
