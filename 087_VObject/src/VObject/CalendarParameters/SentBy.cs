/*
 * Address-list parameter named SENT-BY that holds exactly one URI, exposes it through Uri and
 * renders it as text through Value.
 */
using System;

namespace VObject.CalendarParameters
{
    public class SentBy : AddressListParameter
    {
        public SentBy(string value) : this(new Uri(value, UriKindEx.RelativeOrAbsolute)) { } 
        /// <summary>
        /// Wraps the URI in a one-element array, so Addresses[0] in Uri always exists; equality
        /// still comes from the address-list comparison.
        /// </summary>
        public SentBy(Uri uri) : base("SENT-BY", new [] { uri }) { }

        public static implicit operator SentBy(Uri uri)
        {
            return (uri != null) ? new SentBy(uri) : null;
        }

        public static implicit operator System.Uri(SentBy sentBy)
        {
            return (sentBy != null) ? sentBy.Uri : null;
        }

        public override string Value
        {
            get { return this.Uri.ToString(); }
        }
		
        public Uri Uri
        {
            get { return Addresses[0]; }
        }
    }
}
