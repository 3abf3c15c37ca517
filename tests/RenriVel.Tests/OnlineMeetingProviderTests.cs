/*
 * Checks that online meeting configurations survive a restart. A first OnlineMeetingManager takes
 * two of its offered new configurations, and a second manager built on the same DataStore,
 * settings and password manager must read them back. Disposing the first manager before the second
 * one is created stands for the restart, so every assertion rests on what the first manager
 * stored.
 */
using RenriVel.Protocols;
using RenriVel.Protocols.OnlineMeeting.Meetn;
using RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;
using RenriVel.Protocols.OnlineMeeting.Vivomeetings;
using RenriVel.Security;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job C10: Settings > Online meetings > Add lists a new configuration of each provider; the one picked is kept
// with its room and has a provider again after a restart.
public class OnlineMeetingProviderTests
{
    [Fact]
    public void AProviderPickedFromAddIsKeptWithItsRoomAcrossARestart()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-meetings-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            var passwords = new MasterPasswordManager(settings);
            var controller = new DummyInteractionController();

            using (var manager = new OnlineMeetingManager(controller, dataStore, passwords, settings))
            {
                // ToList enumerates the offered configurations once, so both Single checks below
                // pick from the same objects.
                var offered = manager.GetNewConfigurations().ToList();
                var meetn = Assert.Single(offered.OfType<MeetnAccountConfiguration>());
                // The room name is set before Add, and it must come back after the restart.
                meetn.RoomName = "planning";
                manager.OnlineMeetingProvidersConfigurations.Add(meetn);
                manager.OnlineMeetingProvidersConfigurations.Add(Assert.Single(offered.OfType<VivomeetingsAccountConfiguration>()));
            }

            using (var manager = new OnlineMeetingManager(controller, dataStore, passwords, settings))
            {
                var meetn = Assert.Single(manager.OnlineMeetingProvidersConfigurations.OfType<MeetnAccountConfiguration>());
                Assert.Equal("planning", meetn.RoomName);
                Assert.Single(manager.OnlineMeetingProvidersConfigurations.OfType<VivomeetingsAccountConfiguration>());
                // One provider is expected for each kept configuration.
                Assert.Equal(2, manager.GetOnlineMeetingProviders().Count);
                // The lookup uses the UID of the reloaded configuration, so the UID itself must
                // persist as well.
                Assert.IsType<MeetnOnlineMeetingProvider>(manager.GetOnlineMeetingProviderForConfigurationUid(meetn.ConfigurationUID));
            }
        }
        finally
        {
            // The DataStore is already disposed here, because its using scope ends inside the try
            // block.
            Directory.Delete(location, true);
        }
    }
}
