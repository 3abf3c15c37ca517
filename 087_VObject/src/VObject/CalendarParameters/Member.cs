/*
 * Address-list parameter named MEMBER; a null Uri array converts to null.
 */
using System;

namespace VObject.CalendarParameters
{
    public class Member : AddressListParameter
    {
        public Member(Uri[] addresses) : base("MEMBER", addresses) { }

        public static implicit operator Member(Uri[] addresses)
        {
            return addresses != null ? new Member(addresses) : null;
        }
    }
}
