/*
 * Parameter that keeps an array of strings and reports the first one as its single Value, or an
 * empty string when the array is empty.
 */
using System.Linq;

namespace RenriVel.VObject.SharedParameters
{
    public class MultiValueParameter 
        : Parameter
    {
        public string[] Values { get; }

        public MultiValueParameter(string name, string[] values) : base(name)
        {
            Values = values;
        }

        #region Parameter overrides

        public override string Value => Values.FirstOrDefault() ?? string.Empty;

        #endregion
    }
}
