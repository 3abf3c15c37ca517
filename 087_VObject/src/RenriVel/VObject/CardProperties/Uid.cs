/*
 * Models the card UID property, whose value may be a URI or text. System.Uri arguments become
 * Values.Uri and strings become Text, and IsAllowedValue accepts only those two value kinds.
 */
using System;

using RenriVel.VObject.Values;
using Uri = System.Uri;

namespace RenriVel.VObject.CardProperties
{
    // http://tools.ietf.org/html/rfc2426#section-3.6.7
    public class Uid : Property
    {
        public Uid(Uri value) : base("UID", new Values.Uri(value)) { }
        /// <summary>
        /// A string is stored as Text and is not parsed as a URI; pass a System.Uri to get a Uri
        /// value.
        /// </summary>
        public Uid(string value) : base("UID", new Text(value)) { }
        public Uid(ParameterCollection parameters, Uri value) : base("UID", parameters, new Values.Uri(value)) { }
        public Uid(ParameterCollection parameters, string value) : base("UID", parameters, new Text(value)) { }
        public Uid(ParameterCollection parameters, Value value) : base("UID", parameters, value) { }

        public override Property Clone()
        {
            return new Uid(new ParameterCollection(Parameters), Value);
        }
        
        protected override bool IsAllowedValue(Value value)
        {
            return value is Text || value is Values.Uri;
        }
    }
}
