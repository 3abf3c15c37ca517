/*
 * Represents a free/busy kind that is either a StandardFreebusyType value or a custom string; a
 * custom kind always has Type set to None. FromString maps the codes "0" to "4" to standard values
 * and keeps any other text as a custom kind. ToString prefers the standard name, then the custom
 * text, then the name of None.
 */
using System;

namespace RenriVel.Schedule.Freebusy
{
    public class FreebusyType
    {
        private StandardFreebusyType freebusyType;
        private string customType;

        public FreebusyType(StandardFreebusyType freebusyType)
        {
            this.freebusyType = freebusyType;
        }

        public FreebusyType(string customType)
        {
            freebusyType = StandardFreebusyType.None;

            this.customType = customType;
        }

        public static FreebusyType FromString(string freebusyTypeString)
        {
            switch (freebusyTypeString)
            {
                case "0": return new FreebusyType(StandardFreebusyType.None);
                case "1": return new FreebusyType(StandardFreebusyType.Free);
                case "2": return new FreebusyType(StandardFreebusyType.Busy);
                case "3": return new FreebusyType(StandardFreebusyType.BusyUnavailable);
                case "4": return new FreebusyType(StandardFreebusyType.BusyTentative);
                // Any other input becomes a custom kind, null included: for example, "X-ROOM"
                // gives Type None and CustomType "X-ROOM".
                default: return new FreebusyType(freebusyTypeString);
            }
        }

        public override string ToString()
        {
            // A custom kind "X-ROOM" prints "X-ROOM"; one built from null falls back to the name
            // "None".
            return (freebusyType != StandardFreebusyType.None) ? freebusyType.ToString() : (customType ?? freebusyType.ToString());
        }

        public StandardFreebusyType Type { get { return freebusyType; } }
        public string CustomType { get { return customType; } }
    }
}
