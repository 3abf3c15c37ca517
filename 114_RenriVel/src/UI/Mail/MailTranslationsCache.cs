/*
 * Keeps per-message translation data in one static FileBasedCache keyed by message id: the
 * detected source language, a too-long flag, whether the translation is shown and, optionally, the
 * translated content. Set stores new content as an InMemoryTranslation. When the cache writes an
 * entry, WriteSnapshot writes a plaintext header (state byte, source language, target language)
 * and then the content through an encryption stream, and Publish swaps in a FileTranslation that
 * points at the written file, offset and IV. On load, TryReadHeader rebuilds the flags and
 * SetLazyLoadSource attaches a FileTranslation that decrypts only when read. Initialize passes the
 * cache its location, password manager and settings.
 */
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Streams;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.UI.Mail {
	/// <summary>
	/// Represents a simple class to cache translations onto disk.
	/// </summary>
	public static class MailTranslationsCache {

		/// <summary>
		/// These flags are stored as a single byte in each entry's header, built by GetState and
		/// decoded by TryReadHeader, so changing a value changes how previously written headers
		/// decode.
		/// </summary>
		[Flags]
		private enum TranslationState : byte {
			TOO_LONG = 1 << 1,
			TRANSLATED = 1 << 2,
			PLAIN = 1 << 3,
			SHOW = 1 << 4
		}

		private const int Version = 3;
		/// <summary>
		/// Entry-count limits handed to the cache in CreateCache; the eviction limit sits 100 above
		/// the base limit.
		/// </summary>
		private const int CacheBaseLimit = 1000;
		private const int CacheEvictionLimit = 1100;

		private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
		private static readonly TimeSpan MaxAge = TimeSpan.FromDays(14);
		/// <summary>
		/// Built by the static initializer, so the instance exists before Initialize runs; every
		/// public method works through this one instance.
		/// </summary>
		private static readonly FileBasedCache<CacheEntry> cache = CreateCache();

		private const string FileExtension = ".trn";

		/// <summary>Initializes the translations cache.</summary>
		public static void Initialize(string cacheLocation, IMasterPasswordManager passwordManager, Settings.Settings settings) {
			cache.Initialize(cacheLocation, passwordManager, settings);
		}

		/// <summary>
		/// Gets the information about the translation.
		/// </summary>
		/// <param name="messageId">“Message-Id”.</param>
		/// <param name="detectedLanguage">“From” language if found, otherwise <see langword="null"/>.</param>
		/// <param name="tooLong">Whether the content is too long.</param>
		/// <returns>Whether translation was found.</returns>
		public static bool TryGetBasicInfo(string messageId, [NotNullWhen(true)] out string? detectedLanguage, out bool tooLong) {
			// Out parameters cannot be assigned inside a lambda, so the callback writes to these
			// locals, which are copied out afterwards.
			string? _detectedLanguage = null;
			bool _tooLong = false;
			// The callback always returns true, so any entry counts as found, including one
			// holding only basic info from SetBasicInfo.
			if (cache.TryGet(messageId, entry => { _detectedLanguage = entry.DetectedLanguage; _tooLong = entry.IsTooLong; return true; })) {
				detectedLanguage = _detectedLanguage;
				tooLong = _tooLong;
				return true;
			}
			detectedLanguage = null;
			tooLong = default;
			return false;
		}

		/// <summary>
		/// Sets the basic information about the translation. This is cached information.
		/// </summary>
		/// <param name="messageId">“Message-Id”.</param>
		/// <param name="detectedLanguage">“From” language if it was found.</param>
		/// <param name="tooLong">Whether the content is too long.</param>
		public static void SetBasicInfo(string messageId, string? detectedLanguage, bool tooLong) {
			// Blank or whitespace ids are ignored without storing anything.
			if (string.IsNullOrWhiteSpace(messageId)) {
				return;
			}
			// The replacement has no Translation and ShowTranslation is false, so any stored
			// content and visibility are dropped. ResetCache and TranslationSettingsChanged rely
			// on this to downgrade entries to basic info.
			cache.ReplaceEntry(messageId, new CacheEntry {
				LastAccess = DateTime.UtcNow,
				DetectedLanguage = detectedLanguage ?? string.Empty,
				IsTooLong = tooLong,
				Generation = 1
			});
		}

		/// <summary>
		/// Sets the specified translation.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <param name="detectedLanguage">The detected language.</param>
		/// <param name="translationLanguage">The translation language.</param>
		/// <param name="stream">The content stream.</param>
		/// <returns>A translation.</returns>
		public static ITranslation Set(string messageId, bool isPlain, string detectedLanguage, string translationLanguage, ScatteredMemoryStream stream) {
			// The translation keeps a stream from CreateNewStream rather than the caller's stream,
			// and its GetContentStream creates a further stream from that one for each reader.
			InMemoryTranslation translation = new InMemoryTranslation(messageId, isPlain, stream.CreateNewStream(), detectedLanguage, translationLanguage);
			// New translations start visible, and IsTooLong is left false.
			cache.ReplaceEntry(messageId, new CacheEntry {
				Translation = translation,
				LastAccess = DateTime.UtcNow,
				DetectedLanguage = detectedLanguage ?? string.Empty,
				ShowTranslation = true,
				Generation = 1
			});
			return translation;
		}

		/// <summary>
		/// Gets the specified translation if present.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <param name="translation">The translation.</param>
		/// <returns>Whether the translation was found.</returns>
		public static bool TryGetTranslation(string messageId, [NotNullWhen(true)] out ITranslation? translation) {
			ITranslation? _translation = null;
			if (cache.TryGet(messageId, entry => {
				if (entry.Translation is not null) {
					// An entry with a non-empty Filename whose file no longer exists is passed to
					// RemoveIfCurrent along with the entry seen here, and the lookup reports a
					// miss. Entries with an empty Filename skip this check.
					if (!string.IsNullOrEmpty(entry.Filename) && !File.Exists(cache.GetFullPath(entry.Filename))) {
						cache.RemoveIfCurrent(messageId, entry);
						return false;
					}
					_translation = entry.Translation;
					return true;
				}
				// Entries holding only basic info end up here, so this method misses even when
				// TryGetBasicInfo would succeed.
				return false;
			})) {
				translation = _translation;
				return true;
			}
			translation = null;
			return false;
		}

		/// <summary>
		/// Gets whether the translation will be shown.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <param name="show">Whether the translation will be shown.</param>
		/// <returns>Whether the entry was found.</returns>
		public static bool TryGetTranslationVisibility(string messageId, out bool show) {
			bool _show = false;
			if (cache.TryGet(messageId, entry => { _show = entry.ShowTranslation; return true; })) {
				show = _show;
				return true;
			}
			show = false;
			return false;
		}

		/// <summary>
		/// Sets whether the translation will be shown.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <param name="show">Whether the translation will be shown.</param>
		/// <returns>Whether the value was set.</returns>
		public static bool TrySetTranslationVisibility(string messageId, bool show) {
			// Only an existing entry is changed; when none exists, the result is false and the
			// visibility is not stored anywhere.
			return cache.TryMutateExisting(messageId, entry => entry.ShowTranslation = show);
		}

		/// <summary>
		/// Clears the cache.
		/// </summary>
		public static void ClearCache() {
			cache.ClearCache();
		}

		/// <summary>
		/// Resets the cache. Purges the cached files but keeps basic info about the translations.
		/// </summary>
		public static void ResetCache() {
			// Each entry that has a translation is rewritten with only its language and too-long
			// flag, which discards content and visibility. Entries holding only basic info are
			// left as they are.
			foreach ((string messageId, CacheEntry entry) in cache.GetEntriesSnapshot(entry => entry.Translation is not null)) {
				SetBasicInfo(messageId, entry.DetectedLanguage, entry.IsTooLong);
			}
		}

		/// <summary>
		/// Notifies the translations cache that translation settings changed.
		/// </summary>
		/// <param name="settings">Translation settings.</param>
		public static void TranslationSettingsChanged(IReadOnlyList<(string From, string To, bool Enabled)> settings) {
			List<(string MessageId, CacheEntry Entry)> entries = cache.GetEntriesSnapshot(null);
			List<(string MessageId, string DetectedLanguage, bool IsTooLong)> restore = new();
			List<(string MessageId, CacheEntry Entry)> invalidUnknown = new();
			// Caches CultureInfo objects so each distinct language string is parsed once per call.
			Dictionary<string, CultureInfo> cultures = new();

			foreach ((string messageId, CacheEntry entry) in entries) {
				// new CultureInfo(string.Empty) yields the invariant culture, so an entry saved
				// without a detected language is not treated as invalid.
				if (!cultures.TryGetValue(entry.DetectedLanguage, out CultureInfo? culture)) {
					try {
						cultures[entry.DetectedLanguage] = culture = new CultureInfo(entry.DetectedLanguage);
					} catch (CultureNotFoundException) {
						// Language strings that cannot be parsed are set aside for removal rather
						// than downgrade.
						invalidUnknown.Add((messageId, entry));
						continue;
					}
				}

				// Within the inner loop, an enabled matching rule that agrees with the entry (no
				// translation yet, or one into To, compared case-insensitively) only moves on to
				// the next rule. The first matching rule that is disabled or targets another
				// language marks the entry for downgrade. Example: an entry detected as "de-DE"
				// and translated to "en", with the rule ("de", "fr", true), matches on "de",
				// differs on the target and is downgraded.
				foreach ((string from, string to, bool enabled) in settings) {
					if (from == culture.TwoLetterISOLanguageName || from == entry.DetectedLanguage) {
						if (enabled && (entry.Translation is null || entry.Translation.To.Equals(to, StringComparison.OrdinalIgnoreCase))) {
							continue;
						}
						restore.Add((messageId, entry.DetectedLanguage, entry.IsTooLong));
						break;
					}
				}
			}

			// Changes are applied only after the whole snapshot has been scanned; each downgrade
			// keeps the language and the too-long flag.
			foreach ((string messageId, string detectedLanguage, bool tooLong) in restore) {
				SetBasicInfo(messageId, detectedLanguage, tooLong);
			}

			// Removal is passed the entry object captured in the snapshot.
			foreach ((string messageId, CacheEntry entry) in invalidUnknown) {
				cache.RemoveIfCurrent(messageId, entry);
			}
		}

		/// <summary>
		/// Computes MD5 hash of the given buffer.
		/// </summary>
		/// <param name="text">The text to compute hash from.</param>
		/// <returns>MD5 hash string.</returns>
		public static string HashMD5(string text) {
			using MD5 md5 = MD5.Create();
			// ASCII encoding replaces each non-ASCII character with '?' before hashing.
			byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(text));
			StringBuilder sb = new StringBuilder();
			foreach (byte t in hash) {
				// Each byte becomes two lowercase hex digits, so MD5's 16 bytes give a
				// 32-character string.
				sb.Append(t.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// The settings delegates let the cache read and store its encrypted key and stamp in
		/// translation-specific settings; both getters return null when the value is absent.
		/// </summary>
		private static FileBasedCache<CacheEntry> CreateCache() => new(
			cacheName: nameof(MailTranslationsCache),
			salt: Salt,
			version: Version,
			maxAge: MaxAge,
			fileExtension: FileExtension,
			cacheBaseLimit: CacheBaseLimit,
			cacheEvictionLimit: CacheEvictionLimit,
			getEncryptedKey: settings => settings.TryGetMailTranslationsCacheKey(out string? cacheKey) ? cacheKey : null,
			setEncryptedKey: (settings, value) => settings.SetMailTranslationsCacheKey(value),
			getStamp: settings => settings.TryGetMailTranslationsCacheStamp(out string? cacheStamp) ? cacheStamp : null,
			setStamp: (settings, value) => settings.SetMailTranslationsCacheStamp(value));

		/// <summary>
		/// Holds one cached message in memory. The state and translationLanguage fields keep header
		/// values read from disk until SetLazyLoadSource turns them into a FileTranslation.
		/// </summary>
		private sealed class CacheEntry : CacheEntryBase<CacheEntry> {
			private TranslationState state;
			private string? translationLanguage;

			public ITranslation? Translation { get; set; }

			public bool IsTooLong { get; set; }

			public bool ShowTranslation { get; set; }

			/// <summary>
			/// Header layout: state byte, detected language and then, only for a translated entry
			/// that is not too long, the target language. The method returns true only when that
			/// last string was read, and it always reports lazy loading.
			/// </summary>
			public override bool TryReadHeader(BinaryReader br, out bool lazy) {
				lazy = true;
				state = (TranslationState)br.ReadByte();
				DetectedLanguage = br.ReadString();
				IsTooLong = (state & TranslationState.TOO_LONG) != 0;
				if (!IsTooLong && (state & TranslationState.TRANSLATED) != 0) {
					// Visibility is restored only for translated entries; for all others it stays
					// false.
					ShowTranslation = (state & TranslationState.SHOW) != 0;
					translationLanguage = br.ReadString();
					return true;
				}
				return false;
			}

			/// <summary>
			/// Content is never read eagerly; it is reached only through the FileTranslation that
			/// SetLazyLoadSource attaches.
			/// </summary>
			public override bool TryReadEncryptedContent(BinaryReader decryptedReader) => throw new NotSupportedException();

			/// <summary>
			/// Only the file name is kept, and FileTranslation resolves it through
			/// cache.GetFullPath on each read. This throws if the header carried no target
			/// language.
			/// </summary>
			public override void SetLazyLoadSource(IFileBasedCache cache, string key, string fullName, int offset, byte[] iv) {
				Translation = new FileTranslation(
					cache: cache,
					messageId: key,
					isPlain: (state & TranslationState.PLAIN) != 0,
					filename: Path.GetFileName(fullName),
					iv: iv,
					offset: offset,
					detectedLanguage: DetectedLanguage,
					translationLanguage: translationLanguage ?? throw new InvalidOperationException("Translation language is missing."));
			}

			/// <summary>
			/// The snapshot copies Translation and the current flags, so later edits to the entry
			/// do not change what gets written.
			/// </summary>
			public override CacheEntrySnapshot<CacheEntry> CreateWriteSnapshot(IFileBasedCache cache, string key) => new WriteSnapshot(
				cache: cache,
				entry: this,
				translation: Translation,
				state: GetState(),
				detectedLanguage: DetectedLanguage,
				key: key);

			/// <summary>
			/// Example: a visible, plain translation that is not too long gives
			/// TRANSLATED|SHOW|PLAIN = 4 + 16 + 8 = 28.
			/// </summary>
			public TranslationState GetState() {
				TranslationState state = IsTooLong ? TranslationState.TOO_LONG : default;
				if (Translation is not null) {
					state |= TranslationState.TRANSLATED;
					if (ShowTranslation) {
						state |= TranslationState.SHOW;
					}
					if (Translation.IsPlain) {
						state |= TranslationState.PLAIN;
					}
				}
				return state;
			}

			/// <summary>
			/// Drops content and visibility but keeps the detected language and the too-long flag.
			/// </summary>
			public override void Clear() {
				ShowTranslation = false;
				Translation = null;
			}

			public string DetectedLanguage { get; set; } = string.Empty;
		}

		/// <summary>
		/// Writes one entry and records the offset and IV that the cache supplies to
		/// WriteEncryptedContent, so that Publish can point a FileTranslation at the written bytes.
		/// </summary>
		private sealed class WriteSnapshot : CacheEntrySnapshot<CacheEntry> {
			private readonly IFileBasedCache cache;
			private readonly CacheEntry entry;
			private readonly ITranslation? translation;
			private readonly TranslationState state;
			private readonly string detectedLanguage;
			private readonly string key;

			private byte[]? iv;
			private int offset;

			public WriteSnapshot(
				IFileBasedCache cache,
				CacheEntry entry,
				ITranslation? translation,
				TranslationState state,
				string detectedLanguage,
				string key) {
				this.cache = cache;
				this.entry = entry;
				this.translation = translation;
				this.state = state;
				this.detectedLanguage = detectedLanguage;
				this.key = key;
			}

			public override bool WritePlaintextHeader(BinaryWriter bw) {
				bw.Write((byte)state);
				bw.Write(detectedLanguage);
				// Returns true only when the target language was written, which mirrors the layout
				// TryReadHeader expects.
				if (translation is not null && (state & TranslationState.TRANSLATED) != 0) {
					bw.Write(translation.To);
					return true;
				}
				return false;
			}

			public override void WriteEncryptedContent(CryptoStream encryptionStream, int offset, byte[] iv) {
				this.offset = offset;
				this.iv = iv;

				// Copies the content in 64 KiB chunks; translation is taken as non-null here.
				translation!.GetContentStream().CopyTo(encryptionStream, 65536);
			}

			/// <summary>
			/// Replaces the in-memory translation with one that reads from entry.Filename at the
			/// recorded offset and IV. This throws if either value was not set, for example when
			/// WriteEncryptedContent never ran.
			/// </summary>
			public override void Publish() {
				if (translation is null || (state & TranslationState.TRANSLATED) == 0) {
					return;
				}

				entry.Translation = new FileTranslation(
					cache: cache,
					messageId: key,
					isPlain: translation.IsPlain,
					filename: entry.Filename ?? throw new InvalidOperationException("Published filename is missing."),
					iv: iv ?? throw new InvalidOperationException("Published IV is missing."),
					offset: offset,
					detectedLanguage: detectedLanguage,
					translationLanguage: translation.To);
			}
		}

		private sealed class InMemoryTranslation : ITranslation {
			private readonly string messageId;
			private readonly ScatteredMemoryStream stream;

			public InMemoryTranslation(string messageId, bool isPlain, ScatteredMemoryStream stream, string detectedLanguage, string translationLanguage) {
				this.messageId = messageId;
				IsPlain = isPlain;
				this.stream = stream;
				From = detectedLanguage;
				To = translationLanguage;
			}

			public bool Show {
				// The non-short-circuit & still yields false when the entry is missing, because
				// show is then false.
				get => TryGetTranslationVisibility(messageId, out bool show) & show;
				// The value is dropped when no entry exists for the message id.
				set => TrySetTranslationVisibility(messageId, value);
			}

			public bool IsPlain { get; }

			public string From { get; }

			public string To { get; }

			public Stream GetContentStream() => stream.CreateNewStream();
		}

		private sealed class FileTranslation : ITranslation {
			private readonly IFileBasedCache cache;
			private readonly string messageId;
			private readonly string filename;
			private readonly byte[] iv;
			private readonly int offset;

			public FileTranslation(IFileBasedCache cache, string messageId, bool isPlain, string filename, byte[] iv, int offset, string detectedLanguage, string translationLanguage) {
				this.cache = cache;
				this.messageId = messageId;
				this.filename = filename;
				this.iv = iv;
				this.offset = offset;
				IsPlain = isPlain;
				From = detectedLanguage;
				To = translationLanguage;
			}

			public bool Show {
				get => TryGetTranslationVisibility(messageId, out bool show) & show;
				set => TrySetTranslationVisibility(messageId, value);
			}

			public bool IsPlain { get; }

			public string From { get; }

			public string To { get; }

			public Stream GetContentStream() {
				try {
					// Opens the file at the recorded offset and decrypts it with the cache's AES
					// key and the stored IV. The Aes object is disposed when the method returns,
					// while the decryptor lives until CleanupInputStream runs its callback. Any
					// failure is wrapped in TranslationsCacheException.
					SharedFileInputStream fileStream = new SharedFileInputStream(cache.GetFullPath(filename)) {
						Position = offset
					};
					using Aes aes = cache.CreateAes();
					ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, iv);
					return new CleanupInputStream(
						new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read, leaveOpen: false),
						() => decryptor.Dispose());
				} catch (Exception e) {
					throw new TranslationsCacheException(e);
				}
			}
		}
	}

	/// <summary>
	/// Represents an exception that was thrown because of the cache.
	/// </summary>
	public class TranslationsCacheException : Exception {
		/// <summary>
		/// Passing a null message makes the exception use its default message text.
		/// </summary>
		public TranslationsCacheException(Exception innerException) : base(null, innerException) { }
	}
}
