/*
 * Immutable numeric value stored as a decimal, so it keeps exact decimal digits. Equality follows
 * decimal comparison, where 1.0 and 1.00 are equal and hash alike.
 */
namespace VObject.Values
{
    public class Float : Value
    {
        private readonly decimal value;

        public Float(decimal value)
        {
            this.value = value;
        }

        public decimal Value
        {
            get
            {
                return value;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var f = obj as Float;
            return f != null && f.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion
    }
}
