using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Security;

namespace RenriVel.Protocols.CloudStorage.NextCloud;

/// <summary>
/// Cloud storage provider for a Nextcloud server: the ownCloud provider, whose sharing and WebDAV
/// calls Nextcloud answers alike; only the desktop client's settings file differs.
/// </summary>
public class NextCloudCloudStorageProvider : OwnCloudCloudStorageProvider {

  public NextCloudCloudStorageProvider(IInteractionController interactionController, NextCloudAccountConfiguration configuration)
    : base(interactionController, configuration) {
  }

  /// <summary>
  /// Loads the configuration of the installed Nextcloud client and migrates the stored credentials.
  /// </summary>
  public static new IEnumerable<ICloudStorageAccountConfiguration>
    LoadConfigurationFromInstalledProvider(Settings.Settings settings, IMasterPasswordManager masterPasswordManager) {
    OwnCloudAccountConfiguration? found = GetProviderConfigurationFromFile(GetNextCloudConfigurationFilePath());
    if (found != null) {
      NextCloudAccountConfiguration c = new() {
        ServerHost = found.ServerHost,
        ProviderRootPath = found.ProviderRootPath,
        ConfigurationUID = found.ConfigurationUID
      };
      string username = settings.NextCloudUsername;
      System.Buffers.Secret<char> password = Sensitive.None;
      try {
        password = Sensitive.From(masterPasswordManager.Decrypt(settings.NextCloudPassword));
      } catch {
        // ignore
      }
      c.Credentials = c.Credentials with { Type = SecretType.Password, Username = username, Secret = password };
      yield return c;
      settings.DeleteValue("NextCloudUsername");
      settings.DeleteValue("NextCloudPassword");
    }
  }

  /// <summary>
  /// The settings file of the official Nextcloud desktop client, in the same format as ownCloud's.
  /// </summary>
  protected static string? GetNextCloudConfigurationFilePath() {
    string file;
    if (OperatingSystem.IsMacOS()) {
      file = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", "Library/Preferences/Nextcloud/nextcloud.cfg");
    } else if (OperatingSystem.IsWindows()) {
      file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nextcloud\\nextcloud.cfg");
    } else {
      return null;
    }
    return File.Exists(file) ? file : null;
  }
}
