namespace RenriVel.UI;

using System;
using System.IO;

/// <summary>
/// An entry of a <see cref="FileBasedCache{TEntry}"/>: its bookkeeping (last access, the
/// generation bumped by each change, the file it is stored in) and how it reads itself back from
/// its file. Writing goes through a <see cref="CacheEntrySnapshot{TEntry}"/> taken under the entry's
/// lock.
/// </summary>
internal abstract class CacheEntryBase<TEntry> where TEntry : CacheEntryBase<TEntry>, new()
{
	/// <summary>
	/// When the entry was last read or changed; the least recently accessed entries are evicted
	/// first.
	/// </summary>
	public DateTime LastAccess { get; set; }

	/// <summary>
	/// Bumped by every change, so a queued write of an older generation is dropped.
	/// </summary>
	public long Generation { get; set; }

	/// <summary>
	/// The name of the entry's file in the cache folder; null while it is not written yet.
	/// </summary>
	public string? Filename { get; set; }

	/// <summary>
	/// Reads what the entry keeps in the plaintext header after the key; lazy tells that the
	/// encrypted content is read only when needed (see SetLazyLoadSource).
	/// </summary>
	public abstract bool TryReadHeader(BinaryReader br, out bool lazy);

	/// <summary>
	/// Reads the decrypted content; false when it is not usable.
	/// </summary>
	public abstract bool TryReadEncryptedContent(BinaryReader decryptedReader);

	/// <summary>
	/// Tells a lazily loaded entry where its encrypted content is: the file, the offset of the
	/// content and the IV it was encrypted with.
	/// </summary>
	public abstract void SetLazyLoadSource(IFileBasedCache cache, string key, string fullName, int offset, byte[] iv);

	/// <summary>
	/// Copies what is to be written, so the write runs outside the entry's lock; null when there is
	/// nothing to write.
	/// </summary>
	public abstract CacheEntrySnapshot<TEntry>? CreateWriteSnapshot(IFileBasedCache cache, string key);

	/// <summary>
	/// Drops the entry's content.
	/// </summary>
	public abstract void Clear();
}

/// <summary>
/// What a cache entry writes to its file, taken from the entry under its lock.
/// </summary>
internal abstract class CacheEntrySnapshot<TEntry> where TEntry : CacheEntryBase<TEntry>, new()
{
	/// <summary>
	/// Writes the plaintext header after the key; true when encrypted content follows.
	/// </summary>
	public abstract bool WritePlaintextHeader(BinaryWriter bw);

	/// <summary>
	/// Writes the content to be encrypted; offset is where it starts in the file and iv the IV
	/// it is encrypted with.
	/// </summary>
	public abstract void WriteEncryptedContent(System.Security.Cryptography.CryptoStream encryptionStream, int offset, byte[] iv);

	/// <summary>
	/// Called under the entry's lock once the written file replaced the previous one; a snapshot
	/// that keeps nothing in memory about its file has nothing to do here.
	/// </summary>
	public virtual void Publish()
	{
	}
}
