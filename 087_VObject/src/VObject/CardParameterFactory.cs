/*
 * Turns a parsed parameter name and its values into a typed card parameter object, matching the
 * name without regard to case. Known single-valued names keep only their first value, TYPE keeps
 * the whole list, and any other name falls through to a generic parameter.
 */
namespace VObject
{
    using System;
    using System.Linq;

    public class CardParameterFactory
    {
        public virtual Parameter Create(string name, string[] values)
        {
            switch (name.ToUpperInvariant())
            {
                case "LANGUAGE":
                    // FirstOrDefault drops any extra values and yields null when the array is
                    // empty.
                    return new CardParameters.Language(values.FirstOrDefault());
                case "VALUE":
                    return new CardParameters.ValueType(values.FirstOrDefault());
                case "ENCODING":
                    return new CardParameters.Encoding(values.FirstOrDefault());
                case "CHARSET":
                    return new CardParameters.Charset(values.FirstOrDefault());
                case "SORT-AS":
                    return new CardParameters.SortAs(values.FirstOrDefault());
                case "TYPE":
                    return new CardParameters.Type(values);
                case "FMTTYPE":
                    return new CardParameters.FmtType(values.FirstOrDefault());
                default:
                    // The original spelling of the name is passed on here, since only the switch
                    // used the upper-cased copy.
                    return new CardParameters.XParameter(name, values);
            }
        }
    }
}
