using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace RenriVel.Updates;

/// <summary>
/// Base of the update managers: runs the update check in the background, keeps what the update
/// answer carries (licensing data, client tag, configuration values) and reports the end of the
/// check. An answer that cannot be fetched leaves the server unreached; an empty answer means no
/// update.
/// </summary>
public abstract class UpdateManager : IUpdateManager
{
    private static UpdateManager? instance;

    /// <summary>
    /// The update manager of the running application.
    /// </summary>
    public static UpdateManager Instance => instance ??= new RalroVanUpdateManager();

    private readonly object checkLock = new();
    private readonly Dictionary<string, string> configurationValues = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The tag sent with the latest request; the licensing data must carry it.
    /// </summary>
    protected string clientTag = string.Empty;

    public event Action? RemoteSettingsUpdated;

    public event EventHandler<UpdateCheckFinishedEventArgs>? UpdateCheckFinished;

    /// <summary>
    /// Set while no check runs, so a wait on it returns at once when nothing is pending.
    /// </summary>
    public ManualResetEvent UpdateFinishedEvent { get; } = new ManualResetEvent(true);

    public bool UpdateCheckPending { get; private set; }

    public bool UpdateServerReached { get; private set; }

    public string UpdateServerError { get; private set; } = string.Empty;

    public string? LicensingData { get; private set; }

    public string ClientTag => clientTag;

    public string UpdateUrl { get; set; } = string.Empty;

    /// <summary>
    /// "mac" on macOS, "win" elsewhere.
    /// </summary>
    protected string PlatformIdentifier => RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "mac" : "win";

    protected abstract void CheckConfigFiles();

    protected abstract void ReportUsageAsync();

    /// <summary>
    /// Fetches the update answer; empty when there is nothing to report.
    /// </summary>
    protected abstract string GetUpdateXml();

    protected abstract Tuple<bool, string> MakeUpdateRequest();

    public abstract string GetUpdateURL();

    public abstract string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false);

    public abstract string GeneratePersonalString(bool skipFieldsFromDb = false);

    /// <summary>
    /// The version as the update server expects it: parsed and written back as
    /// Major.Minor.Build.Revision; text that does not parse is sent as it is.
    /// </summary>
    protected static string AdjustProductVersion(string version)
    {
        return Version.TryParse(version, out var parsed) ? parsed.ToString() : version;
    }

    /// <summary>
    /// A configuration value of the latest update answer, or null when it carried none.
    /// </summary>
    public string? GetConfigurationValue(string key)
    {
        lock (configurationValues)
        {
            return configurationValues.TryGetValue(key, out var value) ? value : null;
        }
    }

    public void CheckAsync(bool userInvoked, bool silent = false, UpdateReason reason = UpdateReason.Normal)
    {
        lock (checkLock)
        {
            if (UpdateCheckPending)
                return;
            UpdateCheckPending = true;
            UpdateFinishedEvent.Reset();
        }

        Task.Run(() =>
        {
            UpdateInfo? updateInfo = null;
            try
            {
                if (reason == UpdateReason.ReportUsageOnly)
                {
                    ReportUsageAsync();
                    return;
                }

                CheckConfigFiles();
                var xml = GetUpdateXml();
                UpdateServerReached = true;
                UpdateServerError = string.Empty;
                updateInfo = ReadUpdateXml(xml);
            }
            catch (Exception ex)
            {
                UpdateServerReached = false;
                UpdateServerError = ex.Message;
            }
            finally
            {
                lock (checkLock)
                {
                    UpdateCheckPending = false;
                    UpdateFinishedEvent.Set();
                }
                if (reason != UpdateReason.ReportUsageOnly)
                    UpdateCheckFinished?.Invoke(this, new UpdateCheckFinishedEventArgs(updateInfo!));
            }
        });
    }

    /// <summary>
    /// Keeps the licensing data, client tag and configuration values of the answer. An empty
    /// answer carries no update and gives null.
    /// </summary>
    private UpdateInfo? ReadUpdateXml(string xml)
    {
        if (string.IsNullOrWhiteSpace(xml))
            return null;

        var document = new XmlDocument();
        document.LoadXml(xml);
        var root = document.DocumentElement!;

        LicensingData = root["licensing"]?.InnerText;
        if (root["client_tag"]?.InnerText is { Length: > 0 } tag)
            clientTag = tag;

        if (root["configuration"] is XmlElement configuration)
        {
            lock (configurationValues)
            {
                configurationValues.Clear();
                foreach (XmlNode node in configuration.ChildNodes)
                {
                    if (node is XmlElement element)
                        configurationValues[element.Name] = element.InnerText;
                }
            }
            RemoteSettingsUpdated?.Invoke();
        }

        var version = root["version"]?.InnerText;
        return version == null ? null : new UpdateInfo(version, new List<UpdateFileItem>());
    }

    /// <summary>
    /// Stand-in: the Windows update service and the Windows setup programs cannot run here.
    /// </summary>
    public void UpdateByService()
    {
    }

    /// <summary>
    /// Deletes the downloaded files of the items.
    /// </summary>
    public void CleanupUpdateFiles(IEnumerable<UpdateFileItem> files)
    {
        foreach (var file in files)
        {
            if (!string.IsNullOrEmpty(file.TemporaryFileName) && File.Exists(file.TemporaryFileName))
                File.Delete(file.TemporaryFileName);
        }
    }

    /// <summary>
    /// Stand-in: the Windows setup programs cannot run here.
    /// </summary>
    public void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true)
    {
    }

    public string Dummy()
    {
        return UpdateFinishedEvent.ToString() ?? "";
    }
}
