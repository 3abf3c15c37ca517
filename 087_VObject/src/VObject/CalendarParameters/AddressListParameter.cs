/*
 * Base for parameters whose content is a non-empty list of URIs; subclasses supply the parameter
 * name, and equality compares the name and the addresses in order.
 */
using System;
using System.Linq;

namespace VObject.CalendarParameters
{
    public class AddressListParameter : Parameter
    {
        private Uri[] addresses;

        public AddressListParameter(string name, Uri[] addresses) : base(name)
        {
            // An empty array is rejected; a null one fails at the Length access.
            if (addresses.Length == 0)
                throw new ArgumentOutOfRangeException("addresses");

            this.addresses = addresses;
        }

        public static implicit operator Uri[](AddressListParameter addressList)
        {
            return addressList != null ? addressList.Addresses : null;
        }

        public override string Value
        {
            get { return ""; }
        }

        public Uri[] Addresses
        {
            get { return addresses; }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Two address lists are equal when their names match and their addresses are equal in the
        /// same order; any other object falls back to base equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is AddressListParameter))
            {
                return base.Equals(obj);
            }
            else
            {
                var addressList = obj as AddressListParameter;

                return string.Equals(Name, addressList.Name) && Addresses.SequenceEqual(addressList.Addresses);
            }
        }
    }
}
