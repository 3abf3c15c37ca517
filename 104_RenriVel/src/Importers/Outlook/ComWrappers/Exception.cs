/*
 * Thin wrapper over an Outlook recurrence exception: each property forwards to the held COM
 * object, and AppointmentItem wraps the underlying item in a new AppointmentItem wrapper on every
 * read.
 */
using System;
using Microsoft.Office.Interop.Outlook;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	class Exception : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Exception>
	{
		public Exception(Microsoft.Office.Interop.Outlook.Exception exception)
			: base(exception)
		{ }

		public AppointmentItem AppointmentItem
		{
			get { return new AppointmentItem(ComObject.AppointmentItem); }
		}

		public OlObjectClass Class
		{
			get { return ComObject.Class; }
		}

		public bool Deleted
		{
			get { return ComObject.Deleted; }
		}

		public DateTime OriginalDate
		{
			get { return ComObject.OriginalDate; }
		}
	}
}
