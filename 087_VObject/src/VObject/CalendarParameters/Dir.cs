/*
 * Parameter named DIR holding one URI, with implicit conversions to and from Uri that map null to
 * null.
 */
using System;

namespace VObject.CalendarParameters
{
    public class Dir : Parameter
    {
        private Uri uri;

        /// <summary>
        /// String input is parsed by the Uri constructor, which throws on invalid text.
        /// </summary>
        public Dir(string value) : this(new Uri(value)) {}
        public Dir(Uri uri) : base("DIR")
        {
            this.uri = uri;
        }

        public static implicit operator Dir(Uri uri)
        {
            return (uri != null) ? new Dir(uri) : null;
        }

        public static implicit operator Uri(Dir dir)
        {
            return (dir != null) ? dir.Uri : null;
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
