/*
 * Address-list parameter named DELEGATED-TO; converting a null Uri array yields null instead of
 * constructing a parameter.
 */
using System;

namespace VObject.CalendarParameters
{
    public class DelegatedTo : AddressListParameter
    {
        public DelegatedTo(Uri[] addresses) : base("DELEGATED-TO", addresses) { }

        public static implicit operator DelegatedTo(Uri[] addresses)
        {
            return addresses != null ? new DelegatedTo(addresses) : null;
        }
    }
}
