/*
 * Holds an opened attachment stream with its name, media type, size and flags; disposing this
 * object disposes the stream, so whoever holds it owns the stream.
 */
using System;
using System.IO;

namespace RenriVel.AI;

/// <summary>
/// Opened attachment bytes for either a local file or one stored in a mail.
/// </summary>
sealed class AttachmentContent : IDisposable
{
	public AttachmentContent(Stream stream, string fileName, string mediaType, long size,
		bool isSizeExact, bool isDownloaded = true, string? charset = null, bool isLocalFile = false)
	{
		Stream = stream;
		FileName = fileName;
		MediaType = mediaType;
		Size = size;
		IsSizeExact = isSizeExact;
		IsDownloaded = isDownloaded;
		Charset = charset;
		IsLocalFile = isLocalFile;
	}

	public Stream Stream { get; }

	public string FileName { get; }

	public string MediaType { get; }

	public long Size { get; }

	/// <summary>
	/// When false, Size may differ from the bytes the stream yields, as with partially downloaded
	/// mail parts.
	/// </summary>
	public bool IsSizeExact { get; }

	public bool IsDownloaded { get; }

	public string? Charset { get; }

	public bool IsLocalFile { get; }

	public void Dispose()
	{
		Stream.Dispose();
	}
}
