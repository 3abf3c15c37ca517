/*
 * Represents one backup archive on disk, read eagerly. The constructor records the file size and
 * parses the Manifest.xml entry into a ManifestFile, throwing IOException if that entry is absent.
 */
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

using System.Xml;

namespace RenriVel.Storage.Backup
{
    public class BackupZipFile
    {
        public const string ManifestFilename = "Manifest.xml";
        /// <summary>
        /// These are doubles so that the size divisions below keep their fractions.
        /// </summary>
        private const double Kb = 1024;
        private const double Mb = 1024 * Kb;

        public string ZipFileName { get; }
        public long Size { get; }
        public ManifestFile Manifest { get; }

        public BackupZipFile(string zipFileName)
        {
            ZipFileName = zipFileName;
            Size = new FileInfo(zipFileName).Length;

            using (var zipFile = new ZipFile(zipFileName))
            {
                ZipEntry? manifestEntry = zipFile.GetEntry(BackupZipFile.ManifestFilename);

                if (manifestEntry == null)
                    throw new IOException("Manifest file missing");

                using (Stream manifestStream = zipFile.GetInputStream(manifestEntry))
                {
                    XmlDocument manifestXml = new();
                    manifestXml.Load(manifestStream);

                    Manifest = new ManifestFile(manifestXml);
                }
            }
        }

        /// <summary>
        /// Shows MB only above 1 MiB, otherwise KB, with up to two decimals. 1572864 bytes gives
        /// 1.5 MB, while exactly 1048576 gives 1024 KB.
        /// </summary>
        public override string ToString()
        {
            return Size > Mb
                ? $"{Manifest.Date.ToShortDateString()} - {Path.GetFileName(ZipFileName)} [{((Size / Mb).ToString("0.##"))} MB]"
                : $"{Manifest.Date.ToShortDateString()} - {Path.GetFileName(ZipFileName)} [{((Size / Kb).ToString("0.##"))} KB]";
        }
    }
}
