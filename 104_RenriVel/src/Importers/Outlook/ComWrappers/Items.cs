/*
 * Wraps an Outlook item collection so that enumerating it yields typed wrappers, using CreateItem
 * as the per-element factory passed to the base enumerable.
 */
using System.Runtime.InteropServices;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	class Items : AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Items, object>
	{
		public Items(Microsoft.Office.Interop.Outlook.Items items)
			: base(items, CreateItem)
		{ }

		public int Count
		{
			get { return ComObject.Count; }
		}

		/// <summary>
		/// Tests the raw COM element against five Outlook item interfaces in turn and wraps it in
		/// the first matching wrapper.
		/// </summary>
		public static object CreateItem(object comItem)
		{
			if (comItem is Microsoft.Office.Interop.Outlook.AppointmentItem)
				return new AppointmentItem((Microsoft.Office.Interop.Outlook.AppointmentItem)comItem);

			if (comItem is Microsoft.Office.Interop.Outlook.ContactItem)
				return new ContactItem((Microsoft.Office.Interop.Outlook.ContactItem)comItem);

			if (comItem is Microsoft.Office.Interop.Outlook.DistListItem)
				return new DistListItem((Microsoft.Office.Interop.Outlook.DistListItem)comItem);

			if (comItem is Microsoft.Office.Interop.Outlook.MailItem)
				return new MailItem((Microsoft.Office.Interop.Outlook.MailItem)comItem);

			if (comItem is Microsoft.Office.Interop.Outlook.TaskItem)
				return new TaskItem((Microsoft.Office.Interop.Outlook.TaskItem)comItem);

			// No wrapper will own an unmatched element, so its COM reference is released here and
			// the caller receives null instead.
			Marshal.ReleaseComObject(comItem);

			return null;
		}
	}
}
