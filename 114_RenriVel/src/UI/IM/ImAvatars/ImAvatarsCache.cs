/*
 * Remembers, for each conversation, which avatar image file matches the current avatar inputs, in
 * an encrypted file-backed cache keyed by the conversation id in hex. Callers compute a cache key
 * from the inputs, ask TryGetAvatarPath for a stored file, and after producing an avatar call
 * Store. A changed key resets the entry so a stale file is not returned. Initialize may run only
 * once, and each entry is written wholly in encrypted form with no plaintext header.
 */
using RenriVel.Security;
using RenriVel.Settings;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using static RenriVel.UI.Avatars.ParticipantAvatarLoader;

namespace RenriVel.UI.IM.ImAvatars
{
    public static class ImAvatarsCache
    {
        public static void Initialize(string cacheLocation,
            IMasterPasswordManager passwordManager,
            RenriVel.Settings.Settings settings)
        {
            // A second call throws InvalidOperationException.
            if (isInitialized)
                throw new InvalidOperationException();

            isInitialized = true;

            cache.Initialize(cacheLocation, passwordManager, settings);
        }

        public static bool TryGetAvatarPath(string conversationId, string cacheKey, out string avatarPath)
        {
            // Both arguments must be non-empty; a null value also throws ArgumentException here.
            if (string.IsNullOrEmpty(conversationId))
                throw new ArgumentException("Invalid conversation Id");

            if (string.IsNullOrEmpty(cacheKey))
                throw new ArgumentException("Invalid image arguments");

            string? cacheFileName = null;
            // The key is the lowercase hex of the UTF-8 bytes, so "ab" becomes "6162"; Store and
            // Invalidate build it the same way, and all three must stay in step.
            string hexConversationId = Convert.ToHexStringLower(Encoding.UTF8.GetBytes(conversationId));
            AvatarCacheEntry? entry = null;
            // The lambda captures the entry and reports a hit for any non-null entry.
            if (cache.TryGet(hexConversationId, e => (entry = e) != null))
            {
                if (string.Equals(entry!.CacheKey, cacheKey, StringComparison.Ordinal))
                {
                    cacheFileName = entry.CacheFileName;
                }
                else
                {
                    // A different key means the inputs changed, so the stored key is replaced and
                    // the file name dropped; this call and later calls with the same key then miss
                    // until Store records a new file.
                    cache.UpdateEntry(hexConversationId, e =>
                    {
                        e.CacheKey = cacheKey;
                        e.CacheFileName = null;
                    });
                }
            }

            if (cacheFileName == null)
            {
                avatarPath = null!;
                return false;
            }

            // Only a file name is stored, and AvatarCache maps it back to a full path.
            avatarPath = AvatarCache.EntryFileNameToAvatarPath(cacheFileName)!;
            return true;
        }

        public async static Task Store(string conversationId,
            string cacheKey,
            IReadOnlyList<ParticipantAvatarDescriptor> descriptors,
            LoadedAvatar? loadedAvatar)
        {
            ArgumentNullException.ThrowIfNull(conversationId);
            ArgumentNullException.ThrowIfNull(descriptors);

            string hexConversationId = Convert.ToHexStringLower(Encoding.UTF8.GetBytes(conversationId));
            // Replaces all three fields: an empty descriptor list is kept as null, and a null
            // loadedAvatar clears the file name, so a later TryGetAvatarPath with this key misses.
            cache.UpdateEntry(hexConversationId, e =>
            {
                e.CacheKey = cacheKey;

                e.Descriptors = null;
                if (descriptors.Count > 0)
                    e.Descriptors = [.. descriptors];

                e.CacheFileName = null;
                if (loadedAvatar != null)
                    e.CacheFileName = Path.GetFileName(loadedAvatar.AvatarPath);
            });

            // UpdateEntry writes the entry's file itself, in the background.
        }

        public static void Invalidate(string conversationId)
        {
            if (string.IsNullOrEmpty(conversationId))
                throw new ArgumentException("Invalid conversation Id");

            string hexConversationId = Convert.ToHexStringLower(Encoding.UTF8.GetBytes(conversationId));
            // Clears every field; UpdateEntry writes the cleared entry.
            cache.UpdateEntry(hexConversationId, e =>
            {
                e.CacheFileName = null;
                e.CacheKey = null;
                e.Descriptors = null;
            });
        }


        #region Cache access


        private static readonly TimeSpan MaxAge = TimeSpan.FromDays(30);

        private static readonly string FileExtension = ".im.avatar";


        /// <summary>
        /// This cache's key and stamp are kept in their own settings, which read as null when
        /// absent.
        /// </summary>
        private static readonly FileBasedCache<AvatarCacheEntry> cache = new(
            "ImAvatarCache",
            salt: Encoding.ASCII.GetBytes("IM_AVATAR_SALT_PLACEHOLDER"),
            version: 1,
            MaxAge,
            FileExtension,
            cacheBaseLimit: 250,
            cacheEvictionLimit: 300,
            getEncryptedKey: settings => settings.TryGetImAvatarsCacheKey(out var key) ? key : null,
            setEncryptedKey: (settings, value) => settings.SetImAvatarsCacheKey(value),
            getStamp: settings => settings.TryGetImAvatarsCacheStamp(out var stamp) ? stamp : null,
            setStamp: (settings, value) => settings.SetImAvatarsCacheStamp(value));

        private static bool isInitialized;


        #endregion


        #region Cache structure


        /// <summary>
        /// CacheKey fingerprints the avatar inputs, Descriptors keeps those inputs, and
        /// CacheFileName names the image file for that key, or is null when none is stored.
        /// </summary>
        private sealed class AvatarCacheEntry : CacheEntryBase<AvatarCacheEntry>
        {
            public string? CacheKey;

            public ParticipantAvatarDescriptor[]? Descriptors;

            public string? CacheFileName;


            #region Read deserialize


            public override bool TryReadHeader(BinaryReader br, out bool lazy)
            {
                lazy = false;
                return true;
            }

            /// <summary>
            /// Reads in the order WriteEncryptedContent writes: key, descriptor count, that many
            /// JSON strings, a presence flag, then the optional file name. A count of 0 leaves
            /// Descriptors null.
            /// </summary>
            public override bool TryReadEncryptedContent(BinaryReader br)
            {
                CacheKey = br.ReadString();

                int descriptorCount = br.ReadInt32();
                if (descriptorCount != 0)
                {
                    Descriptors = new ParticipantAvatarDescriptor[descriptorCount];
                    for (int i = 0; i < descriptorCount; i++)
                    {
                        string descriptorJson = br.ReadString();
                        var descriptor = ParticipantAvatarDescriptor.DeserializeFromJson(descriptorJson);
                        Descriptors[i] = descriptor;
                    }
                }

                if (br.ReadBoolean())
                    CacheFileName = br.ReadString();

                return true;
            }

            public override void SetLazyLoadSource(IFileBasedCache cache, string key, string fullName, int offset, byte[] iv)
            {
                throw new NotSupportedException();
            }


            #endregion


            #region Write serialize


            /// <summary>
            /// Clones the array (a shallow copy) so later changes to the entry's array do not reach
            /// the write; a null array is written as empty, which reads back as null.
            /// </summary>
            public override CacheEntrySnapshot<AvatarCacheEntry>? CreateWriteSnapshot(IFileBasedCache cache, string key)
            {
                return new WriteSnapshot(
                    CacheKey,
                    (ParticipantAvatarDescriptor[]?)
                        Descriptors?.Clone() ?? [],
                    CacheFileName);
            }

            public override void Clear()
            {
                CacheKey = null;
                Descriptors = null;
                CacheFileName = null;
            }


            #endregion
        }

        private sealed class WriteSnapshot : CacheEntrySnapshot<AvatarCacheEntry>
        {
            private readonly string? cacheKey;
            private readonly ParticipantAvatarDescriptor[] descriptors;
            private readonly string? cacheFileName;


            public WriteSnapshot(string? cacheKey,
                ParticipantAvatarDescriptor[] descriptors,
                string? cacheFileName)
            {
                this.cacheKey = cacheKey;
                this.descriptors = descriptors;
                this.cacheFileName = cacheFileName;
            }


            /// <summary>
            /// Nothing is written in plaintext; every field goes into the encrypted part.
            /// </summary>
            public override bool WritePlaintextHeader(BinaryWriter bw)
            {
                return false;
            }

            public override void WriteEncryptedContent(
                System.Security.Cryptography.CryptoStream bw, 
                int offset, 
                byte[] iv)
            {
                // Writing throws ArgumentNullException when the entry has no key.
                ArgumentNullException.ThrowIfNull(cacheKey);
                ArgumentNullException.ThrowIfNull(descriptors);

                // leaveOpen leaves the caller's CryptoStream open when this writer is disposed.
                using var cryptoWriter = new BinaryWriter(bw, Encoding.UTF8, leaveOpen: true);

                cryptoWriter.Write(cacheKey);

                cryptoWriter.Write(descriptors.Length);
                foreach (var descriptor in descriptors)
                {
                    string descriptorJson = descriptor.SerializeToJson()!;
                    cryptoWriter.Write(descriptorJson);
                }

                // A presence flag comes before the name so that a null file name can be recognised
                // when reading.
                cryptoWriter.Write(cacheFileName != null);
                if (cacheFileName != null)
                    cryptoWriter.Write(cacheFileName);

                cryptoWriter.Flush();
            }
        }


        #endregion
    }
}
