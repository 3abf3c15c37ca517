using System.Security.Cryptography;

namespace RenriVel.AI.Attachments
{
	/// <summary>
	/// The media type of an attachment and how it is classified.
	/// </summary>
	/// <param name="MediaType">
	/// The media type; generic when it could not be identified.
	/// </param>
	/// <param name="Kind">
	/// The classification of the attachment.
	/// </param>
	/// <param name="Evidence">
	/// What the classification rests on.
	/// </param>
	internal sealed record AttachmentType(string MediaType, AttachmentKind Kind, string Evidence)
	{
		/// <summary>The generic media type of unidentified binary content.</summary>
		public const string OctetStream = "application/octet-stream";

		/// <summary>Whether a description of the content is needed.</summary>
		public bool NeedsDescription { get; init; }

		/// <summary>The result of an attachment whose content could not be identified.</summary>
		/// <param name="evidence">The reason.</param>
		public static AttachmentType UnknownBinary(string evidence) => new(OctetStream, AttachmentKind.Binary, evidence);
	}
}
