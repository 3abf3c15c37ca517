using RenriVel.Protocols.WebCal;
using RenriVel.Storage.Application;
using Xunit;

namespace RenriVel.Tests;

// Job C3: subscribing makes an event folder under the account root whose id is the feed URL; the WebCal folder
// synchronizer accepts only that shape of folder.
public class WebCalSubscriptionTests
{
    static Folder Feed(string url, FolderType type = FolderType.Event, FolderType parentType = FolderType.Root)
    {
        var folder = new Folder(type, "Holidays") { ParentFolder = new Folder(parentType, "Feeds") };
        folder.dataObject.UniqueId = url;
        return folder;
    }

    [Fact]
    public void OnlyAnEventFolderUnderTheRootNamedByAnAbsoluteUrlIsSubscribed()
    {
        var synchronizer = new WebCalFolderSynchronizer(null);
        var feed = Feed("http://127.0.0.1:8080/holidays.ics");
        Assert.Same(feed, synchronizer.Create(feed));

        Assert.Throws<OperationException>(() => synchronizer.Create(Feed("holidays.ics")));
        Assert.Throws<OperationException>(() => synchronizer.Create(Feed("http://127.0.0.1:8080/t.ics", FolderType.Task)));
        Assert.Throws<OperationException>(() => synchronizer.Create(Feed("http://127.0.0.1:8080/h.ics", parentType: FolderType.Event)));
    }
}
