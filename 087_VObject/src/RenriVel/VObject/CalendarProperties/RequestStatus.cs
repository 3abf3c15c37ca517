/*
 * Builds REQUEST-STATUS properties on MultiTextProperty and requires two or three parts. Every
 * constructor checks the count after the base has taken the values.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents the REQUEST-STATUS property.
    /// </summary>
    public class RequestStatus : MultiTextProperty
    {
        public RequestStatus(string[] value)
            : base(
                @"REQUEST-STATUS",
                value
                )
        {
            // Only lengths 2 and 3 pass. For example, a one-part or four-part array throws
            // FormatException.
            if (value.Length != 2 && value.Length != 3)
            {
                throw new FormatException();
            }
        }

        public RequestStatus(ParameterCollection parameters, string[] value)
            : base(
                @"REQUEST-STATUS",
                parameters,
                value
                )
        {
            if (value.Length != 2 && value.Length != 3)
            {
                throw new FormatException();
            }
        }

        public RequestStatus(ParameterCollection parameters, Value[] value)
            : base(
                @"REQUEST-STATUS",
                parameters,
                value
                )
        {
            // Applies the same check to Value arrays, so Clone also throws if Values does not hold
            // two or three entries.
            if (value.Length != 2 && value.Length != 3)
            {
                throw new FormatException();
            }
        }

        public override Property Clone()
        {
            return new RequestStatus(
                new ParameterCollection(Parameters),
                Values
                );
        }
    }
}
