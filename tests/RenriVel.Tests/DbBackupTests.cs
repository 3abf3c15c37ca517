using RenriVel.Storage.Data;
using Xunit;

// The program's static services and Mono's X11 WinForms are shared by the whole test process.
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

    // The backup tool runs as it is started, "RenriVel.exe /dbbackup ..." (the program's own build), in a process of its own: its form
    // then has Mono's WinForms to itself, away from the threads the other tests leave behind.
    private static int RunBackupTool(string[] args)
    {
        var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../104_RenriVel/bin/Debug/net48/RenriVel.exe");
        var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false };
        using var process = System.Diagnostics.Process.Start(start)!;
        Assert.True(process.WaitForExit(120000), "the backup tool did not finish");
        return process.ExitCode;
    }

    [Fact]
    public void BackupThenRestoreBringsBackTheProfileAsItWas()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-backup-" + Guid.NewGuid().ToString("N"));
        string profile = Path.Combine(root, "profile"), backups = Path.Combine(root, "backups");
        // As the program starts it: silent (the form hidden), and without -instanceString the tool names its instance itself.
        string[] common = { "-databasedir", profile, "-backupdir", backups, "-localMutex", "-silence" };
        try
        {
            AddMessageIdIn(profile, change: false);

            Assert.Equal(0, RunBackupTool(new[] { "/dbbackup", "-backup" }.Concat(common).ToArray()));
            Assert.Single(Directory.GetFiles(backups, "*.zip"));

            AddMessageIdIn(profile, change: true);
            Assert.Equal(0, RunBackupTool(new[] { "/dbbackup", "-restore" }.Concat(common).ToArray()));

            Assert.False(AddMessageIdIn(profile));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}
