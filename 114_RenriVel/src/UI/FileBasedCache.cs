namespace RenriVel.UI;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Streams;

/// <summary>
/// A thread-safe, LRU-bounded on-disk cache of encrypted entries, persisted as one
/// file per entry plus a version file. Concrete caches subclass this and supply only
/// their environment-specific details: the cached entry type, settings fields, cache
/// location, file extension, size limits, and entry serialization methods.
/// </summary>
/// <remarks>
/// On-disk format, per entry: a plaintext header (file version byte, UTF-8 string key,
/// and whatever <see cref="CacheEntryBase{TEntry}.TryReadHeader"/> persists) followed
/// by the encrypted content AES block; entries without plaintext need only the key.
/// The encryption key and key stamp are protected by the master password manager,
/// stored in settings, and the cache is cleared on password change.
/// </remarks>
internal sealed class FileBasedCache<TEntry> : IFileBasedCache where TEntry : CacheEntryBase<TEntry>, new()
{
	/// <summary>
	/// Length in bytes of the derived AES key (256-bit).
	/// </summary>
	private const int KeySizeBytes = 32;

	private readonly Lock cacheLock = new Lock();
	private readonly Dictionary<string, TEntry> cache = [];

	private readonly string cacheName;
	private readonly byte[] salt;
	private readonly int version;
	private readonly int cacheBaseLimit;
	private readonly int cacheEvictionLimit;
	private readonly TimeSpan maxAge;
	private readonly string fileExtension;
	private readonly Func<Settings, string> getEncryptedKey;
	private readonly Action<Settings, string> setEncryptedKey;
	private readonly Func<Settings, string> getStamp;
	private readonly Action<Settings, string> setStamp;

	private string encryptionKey;
	private byte[] encryptionKeyBytes;
	private IMasterPasswordManager passwordManager;
	private Settings settings;
	private string cacheLocation;
	private int epoch;

	/// <summary>
	/// Initializes a new instance of the cache with its environment-specific configuration.
	/// </summary>
	/// <param name="cacheName">Display name used in error messages ('Contact cache', 'Image cache').</param>
	/// <param name="salt">PBKDF2 salt for key derivation.</param>
	/// <param name="version">Cache format version; a mismatch clears the cache. Increase on any format change.</param>
	/// <param name="maxAge">Maximum age of files before they are deleted on load.</param>
	/// <param name="fileExtension">File extension for cache entries (e.g. '.lcc', '.lic').</param>
	/// <param name="cacheBaseLimit">Number of most recently accessed entries to keep during eviction.</param>
	/// <param name="cacheEvictionLimit">Total entries after which eviction triggers.</param>
	/// <param name="getEncryptedKey">Reads the stored master-password-encrypted cache key from the settings.</param>
	/// <param name="setEncryptedKey">Stores the master-password-encrypted cache key in the settings.</param>
	/// <param name="getStamp">Reads the stored cache key stamp from the settings.</param>
	/// <param name="setStamp">Stores the cache key stamp in the settings.</param>
	public FileBasedCache(string cacheName, byte[] salt, int version, TimeSpan maxAge, string fileExtension,
		int cacheBaseLimit, int cacheEvictionLimit, Func<Settings, string> getEncryptedKey,
		Action<Settings, string> setEncryptedKey, Func<Settings, string> getStamp, Action<Settings, string> setStamp)
	{
		this.cacheName = cacheName;
		this.salt = salt;
		this.version = version;
		this.maxAge = maxAge;
		this.fileExtension = fileExtension;
		this.cacheBaseLimit = cacheBaseLimit;
		this.cacheEvictionLimit = cacheEvictionLimit;
		this.getEncryptedKey = getEncryptedKey;
		this.setEncryptedKey = setEncryptedKey;
		this.getStamp = getStamp;
		this.setStamp = setStamp;
	}

	/// <summary>
	/// Sets up the cache: validates or regenerates the password-protected cache key,
	/// verifies the cache version/stamp, and starts the background load.
	/// </summary>
	/// <param name="cacheLocation">Directory where the cache files are stored.</param>
	/// <param name="passwordManager">The master password manager.</param>
	/// <param name="settings">The application settings.</param>
	public void Initialize(string cacheLocation, IMasterPasswordManager passwordManager, Settings settings)
	{
		try
		{
			_ = Directory.CreateDirectory(cacheLocation);

			string encryptedKey = this.getEncryptedKey(settings);
			string keyStamp = this.getStamp(settings);

			// A missing key or stamp in settings always produces a new key and stamp, and the
			// stamp mismatch below then wipes every existing file.
			if (string.IsNullOrWhiteSpace(encryptedKey) || string.IsNullOrWhiteSpace(keyStamp))
			{
				// A fresh key gets a fresh stamp, so entries encrypted with a previous
				// key are cleared by the stamp check below.
				this.encryptionKey = Guid.NewGuid().ToString();
				encryptedKey = passwordManager.Encrypt(this.encryptionKey);
				keyStamp = Guid.NewGuid().ToString();
				this.setEncryptedKey(settings, encryptedKey);
				this.setStamp(settings, keyStamp);
				settings.ForceSave();
			}
			else
			{
				this.encryptionKey = passwordManager.Decrypt(encryptedKey);
			}

			// The AES key is derived from the GUID string with PBKDF2 over the per-cache salt.
			// Changing the salt, iteration count or hash makes all existing files undecryptable,
			// and they are dropped on load.
			this.encryptionKeyBytes =
				new Rfc2898DeriveBytes(this.encryptionKey, this.salt, 1000, HashAlgorithmName.SHA1).GetBytes(KeySizeBytes);

			string versionFilename = Path.Combine(cacheLocation, "version");

			if (!File.Exists(versionFilename))
			{
				this.ClearCache(cacheLocation);
				File.WriteAllLines(versionFilename, [this.version.ToString(), keyStamp]);
			}
			else
			{
				using (StreamReader reader = new StreamReader(versionFilename))
				{
					string versionText = reader.ReadLine();
					string stampText = reader.ReadLine();

					// An unparsable version, a different format version or a different key stamp
					// all wipe the directory, because the files could not be decoded with the
					// current key.
					if (!int.TryParse(versionText, out int cacheVersion) || cacheVersion != this.version ||
						keyStamp != stampText)
					{
						// The reader must release the version file before it is deleted and
						// rewritten. The using block disposes it a second time, which has no
						// effect.
						reader.Dispose();

						this.ClearCache(cacheLocation);
						File.WriteAllLines(versionFilename, [this.version.ToString(), keyStamp]);
					}
				}
			}

			// Everything fallible about key setup (decrypt, stamp read/restamp) is
			// done above - before this cache instance is marked initialized - so a
			// failure cannot strand the cache in a half-configured state.
			this.passwordManager = passwordManager;
			this.settings = settings;
			passwordManager.MasterPasswordChanged += this.PasswordManager_MasterPasswordChanged;
		}
		catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
		{
			System.Diagnostics.Trace.WriteLine($"{this.cacheName} cannot be created: {ex.Message}");
			return;
		}

		// The location is set only after setup succeeds. A null location is what makes
		// UpdateEntry, ReplaceEntry and the background tasks do nothing.
		this.cacheLocation = cacheLocation;

		// The epoch is read under the cache lock and passed by value, so a background
		// load that races a master-password change observes the advanced epoch and stops.
		int loadEpoch;

		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			loadEpoch = this.epoch;
		}

		_ = Task.Run(() => this.Load(cacheLocation, loadEpoch));
	}

	/// <summary>
	/// Looks up an entry; when <paramref name="validateEntryLocked"/> accepts it, stamps
	/// it as most recently used and asynchronously refreshes its cache file.
	/// </summary>
	/// <param name="key">The cache key.</param>
	/// <returns>Value indicating whether the key was found and accepted by the predicate.</returns>
	/// <param name="validateEntryLocked">
	/// Validation run on the entry while it is locked (e.g. a timestamp check); the
	/// entry is treated as missing when it returns false.
	/// </param>
	public bool TryGet(string key, Func<TEntry, bool> validateEntryLocked)
	{
		if (!string.IsNullOrWhiteSpace(key))
		{
			long generation;

			using (Lock.Scope lockScope = this.cacheLock.EnterScope())
			{
				if (this.cache.TryGetValue(key, out TEntry entry))
				{
					// The entry lock is taken inside the cache lock. This cache-then-entry order
					// is used everywhere both are held, which avoids lock-order deadlocks.
					lock (entry)
					{
						if (validateEntryLocked(entry))
						{
							entry.LastAccess = DateTime.UtcNow;

							generation = entry.Generation;

							if (!string.IsNullOrEmpty(entry.Filename))
							{
								// Touches only an entry that already has a file. An entry still
								// being written gets its time from the write itself.
								this.TouchFileAsync(key, entry, generation);
							}

							return true;
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Creates the entry under the key if missing, applies the mutation under the cache
	/// and entry locks, bumps the generation, and asynchronously writes the file.
	/// </summary>
	/// <param name="key">The cache key.</param>
	/// <param name="mutate">Invoked with the (possibly new) entry locked, to record the data the cached values were computed from.</param>
	public void UpdateEntry(string key, Action<TEntry> mutate)
	{
		if (this.cacheLocation == null)
		{
			return;
		}

		TEntry entry;
		long generation;
		int writeEpoch;

		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			if (!this.cache.TryGetValue(key, out entry))
			{
				this.cache[key] = entry = new TEntry();
			}

			writeEpoch = this.epoch;

			lock (entry)
			{
				entry.LastAccess = DateTime.UtcNow;
				mutate(entry);
				generation = ++entry.Generation;
			}

			this.EvictIfNeededLocked();
		}

		this.WriteEntryAsync(key, entry, generation, writeEpoch);
	}

	/// <summary>
	/// Replaces the entry under the key with a prebuilt entry (bumping its generation
	/// if it was never written, e.g. decoded from a network download).
	/// </summary>
	/// <param name="key">The cache key.</param>
	/// <param name="entry">The replacement entry.</param>
	public void ReplaceEntry(string key, TEntry entry)
	{
		if (this.cacheLocation == null)
		{
			return;
		}

		// A generation of 0 would let a write race with entries that were never mutated, so a
		// prebuilt entry starts at generation 1.
		lock (entry)
		{
			if (entry.Generation == 0)
			{
				entry.Generation = 1;
			}
		}

		TEntry previous = null;
		int writeEpoch;

		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			writeEpoch = this.epoch;

			_ = this.cache.Remove(key, out previous);
			this.cache[key] = entry;
			this.EvictIfNeededLocked();
		}

		this.WriteEntryAsync(key, entry, entry.Generation, writeEpoch);

		if (previous != null)
		{
			// The replaced instance's file is deleted separately, because the new entry writes to
			// its own new file.
			this.DeleteFileAsync(key, previous);
		}
	}

	/// <summary>
	/// Applies a mutation to an existing entry under the cache and entry locks and bumps
	/// its generation; an entry with a file gets its file touched and its plaintext header
	/// rewritten, an entry without a file is written asynchronously.
	/// </summary>
	/// <param name="key">The cache key.</param>
	/// <param name="mutateLocked">Invoked with the entry locked.</param>
	/// <returns>Value indicating whether an entry existed under the key.</returns>
	public bool TryMutateExisting(string key, Action<TEntry> mutateLocked)
	{
		if (string.IsNullOrWhiteSpace(key))
		{
			return false;
		}

		TEntry unwrittenEntry = null;
		long generation = 0;
		int writeEpoch = 0;

		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			if (!this.cache.TryGetValue(key, out TEntry entry))
			{
				return false;
			}

			lock (entry)
			{
				entry.LastAccess = DateTime.UtcNow;
				mutateLocked(entry);
				// The generation is bumped even when the file is only touched, so any write
				// already queued for the old generation drops its stale snapshot.
				entry.Generation++;

				if (!string.IsNullOrEmpty(entry.Filename))
				{
					this.TouchFileAsync(key, entry, entry.Generation, true, this.epoch);
				}
				else
				{
					unwrittenEntry = entry;
					generation = entry.Generation;
					writeEpoch = this.epoch;
				}
			}
		}

		if (unwrittenEntry != null)
		{
			this.WriteEntryAsync(key, unwrittenEntry, generation, writeEpoch);
		}

		return true;
	}

	/// <summary>
	/// Returns the key and entry of a snapshot of current entries, optionally filtered.
	/// </summary>
	/// <param name="predicate">Optional filter applied to each entry.</param>
	/// <returns>The snapshot entries.</returns>
	public List<(string Key, TEntry Entry)> GetEntriesSnapshot(Func<TEntry, bool> predicate = null)
	{
		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			return predicate == null
				? this.cache.Select(kvp => (kvp.Key, kvp.Value)).ToList()
				: this.cache.Where(kvp => predicate(kvp.Value)).Select(kvp => (kvp.Key, kvp.Value)).ToList();
		}
	}

	/// <summary>
	/// Removes the entry under the key - and deletes its cache file - only if the key
	/// still maps to the same entry instance (so a concurrently refreshed entry is never removed).
	/// </summary>
	/// <param name="key">The cache key.</param>
	/// <param name="entry">The expected entry instance.</param>
	public void RemoveIfCurrent(string key, TEntry entry)
	{
		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			if (this.cache.TryGetValue(key, out TEntry currentEntry) && ReferenceEquals(currentEntry, entry))
			{
				_ = this.cache.Remove(key);
				this.DeleteFileAsync(key, entry);
			}
		}
	}

	/// <summary>
	/// Total cache clear: drops all entries and deletes every cache file.
	/// </summary>
	public void ClearCache()
	{
		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			this.ClearCacheLocked();
		}
	}

	/// <summary>
	/// Creates an AES instance configured with the cache encryption key; the caller disposes it.
	/// </summary>
	/// <returns>The configured AES instance.</returns>
	public Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Key = this.encryptionKeyBytes ?? throw new InvalidOperationException($"{this.cacheName} is not initialized.");

		return aes;
	}

	/// <summary>
	/// Builds the full path of a cache entry file from its filename (for light read-only access).
	/// </summary>
	/// <param name="filename">The cache entry filename.</param>
	/// <returns>The full path of the cache entry file.</returns>
	public string GetFullPath(string filename)
	{
		if (string.IsNullOrEmpty(this.cacheLocation))
		{
			throw new InvalidOperationException($"{this.cacheName} is not initialized.");
		}

		return Path.Combine(this.cacheLocation, filename);
	}

	/// <summary>
	/// Background scan of the cache directory: deletes expired files, lazy-loads entries
	/// with plaintext headers (content decoded on first access), and fully reads the rest.
	/// </summary>
	private void Load(string cacheLocation, int loadEpoch)
	{
		DateTime minDate = DateTime.UtcNow - this.maxAge;

		foreach (FileSystemInfo fileInfo in new DirectoryInfo(cacheLocation)
			.EnumerateFileSystemInfos($"*{this.fileExtension}"))
		{
			try
			{
				if (fileInfo.LastWriteTimeUtc < minDate)
				{
					try
					{
						File.Delete(fileInfo.FullName);
					}
					catch
					{
					}

					continue;
				}

				TEntry entry = new TEntry();

				using (Aes aes = this.CreateAes())
				using (BinaryReader reader = new BinaryReader(File.OpenRead(fileInfo.FullName)))
				{
					if (reader.ReadByte() != this.version)
					{
						throw new Exception("Invalid version");
					}

					string key = reader.ReadString();

					if (key == null)
					{
						throw new Exception("Invalid key");
					}

					// Returns false for entries with only a key. Those carry no IV or ciphertext
					// and are cached as they are.
					if (entry.TryReadHeader(reader, out bool lazyLoad))
					{
						int ivLength = reader.ReadByte();

						// The IV must equal the AES block length in bytes, which is 16 for a
						// 128-bit block. Any other length means the file is corrupt and it is
						// deleted by the outer handler.
						if (ivLength != (aes.BlockSize / 8))
						{
							throw new Exception("Invalid IV length");
						}

						byte[] iv = reader.ReadBytes(ivLength);
						// The cast to int limits the content offset to files under 2 GB.
						int contentOffset = (int)reader.BaseStream.Position;

						if (lazyLoad)
						{
							entry.SetLazyLoadSource(this, key, fileInfo.FullName, contentOffset, iv);
						}
						else
						{
							using ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, iv);
							using CryptoStream cryptoStream =
								new CryptoStream(reader.BaseStream, decryptor, CryptoStreamMode.Read, true);
							// The decryptor is disposed when the cleanup stream is disposed. It is
							// also covered by its own using declaration.
							using (new CleanupInputStream(cryptoStream, () => decryptor.Dispose()))
							using (BinaryReader contentReader = new BinaryReader(cryptoStream))
							{
								if (!entry.TryReadEncryptedContent(contentReader))
								{
									throw new Exception("Invalid encrypted content");
								}
							}
						}
					}

					entry.LastAccess = fileInfo.LastWriteTimeUtc;
					entry.Filename = fileInfo.Name;

					using (Lock.Scope lockScope = this.cacheLock.EnterScope())
					{
						// Drop the entry if a master-password change happened while it was being
						// decrypted, to not mix entries encrypted with old and new keys.
						if (loadEpoch != this.epoch)
						{
							// The whole scan stops at the first epoch mismatch. The clear that
							// advanced the epoch has already deleted the files of the old key.
							return;
						}

						if (!this.cache.TryGetValue(key, out TEntry overwrittenEntry))
						{
							this.cache[key] = entry;
						}
						else if (overwrittenEntry.LastAccess < entry.LastAccess)
						{
							if (!string.IsNullOrEmpty(overwrittenEntry.Filename))
							{
								try
								{
									File.Delete(Path.Combine(cacheLocation, overwrittenEntry.Filename));
								}
								catch
								{
								}
							}

							this.cache[key] = entry;
						}
						else
						{
							try
							{
								File.Delete(fileInfo.FullName);
							}
							catch
							{
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// An unreadable, wrong-version or undecryptable file is deleted so it is not
				// retried on every start.
				try
				{
					File.Delete(fileInfo.FullName);
				}
				catch
				{
				}

				System.Diagnostics.Trace.WriteLine($"{this.cacheName} entry cannot be read: {ex}");
			}
		}
	}

	private void PasswordManager_MasterPasswordChanged(MasterPasswordChangedEventArgs args)
	{
		// Re-encrypting the key plus the cache clear runs under the cache lock. The
		// clear advances the epoch, so background loads and writes started before the
		// change drop their results instead of mixing entries with different keys.
		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			try
			{
				// The same cache key is re-encrypted under the new password and given a new stamp.
				// The entries are still cleared, because they cannot be proved to match the new
				// stamp.
				string encryptedKey = this.passwordManager.Encrypt(this.encryptionKey);
				string keyStamp = Guid.NewGuid().ToString();

				this.setEncryptedKey(this.settings, encryptedKey);
				this.setStamp(this.settings, keyStamp);
				this.settings.ForceSave();

				this.ClearCacheLocked();

				// The version file gets the new stamp too, so the next start does not
				// treat the freshly stamped cache as mismatched.
				if (!string.IsNullOrEmpty(this.cacheLocation))
				{
					File.WriteAllLines(Path.Combine(this.cacheLocation, "version"), [this.version.ToString(), keyStamp]);
				}
			}
			catch
			{
				// Persisting or clearing failed: leave the cache uninitialized so no
				// future writes use a key that might not match the persisted one.
				this.cacheLocation = null;
				this.cache.Clear();
			}
		}
	}

	/// <summary>
	/// Asynchronously persists an entry to a new file (only if it still matches the captured
	/// generation and epoch) and deletes its previous file once the new one is published.
	/// </summary>
	private void WriteEntryAsync(string key, TEntry entry, long generation, int writeEpoch)
	{
		_ = Task.Run(() =>
		{
			string cacheLocation = this.cacheLocation;

			if (string.IsNullOrEmpty(cacheLocation))
			{
				return;
			}

			CacheEntrySnapshot<TEntry> snapshot;
			DateTime lastAccess;
			string previousFilename;

			lock (entry)
			{
				// A newer mutation has already queued its own write, so this stale snapshot is
				// dropped rather than written.
				if (generation != entry.Generation)
				{
					return;
				}

				snapshot = entry.CreateWriteSnapshot(this, key);

				if (snapshot == null)
				{
					return;
				}

				lastAccess = entry.LastAccess;
				previousFilename = entry.Filename;
			}

			// Every write goes to a new unique file. The previous file stays valid until the new
			// one is published under the lock, so a crash mid-write never leaves the entry without
			// a readable file.
			string newFilename = Guid.NewGuid().ToString() + this.fileExtension;
			string fullPath = Path.Combine(cacheLocation, newFilename);

			try
			{
				using (FileStream fileStream = File.OpenWrite(fullPath))
				using (BinaryWriter writer = new BinaryWriter(fileStream))
				{
					writer.Write((byte)this.version);
					writer.Write(key);

					if (snapshot.WritePlaintextHeader(writer))
					{
						using (Aes aes = this.CreateAes())
						{
							aes.GenerateIV();

							byte ivLength = (byte)aes.IV.Length;

							writer.Write(ivLength);
							writer.Write(aes.IV);
							// Flushing first makes BaseStream.Position count the buffered header
							// bytes. The recorded content offset is where the ciphertext begins,
							// and lazy loads seek to it.
							writer.Flush();

							int contentOffset = (int)writer.BaseStream.Position;

							// The IV is cloned so the snapshot keeps its own copy, independent of
							// the disposable Aes instance.
							byte[] iv = (byte[])aes.IV.Clone();

							using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
							using (CryptoStream cryptoStream =
								new CryptoStream(writer.BaseStream, encryptor, CryptoStreamMode.Write, true))
							{
								snapshot.WriteEncryptedContent(cryptoStream, contentOffset, iv);
								// Writes the final padded block. The CryptoStream is opened with
								// leaveOpen, so disposing it does not close the file, and the
								// writer disposes the file afterwards.
								cryptoStream.FlushFinalBlock();
							}
						}
					}

					try
					{
						// The file time carries the entry's LastAccess. Load turns it back into
						// LastAccess, and the max-age check also uses it.
						File.SetLastWriteTimeUtc(fullPath, lastAccess);
					}
					catch
					{
					}
				}
			}
			catch
			{
				// A failed write leaves a partial new file; remove it and retire an
				// entry that has no previous file.
				try
				{
					File.Delete(fullPath);
				}
				catch
				{
				}

				// An entry that already had a file keeps it, because that older file still holds
				// readable data. An entry that never had a file is retired so it is not assumed
				// persisted.
				if (string.IsNullOrEmpty(previousFilename))
				{
					this.RemoveOnFailure(key, entry, generation, writeEpoch, null);
				}

				return;
			}

			bool published = false;

			using (Lock.Scope lockScope = this.cacheLock.EnterScope())
			{
				// Only replace the old file if the new one is kept: the entry must still be
				// current, in the same epoch and at the same generation.
				if (writeEpoch == this.epoch && this.cache.TryGetValue(key, out TEntry currentEntry) &&
					ReferenceEquals(currentEntry, entry))
				{
					lock (entry)
					{
						if (generation == entry.Generation)
						{
							entry.Filename = newFilename;
							snapshot.Publish();
							published = true;
						}
					}
				}
			}

			if (!published)
			{
				try
				{
					File.Delete(fullPath);
				}
				catch
				{
				}

				return;
			}

			// The previous file is deleted only after publication, so a concurrent reader of the
			// old filename finds data until the switch.
			if (!string.IsNullOrEmpty(previousFilename) && previousFilename != newFilename)
			{
				try
				{
					File.Delete(Path.Combine(cacheLocation, previousFilename));
				}
				catch
				{
				}
			}
		});
	}

	/// <summary>
	/// Updates an existing entry's file the same way a cache hit does (last write time,
	/// plus a rewritten plaintext header when <paramref name="touchAfterMutation"/> is set);
	/// on failure the entry is retired and its file deleted.
	/// </summary>
	private void TouchFileAsync(string key, TEntry entry, long generation, bool touchAfterMutation = false,
		int? writeEpoch = null)
	{
		_ = Task.Run(() =>
		{
			string cacheLocation = this.cacheLocation;

			if (string.IsNullOrEmpty(cacheLocation))
			{
				return;
			}

			string filePath = null;
			// A plain cache hit captures no epoch, so the epoch is read when the task runs. A
			// clear that happens before then makes the failure handler compare against the new
			// epoch.
			int resolvedEpoch = writeEpoch ?? this.epoch;

			try
			{
				// The timestamp and header rewrite run under the entry lock, so a concurrent write
				// cannot swap Filename between the generation check and the file access.
				lock (entry)
				{
					if (generation != entry.Generation)
					{
						return;
					}

					string filename = entry.Filename;

					if (string.IsNullOrEmpty(filename))
					{
						return;
					}

					filePath = Path.Combine(cacheLocation, filename);
					File.SetLastWriteTimeUtc(filePath, entry.LastAccess);

					if (touchAfterMutation)
					{
						CacheEntrySnapshot<TEntry> snapshot = entry.CreateWriteSnapshot(this, key);

						if (snapshot == null)
						{
							return;
						}

						// OpenWrite does not truncate. This overwrites only the leading version,
						// key and header bytes in place, so the rewritten header must stay exactly
						// as long as the one on disk or the IV and ciphertext after it get
						// corrupted.
						using (FileStream fileStream = File.OpenWrite(filePath))
						using (BinaryWriter writer = new BinaryWriter(fileStream))
						{
							writer.Write((byte)this.version);
							writer.Write(key);
							_ = snapshot.WritePlaintextHeader(writer);
						}
					}
				}
			}
			catch
			{
				this.RemoveOnFailure(key, entry, generation, resolvedEpoch, filePath);
			}
		});
	}

	/// <summary>
	/// Retires a current entry whose write failed, so the next access writes a fresh file
	/// instead of believing its generation already persisted, and deletes the given file.
	/// A newer generation or epoch racing this retirement wins: the entry is left in place.
	/// </summary>
	private void RemoveOnFailure(string key, TEntry entry, long generation, int writeEpoch, string path)
	{
		bool retired = false;

		using (Lock.Scope lockScope = this.cacheLock.EnterScope())
		{
			if (writeEpoch == this.epoch && this.cache.TryGetValue(key, out TEntry currentEntry) &&
				ReferenceEquals(currentEntry, entry))
			{
				lock (entry)
				{
					if (generation == entry.Generation)
					{
						// The file is deleted only when the entry was actually retired. A newer
						// generation may already point at a different file.
						_ = this.cache.Remove(key);
						retired = true;
					}
				}
			}
		}

		if (retired && !string.IsNullOrEmpty(path))
		{
			try
			{
				File.Delete(path);
			}
			catch
			{
			}
		}
	}

	private void EvictIfNeededLocked()
	{
		if (this.cache.Count < this.cacheEvictionLimit)
		{
			return;
		}

		// Evicts down to cacheBaseLimit entries, oldest LastAccess first, once the count reaches
		// cacheEvictionLimit. Example: with limits 500 and 600, adding the 600th entry drops the
		// 100 least recently used. If the base limit is not below the eviction limit, Take gets
		// zero or a negative count and nothing is removed.
		foreach ((string eviction, TEntry entry) in
			this.cache.OrderBy(kvp => kvp.Value.LastAccess).Take(this.cache.Count - this.cacheBaseLimit).ToList())
		{
			this.cache.Remove(eviction);
			this.DeleteFileAsync(eviction, entry);
		}
	}

	private void DeleteFileAsync(string key, TEntry entry)
	{
		_ = Task.Run(() =>
		{
			string cacheLocation = this.cacheLocation;

			if (string.IsNullOrEmpty(cacheLocation))
			{
				return;
			}

			lock (entry)
			{
				string filename = entry.Filename;
				// The filename is cleared under the entry lock, so a touch task waiting on the
				// lock finds no file and does nothing.
				entry.Filename = null;
				entry.Clear();

				if (!string.IsNullOrEmpty(filename))
				{
					try
					{
						File.Delete(Path.Combine(cacheLocation, filename));
					}
					catch
					{
					}
				}
			}
		});
	}

	private void ClearCacheLocked()
	{
		// Advancing the epoch invalidates every in-flight load and write that captured the old
		// value.
		this.epoch++;
		this.ClearCache(this.cacheLocation);
	}

	private void ClearCache(string cacheLocation)
	{
		if (!string.IsNullOrEmpty(cacheLocation) && Directory.Exists(cacheLocation))
		{
			foreach (string fileName in Directory.EnumerateFiles(cacheLocation, $"*{this.fileExtension}"))
			{
				try
				{
					File.Delete(fileName);
				}
				catch
				{
				}
			}
		}

		this.cache.Clear();
	}
}
