/*
 * Packs files into a zip archive, restores an archive's entries into a directory, and lists the
 * archives in a folder that carry a readable Manifest.xml. Zip and UnZip poll the passed form for
 * cancellation and report progress through it, and UnZip records every file it writes in the
 * caller's list. GetBackupFiles copies each archive's manifest to a temporary file and hands it to
 * CreateBackupFile, which turns it into a BackupZipFile or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DbBackup.Resources;
using Application = DbBackup.Resources.Application;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace DbBackup
{
    class ZipManager
    {
        /// <summary>
        /// 1024 * 1024 bytes, so the read buffer in Zip is 4 MB.
        /// </summary>
        private const int MB = 1048576;
        /// <summary>
        /// Passed to SetLevel, where SharpZipLib accepts 0 to 9.
        /// </summary>
        private const int COMPRESSION_LEVEL = 3;

        /// <summary>
        /// Minimum time between progress callbacks while an entry is extracted.
        /// </summary>
        static TimeSpan DECOMPRESSION_REPORTPROGRESS_INTERVAL = new TimeSpan(0, 0, 0, 0, 500);

        /// <summary>
        /// Private constructor, so the class is used only through its static methods.
        /// </summary>
        private ZipManager() { }

        /// <summary>
        /// Each path in files must start with sourceDirectory plus one separator, because the entry
        /// name drops sourceDirectory.Length + 1 characters; with C:\data and C:\data\db\a.mdf the
        /// entry is db\a.mdf.
        /// </summary>
        public static void Zip(string[] files, string sourceDirectory, string targetFile, MainForm frm)
        {
            using(ZipOutputStream s = new ZipOutputStream(File.Create(targetFile)))
            {
                s.SetLevel(COMPRESSION_LEVEL);

                byte[] buffer = new byte[4 * MB];

                for (int i = 0; i < files.Length; i++)
                {
                    // After a break the archive is still finished and closed, so it holds only the
                    // entries written so far.
                    if (frm.CheckCancellationPending()) break;

                    // Passes -1 with the file's message, while the read loop below passes byte
                    // counts with an empty message.
                    frm.ReportZip(-1, string.Format(Application.LogCompressingFile, Path.GetFileName(files[i])));
                    ZipEntry entry = new ZipEntry(files[i].Substring(sourceDirectory.Length + 1));
                    // The entry gets the time of compression, not the source file's timestamp.
                    entry.DateTime = DateTime.Now;

                    s.PutNextEntry(entry);

                    FileInfo fi = new FileInfo(files[i]);
                    using (FileStream fs = fi.OpenRead())
                    {
                        int sourceBytes;
                        int c = 0;
                        do
                        {
                            // On cancellation mid-file the target archive is added to
                            // frm.CreatedFiles and this loop stops; the check at the top of the
                            // outer loop then ends it too.
                            if (frm.CheckCancellationPending())
                            {
                                frm.CreatedFiles.Add(targetFile);
                                break;
                            }
                            // Read returns 0 at end of file, which ends the loop; that final
                            // zero-length Write adds nothing.
                            sourceBytes = fs.Read(buffer, 0, buffer.Length);
                            c += sourceBytes;
                            s.Write(buffer, 0, sourceBytes);
                            if(sourceBytes > 0) {
                                frm.ReportZip(sourceBytes, string.Empty);
                            }
                        }
                        while (sourceBytes > 0);
                    }
                }
                // Finish writes the archive's central directory before the stream is closed.
                s.Finish();
                s.Close();
            }
        }

        /// <summary>
        /// Returns true both when all entries are written and when cancelled; failures surface only
        /// as exceptions.
        /// </summary>
        public static bool UnZip(BackupZipFile zipFile, string targetDirectory, MainForm frm, List<string> createdFiles)
        {
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFile.FileName)))
            {
                ZipEntry entry = s.GetNextEntry();

                // The lambda captures the variable entry, so it always reports against the entry
                // currently being copied; with PercentComplete 50.7 and CompressedSize 2000 it
                // reports (long)50 * 2000 / 100 = 1000.
                ProgressHandler progressHnadler = (object o, ProgressEventArgs pe) =>
                {
                    if (frm.CheckCancellationPending())
                    {
                        // Clearing ContinueRunning asks StreamUtils.Copy to stop copying the
                        // current entry.
                        pe.ContinueRunning = false;
                        return;
                    }
                    frm.ReportUnzip((long)pe.PercentComplete * entry.CompressedSize / 100, entry.CompressedSize, string.Empty);
                };

                while (entry != null)
                {
                    if (frm.CheckCancellationPending()) break;

                    string filename = entry.Name;
                    frm.ReportUnzip(-1, entry.CompressedSize, string.Format(Resources.Application.UnzippingFile, filename));                       

                    string fullPath = Path.Combine(targetDirectory, filename);

                    // Entries whose names resolve outside targetDirectory, such as ..\x, are
                    // skipped without being written.
                    if (!IsInsideDirectory(targetDirectory, fullPath))
                    {
                        entry = s.GetNextEntry();
                        continue;
                    }

                    string dirName = Path.GetDirectoryName(fullPath);

                    if (dirName.Length > 0)
                    {
                        Directory.CreateDirectory(dirName);
                    }

                    // An existing file is renamed to name-bak, first deleting any earlier -bak
                    // file, rather than overwritten.
                    if (File.Exists(fullPath))
                    {
                        File.Delete(fullPath + "-bak");// чтобы удалить файл нужно, чтобы его никто не использовал
                        File.Move(fullPath, fullPath + "-bak");// обойти эту неприятность можно переименовав файл
                    }

                    using (FileStream fs = File.Create(fullPath))
                    {
                        byte[] buffer = new byte[4096];

                        // Copies entry.Size bytes of the current entry, calling the handler at
                        // most once per DECOMPRESSION_REPORTPROGRESS_INTERVAL.
                        StreamUtils.Copy(s, fs, buffer, progressHnadler, DECOMPRESSION_REPORTPROGRESS_INTERVAL, entry, string.Empty, entry.Size);

                        createdFiles.Add(fullPath);
                    }

                    entry = s.GetNextEntry();
                }

                return true;
            }
        }

        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            // An empty base means the current directory; the trailing separator stops C:\data2
            // from counting as inside C:\data, and case is ignored.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public static List<BackupZipFile> GetBackupFiles(string targetPath)
        {
            List<BackupZipFile> files = new List<BackupZipFile>();

            // Only *.zip files directly in targetPath are examined; archives that throw
            // ZipException are skipped.
            string[] fileNames = Directory.GetFiles(targetPath, "*.zip");

            foreach (string s in fileNames)
            {
                try
                {
                    using (ZipFile zipFile = new ZipFile(s))
                    {
                        ZipEntry entry = zipFile.GetEntry("Manifest.xml");
                        if (entry != null)
                        {
                            // GetTempFileName creates an empty file, which is deleted here and
                            // recreated by File.Create below.
                            string fileName = Path.GetTempFileName();

                            if (File.Exists(fileName))
                            {
                                File.Delete(fileName);
                            }

                            byte[] buffer = new byte[4096];
                            Stream zipStream = zipFile.GetInputStream(entry);
                            using (FileStream streamWriter = File.Create(fileName))
                            {
                                StreamUtils.Copy(zipStream, streamWriter, buffer);
                            }

                            // Size is the archive's length on disk, not the manifest's.
                            BackupZipFile backupFile = CreateBackupFile(s, fileName, new FileInfo(s).Length);

                            if (backupFile != null)
                            {
                                files.Add(backupFile);
                            }

                            File.Delete(fileName);
                        }
                        // Setting IsStreamOwner makes Close also close the underlying file.
                        zipFile.IsStreamOwner = true;
                        zipFile.Close();
                    }
                }
                catch (ZipException)
                {
                }
            }

            return files;
        }

        /// <summary>
        /// Any load or parse failure yields null, including a missing BackupInfo node or a Date not
        /// in yyyy-MM-dd HH:mm form, so GetBackupFiles leaves that archive out.
        /// </summary>
        private static BackupZipFile CreateBackupFile(string fileName, string xmlFile, long size)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xmlFile);

                return new BackupZipFile()
                {
                    FileName = fileName,
                    Date = DateTime.ParseExact(doc.SelectSingleNode("//BackupInfo/Date").InnerText, "yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.CurrentCulture),
                    AppName = doc.SelectSingleNode("//BackupInfo/AppName").InnerText,
                    AppVersion = doc.SelectSingleNode("//BackupInfo/AppVersion").InnerText,
                    ToolVersion = doc.SelectSingleNode("//BackupInfo/ToolVersion").InnerText,
                    DbVersion = doc.SelectSingleNode("//BackupInfo/DbVersion").InnerText,
                    Size = size
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
