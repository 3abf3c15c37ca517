/*
 * Runs an ownCloud storage provider against a LoopbackHttp server that answers with canned replies
 * in order and records each request. The tests check both the provider's results and the exact
 * WebDAV and OCS calls it makes. The first test follows an upload through folder creation, a name
 * clash, the PUT and creation of the share link. The second covers reuse of a public link and an
 * upload that fails on the server. The last checks which provider a DesktopCloudStorageManager
 * reports as its default.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Protocols;
using RenriVel.Protocols.CloudStorage.CloudStorageManager;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.Progress;
using Xunit;

namespace RenriVel.Tests;

// Job CL1: an attachment goes to an ownCloud server over WebDAV (the upload folder made when missing, a taken name
// gets " (1)") and comes back as a public share link from the OCS API; an existing public link is reused.
public class CloudStorageWebDavTests
{
    /// <summary>
    /// Points the provider at the loopback server with password credentials. The Basic
    /// authorization header the first test checks is built from this user name and password.
    /// </summary>
    static OwnCloudCloudStorageProvider Provider(LoopbackHttp server)
    {
        var configuration = new OwnCloudAccountConfiguration
        {
            ServerHost = server.Root.ToString(),
            ProviderRootPath = "/home/anna/ownCloud",
            ConfigurationUID = "oc-1",
        };
        // The record is replaced by a copy made with with, so the configuration holds the password
        // type and secret.
        configuration.Credentials = configuration.Credentials with { Type = SecretType.Password, Username = "anna", Secret = Sensitive.From("pw"), SaveSecret = true };
        return new OwnCloudCloudStorageProvider(new DummyInteractionController(), configuration);
    }

    static string Ok(string status, string body = "") => LoopbackHttp.Reply(status, "application/json", body);

    [Fact]
    public async Task AnUploadMakesTheFolderTakesAFreeNameAndReturnsANewShareLink()
    {
        // Replies are consumed in request order, so their sequence must match the calls the upload
        // makes. The empty data array in the sixth reply means no share exists yet, so a new one
        // is posted.
        using var server = new LoopbackHttp(
            Ok("404 Not Found"),                       // PROPFIND upload folder
            Ok("201 Created"),                         // MKCOL
            Ok("200 OK"),                              // HEAD report.txt: taken
            Ok("404 Not Found"),                       // HEAD report (1).txt: free
            Ok("201 Created"),                         // PUT
            Ok("200 OK", "{\"ocs\":{\"meta\":{\"statuscode\":100},\"data\":[]}}"),
            Ok("200 OK", "{\"ocs\":{\"meta\":{\"statuscode\":100},\"data\":{\"id\":\"7\",\"share_type\":3,\"url\":\"https://cloud.example/s/abc\",\"path\":\"/ Attachments/report (1).txt\"}}}"));
        using var provider = Provider(server);
        var progress = new CloudStorageActionProgress();

        var link = await provider.UploadAsync("report.txt", new MemoryStream(Encoding.UTF8.GetBytes("quarterly")), progress, CancellationToken.None);

        Assert.NotNull(link);
        Assert.Equal("https://cloud.example/s/abc", link!.Link.ToString());
        Assert.Equal("7", link.ItemUniqueId);
        Assert.Equal("report (1).txt", link.Filename);
        Assert.True(link.IsNew);
        Assert.Equal(100, progress.PercentCompleted);
        var r = server.Requests;
        // The upload folder name starts with a space, which shows up as %20 in the WebDAV path and
        // as %2F%20 in the share lookup.
        Assert.StartsWith("PROPFIND /remote.php/dav/files/anna/%20Attachments/ ", r[0]);
        Assert.Contains("Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("anna:pw")), r[0]);
        Assert.StartsWith("MKCOL ", r[1]);
        // The free name report (1).txt is percent-encoded in the PUT path, and the request ends
        // with the uploaded bytes.
        Assert.StartsWith("PUT /remote.php/dav/files/anna/%20Attachments/report%20%281%29.txt ", r[4]);
        Assert.EndsWith("quarterly", r[4]);
        Assert.StartsWith("GET /ocs/v1.php/apps/files_sharing/api/v1/shares?format=json&path=%2F%20Attachments%2Freport%20%281%29.txt ", r[5]);
        Assert.StartsWith("POST /ocs/v1.php/apps/files_sharing/api/v1/shares?format=json ", r[6]);
        Assert.Contains("shareType=3", r[6]);
    }

    [Fact]
    public async Task AnExistingPublicLinkIsReusedAndAFailedUploadGivesNoLink()
    {
        // Of the two shares returned for the file, only the one with share_type 3 is taken. So no
        // POST follows and exactly one request is recorded.
        using (var server = new LoopbackHttp(Ok("200 OK",
                   "{\"ocs\":{\"meta\":{\"statuscode\":100},\"data\":[{\"id\":\"1\",\"share_type\":0,\"share_with\":\"bob\",\"url\":\"https://cloud.example/s/bob\",\"path\":\"/a.txt\"},"
                   + "{\"id\":\"2\",\"share_type\":3,\"url\":\"https://cloud.example/s/pub\",\"path\":\"/a.txt\"}]}}")))
        using (var provider = Provider(server))
        {
            var link = await provider.CreateShareableLinkAsync("/home/anna/ownCloud/a.txt", CancellationToken.None);
            Assert.Equal("https://cloud.example/s/pub", link!.Link.ToString());
            Assert.False(link.IsNew);
            Assert.Equal("/home/anna/ownCloud/a.txt", link.FullFilePath);
            Assert.Single(server.Requests);
        }
        // The 207 means the folder exists and the 404 on HEAD means the name is free. The 507 on
        // the PUT then makes UploadAsync return null.
        using (var server = new LoopbackHttp(Ok("207 Multi-Status"), Ok("404 Not Found"), Ok("507 Insufficient Storage")))
        using (var provider = Provider(server))
            Assert.Null(await provider.UploadAsync("b.txt", new MemoryStream(new byte[] { 1 }), new CloudStorageActionProgress(), CancellationToken.None));
    }

    // The provider dialog adds its provider to the manager; the first one added is the default the composer offers
    // for a large attachment, and a later one does not take its place.
    [Fact]
    public void TheFirstProviderAddedIsTheDefaultOne()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-cloud-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new DesktopCloudStorageManager(new DummyInteractionController(), dataStore, new RenriVel.Security.MasterPasswordManager(settings), settings);
            Assert.Null(manager.DefaultProvider);

            manager.CloudStorageProvidersConfigurations.Add(new OwnCloudAccountConfiguration { ServerHost = "http://127.0.0.1:8082", ConfigurationUID = "oc-1" });
            manager.CloudStorageProvidersConfigurations.Add(new NextCloudAccountConfiguration { ServerHost = "http://127.0.0.1:8083", ConfigurationUID = "nc-1" });

            // The default is the provider for the first configuration added, oc-1, not the
            // NextCloud one added after it.
            Assert.Same(manager.GetCloudStorageProviderForConfigurationUid("oc-1"), manager.DefaultProvider);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
