/*
 * Import queue that fills in an empty FileAs for each contact from its name and organization
 * before passing the contact and its length to the base queue.
 */
using RenriVel.Import;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;

namespace RenriVel.UI.Importers;

internal class UIImportQueue : ImportQueue
{
	public UIImportQueue(Folder folder, int flushTimoutMs, int maxCachedText, int maxCount) : base(folder, flushTimoutMs, maxCachedText, maxCount)
	{
	}

	public override void Add(ContactItem contact, int length)
	{
		// Only null or empty values are replaced, so an existing FileAs is kept.
		if (string.IsNullOrEmpty(contact.FileAs))
			contact.FileAs = CommonOperations.ComposeAlias(contact.Name, contact.Organization);

		base.Add(contact, length);
	}
}
