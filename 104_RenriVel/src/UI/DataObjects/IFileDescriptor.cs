using System;
using System.IO;

namespace RenriVel.UI.DataObjects;

/// <summary>
/// Describes one file in a drag or clipboard transfer; Length and times are null when unknown.
/// </summary>
public interface IFileDescriptor
{
	string Name { get; set; }

	long? Length { get; set; }

	DateTime? CreateTimeUtc { get; set; }

	DateTime? ChangeTimeUtc { get; set; }

	BaseDataObject.Func<Stream> GetStream { get; set; }
}

/// <summary>One file of a transfer, with its contents read through <see cref="GetStream"/> only when asked for.</summary>
public class FileDescriptor : IFileDescriptor
{
	public string Name { get; set; }

	public long? Length { get; set; }

	public DateTime? CreateTimeUtc { get; set; }

	public DateTime? ChangeTimeUtc { get; set; }

	public BaseDataObject.Func<Stream> GetStream { get; set; }
}
