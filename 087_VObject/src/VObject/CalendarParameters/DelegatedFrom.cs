/*
 * Address-list parameter named DELEGATED-FROM; converting a null Uri array yields null instead of
 * constructing a parameter.
 */
using System;

namespace VObject.CalendarParameters
{
    public class DelegatedFrom : AddressListParameter
    {
        public DelegatedFrom(Uri[] addresses) : base("DELEGATED-FROM", addresses) { }

        public static implicit operator DelegatedFrom(Uri[] addresses)
        {
            return addresses != null ? new DelegatedFrom(addresses) : null;
        }
    }
}
