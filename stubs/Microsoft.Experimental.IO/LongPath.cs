// Stand-in for the Microsoft.Experimental.IO long-path library (BCL team; no package served here):
// only the members the importers call, done with System.IO.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Experimental.IO
{
    public static class LongPathFile
    {
        public static bool Exists(string path) => File.Exists(path);

        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
            => new FileStream(path, mode, access, share);

        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options)
            => new FileStream(path, mode, access, share, bufferSize, options);
    }

    public static class LongPathDirectory
    {
        public static bool Exists(string path) => Directory.Exists(path);

        public static IEnumerable<string> EnumerateDirectories(string path) => Directory.EnumerateDirectories(path);

        public static IEnumerable<string> EnumerateFiles(string path, string searchPattern) => Directory.EnumerateFiles(path, searchPattern);
    }
}
