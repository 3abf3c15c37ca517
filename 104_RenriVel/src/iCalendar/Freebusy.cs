using System;
using System.Collections.Generic;

using RenriVel.Schedule.Freebusy;

namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents iCalendar freebusy component.
    /// </summary>
    public class Freebusy : Component
    {
        /// <summary>
        /// Initializes a new instance of Freebusy.
        /// </summary>
        public Freebusy() : base("VFREEBUSY")
        {

        }

        /// <summary>
        /// Initializes new instance of Freebusy and fills it with properties read from
        /// underlying stream.
        /// </summary>
        /// <param name="reader">Reader of iCalendar text stream.</param>
        public Freebusy(CalendarStreamReader reader) : base("VFREEBUSY", reader)
        {

        }

        /// <summary>
        /// Gets freebusy periods of this component.
        /// </summary>
        public IEnumerable<IFreebusyPeriod> Periods
        {
            // An iterator, so properties are read only on enumeration and every pass reflects the
            // current property set.
            get
            {
                foreach (IProperty freebusyProperty in Properties.FindAll("FREEBUSY"))
                {
                    IParameter fbTypeParameter = freebusyProperty.Parameters.Find("FBTYPE");
                    FreebusyType fbType;
                    // A missing FBTYPE counts as BUSY, which is the iCalendar default.
                    if (fbTypeParameter != null)
                    {
                        // Only the first FBTYPE value is used. Matching is case-sensitive.
                        fbType = FreebusyTypeFromString(fbTypeParameter.Values[0].Data);
                    }
                    else
                    {
                        fbType = new FreebusyType(StandardFreebusyType.Busy);
                    }

                    // Every value is cast to PeriodValue, so a value of any other kind throws
                    // InvalidCastException here.
                    foreach (PeriodValue freebusyValue in freebusyProperty.Values)
                    {
                        // A period given by duration ends at start plus duration. For example,
                        // 09:00 plus PT1H ends at 10:00.
                        yield return new FreebusyPeriod(freebusyValue.StartDateData,
                                                        freebusyValue.HasDuration ? freebusyValue.StartDateData + freebusyValue.DurationData : freebusyValue.EndDateData,
                                                        fbType);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets freebusy component start date time.
        /// </summary>
        public DateTime Start
        {
            get { return Properties.GetDateTimeValueProperty("DTSTART"); }
            set { Properties.SetDateTimeValueProperty("DTSTART", value); }
        }

        /// <summary>
        /// Gets or sets freebusy component end date time.
        /// </summary>
        public DateTime End
        {
            get { return Properties.GetDateTimeValueProperty("DTEND"); }
            set { Properties.SetDateTimeValueProperty("DTEND", value); }
        }

        /// <summary>
        /// Gets or sets the Coordinated Universal Time (UTC) that specifies the date and time that this
        /// this freebusy component was last updated. 
        /// </summary>
        /// <remarks>
        /// Changes to a freebusy component MUST cause this property
        /// to be updated with the current date/time.
        /// </remarks>
        public DateTime Stamp
        {
            get { return Properties.GetDateTimeValueProperty("DTSTAMP"); }
            set { Properties.SetDateTimeValueProperty("DTSTAMP", value); }
        }

        /// <summary>
        /// Gets FreebusyType object from string.
        /// </summary>
        /// <param name="freebusyTypeString">String value.</param>
        /// <returns>Corresponding FreebusyType value. For string values other than 
        /// 'BUSY', 'BUSY-UNAVAILABLE', 'BUSY-TENTATIVE', 'FREE' returns FreebusyType
        /// with CustomType set to freebusyTypeString and Type set to StandardFreebusyType.None</returns>
        protected FreebusyType FreebusyTypeFromString(string freebusyTypeString)
        {
            // Exact, case-sensitive match. Anything unrecognised, including lowercase forms, is
            // kept as a custom type.
            switch (freebusyTypeString)
            {
                case "FREE":
                    return new FreebusyType(StandardFreebusyType.Free);
                case "BUSY":
                    return new FreebusyType(StandardFreebusyType.Busy);
                case "BUSY-UNAVAILABLE":
                    return new FreebusyType(StandardFreebusyType.BusyUnavailable);
                case "BUSY-TENTATIVE":
                    return new FreebusyType(StandardFreebusyType.BusyTentative);
                default:
                    return new FreebusyType(freebusyTypeString);
            }
        }

        /// <summary>
        /// Gets string representation of specified FreebusyType enum value.
        /// </summary>
        /// <param name="freebusyType">FreebusyType value.</param>
        /// <returns>String value.</returns>
        protected string FreebusyTypeToString(FreebusyType freebusyType)
        {
            switch (freebusyType.Type)
            {
                case StandardFreebusyType.None:
                    // A custom type with a null name writes as an empty string.
                    return freebusyType.CustomType ?? String.Empty;
                case StandardFreebusyType.Free:
                    return "FREE";
                case StandardFreebusyType.Busy:
                    return "BUSY";
                case StandardFreebusyType.BusyUnavailable:
                    return "BUSY-UNAVAILABLE";
                case StandardFreebusyType.BusyTentative:
                    return "BUSY-TENTATIVE";
                default:
                    // Shouldn't get here.
                    return String.Empty;
            }
        }

        /// <summary>
        /// Each property and child component is cloned, so the copy shares no mutable parts with
        /// the original.
        /// </summary>
        public override object Clone()
        {
            Freebusy freebusy = new Freebusy();
            foreach (Property property in Properties)
            {
                freebusy.Properties.Add(property.Clone() as IProperty);
            }
            foreach (Component component in Components)
            {
                freebusy.Components.Add(component.Clone() as Component);
            }

            return freebusy;
        }
    }
}
