/*
 * Holds exactly two Float values under the name "GEO". Latitude reads the first value and
 * Longitude reads the second.
 */
using RenriVel.VObject.Values;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a GEO property.
    /// </summary>
    public class Geo : Property
    {
        public Geo(ParameterCollection parameters, Value[] values)
            : base(
                @"GEO",
                parameters,
                values
                )
        {
            // Runs after the base constructor has taken the values. Any count other than two, for
            // example one or three, throws FormatException.
            if (values.Length != 2)
            {
                throw new FormatException();
            }
        }

        public override Property Clone()
        {
            return new Geo(
                new ParameterCollection(Parameters),
                Values
                );
        }

        protected override bool IsAllowedValue(Value value)
        {
            // Returns true only for Float values.
            return value is Float;
        }

        protected override bool IsMultiValued
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the latitude.
        /// </summary>
        public decimal Latitude
        {
            get
            {
                // Index 0 is read as latitude and index 1 as longitude. The cast throws if that
                // entry is not a Float.
                return ((Float)Values[0]).Value;
            }
        }

        /// <summary>
        /// Gets the longitude.
        /// </summary>
        public decimal Longitude
        {
            get
            {
                return ((Float)Values[1]).Value;
            }
        }
    }
}
