/*
 * Import queue that fills an empty FileAs on each contact before handing it to the base queue. The
 * alias is composed from the contact's name and organization using the stored settings.
 */
using RenriVel.Import;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;

namespace RenriVel.UI.Importers
{
	public class UIImportQueue : ImportQueue
	{
		private Settings.Settings settings;

		public UIImportQueue(Folder folder, int flushTimoutMs, int maxCachedText, int maxCount, Settings.Settings settings)
			: base(folder, flushTimoutMs, maxCachedText, maxCount)
		{
			this.settings = settings;
		}

		public override void Add(ContactItem contact, int length)
		{
			if (string.IsNullOrEmpty(contact.FileAs))
			{
				contact.FileAs = BaseCommonOperations.ComposeAlias(contact.Name, contact.Organization, settings);
			}

			base.Add(contact, length);
		}
	}
}
