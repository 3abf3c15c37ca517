using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Storage: readers share a repository's read lock and its one connection (the message list draws while a sync
// reads), so commands are made and disposed on that connection by several threads at once.
public class StorageConcurrentReadTests
{
    [Fact]
    public void SeveralThreadsEnumerateOneRepositoryAtOnce()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-reads-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var categories = new DbCategoryRepository(dataStore, "");
            categories.Add(this, Enumerable.Range(0, 30).Select(i => new CategoryRepositoryItem(default, "C" + i, i, i, 0)).ToArray());

            Exception? failure = null;
            var readers = Enumerable.Range(0, 8).Select(_ => new Thread(() =>
            {
                try
                {
                    for (int i = 0; i < 2000; i++)
                    {
                        Assert.Equal(30, categories.Find().Count());
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                }
            })).ToList();
            readers.ForEach(t => t.Start());
            readers.ForEach(t => t.Join());
            Assert.Null(failure);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
