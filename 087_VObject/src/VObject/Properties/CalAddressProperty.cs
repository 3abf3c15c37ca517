/*
 * Base for properties whose value is a calendar address. IsAllowedValue limits the value to
 * CalAddress, and the class exposes the address plus its CN, DIR and SENT-BY parameters as typed
 * accessors over the shared parameter collection. The Uri constructors and the Address setter wrap
 * the Uri in a new CalAddress, so a null address throws at that point.
 */
using System;
using VObject.CalendarParameters;
using VObject.Values;

namespace VObject.Properties
{
    public class CalAddressProperty : Property
    {
        protected CalAddressProperty(string name, System.Uri address) : base(name, new CalAddress(address))
        {
        }

        protected CalAddressProperty(string name, ParameterCollection parameters, System.Uri address) : base(name, parameters, new CalAddress(address))
        {
        }

        /// <summary>
        /// Takes a Value that is already built; IsAllowedValue decides whether it fits, and it
        /// admits only CalAddress.
        /// </summary>
        protected CalAddressProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value)
        {
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is CalAddress;
        }

        public System.Uri Address
        {
            set
            {
                Value = new CalAddress(value);
            }
            get
            {
                // The cast relies on IsAllowedValue admitting only CalAddress values.
                return ((CalAddress)Value).Address;
            }
        }

        public Cn CommonName
        {
            get
            {
                // Each of these accessors reads and writes the parameter under one fixed name, so
                // they are views over Parameters and hold no separate state.
                return Parameters.Find<Cn>("CN");
            }
            set
            {
                Parameters.Replace("CN", value);
            }
        }

        public Dir DirectoryEntry
        {
            get
            {
                return Parameters.Find<Dir>("DIR");
            }
            set
            {
                Parameters.Replace("DIR", value);
            }
        }

        public SentBy SentBy
        {
            get
            {
                return Parameters.Find<SentBy>("SENT-BY");
            }
            set
            {
                Parameters.Replace("SENT-BY", value);
            }
        }
    }
}
