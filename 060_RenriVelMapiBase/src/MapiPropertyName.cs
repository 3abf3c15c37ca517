using System;

namespace RenriVel.Mapi.Base
{
    /// <summary>
    /// The name of a MAPI named property: its property set and either a string name or a
    /// numeric id (LID).
    /// </summary>
    public class MapiPropertyName
    {
        public MapiPropertyName(Guid propertySet, string name)
        {
            PropertySet = propertySet;
            Kind = MapiPropertyNameKind.String;
            Value = name;
        }

        public MapiPropertyName(Guid propertySet, uint id)
        {
            PropertySet = propertySet;
            Kind = MapiPropertyNameKind.Numeric;
            Value = id;
        }

        public Guid PropertySet { get; }

        public MapiPropertyNameKind Kind { get; }

        /// <summary>The string name, or the numeric id as a <see cref="uint"/>.</summary>
        public object Value { get; }
    }
}
