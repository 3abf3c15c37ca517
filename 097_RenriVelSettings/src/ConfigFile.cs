/*
 * Describes one downloadable configuration file by name, source URL, expected checksum, update
 * time and optional version, and computes the SHA-256 of a file or stream so a stored copy can be
 * compared with Checksum.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace RenriVel.Settings
{
    public class ConfigFile
    {
        public const string ProvidersXml = "providers.xml";
        public const string TrackingPixelsXml = "providers-tracking-pixel.xml";
        public const string MailClassifierConfigJson = "mail-classification-configuration.json";

        public ConfigFile(string name, string url, string checksum, DateTime lastUpdatedAt, string? version = null)
        {
            Checksum = checksum;
            LastUpdatedAt = lastUpdatedAt;
            Version = version;
            Name = name;
            Url = url;
        }

        public string Checksum { get; }
        public DateTime LastUpdatedAt { get; }
        public string? Version { get; }
        public string Name { get; }
        public string Url { get; }

        /// <summary>
        /// Opens the file read-only and hashes its whole content; the using block closes the stream
        /// even if hashing throws.
        /// </summary>
        public static string ComputeChecksum(string path)
        {
            using (FileStream fs = File.OpenRead(path)) {
                return ComputeChecksum(fs);
            }
        }

        public static string ComputeChecksum(Stream inputStream)
        {
            using (SHA256 sha256 = SHA256.Create()) {
                byte[] checksumBytes = sha256.ComputeHash(inputStream);
                // BitConverter yields pairs such as "AB-01"; dropping the dashes and lowering
                // gives 64 lowercase hex characters, so bytes 0xAB,0x01 become "ab01".
                return BitConverter.ToString(checksumBytes).Replace("-", "").ToLower();
            }
        }
    }
}
