/*
 * Turns a parsed vCard parameter name and its values into a typed parameter object, matching the
 * name case-insensitively; unknown names become an XParameter that keeps the name as given with
 * all of its values.
 */
using System.Linq;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject
{
    using RenriVel.VObject.CardParameters;
    /// <summary>
    /// A parameter factory for card parameters.
    /// </summary>
    public class CardParameterFactory
    {
        public Parameter Create(string name, string value) => Create(name, new[] { value });

        /// <summary>
        /// Only TYPE keeps every value; the other known parameters take the first, and an empty
        /// array makes First throw InvalidOperationException.
        /// </summary>
        public virtual Parameter Create(string name, string[] values)
        {
            switch (name.ToUpperInvariant())
            {
                case "LANGUAGE":
                    return new Language(values.First());

                case "VALUE":
                    return new ValueType(values.First());

                case "ENCODING":
                    return new Encoding(values.First());

                case "CHARSET":
                    return new Charset(values.First());

                case "SORT-AS":
                    return new SortAs(values.First());

                case "TYPE":
                    return new Type(values);

                case "FMTTYPE":
                    return new FmtType(values.First());

                default:
                    return new XParameter(name, values);
            }
        }
    }
}
