using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a PRIORITY property.
    /// </summary>
    public class Priority : IntegerProperty
    {
        /// <summary>
        /// No range is enforced here; any int is stored.
        /// </summary>
        public Priority(int priorityValue)
            : base(@"PRIORITY", priorityValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Priority"/> class with the specified parameters and priority value.
        /// </summary>
        /// <param name="parameters">The parameters to give the property.</param>
        /// <param name="priorityValue">The priority value.</param>
        public Priority(ParameterCollection parameters, int priorityValue)
            : base(@"PRIORITY", parameters, priorityValue)
        {
        }

        /// <summary>
        /// Used for parsed input; the integer base class checks the value type.
        /// </summary>
        public Priority(ParameterCollection parameters, Value value)
            : base(@"PRIORITY", parameters, value)
        {
        }

        /// <summary>
        /// Copies the parameters so edits on the clone stay local.
        /// </summary>
        public override Property Clone()
        {
            return new Priority(
                new ParameterCollection(Parameters),
                Value
                );
        }

        /// <summary>
        /// Gets or sets the priority value.
        /// </summary>
        public int PriorityValue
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
