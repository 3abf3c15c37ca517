/*
 * Abstract base for properties whose single value is a CalAddress built from a System.Uri. The
 * address is read by casting Value and replaced by wrapping a new Uri, while three parameters are
 * looked up with Parameters.Find and written with Parameters.Replace, each keyed by that parameter
 * type's PropertyName.
 */
using System;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Values;

namespace RenriVel.VObject.Properties
{
    public abstract class CalAddressProperty
        : Property
    {
        protected CalAddressProperty(string name, System.Uri address) :
            base(name, new CalAddress(address)) { }

        protected CalAddressProperty(string name, ParameterCollection parameters, System.Uri address) :
            base(name, parameters, new CalAddress(address)) { }

        protected CalAddressProperty(string name, ParameterCollection parameters, Value value) :
            base(name, parameters, value) { }

        protected override bool IsAllowedValue(Value value)
        {
            return value is CalAddress;
        }

        #region CalAddressProperty Members

        public System.Uri Address
        {
            // The cast throws InvalidCastException if the stored value is not a CalAddress.
            get { return ((CalAddress)Value).Address; }
            // Setting wraps the new Uri in a fresh CalAddress rather than changing the old value.
            set { Value = new CalAddress(value); }
        }

        public Cn CommonName
        {
            get { return Parameters.Find<Cn>(Cn.PropertyName); }
            set { Parameters.Replace(Cn.PropertyName, value); }
        }

        public Dir DirectoryEntry
        {
            get { return Parameters.Find<Dir>(Dir.PropertyName); }
            set { Parameters.Replace(Dir.PropertyName, value); }
        }

        public SentBy SentBy
        {
            get { return Parameters.Find<SentBy>(SentBy.PropertyName); }
            set { Parameters.Replace(SentBy.PropertyName, value); }
        }
        #endregion
    }
}
