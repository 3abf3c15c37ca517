using System;

namespace VObject.CalendarParameters {

    /// <summary>
    /// Identifies the type of certain properties.
    /// </summary>
    public class ValueType : Parameter {

        #region Types
        #region Static
        /// <summary>
        /// A binary value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: Attach (a binary attachment).
        /// </remarks>
        public static readonly ValueType Binary = new ValueType("BINARY");

        /// <summary>
        /// A boolean value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: RSVP (whether an RSVP is expected).
        /// </remarks>
        public static readonly ValueType Boolean = new ValueType("BOOLEAN");

        /// <summary>
        /// A calendar address value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: Attendee and Organizer (the address of
        /// either the attendee or organizer of a component).
        /// </remarks>
        public static readonly ValueType CalAddress = new ValueType("CAL-ADDRESS");

        /// <summary>
        /// A date value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: DtStart (the start date of an event),
        /// DtEnd (the end date of an event), and Due (the due date of a task).
        /// </remarks>
        public static readonly ValueType Date = new ValueType("DATE");

        /// <summary>
        /// A date and time value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: DtStart (the start date of an event),
        /// DtEnd (the end date of an event), and Due (the due date of a task).
        /// </remarks>
        public static readonly ValueType DateTime = new ValueType("DATE-TIME");

        /// <summary>
        /// A duration value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: Duration (positive duration of event,
        /// never negative).
        /// </remarks>
        public static readonly ValueType Duration = new ValueType("DURATION");

        /// <summary>
        /// A floating point value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: PercentComplete (the percent completion
        /// of a task).
        /// </remarks>
        public static readonly ValueType Float = new ValueType("FLOAT");

        /// <summary>
        /// A signed integer value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: Priority (the relative importance of an
        /// event) and Sequence (the revision number of a component).
        /// </remarks>
        public static readonly ValueType Integer = new ValueType("INTEGER");

        /// <summary>
        /// A period value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: FreeBusy (a period of time for which
        /// time is free or busy).
        /// </remarks>
        public static readonly ValueType Period = new ValueType("PERIOD");

        /// <summary>
        /// A recurrence rule value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: RRule (defines a repeating event or
        /// task).
        /// </remarks>
        public static readonly ValueType Recur = new ValueType("RECUR");

        /// <summary>
        /// A text value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: Summary (summation of an event),
        /// Descrption (description of an event), and Comment (comments for any
        /// component).
        /// </remarks>
        public static readonly ValueType Text = new ValueType("TEXT");

        /// <summary>
        /// A time value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: DtStart (the start time of an event),
        /// DtEnd (the end time of an event), and Due (the due time of a task).
        /// </remarks>
        public static readonly ValueType Time = new ValueType("TIME");

        /// <summary>
        /// A uniform resource identifier value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: RelatedTo (relation to another
        /// component), Url (resource associated to a component), TzId (name of
        /// a time zone), and Contact (contact information for a component).
        /// </remarks>
        public static readonly ValueType Uri = new ValueType("URI");

        /// <summary>
        /// An offset value.
        /// </summary>
        /// <remarks>
        /// Intended parent components: TzOffsetFrom (observed time zone
        /// offset), and TzOffsetTo (observable time zone offset).
        /// </remarks>
        public static readonly ValueType UtcOffset = new ValueType("UTC-OFFSET");
        #endregion
        #endregion

        #region Initialization
        /// <summary>
        /// Set once in the constructor; the shared static instances rely on it never changing.
        /// </summary>
        private string value;

        /// <summary>
        /// Instantiates a new value type.
        /// </summary>
        /// <param name="value">The value type.</param>
        public ValueType(string value)
            : base("VALUE") {
            // The value is stored as given, without checking it against the predefined types
            // above.
            this.value = value;
        }
        #endregion

        #region Properties

        public override string Value {
            get { return value; }
        }
        #endregion
    }
}
