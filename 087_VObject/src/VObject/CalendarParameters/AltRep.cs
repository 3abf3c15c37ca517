/*
 * Parameter named ALTREP holding a single URI, with implicit conversions to and from Uri that map
 * null to null.
 */
using System;

namespace VObject.CalendarParameters
{
    public class AltRep : Parameter
    {
        private Uri uri;

        /// <summary>
        /// The string form goes through the Uri constructor, so an invalid URI string throws there.
        /// </summary>
        public AltRep(string value) : this(new Uri(value)) {}
        public AltRep(Uri uri) : base("ALTREP")
        {
            this.uri = uri;
        }

        public static implicit operator AltRep(Uri uri)
        {
            return (uri != null) ? new AltRep(uri) : null;
        }

        public static implicit operator Uri(AltRep altRep)
        {
            return (altRep != null) ? altRep.Uri : null;
        }

        public override string Value
        {
            get { return uri.ToString(); }
        }
		
        public Uri Uri
        {
            get { return uri; }
        }
    }
}
