/*
 * Checks database repair in three ways. First, the program runs with /dbrepair -rebuildall in its
 * own mono process. Second, CorruptionChecker runs in quick mode on two SQLite files made by hand.
 * Third, MissingFilesChecker runs on account folders with an incomplete and a complete set of data
 * files. NewProfile saves the AddMessageId setting with a known value, so the test can check that
 * a rebuild keeps it. Each test deletes its folder in a finally block.
 */
using Microsoft.Data.Sqlite;
using RenriVel.DbRepair;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

public class DbRepairTests
{
    /// <summary>
    /// Returns the path of a new temporary profile. The store is disposed at the end of the method
    /// and the settings before that, so only the files remain.
    /// </summary>
    static string NewProfile(bool addMessageId)
    {
        var profile = Path.Combine(Path.GetTempPath(), "renrivel-repair-" + Guid.NewGuid().ToString("N"));
        using var dataStore = new DataStore(profile, DataStoreOptions.None);
        var settings = new RenriVel.Settings.Settings(dataStore);
        settings.AddMessageId = addMessageId;
        settings.ForceSave();
        settings.Dispose();
        return profile;
    }

    [Fact]
    public void RebuildingEveryDataFileKeepsItsContentAndTheOldFileAsBackup()
    {
        var profile = NewProfile(addMessageId: false);
        try
        {
            // The data files are listed before the repair, so the backup check below covers each
            // file that existed beforehand.
            var dataFiles = Directory.GetFiles(profile, "*.dat", SearchOption.AllDirectories);
            Assert.NotEmpty(dataFiles);

            // As the program starts it: RenriVel.exe /dbrepair, a process of its own (its window's message loop is
            // not one of this process's other Windows Forms threads).
            using var repair = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono",
                $"\"{typeof(Program).Assembly.Location}\" /dbrepair -databasedir \"{profile}\" -rebuildall -silence") { UseShellExecute = false })!;
            // Waits up to 120 seconds for the repair process, then expects exit code 0.
            Assert.True(repair.WaitForExit(120000));
            Assert.Equal(0, repair.ExitCode);

            // Each rebuilt file keeps its old copy beside it with "-bak" appended, and the
            // reopened profile still reads AddMessageId as false.
            Assert.All(dataFiles, f => Assert.True(File.Exists(f + "-bak"), f));
            using (var dataStore = new DataStore(profile, DataStoreOptions.None))
            {
                var settings = new RenriVel.Settings.Settings(dataStore);
                Assert.False(settings.AddMessageId);
                settings.Dispose();
            }
        }
        finally
        {
            Directory.Delete(profile, true);
        }
    }

    [Fact]
    public void WithoutOptionsOnlyAFileWithLeftoverWalIsRebuilt()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-repair-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root);
        string clean = Path.Combine(root, "clean.dat"), dirty = Path.Combine(root, "dirty.dat");
        try
        {
            foreach (var file in new[] { clean, dirty })
            {
                // Pooling=False makes disposing the connection release the file, so the checker
                // can later rebuild it.
                using var connection = new SqliteConnection("Data Source=" + file + ";Pooling=False");
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = "create table t(v text); insert into t values('kept');";
                command.ExecuteNonQuery();
            }
            // Only dirty.dat gets a leftover -wal file, whose content is just three bytes.
            File.WriteAllBytes(dirty + "-wal", new byte[] { 1, 2, 3 });

            var checkedFiles = new List<string>();
            using (var dataStore = new DataStore(root, DataStoreOptions.NoCompactor))
            {
                var checker = new CorruptionChecker(dataStore, CorruptionCheckMode.Quick);
                checker.NewFileIsBeingChecked += (_, name) => checkedFiles.Add(name);
                // With RepairOptions.None the quick check reports only the file with a leftover
                // -wal through NewFileIsBeingChecked, and only that file gets a -bak copy.
                checker.CheckCorruption(RepairOptions.None, CancellationToken.None);
            }

            Assert.Equal(new[] { "dirty.dat" }, checkedFiles);
            Assert.False(File.Exists(clean + "-bak"));
            Assert.True(File.Exists(dirty + "-bak"));
            // The rebuilt file has auto-vacuum on and still holds the row 'kept'.
            using (var connection = new SqliteConnection("Data Source=" + dirty + ";Pooling=False"))
            {
                connection.Open();
                Assert.True(DataStore.IsAutoVacuum(connection));
                using var command = connection.CreateCommand();
                command.CommandText = "select v from t";
                Assert.Equal("kept", command.ExecuteScalar());
            }
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void AnAccountWithAPartialFileGroupHasAllItsDataFilesMovedAside()
    {
        var profile = NewProfile(addMessageId: true);
        // Both account folders are named by a new GUID directly inside the profile.
        string partial = Path.Combine(profile, Guid.NewGuid().ToString()), complete = Path.Combine(profile, Guid.NewGuid().ToString());
        try
        {
            Directory.CreateDirectory(partial);
            Directory.CreateDirectory(complete);
            // The partial folder gets a mail index and a folders file; the complete one gets a
            // task index, task data and a folders file.
            foreach (var name in new[] { "mail_index.dat", "folders.dat" })
                File.WriteAllText(Path.Combine(partial, name), name);
            foreach (var name in new[] { "task_index.dat", "task_data.dat", "folders.dat" })
                File.WriteAllText(Path.Combine(complete, name), name);

            using (var dataStore = new DataStore(profile, DataStoreOptions.NoCompactor))
                new global::DbRepair.MissingFilesChecker(dataStore).CheckMissingFiles();

            // Every data file in the partial folder is renamed with a .bak suffix, while the three
            // in the complete folder stay as they are.
            Assert.Equal(new[] { "folders.dat.bak", "mail_index.dat.bak" },
                Directory.GetFiles(partial).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray());
            Assert.Equal(3, Directory.GetFiles(complete, "*.dat").Length);
        }
        finally
        {
            Directory.Delete(profile, true);
        }
    }
}
