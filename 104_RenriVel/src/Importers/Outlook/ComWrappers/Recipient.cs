/*
 * Wraps one Outlook recipient, exposing its address and display name read-only and its type as a
 * settable integer forwarded to the COM object.
 */
using System;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	class Recipient : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Recipient>
	{
		public Recipient(Microsoft.Office.Interop.Outlook.Recipient recipient)
			: base(recipient)
		{ }

		public string Address
		{
			get { return ComObject.Address; }
		}

		public string Name
		{
			get { return ComObject.Name; }
		}

		public int Type
		{
			get { return ComObject.Type; }
			set { ComObject.Type = value; }
		}
	}
}
