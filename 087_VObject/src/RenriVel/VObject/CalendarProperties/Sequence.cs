using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a SEQUENCE property.
    /// </summary>
    public class Sequence : IntegerProperty
    {
        /// <summary>
        /// No range is enforced here; any int is stored.
        /// </summary>
        public Sequence(int sequenceNumber)
            : base(@"SEQUENCE", sequenceNumber)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sequence"/> class with the specified parameters and
        /// sequence number.
        /// </summary>
        /// <param name="parameters">The parameters to give the property.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        public Sequence(ParameterCollection parameters, int sequenceNumber)
            : base(@"SEQUENCE", parameters, sequenceNumber)
        {
        }

        /// <summary>
        /// Used for parsed input; the integer base class checks the value type.
        /// </summary>
        public Sequence(ParameterCollection parameters, Value value)
            : base(@"SEQUENCE", parameters, value)
        {
        }

        /// <summary>
        /// Copies the parameters so edits on the clone stay local.
        /// </summary>
        public override Property Clone()
        {
            return new Sequence(
                new ParameterCollection(Parameters),
                Value
                );
        }

        /// <summary>
        /// Gets or sets the sequence number.
        /// </summary>
        public int SequenceNumber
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
