using RenriVel.Storage.Data;
using Xunit;

// The backup tool's form runs on Mono's X11 WinForms, which is not safe beside other tests' threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenriVel.Tests;

public class DbBackupTests
{
    private static bool AddMessageIdIn(string profile, bool? change = null)
    {
        bool value;
        using (var dataStore = new DataStore(profile, DataStoreOptions.None))
        {
            var settings = new RenriVel.Settings.Settings(dataStore);
            value = settings.AddMessageId;
            if (change.HasValue)
            {
                settings.AddMessageId = change.Value;
                settings.ForceSave();
            }

            settings.Dispose();
        }

        return value;
    }

    [Fact]
    public void BackupThenRestoreBringsBackTheProfileAsItWas()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-backup-" + Guid.NewGuid().ToString("N"));
        string profile = Path.Combine(root, "profile"), backups = Path.Combine(root, "backups");
        string[] common = { "-databasedir", profile, "-backupdir", backups, "-localMutex", "-instanceString", Path.GetFileName(root) };
        try
        {
            AddMessageIdIn(profile, change: false);

            Assert.Equal(0, DbBackup.Program.Main(new[] { "/dbbackup", "-backup" }.Concat(common).ToArray()));
            Assert.Single(Directory.GetFiles(backups, "*.zip"));

            AddMessageIdIn(profile, change: true);
            Assert.Equal(0, DbBackup.Program.Main(new[] { "/dbbackup", "-restore" }.Concat(common).ToArray()));

            Assert.False(AddMessageIdIn(profile));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}
