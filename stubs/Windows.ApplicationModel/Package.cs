// Stand-in for the Windows Runtime's app package and app data API (Windows.ApplicationModel.Package,
// Windows.Storage.ApplicationData), which cannot run here: the program never runs from an MSIX package,
// so, as the Windows Runtime does outside a package, asking for the current package or its data throws.
using System;

namespace Windows.ApplicationModel
{
    public sealed class PackageId
    {
        public string FamilyName { get; internal set; }
    }

    public sealed class Package
    {
        public PackageId Id { get; } = new PackageId();

        public static Package Current => throw new InvalidOperationException("The process has no package identity.");
    }
}

namespace Windows.Storage
{
    public sealed class StorageFolder : IStorageFolder
    {
        public string Path { get; internal set; }
    }

    public sealed class ApplicationData
    {
        public StorageFolder LocalFolder { get; } = new StorageFolder();

        public static ApplicationData Current => throw new InvalidOperationException("The process has no package identity.");
    }
}
