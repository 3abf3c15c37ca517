/*
 * Keeps AI results for mail, email analyses and summaries, in an encrypted file-backed cache
 * created by the static field initializer. Both kinds share one entry type but are stored under
 * different keys: analyses under keys from BuildEmailAnalysisKey, summaries under a message id or
 * the hash from BuildSummaryKey. Each entry is written as a plaintext flags byte followed by
 * encrypted content that holds exactly the flagged fields, in a fixed order. Analyses go in and
 * come out as copies with their own Suggestions arrays, so callers and the cache never share that
 * array.
 */
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.Security;
using RenriVel.Settings;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.UI.AI
{
    public static class AICache
    {
        private const int Version = 1;
        private const int CacheBaseLimit = 1000;
        private const int CacheEvictionLimit = 1100;
        private static readonly byte[] Salt = "AI_CACHE_SALT_PLACEHOLDER"u8.ToArray();
        private static readonly TimeSpan MaxAge = TimeSpan.FromDays(30);
        private const string FileExtension = ".ai";
        private static readonly FileBasedCache<CacheEntry> cache = CreateCache();

        /// <summary>
        /// In-memory form of one cached entry; loadedFlags carries the header byte from
        /// TryReadHeader to TryReadEncryptedContent, so the header has to be read before the
        /// content.
        /// </summary>
        private sealed class CacheEntry : CacheEntryBase<CacheEntry>
        {
            public AnalyzeEmailResponse? EmailAnalysis;
            public string? Summary;

            private EntryFlags loadedFlags = EntryFlags.None;

            public override bool TryReadHeader(BinaryReader br, out bool lazy)
            {
                lazy = false;
                // Only bits 0x01 and 0x02 of this byte are acted on by the content read.
                loadedFlags = (EntryFlags)br.ReadByte();
                return true;
            }

            public override bool TryReadEncryptedContent(BinaryReader decryptedReader)
            {
                // Fields are read in the order WriteEncryptedContent writes them, analysis first
                // and then summary; swapping either side would misread the stream.
                if ((loadedFlags & EntryFlags.EmailAnalysis) != 0)
                    EmailAnalysis = AnalyzeEmailResponseJsonSerializer.Deserialize(decryptedReader.ReadString());
                if ((loadedFlags & EntryFlags.Summary) != 0)
                    Summary = decryptedReader.ReadString();

                // Reports failure when the loaded entry holds neither value, for example after a
                // flags byte of 0.
                return GetFlags() != EntryFlags.None;
            }

            public override void SetLazyLoadSource(IFileBasedCache cache, string key, string fullName, int offset, byte[] iv)
            {
                // Entries are never lazy because TryReadHeader always sets lazy to false, so this
                // path is not supported.
                throw new NotSupportedException();
            }

            public override CacheEntrySnapshot<CacheEntry>? CreateWriteSnapshot(IFileBasedCache cache, string key)
            {
                // An entry with nothing to store yields no snapshot (null).
                var flags = GetFlags();
                if (flags == EntryFlags.None)
                    return null;

                // The analysis is rebuilt with a new Suggestions array so later changes to the
                // entry cannot alter what is being written; a null Suggestions becomes an empty
                // array.
                AnalyzeEmailResponse? emailAnalysisCopy = EmailAnalysis == null
                    ? null
                    : new AnalyzeEmailResponse(
                        EmailAnalysis.EventDetection,
                        EmailAnalysis.TaskDetection,
                        EmailAnalysis.Suggestions == null
                            ? Array.Empty<string>()
                            : EmailAnalysis.Suggestions.ToArray());

                return new WriteSnapshot(
                    flags,
                    emailAnalysisCopy,
                    Summary);
            }

            /// <summary>
            /// Derives the flags from the current fields: analysis only gives 0x02, summary only
            /// gives 0x01, both give 0x03; an empty summary counts as absent.
            /// </summary>
            public EntryFlags GetFlags()
            {
                EntryFlags flags = EntryFlags.None;
                if (EmailAnalysis != null)
                    flags |= EntryFlags.EmailAnalysis;
                if (!string.IsNullOrEmpty(Summary))
                    flags |= EntryFlags.Summary;

                return flags;
            }

            public override void Clear()
            {
                EmailAnalysis = null;
                Summary = null;
            }
        }

        /// <summary>
        /// Holds the data to serialize; its flags come from GetFlags when the snapshot is taken, so
        /// each set flag matches a value that is present.
        /// </summary>
        private sealed class WriteSnapshot : CacheEntrySnapshot<CacheEntry>
        {
            private readonly EntryFlags flags;
            private readonly AnalyzeEmailResponse? emailAnalysis;
            private readonly string? summary;

            public WriteSnapshot(EntryFlags flags,
                AnalyzeEmailResponse? emailAnalysis,
                string? summary)
            {
                this.flags = flags;
                this.emailAnalysis = emailAnalysis;
                this.summary = summary;
            }

            public override bool WritePlaintextHeader(BinaryWriter bw)
            {
                // The flags go out unencrypted so TryReadHeader knows which encrypted fields
                // follow before decrypting.
                bw.Write((byte)flags);
                return (flags & EntryFlags.EmailAnalysis) != 0 || (flags & EntryFlags.Summary) != 0;
            }

            public override void WriteEncryptedContent(CryptoStream encryptionStream, int offset, byte[] iv)
            {
                // leaveOpen stops disposal of this writer from closing the CryptoStream that the
                // caller passed in.
                using var encryptedWriter = new BinaryWriter(encryptionStream, Encoding.UTF8, leaveOpen: true);

                if ((flags & EntryFlags.EmailAnalysis) != 0)
                    encryptedWriter.Write(AnalyzeEmailResponseJsonSerializer.Serialize(emailAnalysis));
                if ((flags & EntryFlags.Summary) != 0)
                    encryptedWriter.Write(summary);

                // Forwards any buffered data to the CryptoStream before the writer is disposed.
                encryptedWriter.Flush();
            }
        }

        /// <summary>
        /// These bit values are the stored header byte, so changing them changes the meaning of
        /// bytes already on disk.
        /// </summary>
        [Flags]
        private enum EntryFlags : byte
        {
            None = 0x00,
            Summary = 0x01,
            EmailAnalysis = 0x02,
        }


        // Public methods

        public static void Initialize(string cacheLocation,
            IMasterPasswordManager passwordManager,
            RenriVel.Settings.Settings settings)
        {
            cache.Initialize(cacheLocation, passwordManager, settings);
        }

        /// <summary>
        /// The analysis types are part of the key, so one message analysed for different types gets
        /// separate entries: types with byte value 3 and message id "m1" give
        /// "email-analysis:3:m1".
        /// </summary>
        public static string BuildEmailAnalysisKey(string messageId, EmailAnalysisTypes analysisTypes)
            => $"email-analysis:{(byte)analysisTypes}:{messageId}";

        public static bool TryGetEmailAnalysis(
            string analysisCacheKey,
            [NotNullWhen(true)] out AnalyzeEmailResponse? analysis)
        {
            AnalyzeEmailResponse? cachedAnalysis = null;
            // The lambda copies the analysis out so the caller gets its own Suggestions array; it
            // returns false for an entry without an analysis, such as one that holds only a
            // summary.
            if (cache.TryGet(analysisCacheKey, entry =>
            {
                var analysis = entry.EmailAnalysis;
                if (analysis == null)
                    return false;

                cachedAnalysis = new AnalyzeEmailResponse(
                    analysis.EventDetection,
                    analysis.TaskDetection,
                    Suggestions: analysis.Suggestions == null
                        ? Array.Empty<string>()
                        : analysis.Suggestions.ToArray());
                return true;
            }))
            {
                analysis = cachedAnalysis;
                return true;
            }


            analysis = null;
            return false;
        }

        public static void SetEmailAnalysis(string analysisCacheKey, AnalyzeEmailResponse analysis)
        {
            if (string.IsNullOrWhiteSpace(analysisCacheKey))
                return;

            // The copy is made before UpdateEntry so later changes by the caller to its
            // Suggestions array do not reach the cache.
            var analysisCopy = new AnalyzeEmailResponse(
                EventDetection: analysis.EventDetection,
                TaskDetection: analysis.TaskDetection,
                Suggestions: analysis.Suggestions == null
                    ? Array.Empty<string>()
                    : analysis.Suggestions.ToArray());
            cache.UpdateEntry(analysisCacheKey, entry =>
            {
                entry.EmailAnalysis = analysisCopy;
            });

        }

        public static bool TryGetSummary(string messageId, [NotNullWhen(true)] out string? summary)
        {
            string? _summary = null;
            
            // Only a non-empty summary counts as a hit.
            if (cache.TryGet(messageId, entry =>
            {
                if (!string.IsNullOrEmpty(entry.Summary))
                {
                    _summary = entry.Summary;
                    return true;
                }

                return false;
            }))
            {
                summary = _summary;
                return true;
            }

            summary = null;
            return false;
        }

        public static void SetSummary(string messageId, string summary)
        {
            // Blank ids and empty summaries are skipped, matching GetFlags, which treats an empty
            // summary as absent.
            if (string.IsNullOrWhiteSpace(messageId) || string.IsNullOrEmpty(summary))
                return;

            cache.UpdateEntry(messageId, entry => entry.Summary = summary);
        }

        public static void ClearCache()
        {
            cache.ClearCache();
        }

        /// <summary>
        /// A single id is used as the key unchanged; a null or empty list, or any empty id, yields
        /// null. Several ids are hashed with SHA-256 into 64 lowercase hex characters.
        /// </summary>
        public static string? BuildSummaryKey(IReadOnlyList<string>? messageIds)
        {
            if (messageIds == null || messageIds.Count == 0)
                return null;

            if (messageIds.Count == 1)
                return string.IsNullOrEmpty(messageIds[0]) ? null : messageIds[0];

            using var stream = new MemoryStream();

            using (var writer = new BinaryWriter(stream, Encoding.UTF8, leaveOpen: true))
            {
                foreach (string messageId in messageIds)
                {
                    if (string.IsNullOrEmpty(messageId))
                        return null;

                    // BinaryWriter prefixes each string with its length, so ["ab","c"] (bytes 02
                    // 61 62 01 63) and ["a","bc"] (01 61 02 62 63) hash differently; the order of
                    // the ids also changes the key.
                    writer.Write(messageId);
                }
            }

            // Rewinds so HashData reads the stream from its start rather than from the end where
            // writing left it.
            stream.Position = 0;
            var hash = SHA256.HashData(stream);

            return Convert.ToHexStringLower(hash);
        }


        // Private methods

        private static FileBasedCache<CacheEntry> CreateCache()
        {
            // The settings callbacks store and load this cache's encrypted key and stamp, and a
            // missing setting reads as null.
            return new FileBasedCache<CacheEntry>(
                cacheName: "AICache",
                salt: Salt,
                version: Version,
                maxAge: MaxAge,
                fileExtension: FileExtension,
                cacheBaseLimit: CacheBaseLimit,
                cacheEvictionLimit: CacheEvictionLimit,
                getEncryptedKey: settings => settings.TryGetAICacheKey(out var key) ? key : null,
                setEncryptedKey: (settings, value) => settings.SetAICacheKey(value),
                getStamp: settings => settings.TryGetAICacheStamp(out var stamp) ? stamp : null,
                setStamp: (settings, value) => settings.SetAICacheStamp(value));
        }
    }
}
