using System;
using System.Collections.Generic;

using iCalendar = RenriVel.iCalendar;
using RenriVel.Mail.Streams;

namespace RenriVel.Schedule.Freebusy
{
    /// <summary>
    /// Represents a free/busy object.
    /// </summary>
    public class Freebusy : IFreebusy
    {
        private Uri attendee;
        private DateTime startUtc;
        private DateTime endUtc;
        private List<IFreebusyPeriod> periods;
        private string requestStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="Freebusy"/> class.
        /// </summary>
        /// <param name="clonedComponent">The free busy component whose data indentify
        /// this free busy object.</param>
        public Freebusy(iCalendar.Freebusy clonedComponent)
        {
            // The attendee is used only when ATTENDEE has exactly one calendar-address value.
            // Otherwise a placeholder mailto address is used, so Attendee is never null.
            iCalendar.IProperty attendeeProperty = clonedComponent.Properties.Find("ATTENDEE");
            this.attendee = attendeeProperty != null && attendeeProperty.Values.Count == 1 && attendeeProperty.Values[0] is iCalendar.CalAddressValue ? ((iCalendar.CalAddressValue)attendeeProperty.Values[0]).CalAddressData : new Uri("mailto:nobody@invalid.invalid");
            this.startUtc = clonedComponent.Start;
            this.endUtc = clonedComponent.End;
            // The periods are copied into a new list, so later changes to the component's
            // collection do not affect this object.
            this.periods = new List<IFreebusyPeriod>(clonedComponent.Periods);
            // A free/busy object read from a component always reports a success status.
            this.requestStatus = string.Format("2.0;{0}", "Success");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Freebusy"/> class.
        /// </summary>
        /// <param name="attendee">The user information associated with the freebusy object.</param>
        /// <param name="startUtc">The start of the period for freebusy object.</param>
        /// <param name="endUtc">The end of the period for freebusy object.</param>
        /// <param name="periods">The list of periods that the attendee has events in within the given range.</param>
        public Freebusy(Uri attendee, DateTime startUtc, DateTime endUtc, IEnumerable<IFreebusyPeriod> periods)
            : this(attendee, startUtc, endUtc, periods, "2.0;Success")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Freebusy"/> class.
        /// </summary>
        /// <param name="attendee">The user information associated with the freebusy object.</param>
        /// <param name="startUtc">The start of the period for freebusy object.</param>
        /// <param name="endUtc">The end of the period for freebusy object.</param>
        /// <param name="periods">The colleciton of periods that the attendee has events in within the given range.</param>
        /// <param name="requestStatus">The result code of the report request.</param>
        public Freebusy(Uri attendee, DateTime startUtc, DateTime endUtc, IEnumerable<IFreebusyPeriod> periods, string requestStatus)
        {
            // Attendee, periods and status must not be null. Start and end are stored as given,
            // without a range or kind check.
            if (attendee == null)
            {
                throw new ArgumentNullException("attendee");
            }

            if (periods == null)
            {
                throw new ArgumentNullException("periods");
            }

            if (requestStatus == null)
            {
                throw new ArgumentNullException("requestStatus");
            }

            this.attendee = attendee;
            this.startUtc = startUtc;
            this.endUtc = endUtc;
            // The periods are copied into a new list, so later changes to the caller's sequence do
            // not affect this object.
            this.periods = new List<IFreebusyPeriod>(periods);
            this.requestStatus = requestStatus;
        }

        #region IFreebusy Members

        /// <summary>
        /// Gets the user information associated with the freebusy object.
        /// </summary>
        /// <value>The attendee.</value>
        public Uri Attendee
        {
            get { return attendee; }
        }

        /// <summary>
        /// Gets the start of the period for freebusy object.
        /// </summary>
        /// <value>The start of the period in UTC.</value>
        public DateTime StartUtc
        {
            get { return startUtc; }
        }

        /// <summary>
        /// Gets the end of the period for freebusy object.
        /// </summary>
        /// <value>The end of the period in UTC.</value>
        public DateTime EndUtc
        {
            get { return endUtc; }
        }

        /// <summary>
        /// Gets the list of periods that the attendee has/or might have events in.
        /// </summary>
        /// <value>The periods.</value>
        public IEnumerable<IFreebusyPeriod> Periods
        {
            get { return periods; }
        }

        /// <summary>
        /// Gets the result code of the report request.
        /// </summary>
        /// <value>The request status.</value>
        public string RequestStatus
        {
            get { return requestStatus; }
        }	

        #endregion
    }
}
