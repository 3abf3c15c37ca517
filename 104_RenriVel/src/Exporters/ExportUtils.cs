using System.IO;
using System.Linq;
using RenriVel.Storage.Application;
using RenriVel.Utils;

namespace RenriVel.Exporters
{
    /// <summary>
    /// Helpers the exporters share.
    /// </summary>
    internal static class ExportUtils
    {
        /// <summary>
        /// Creates (if missing) the directory under the destination that mirrors the folder's path
        /// (account name, then each folder level, each made a valid file name) and returns it.
        /// </summary>
        public static string CreateDirectoryForFolder(Folder folder, string destination)
        {
            string directory = folder.DisplayPath.Split('/')
                .Aggregate(destination, (path, name) => Path.Combine(path, name.CreateValidFilename()));
            Directory.CreateDirectory(directory);
            return directory;
        }
    }
}
