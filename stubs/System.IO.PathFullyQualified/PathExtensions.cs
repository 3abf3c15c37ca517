// Replacement for Path.IsPathFullyQualified (.NET Core 2.1+ BCL member that net48 lacks and Polyfill does not
// serve): true when the path names a location independent of the current drive and directory ("C:\x", "\\server\x",
// "\\?\x" on Windows; "/x" on Unix). A static extension of System.IO.Path, so existing calls bind to it.
namespace System.IO
{
    internal static class PathFullyQualifiedExtensions
    {
        extension(Path)
        {
            public static bool IsPathFullyQualified(string path)
            {
                if (path == null)
                    throw new ArgumentNullException(nameof(path));
                if (Path.DirectorySeparatorChar == '/')
                    return path.Length > 0 && path[0] == '/';
                if (path.Length < 2)
                    return false;
                if (IsSeparator(path[0]))
                    return path[1] == '?' || IsSeparator(path[1]);
                return path.Length >= 3 && path[1] == ':' && IsSeparator(path[2]) && ((path[0] | 0x20) >= 'a' && (path[0] | 0x20) <= 'z');
            }
        }

        private static bool IsSeparator(char c) => c == '\\' || c == '/';
    }
}
