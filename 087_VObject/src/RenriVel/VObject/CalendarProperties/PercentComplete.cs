using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a PERCENT-COMPLETE property.
    /// </summary>
    public class PercentComplete : IntegerProperty
    {
        /// <summary>
        /// No range is enforced here; any int is stored.
        /// </summary>
        public PercentComplete(int percent)
            : base(@"PERCENT-COMPLETE", percent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PercentComplete"/> class with the specified parameters and percent value.
        /// </summary>
        /// <param name="parameters">The parameters to give the property.</param>
        /// <param name="percent">The percent complete value.</param>
        public PercentComplete(ParameterCollection parameters, int percent)
            : base(@"PERCENT-COMPLETE", parameters, percent)
        {
        }

        /// <summary>
        /// Used for parsed input; the integer base class checks the value type.
        /// </summary>
        public PercentComplete(ParameterCollection parameters, Value value)
            : base(@"PERCENT-COMPLETE", parameters, value)
        {
        }

        /// <summary>
        /// Copies the parameters so edits on the clone stay local.
        /// </summary>
        public override Property Clone()
        {
            return new PercentComplete(
                new ParameterCollection(Parameters),
                Value
                );
        }

        /// <summary>
        /// Gets or sets the percentage complete value.
        /// </summary>
        public int Percent
        {
            get
            {
                // Reads the same integer value exposed by the base class.
                return IntegerValue;
            }
            set
            {
                // Writes through the base class, so any checks it makes apply here too.
                IntegerValue = value;
            }
        }
    }
}
