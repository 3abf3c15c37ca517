using System;
using VObject.CalendarParameters;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// An event's alarm trigger.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This property value specifies when an alarm will trigger. The default value type is DURATION.
    /// The trigger MAY occur relative to the START or the END of the calendar component.
    /// The RELATED parameter is used to indicate which. The default is START.
    /// </para>
    /// <para>
    /// For more information, see <a href="http://www.ietf.org/rfc/rfc5545.txt">RFC 5545, sec. 3.8.6.3</a>,
    /// or the updated <a href="http://www.rfc-editor.org/rfc/rfc7986.txt">RFC 7986, sec. 5.7</a>.
    /// </para>
    /// </remarks>
    public class Trigger : Property
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="Trigger"/> class, setting
        /// the trigger time to the specified <see cref="System.DateTime"/>.
        /// </summary>
        /// <param name="time">Time the alarm will trigger.</param>
        public Trigger(DateTime time) : base("TRIGGER", new VObject.Values.DateTime(time.ToUniversalTime())) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Trigger"/> class, setting
        /// the trigger time to the specified <see cref="System.DateTime"/>.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Time the alarm will trigger.</param>
        public Trigger(ParameterCollection parameters, DateTime value) : base("TRIGGER", parameters, new VObject.Values.DateTime(value)) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Trigger"/> class, setting
        /// the trigger time to the specified <see cref="System.TimeSpan"/>.
        /// </summary>
        /// <param name="duration">Duration relative to the start or end of a calendar component.</param>
        public Trigger(TimeSpan duration) : base("TRIGGER", new VObject.Values.Duration(duration)) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Trigger"/> class, setting
        /// the trigger time to the specified <see cref="System.TimeSpan"/>.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="duration">Duration relative to the start or end of a calendar component.</param>
        public Trigger(ParameterCollection parameters, TimeSpan duration) : base("TRIGGER", parameters, new VObject.Values.Duration(duration)) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Trigger"/> class, setting
        /// the trigger time to the specified <see cref="Value"/>.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public Trigger(ParameterCollection parameters, Value value) : base("TRIGGER", parameters, value) { }

        /// <summary>
        /// Returns true if a specific <see cref="Value"/> type supported by the property.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <returns>True if <see cref="Values.Duration"/> or <see cref="Values.DateTime"/>, otherwise false.</returns>
        protected override bool IsAllowedValue(Value value)
        {
            // Any other value type is rejected, so a trigger always holds either a relative
            // duration or an absolute date-time.
            return value is VObject.Values.Duration || value is VObject.Values.DateTime;
        }
        /// <summary>
        /// Returns true if the value type is a duration; otherwise returns false.
        /// </summary>
        public bool IsDuration
        {
            // Anything that is not a duration is treated as a date-time by the getters below,
            // since only these two value types are allowed.
            get { return Value is VObject.Values.Duration; }
        }
        /// <summary>
        /// Gets or sets the duration if the value type is a duration; otherwise throws
        /// <see cref="System.NotSupportedException"/>.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if (IsDuration)
                {
                    // The cast is only reached after the type test, so it cannot fail here.
                    return ((VObject.Values.Duration)Value).Value;
                }
                // Reading a duration from an absolute trigger is an error rather than a default
                // such as zero, so callers should check IsDuration first.
                throw new NotSupportedException();
            }
            set
            {
                // Assigning a duration replaces the value, so the trigger switches to the relative
                // form whatever it held before.
                Value = new VObject.Values.Duration(value);
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="DateTime"/> instance when the value type is
        /// <see cref="VObject.Values.DateTime"/>; otherwise throws <see cref="NotSupportedException"/>.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                // The test is on IsDuration rather than on the date-time type, relying on the
                // allowed-value rule to make the cast below valid.
                if (IsDuration)
                {
                    throw new NotSupportedException();
                }
                // Unlike the single-argument constructor, this returns the stored value with no
                // conversion to universal time.
                return ((VObject.Values.DateTime)Value).Value;
            }
            // The setter stores the value as given and does not convert it to universal time,
            // unlike the single-argument constructor.
            set { Value = new VObject.Values.DateTime(value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="Related"/> instance of the property.
        /// </summary>
        public Related RelatedTo
        {
            // Returns whatever the parameter collection finds under RELATED; when the parameter is
            // absent the standard default is relative to the start.
            get { return Parameters.Find<Related>("RELATED"); }
            // Replaces any existing RELATED parameter, so a trigger keeps at most one through this
            // setter.
            set { Parameters.Replace("RELATED", value); }
        }
    }
}
