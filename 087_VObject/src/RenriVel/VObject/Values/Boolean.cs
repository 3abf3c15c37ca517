/*
 * Wraps one bool as an immutable Value whose equality and hash come from that bool, so two
 * instances holding the same flag compare equal and hash alike.
 */
namespace RenriVel.VObject.Values
{
    public class Boolean : Value
    {
        private readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool Value
        {
            get
            {
                return value;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var b = obj as Boolean;
            return b != null && b.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion
    }
}
