/*
 * Stores a decimal as an immutable Value, so fractions are kept exactly. Equals and GetHashCode
 * both defer to that decimal.
 */
namespace RenriVel.VObject.Values
{
    public class Float : Value
    {
        private readonly decimal value;

        public Float(decimal value)
        {
            this.value = value;
        }

        public decimal Value => this.value;

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var val = obj as Float;
            return val != null && val.value == this.value;
        }
    }
}
