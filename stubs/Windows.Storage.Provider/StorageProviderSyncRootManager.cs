// Stand-in for the Windows Runtime's cloud files API (Windows.Storage.Provider), which cannot run
// here: there is no Windows cloud sync provider, so no sync root is registered.
using System.Collections.Generic;

namespace Windows.Storage
{
    public interface IStorageFolder
    {
        string Path { get; }
    }
}

namespace Windows.Storage.Provider
{
    public sealed class StorageProviderSyncRootInfo
    {
        public IStorageFolder Path { get; set; }
    }

    public static class StorageProviderSyncRootManager
    {
        public static IReadOnlyList<StorageProviderSyncRootInfo> GetCurrentSyncRoots() => new StorageProviderSyncRootInfo[0];
    }
}
