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
