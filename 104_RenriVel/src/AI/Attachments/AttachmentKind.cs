namespace RenriVel.AI.Attachments;

/// <summary>
/// What an attachment holds, as detected from its media type, extension and content; it decides
/// how the attachment is rendered for the AI.
/// </summary>
public enum AttachmentKind
{
	Binary,
	Text,
	Image,
	Pdf,
	OfficeDocument,
	Archive,
	Mail,
	OutlookMessage,
	Tnef,
	Certificate,
	PrivateKey,
	PgpKey,
	PgpMessage,
	PgpSignature,
	SmimeMessage,
	SmimeSignature,
}
