using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// Defines a item containing an arbitrary number of MIME encoded information (XML).
    /// </summary>
    /// <remarks>
    /// <para>
    /// For more information, see <a href="http://www.ietf.org/rfc/rfc7986.txt">RFC 7986, sec. 5.17</a>.
    /// </para>
    /// </remarks>
    public class Xml : TextProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="Xml"/> class, setting the value.
        /// </summary>
        /// <param name="value">Value to insert into the property.</param>
        public Xml(string value) : base("XML", value) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Xml"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public Xml(ParameterCollection parameters, string value) : base("XML", parameters, value) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Xml"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public Xml(ParameterCollection parameters, Value value) : base("XML", parameters, value) { }
    }
}
