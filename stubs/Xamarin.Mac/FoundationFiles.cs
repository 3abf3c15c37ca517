// Stand-in for the file manager of Xamarin.Mac's Foundation (the macOS API), which cannot run here: only
// the members that the file-backed mutex (Replace.FileLock) calls. Folders are made and checked through
// System.IO; POSIX permissions are not applied.
using System.IO;

namespace Foundation
{
    public class NSFileAttributes : NSObject
    {
        public short? PosixPermissions { get; set; }
    }

    public class NSFileManager : NSObject
    {
        public static NSFileManager DefaultManager { get; } = new NSFileManager();

        public bool FileExists(string path) => File.Exists(path) || Directory.Exists(path);

        public bool CreateDirectory(string path, bool createIntermediates, NSFileAttributes attributes, out NSError error)
        {
            error = null;
            Directory.CreateDirectory(path);
            return true;
        }

        public bool SetAttributes(NSFileAttributes attributes, string path, out NSError error)
        {
            error = null;
            return FileExists(path);
        }
    }
}
