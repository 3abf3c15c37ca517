/*
 * Fills a text balloon for a contact: the display name becomes the caption, followed by optional
 * records for the birthday and the folder path. Only IContact values are supported, and SetValue
 * ignores any other value.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Resources.UI.Form;
using RenriVel.Utils.Text;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.DetailControls
{
	public class ControlSidebarContactBirthdayDetails : ControlBalloonTextDetail
	{
		public override bool IsValueSupported(object value)
		{
			return value is RenriVel.Contact.IContact;
		}

		public override void SetValue(object value)
		{
			if (value is RenriVel.Contact.IContact contact)
			{
				var texts = new List<TextRecord>();

				Caption = contact.Name.DisplayName;

				// DateTime.MinValue marks a contact with no birthday, so that record is left out.
				if (contact.Birthday != DateTime.MinValue)
				{
					texts.Add(new TextRecord(RenriVel.Resources.Contact_base.Birthday, GetBirthdayDateString(contact.Birthday)));
				}

				// Only stored contact items with a folder get the folder record, and the folder's
				// delimiter is passed with the path.
				if (contact is ContactItem contactItem && contactItem.Folder != null)
				{
					texts.Add(new TextRecord(RenriVel.Resources.UI.Forms.Folder, contactItem.Folder.DisplayPath, contactItem.Folder.Delimiter));
				}

				SetText(texts);
			}
		}

		/// <summary>
		/// Dates with a year use the long date format; yearless ones use the culture's month-day
		/// pattern. The only change made to that pattern is turning an exact "dd MMMM" into "d.
		/// MMMM", so day 5 shows as "5." followed by the month name rather than "05".
		/// </summary>
		private static string GetBirthdayDateString(DateTime birthday)
		{
			// Values with 1/4/1604 are imported as 0 or other low num.
			// Better not show some error (probably imported incorrectly) than show something wrong

			if (YearlessDateUtils.HasYear(birthday))
			{
				return DateTimeUtils.ToLongDateString(birthday);
			}
			else
			{
				var dateFormat = DateTimeUtils.CurrentDateTimeFormat.MonthDayPattern;

				// There is no translation to DateTimeFormats yet
				// always use `d.` before month name
				var patternReplacements = new Dictionary<string, string>()
				{
					{ "dd MMMM", "d. MMMM" },
				};

				foreach (var (previous, newPattern) in patternReplacements)
				{
					// Only an exact match is replaced; any other pattern is used unchanged.
					if (dateFormat.Equals(previous))
						dateFormat = newPattern;
				}

				return DateTimeUtils.ToSafeString(birthday, dateFormat);
			}
		}
	}
}
