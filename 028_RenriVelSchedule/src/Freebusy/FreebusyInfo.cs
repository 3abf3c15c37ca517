/*
 * Downloads an iCalendar document from the configured URL and yields at most one free/busy result,
 * built from the VFREEBUSY component that Find returns. Without a URL, or when the download or
 * parse throws a SystemException, the sequence is empty.
 */
using RenriVel.Schedule.TimeZone;
using TimeZoneConverter;

using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Values;
using VO=RenriVel.VObject;
using DateTime = System.DateTime;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace RenriVel.Schedule.Freebusy
{
	/// <summary>
	/// Gets Free/Busy information from an external resource.
	/// </summary>
	public class FreebusyInfo : IFreebusyInfo
	{
		private string url;

		public FreebusyInfo()
		{
		}

		public FreebusyInfo(string url)
		{
			this.url = url;
		}

		public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
		{
			// As an iterator, nothing here, including the download, runs until the caller
			// enumerates the result.
			if (this.url == null)
			{
				yield break;
			}

			VO.Calendar cal;
			try
			{
				var wc = new WebClient();
				var fb = wc.DownloadString(this.url);
				cal = new VO.Calendar(new StringReader(fb));
			}
			catch (SystemException)
			{
				// Any SystemException ends the sequence empty; other exceptions still propagate.
				yield break;
			}

			VO.CalendarComponents.FreeBusy? freebusy = cal.Components.Find<VO.CalendarComponents.FreeBusy>();
			if (freebusy != null)
			{
				yield return new Freebusy(freebusy);
			}
		}
	}
}
