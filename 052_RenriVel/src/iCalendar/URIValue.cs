using System;
namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents an URI value.
    /// </summary>
    public sealed class URIValue : Value
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="URIValue"/> class.
        /// </summary>
        /// <param name="uri">The initial value.</param>
        public URIValue(string uri)
            : base(uri)
        {

        }

        /// <summary>
        /// Gets or sets the URI value.
        /// </summary>
        public string URIData
        {
            // This is another name for Data. No URI format is checked.
            get
            {
                return Data;
            }
            set
            {
                // Setting Data also runs CacheValue, which does nothing for this type.
                Data = value;
            }
        }

        /// <summary>
        /// Indicates whether the current value is equal to another object value.
        /// </summary>
        /// <param name="obj">An object to compare with this value.</param>
        /// <returns><c>true</c> if the current value is equal to the value parameter; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Equality is ordinal string comparison, so links that differ only in case are not
            // equal.
            if (obj is URIValue)
                return (obj as URIValue).URIData == URIData;
            else return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="URIValue"/>.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this <see cref="URIValue"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // A null URI throws here, though Equals still handles null.
            return URIData.GetHashCode();
        }

        /// <summary>
        /// Creates another instance of this value with the same data.
        /// </summary>
        public override object Clone()
        {
            // The clone copies the raw string.
            return new URIValue(data);
        }
    }
}
