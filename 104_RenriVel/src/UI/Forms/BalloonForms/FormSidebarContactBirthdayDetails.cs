/*
 * Fills a balloon detail form from a contact: the caption shows its display name, and the text
 * rows list the birthday and, for a ContactItem with a folder, that folder's path. Any value that
 * is not an IContact returns false and leaves the form unchanged.
 */
using System.Collections.Generic;
using RenriVel.Storage.Application.Contact;
using RenriVel.Common.UI;
using RenriVel.Contact;

namespace RenriVel.UI.Forms.BalloonForms {
	public class FormSidebarContactBirthdayDetails : FormBalloonTextDetail {

		public override bool SetValue(object value) {
			IContact contact = value as IContact;
			if (contact != null) {
				base.Width = 250;
				var texts = new List<TextRecord>();

				Caption = contact.Name.DisplayName;
				// DateTime.MinValue marks an unset birthday, so no row is added for it.
				if (contact.Birthday != System.DateTime.MinValue)
					texts.Add(new TextRecord(Resources.Contact_base.Birthday, DateTimeUtils.ToLongDateString(contact.Birthday)));
				if (contact is ContactItem && ((ContactItem)contact).Folder != null)
					texts.Add(new TextRecord(Resources.UI.Forms.Folder, ((ContactItem)contact).Folder.DisplayPath, ((ContactItem)contact).Folder.Delimiter));

                SetText(texts);
				return true;
			}
			return false;
		}
	}
}
