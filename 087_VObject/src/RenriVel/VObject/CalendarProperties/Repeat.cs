using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a REPEAT property.
    /// </summary>
    public class Repeat : IntegerProperty
    {
        /// <summary>
        /// No range is enforced here; any int is stored.
        /// </summary>
        public Repeat(int count)
            : base(@"REPEAT", count)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Repeat"/> class with the specified parameters and count.
        /// </summary>
        /// <param name="parameters">The parameters to give the property.</param>
        /// <param name="count">The count.</param>
        public Repeat(ParameterCollection parameters, int count)
            : base(@"REPEAT", parameters, count)
        {
        }

        /// <summary>
        /// Used for parsed input; the integer base class checks the value type.
        /// </summary>
        public Repeat(ParameterCollection parameters, Value value)
            : base(@"REPEAT", parameters, value)
        {
        }

        /// <summary>
        /// Copies the parameters so edits on the clone stay local.
        /// </summary>
        public override Property Clone()
        {
            return new Repeat(
                new ParameterCollection(Parameters),
                Value
                );
        }

        /// <summary>
        /// Gets or sets the repeat count.
        /// </summary>
        public int Count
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
