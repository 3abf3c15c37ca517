using System.Linq;

namespace VObject.CardParameters {
    /// <summary>
    /// Represents a vCard parameter with multiple predefined values.
    /// </summary>
    public class MultiValueParameter : Parameter {
        private string[] values;

        /// <summary>
        /// Instantiates a new parameter, based on given type and values.
        /// </summary>
        /// <param name="name">The name of the parameter type.</param>
        /// <param name="values">The possible values o fthe parameter.</param>
        public MultiValueParameter(string name, string[] values)
            : base(name) {
            // The array is kept by reference, so changes the caller makes to it afterwards show up
            // in Values and Value.
            this.values = values;
        }

        /// <summary>
        /// The main value of this parameter.
        /// </summary>
        /// <remarks>
        /// Since this parameter class can have multiple values, this returns
        /// the first of <see cref="Values"/>, or null if there is none.
        /// </remarks>
        public override string Value {
            get {
                // Returns null for an empty array; a null array makes FirstOrDefault throw.
                return values.FirstOrDefault();
            }
        }

        /// <summary>
        /// All possible values of this parameter.
        /// </summary>
        public string[] Values {
            // Returns the stored array itself, so writing into it changes this parameter.
            get { return values; }
        }
    }
}
