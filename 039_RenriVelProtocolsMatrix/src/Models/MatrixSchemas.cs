/*
 * Small data holders for Matrix: a user profile record, a room's shared session key, locally held
 * session key material with its message index, and a thumbnail stream with its content type.
 */
using System.Buffers;
using System.IO;

namespace RenriVel.Protocols.Matrix.Models;

internal record MatrixUser(string UserId, string? DisplayName, string? AvatarUrl, string VersionId);

public class RoomPublicKey
{
	public required string Algorithm { get; set; }

	public required string RoomId { get; set; }

	public required string SessionId { get; set; }

	public required string SessionKey { get; set; }
}

public class SessionKeyData
{
	public required string SessionId { get; set; }

	public required string SessionKey { get; set; }

	/// <summary>
	/// Held as Secret&lt;char&gt; rather than a plain string.
	/// </summary>
	public required Secret<char> PrivateKey { get; set; }

	public uint MessageIndex { get; set; }
}

internal class Thumbnail
{
	public Thumbnail(Stream stream, string contentType)
	{
		Stream = stream;
		ContentType = contentType;
	}

	/// <summary>
	/// Keeps the stream it was given as is; this class neither copies nor disposes it.
	/// </summary>
	public Stream Stream { get; }

	public string ContentType { get; }
}
