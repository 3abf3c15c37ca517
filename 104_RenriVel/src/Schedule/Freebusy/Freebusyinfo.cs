using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

using iCalendar = RenriVel.iCalendar;
using RenriVel.Streams;
using MailExceptions;

namespace RenriVel.Schedule.Freebusy
{
    /// <summary>
    /// Provides a basic implementation of <see cref="IFreebusyInfo"/> interface.
    /// </summary>
    public class FreebusyInfo : IFreebusyInfo
    {
        private string url;

        /// <summary>
        /// Initializes a new instance of the <see cref="FreebusyInfo"/> class.
        /// </summary>
        public FreebusyInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FreebusyInfo"/> class.
        /// </summary>
        /// <param name="url">The url to the free busy iCalendar file.</param>
        public FreebusyInfo(string url)
        {
            this.url = url;
        }

        #region IFreebusyInfo Members

        /// <summary>
        /// Gets the free busy information for a specified periods.
        /// </summary>
        /// <param name="startLocal">The start of the period in local time zone.</param>
        /// <param name="endLocal">The end of the period in local time zone.</param>
        /// <param name="maskUid">The string value indicating the free busy time type for the period. Specify null if only busy and free times are to be returned.</param>
        /// <returns>The list of busy free periods.</returns>
        public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
        {
            // This method is an iterator, so this check, the download and the parse all run on the
            // first MoveNext, not when the method is called.
            if (url == null)
            {
                throw new OperationException("No data source to obtain freebusy information from");
            }
            
            iCalendar.Calendar fetchedCalendar = null;
            try
            {
                WebClient client = new WebClient();
                // The whole response is downloaded into memory before it is parsed.
                using (Stream str = new ScatteredMemoryStream(client.DownloadData(this.url)))
                {
                    fetchedCalendar = new iCalendar.Calendar(str);
                }
            }
            catch (SystemException ex)
            {
                throw new OperationException(string.Format("Error when retrieving freebusy information: {0}", ex.Message));
            }
            // Only the first VFREEBUSY component is used, and the start, end and mask arguments
            // are not applied to it.
            iCalendar.Freebusy freebusyComponent = fetchedCalendar.Components.Find("VFREEBUSY") as iCalendar.Freebusy;
            if (freebusyComponent != null)
            {
                yield return new Freebusy(freebusyComponent);
            }
            else
            {
                // A calendar without a VFREEBUSY component is treated as an error and does not
                // yield an empty sequence.
                throw new OperationException(string.Format("Error when retrieving freebusy information: {0}", "The server didn't return any free busy information"));
            }
        }

        #endregion
    }
}
