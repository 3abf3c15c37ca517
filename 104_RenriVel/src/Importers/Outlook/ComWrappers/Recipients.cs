/*
 * Enumerable wrapper over an Outlook recipient list whose factory wraps each element as a
 * Recipient.
 */
namespace RenriVel.Importers.Outlook.ComWrappers
{
	class Recipients : AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Recipients, Recipient>
	{
		public Recipients(Microsoft.Office.Interop.Outlook.Recipients recipients)
			: base(recipients, recipient => new Recipient((Microsoft.Office.Interop.Outlook.Recipient)recipient))
		{ }

		public int Count
		{
			get { return ComObject.Count; }
		}

		/// <summary>
		/// Outlook collections are 1-based, so index 1 is the first recipient.
		/// </summary>
		public Recipient this[int index]
		{
			get { return new Recipient(ComObject[index]); }
		}
	}
}
