/*
 * Writes one backup zip in a single pass. The constructor picks a free name and opens a temporary
 * .incomplete file. AddFile and AddManifest append entries, and Finish completes the archive and
 * renames it to the final name. After Finish the stream is cleared, so the add methods and Finish
 * throw ObjectDisposedException. Dispose deletes the temporary file, so a run that never reached
 * Finish leaves nothing under the final name.
 */
using System.IO;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;

using RenriVel.Streams;

namespace RenriVel.Storage.Backup
{
	public class BackupCompressionTool : IDisposable
	{
		public delegate void ProcessedSizeUpdated(long sizeProcessed);

        private readonly string backupDirectory;
		private readonly string zipFileName;
		private readonly string tempZipFilePath;
        private ZipOutputStream? zipStream;

        public BackupCompressionTool(string backupDirectory)
		{
			this.backupDirectory = backupDirectory;
            Directory.CreateDirectory(backupDirectory);
            
			zipFileName = GetUniqueZipFileName(backupDirectory);
			tempZipFilePath = Path.Combine(backupDirectory, zipFileName + ".incomplete");

            var fs = new FileStream(tempZipFilePath, FileMode.OpenOrCreate, FileAccess.Write);
            zipStream = new ZipOutputStream(fs, StringCodec.FromCodePage(1252)); // 1252=Windows Western
		}

		/// <summary>
		/// Creates an entry with the file's UTC write time and length, then copies the content into
		/// it with a 2000 ms reporting period. A null tracker is tolerated, and the token is passed
		/// to the copy.
		/// </summary>
		public void AddFile(FileInfo file, string relativePath, CancellationToken token, ProcessedSizeUpdated? tracker)
		{
            if (zipStream == null)
                throw new ObjectDisposedException("BackupCompressionTool");

			using (var fs = File.OpenRead(file.FullName))
			{
                var entry = new ZipEntry(relativePath);
                entry.DateTime = file.LastWriteTimeUtc;
				entry.Size = fs.Length;
				zipStream.PutNextEntry(entry);

				var progressReporter = new StreamHelper.ProgressReporter
				{
					ReportingPeriod = TimeSpan.FromMilliseconds(2000),
                    Tracker = (processed) => tracker?.Invoke(processed)
                };

				StreamHelper.CopyStream(fs, zipStream, token, progressReporter);
			}
        }

		public void AddManifest(ManifestFile manifest)
		{
            if (zipStream == null)
                throw new ObjectDisposedException("BackupCompressionTool");

            // This is the entry name BackupZipFile looks up when reading, so an archive without it
            // is skipped by BackupFilesCollection.
            var entry = new ZipEntry(BackupZipFile.ManifestFilename);
			entry.DateTime = DateTime.UtcNow;
			this.zipStream.PutNextEntry(entry);
			manifest.WriteToXml(zipStream);
		}

		public void Finish()
		{
            if (zipStream == null)
                throw new ObjectDisposedException("BackupCompressionTool");

            // The zip is completed and its file released before the rename.
            zipStream.Finish();
			zipStream.Close();
			zipStream.Dispose();
            zipStream = null;

            var destPath = Path.Combine(backupDirectory, zipFileName);
			File.Move(tempZipFilePath, destPath);

			// Setting the timestamps is best effort; any failure is ignored and the renamed backup
			// stays in place.
			try
			{
				var utcNow = DateTime.UtcNow;
                File.SetLastAccessTimeUtc(destPath, utcNow);
                File.SetLastWriteTimeUtc(destPath, utcNow);
                File.SetCreationTimeUtc(destPath, utcNow);
			}
            catch
            {
            }
		}

        /// <summary>
        /// Builds backup_ plus local time to the minute. While that name exists it appends (1), (2)
        /// and so on; with the plain name and (1) taken, the (2) name is returned.
        /// </summary>
        private static string GetUniqueZipFileName(string backupDirectory)
        {
            string zipFileName = $"backup_{DateTime.Now.ToString("yyyyMMddHHmm")}.zip";
            int i = 1;

            while (File.Exists(Path.Combine(backupDirectory, zipFileName)))
                zipFileName = $"backup_{DateTime.Now.ToString("yyyyMMddHHmm")} ({i++}).zip";

            return zipFileName;
        }

        public void Dispose()
		{
			if (zipStream != null)
			{
				try { zipStream.Dispose(); } catch { }
			}

			// After Finish this path no longer exists, because the file was moved.
			try { File.Delete(tempZipFilePath); } catch { }
		}
	}
}
