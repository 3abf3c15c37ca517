using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// The iCalendar version.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For more information, see <a href="http://www.ietf.org/rfc/rfc5545.txt">RFC 5545, sec. 3.7.4</a>.
    /// </para>
    /// </remarks>
    public class Version : TextProperty
    {
        /// <summary>
        /// Gets a singleton property instance that represents an iCalendar version of 2.0.
        /// </summary>
        /// <remarks>
        /// It is recommended that you use this singleton property in place of any unnecessary
        /// <see cref="Version"/> instances to conserve memory.
        /// </remarks>
        public static readonly Version TwoPointZero = new ImmutableVersion("2.0");

        /// <summary>
        /// Initialises a new instance of the <see cref="Version"/> class, setting the value.
        /// </summary>
        /// <param name="version">Value to insert into the property.</param>
        public Version(string version) : base("VERSION", version) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Version"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="version">Value to insert into the property.</param>
        public Version(ParameterCollection parameters, string version) : base("VERSION", parameters, version) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Version"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public Version(ParameterCollection parameters, Value value) : base("VERSION", parameters, value) { }

        /// <summary>
        /// Backs the shared TwoPointZero instance; because that object is shared by every caller,
        /// it must not be changed in place.
        /// </summary>
        private class ImmutableVersion : Version
        {
            public ImmutableVersion(string value) : base(value) { }
            /// <summary>
            /// Marks the shared instance as immutable, so changes that the base class checks
            /// against this flag cannot alter the version every user of TwoPointZero sees.
            /// </summary>
            protected override bool IsImmutable { get { return true; } }
        }
    }
}
