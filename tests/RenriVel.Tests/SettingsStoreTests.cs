/*
 * Changes a preference in one DataStore, saves it and disposes it. It then opens a new DataStore
 * on the same directory and expects the changed value there.
 */
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

public class SettingsStoreTests
{
    [Fact]
    public void ChangedPreferenceIsKeptAcrossRestartsAndMarksTheClientModified()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-settings-" + Guid.NewGuid().ToString("N"));
        try
        {
            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            {
                var settings = new RenriVel.Settings.Settings(dataStore);
                Assert.True(settings.AddMessageId);
                // IsModifiedOnClient is null before any change and true right after AddMessageId
                // is set.
                Assert.Null(settings.IsModifiedOnClient);
                settings.AddMessageId = false;
                Assert.True(settings.IsModifiedOnClient);
                // The save is forced before Dispose; the second store on the same directory then
                // reads false, not the default true.
                settings.ForceSave();
                settings.Dispose();
            }

            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            {
                var settings = new RenriVel.Settings.Settings(dataStore);
                Assert.False(settings.AddMessageId);
                settings.Dispose();
            }
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
