/*
 * Fetches remote configuration files listed in XML and installs each one whose local copy is
 * missing or has a different checksum. The XML overload turns each file node into a ConfigFile and
 * passes the list to the enumerable overload. That overload filters with IsFileUpdateNeeded,
 * downloads the remaining files concurrently and blocks until all finish. Each download is checked
 * against its checksum, moved into the data store folder, and then the component that reads that
 * file is told to reload it. GetConfigFilePath keeps targets inside that folder, and a null result
 * skips the file.
 */
using System.Net.Http;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Mail.Classification;
using RenriVel.Settings;
using RenriVel.Utils;


namespace RenriVel.Updates;

public class ConfigFilesUpdater : IDisposable
{
    private readonly HttpClient _httpClient = Program.InteractionController.CreateHttpClient(disableCertificateCheck: false);

    public static readonly string ConfigFilesPath = Program.DataStore.Location;

    public void Dispose()
    {
        _httpClient.Dispose();
    }

    public void UpdateConfigFiles(XmlElement configFilesElement)
    {
        // Only direct child elements named file match. A missing filename, url, checksum or date
        // throws and aborts the whole batch before any download starts, while version may be
        // absent.
        var fileNodeList = configFilesElement.SelectNodes("file")!;

        var files = new List<ConfigFile>();

        foreach (XmlNode fileNode in fileNodeList)
        {
            var fileName = fileNode["filename"]?.InnerText;
            var checksum = fileNode["checksum"]?.InnerText;
            var version = fileNode["version"]?.InnerText;
            var dateStr = fileNode["date"]?.InnerText;
            var url = fileNode["url"]?.InnerText;

            files.Add(new ConfigFile(fileName ?? throw new ArgumentNullException(nameof(fileName)), url ?? throw new ArgumentNullException(nameof(url)), checksum ?? throw new ArgumentNullException(nameof(checksum)), DateTime.Parse(dateStr ?? throw new ArgumentNullException("date")), version));
        }

        UpdateConfigFiles(files);
    }

    /// <summary>
    /// The synchronous wait rethrows the first failure only after every selected download task has
    /// completed.
    /// </summary>
    public void UpdateConfigFiles(IEnumerable<ConfigFile> configFiles)
        => Task.WhenAll(configFiles.Where(file => IsFileUpdateNeeded(file)).Select(file => UpdateConfigFile(file)).ToList()).ConfigureAwait(false).GetAwaiter().GetResult();

    private async Task UpdateConfigFile(ConfigFile file)
    {
        var data = await _httpClient.GetStreamAsync(file.Url).ConfigureAwait(false);

        using (data)
        {
            var tempFile = Path.GetTempFileName();
            using (var fileStream = File.OpenWrite(tempFile))
            {
                await data.CopyToAsync(fileStream, 65536).ConfigureAwait(false);
            }

            // On a mismatch nothing is installed, so any existing file stays in place.
            if (ConfigFile.ComputeChecksum(tempFile) != file.Checksum)
            {
                return;
            }

            var destination = GetConfigFilePath(file.Name);
            if (destination is null)
            {
                return;
            }

            // The existing file is deleted first because File.Move without an overwrite flag fails
            // when the destination exists.
            if (File.Exists(destination))
            {
                File.Delete(destination);
            }

            File.Move(tempFile, destination);

            AfterConfigFileUpdated(file, destination);
        }
    }

    private void AfterConfigFileUpdated(ConfigFile file, string path)
    {
        // Names are matched exactly, and any other file is installed without a reload.
        if (file.Name is "providers.xml")
        {
            DesktopAutoDiscover.ReloadProvidersXml(path);
        }
        else if (file.Name is "providers-tracking-pixel.xml")
        {
            TrackingPixelProviders.RefreshProviders(path);
        }
        else if (file.Name is "mail-classification-configuration.json")
        {
            if (Program.MailClassifier is SimpleMailClassifier simpleMailClassifier)
            {
                simpleMailClassifier.RefreshConfiguration(path);
            }
        }
    }

    private bool IsFileUpdateNeeded(ConfigFile file)
    {
        var filePath = GetConfigFilePath(file.Name);
        if (filePath is null)
        {
            return false;
        }

        if (!File.Exists(filePath))
        {
            return true;
        }

        // The checksum comparison ignores case, so "AB12" and "ab12" count as equal.
        return !string.Equals(ConfigFile.ComputeChecksum(filePath), file.Checksum, StringComparison.InvariantCultureIgnoreCase);
    }

    private static string? GetConfigFilePath(string name)
    {
        var basePath = Path.GetFullPath(string.IsNullOrEmpty(ConfigFilesPath) ? "." : ConfigFilesPath);
        var fullPath = Path.GetFullPath(Path.Combine(basePath, name));
        var relative = Path.GetRelativePath(basePath, fullPath);
        // For example, "../x.xml" gives the relative path ".." plus a separator plus "x.xml", and
        // an empty name gives ".". Both return null.
        if (relative == "." || relative == ".." || relative.StartsWith(".." + Path.DirectorySeparatorChar, StringComparison.Ordinal)
            || relative.StartsWith(".." + Path.AltDirectorySeparatorChar, StringComparison.Ordinal) || Path.IsPathRooted(relative))
        {
            return null;
        }

        return fullPath;
    }
}
