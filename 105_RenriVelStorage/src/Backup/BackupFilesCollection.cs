/*
 * Lists the backup archives in one directory and prunes the oldest, ordering them by the date in
 * each archive's manifest.
 */
using System.Collections;
using System.IO;

namespace RenriVel.Storage.Backup
{
	public class BackupFilesCollection
	{
		public string BackupPath { get; }
        
		public BackupFilesCollection(string backupPath)
		{
			BackupPath = backupPath;
		}

        /// <summary>
        /// Only *.zip files directly in BackupPath are considered. Any that fail to open or parse,
        /// such as one without a manifest, are silently left out, and the rest are sorted oldest
        /// first.
        /// </summary>
        public List<BackupZipFile> GetBackupFiles()
        {
            List<BackupZipFile> backupFiles = [];

            foreach (var backupZipName in Directory.GetFiles(BackupPath, "*.zip"))
            {
                try
                {
                    backupFiles.Add(new BackupZipFile(backupZipName));
                }
                catch (Exception)
                { }
            }

            backupFiles.Sort(new ByManifestDateComparer());

            return backupFiles;
        }

        /// <summary>
        /// Deletes from the front of the oldest-first list until preserveCount remain; five backups
        /// with preserveCount 3 lose the two oldest. Zero or a negative count keeps everything, and
        /// unreadable zips are neither counted nor deleted.
        /// </summary>
        public void RemoveOldBackups(int preserveCount)
        {
            if (preserveCount > 0)
            {
                List<BackupZipFile> backups = GetBackupFiles();

                if (backups.Count > preserveCount)
                {
                    while (backups.Count > preserveCount)
                    {
                        File.Delete(backups[0].ZipFileName);
                        backups.RemoveAt(0);
                    }
                }
            }
        }

        /// <summary>
        /// Orders by manifest date ascending, with null placed before any instance.
        /// </summary>
        private class ByManifestDateComparer : IComparer<BackupZipFile>
        {
            public int Compare(BackupZipFile? x, BackupZipFile? y)
            {
                if (ReferenceEquals(x, y))
                    return 0;
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;

                return x.Manifest.Date.CompareTo(y.Manifest.Date);
            }
        }
    }
}
