/*
 * Presents the stored widgets as WidgetPattern objects and lets callers add, remove and enumerate
 * them, all through one widget repository. The backup tool works on that same repository. The
 * constructor may seed a default RSS widget, once, based on a settings flag.
 */
using System.Collections;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Widget;
using RenriVel.Storage.Widget.Data;
using EmbeddedSettings = RenriVel.Settings.Settings;

namespace RenriVel.Widget;

public class WidgetList
    : IEnumerable<WidgetPattern>, IDisposable, ILiveBackupCapable
{
    private readonly DbWidgetRepository widgetRepository;
    private readonly RepositoryBackupTool backupTool;

    public WidgetList(DataStore dataStore, EmbeddedSettings settings, string productName, string? defaultWidgetRssUrl)
    {
        widgetRepository = new DbWidgetRepository(dataStore, string.Empty);
        // The backup tool holds only the widget repository, so DoLiveBackup and TotalSize cover
        // widget data alone.
        backupTool = new RepositoryBackupTool([widgetRepository]);

        // The flag is set and saved even when no default URL is given. Seeding therefore runs at
        // most once, and a URL supplied on a later start is never added.
        if (!settings.WidgetsInitialized)
        {
            if (defaultWidgetRssUrl != null)
            {
                // Name and title are both the product name, and the widget starts hidden because
                // this constructor sets column -1.
                var defaultWidget = new WidgetPattern(productName, productName, WidgetType.RSS, defaultWidgetRssUrl);
                AddWidget(defaultWidget);
            }

            settings.WidgetsInitialized = true;
            settings.ForceSave();
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<WidgetPattern> GetEnumerator()
    {
        foreach (var repositoryItem in widgetRepository.Find())
        {
            // Each enumeration builds new wrappers. They still equal earlier wrappers for the same
            // item, because equality compares Oid.
            yield return new WidgetPattern(widgetRepository, repositoryItem);
        }
    }

    public void AddWidget(WidgetPattern widget)
    {
        // The item returned by Add replaces the local one. Attaching the repository lets later
        // setters on this pattern write their changes back.
        widget.RepositoryItem = widgetRepository.Add([widget.RepositoryItem]).First();
        widget.WidgetRepository = widgetRepository;
    }

    public void RemoveWidget(WidgetPattern widget)
    {
        widgetRepository.Remove([widget.RepositoryItem]);
    }

    public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
    {
        backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
    }

    public long TotalSize => backupTool.TotalSize;
    public void Dispose()
    {
        widgetRepository?.Dispose();
    }
}
