using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// The globally unique identifier of an event.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This property defines the persistent, globally unique identifier for the calendar
    /// component.
    /// </para>
    /// <para>
    /// For more information, see <a href="http://www.ietf.org/rfc/rfc5545.txt">RFC 5545, sec. 3.8.4.7</a>.
    /// </para>
    /// </remarks>
    public class Uid : TextProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="Uid"/> class, setting the value.
        /// </summary>
        /// <param name="uniqueId">Value to insert into the property.</param>
        public Uid(string uniqueId) : base("UID", uniqueId) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Uid"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="uniqueId">Value to insert into the property.</param>
        public Uid(ParameterCollection parameters, string uniqueId) : base("UID", parameters, uniqueId) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Uid"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public Uid(ParameterCollection parameters, Value value) : base("UID", parameters, value) { }
    }
}
