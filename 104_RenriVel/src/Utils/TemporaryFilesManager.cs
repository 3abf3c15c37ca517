/*
 * Manages a brand-named folder under the system temp path. It hands out file names and random
 * subfolders inside that folder and keeps a lock-guarded set of registered files. ClearTempDir
 * deletes those files and then the folder's contents. Errors from creating a directory are
 * swallowed, so callers still get a path even when the folder could not be created.
 */
using RenriVel.Storage;
using RenriVel.Mail;
using RenriVel.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenriVel.Utils
{
    public static class TemporaryFilesManager
    {
        private static readonly string TEMP_DIR = Path.Combine(Path.GetTempPath(), $"{BrandingUtils.BrandName} temporary files");

        /// <summary>
        /// Compared case-insensitively, so paths that differ only in letter case count as one
        /// entry; every access locks on the set itself.
        /// </summary>
        private static readonly HashSet<string> registeredTemporaryFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static string TempPath
        {
            get { return TEMP_DIR; }
        }

        public static string GetTemporaryFileName(string filePath, bool appendNumberIfExists = false)
        {
            if (!Directory.Exists(TEMP_DIR))
            {
                try
                {
                    Directory.CreateDirectory(TEMP_DIR);
                }
                catch { }
                // A freshly created folder is empty, so the name is returned without the existence
                // check or numbering below.
                return Path.Combine(TEMP_DIR, PathUtils.CreateValidFilename(Path.GetFileName(filePath)));
            }
            string fileName = Path.GetFileName(PathUtils.CreateValidFilename(filePath));
            string result = Path.Combine(TEMP_DIR, fileName);
            if (appendNumberIfExists)
            {
                int num = 1;
                while (File.Exists(result))
                {
                    // For example, if report.pdf exists it tries report_1.pdf, then report_2.pdf,
                    // and stops at the first name no file uses.
                    result = Path.Combine(TEMP_DIR, string.Format(
                        "{0}_{1}{2}",
                        PathUtils.CreateValidFilename(Path.GetFileNameWithoutExtension(fileName)),
                        num,
                        Path.GetExtension(fileName)));
                    num++;
                }
            }
            return result;
        }

        public static string CreateTemporarySubfolder()
        {
            if (!Directory.Exists(TEMP_DIR))
            {
                try
                {
                    Directory.CreateDirectory(TEMP_DIR);
                }
                catch { }
            }
            // GetRandomFileName gives a name with an extension; stripping the extension leaves a
            // random folder name.
            var result = Path.Combine(TEMP_DIR, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            try
            {
                Directory.CreateDirectory(result);
            }
            catch { }
            return result;
        }

        internal static void RegisterTemporaryFile(string filePath)
        {
            lock (registeredTemporaryFiles)
            {
                registeredTemporaryFiles.Add(filePath);
            }
        }

        public static void ClearTempDir()
        {
            string[] filePaths;
            lock (registeredTemporaryFiles)
            {
                // The set is copied and cleared under the lock, so deletion runs without holding
                // it and any file registered meanwhile is kept for the next call.
                filePaths = registeredTemporaryFiles.ToArray();
                registeredTemporaryFiles.Clear();
            }
            foreach (var filePath in filePaths)
            {
                try
                {
                    // Attributes are reset first so read-only files can be deleted; failures are
                    // ignored.
                    File.SetAttributes(filePath, FileAttributes.Normal);
                    File.Delete(filePath);
                }
                catch { }
            }
            if (Directory.Exists(TEMP_DIR))
            {
                CleanDirectoryRecursive(new DirectoryInfo(TEMP_DIR));
            }
        }

        /// <summary>
        /// Returns true only when every file and subfolder below dirInfo was deleted and dirInfo
        /// itself was removed; a folder is kept whenever something inside it could not be deleted.
        /// </summary>
        public static bool CleanDirectoryRecursive(DirectoryInfo dirInfo)
        {
            bool hasProblem = true;
            foreach (var file in dirInfo.GetFiles())
            {
                try
                {
                    file.Attributes = FileAttributes.Normal;
                    file.Delete();
                }
                catch (Exception)
                {
                    hasProblem = false;
                }
            }
            foreach (var subDir in dirInfo.GetDirectories())
            {
                // The non-short-circuit AND still recurses into every subfolder after an earlier
                // failure.
                hasProblem &= CleanDirectoryRecursive(subDir);
            }
            if (hasProblem)
            {
                try
                {
                    dirInfo.Delete();
                }
                catch
                {
                    hasProblem = false;
                }
            }
            return hasProblem;
        }
    }
}
