using System;
using System.IO;
using RenriVel.Attachments;
using RenriVel.Lists;
using RenriVel.Text;
using RenriVel.Security.Cryptography.X509Certificates;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents an object stored as an attachment.
	/// </summary>
	/// <remarks>
	/// Folders are represented by the interface <see cref="IFolder"/>.
	/// </remarks>
	public interface IAttachmentRepositoryItem : IRepositoryItem
	{
		/// <summary>
		/// Gets the oid of the attachment item that this instance is attached to.
		/// </summary>
		ulong AttachmentsItemOid { get;}

		/// <summary>
		/// Gets the <see cref="AttachmentsItemType"/> type.
		/// </summary>
		AttachmentsItemType Type { get;}
		
		/// <summary>
		/// Gets the type of attachment this instance represents.
		/// </summary>
		AttachmentType AttachmentType { get;}

		/// <summary>
		/// Gets or sets the filename for the attachment.
		/// </summary>
		/// <remarks>
		/// This property is only usable for <see cref="StreamAttachment"/> instances and referencing
		/// attachments that use a <c>file:///</c> destination path.
		/// </remarks>
		string Filename { get;set;}
		
		/// <summary>
		/// Gets or sets the size of the attachment if known.
		/// </summary>
		/// <remarks>
		/// This property is only usable for <see cref="StreamAttachment"/> instances and referencing
		/// attachments that use a <c>file:///</c> destination path.
		/// </remarks>
		long Size { get;set;}

		/// <summary>
		/// Gets or sets the description of the attachment.
		/// </summary>
		string Description { get;set;}
		
		/// <summary>
		/// Gets the path to the attachment.
		/// </summary>
		string ReferenceUri { get;}
		
		/// <summary>
		/// Gets the stream for this instance.
		/// </summary>
		Stream ContentStream { get;}

		/// <summary>
		/// Gets the content of the binary large object as a byte array.
		/// </summary>
		byte[] Content { get;}
	}
}
