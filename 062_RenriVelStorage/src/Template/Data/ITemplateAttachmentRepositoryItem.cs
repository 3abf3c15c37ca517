/*
 * Read-only view of a template attachment: its names, type, size and content stream.
 */
using System.IO;

namespace RenriVel.Storage.Template.Data
{
	public interface ITemplateAttachmentRepositoryItem
	{
		string FileName { get; }
		string ContentId { get; }
		string ContentType { get; }
		long Size { get; }

		Stream Content { get; }
	}
}
