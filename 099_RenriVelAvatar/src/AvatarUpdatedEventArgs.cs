using System.Collections.Generic;

namespace RenriVel.Avatar;

/// <summary>
/// Tells that a new avatar file was stored for the addresses.
/// </summary>
public class AvatarUpdatedEventArgs : EventArgs
{
	public AvatarUpdatedEventArgs(IReadOnlyCollection<string> emails, string imagePath)
	{
		this.Emails = emails;
		this.ImagePath = imagePath;
	}

	public IReadOnlyCollection<string> Emails { get; }

	public string ImagePath { get; }

	/// <summary>
	/// The stored image's bytes; the caller disposes the stream.
	/// </summary>
	public Stream GetImage() => new MemoryStream(File.ReadAllBytes(this.ImagePath));
}
