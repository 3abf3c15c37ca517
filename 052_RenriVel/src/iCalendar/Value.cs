using System;

namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents a simple value, does not parse its data.
    /// </summary>
    public class Value : IValue
    {
        /// <summary>
        ///     Value's data.
        /// </summary>
        protected string data;

        /// <summary>
        /// Empty constructor.
        /// </summary>
        protected Value()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Value"/> class.
        /// </summary>
        public Value(string data)
        {
            // The field is set before CacheValue runs, because subclasses parse it there and may
            // throw FormatException.
            this.data = data;
            CacheValue();
        }

        /// <summary>
        /// Gets or sets the <see cref="IValue"/>'s data value.
        /// </summary>
        public virtual string Data
        {
            // The getter returns the stored text without re-escaping it.
            get { return data; }
            set
            {
                this.data = value;
                // Every assignment reparses the text, so the subclass caches follow changes to
                // Data.
                CacheValue();
            }
        }

        /// <summary>
        /// Return the escaped <see cref="Value"/>.
        /// </summary>
        /// <returns></returns>
        public virtual string Compose()
        {
            // Data is already kept in composed form, so no further escaping is done here.
            return data;
        }

        /// <summary>
        /// Method invoked when the <see cref="Value"/> is initialized
        /// or when the <see cref="Data"/> changes.
        /// </summary>
        protected virtual void CacheValue()
        {
        }

        /// <summary>
        /// Creates another instance of this value with the same data.
        /// </summary>
        public virtual object Clone()
        {
            // The clone is always a base Value, so subclasses override this to keep their own
            // type.
            return new Value(data);
        }

        /// <summary>
        /// Indicates whether the current value is equal to another object value.
        /// </summary>
        /// <param name="obj">An object to compare with this value.</param>
        /// <returns><c>true</c> if the current value is equal to the value parameter; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Any Value subclass compares equal to another if their Data strings match.
            if (obj is Value)
                return (obj as Value).Data == Data;
            else return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="Value"/>.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this <see cref="Value"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // A null Data throws here.
            return Data.GetHashCode();
        }
    }
}
