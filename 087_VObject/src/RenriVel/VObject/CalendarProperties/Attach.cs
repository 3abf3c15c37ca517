/*
 * Represents the ATTACH calendar property, whose value is either a URI reference or inline binary
 * data. Constructors wrap System.Uri or strings in Values.Uri, and wrap byte arrays or streams in
 * Binary; IsAllowedValue rejects any other value kind. The accessors check IsUri to decide which
 * view is valid, and the setters change the value kind by replacing Value outright.
 */
using System;
using System.IO;

using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;
using RenriVel.VObject.Values;

using Uri = System.Uri;

namespace RenriVel.VObject.CalendarProperties
{
    // RFC 5545: https://tools.ietf.org/html/rfc5545#section-3.8.1.1
    public class Attach : Property
    {
        public Attach(Uri uri) : base("ATTACH", new Values.Uri(uri)) { }
        public Attach(string uri) : base("ATTACH", new Values.Uri(uri)) { }
        public Attach(byte[] data) : base("ATTACH", new Binary(data)) { }
        public Attach(Stream dataStream) : base("ATTACH", new Binary(dataStream)) { }

        public Attach(ParameterCollection parameters, Uri uri) : base("ATTACH", parameters, new Values.Uri(uri)) { }
        public Attach(ParameterCollection parameters, byte[] data) : base("ATTACH", parameters, new Binary(data)) { }
        public Attach(ParameterCollection parameters, Stream dataStream) : base("ATTACH", parameters, new Binary(dataStream)) { }
        public Attach(ParameterCollection parameters, Value value) : base("ATTACH", parameters, value) { }

        public override Property Clone()
        {
            return new Attach(new ParameterCollection(Parameters), Value);
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is Binary || value is Values.Uri;
        }

        public bool IsUri
        {
            get { return Value is Values.Uri; }
        }

        /// <summary>
        /// Reading throws NotSupportedException when the value is binary; assigning a string
        /// replaces any binary content with a Uri value.
        /// </summary>
        public string UriString
        {
            get
            {
                if (IsUri)
                    return ((Values.Uri)Value).Value;
                throw new NotSupportedException();
            }
            set
            {
                Value = new Values.Uri(value);
            }
        }

        public byte[] Data
        {
            get
            {
                if (IsUri)
                    throw new NotSupportedException();
                return ((Binary)Value).Value;
            }
            set
            {
                Value = new Binary(value);
            }
        }

        /// <summary>
        /// Casts to Binary without checking IsUri, so a Uri value makes the cast throw
        /// InvalidCastException; Size behaves the same way, so check IsUri first.
        /// </summary>
        public Stream GetStream()
        {
            return ((Binary)Value).GetStream();
        }

        public long Size
        {
            get { return ((Binary)Value).Size; }
        }

        /// <summary>
        /// Reads the FMTTYPE parameter by type and writes it back by name through Parameters.
        /// </summary>
        public FmtType FmtType
        {
            get { return Parameters.Find<FmtType>(); }
            set { Parameters.Replace("FMTTYPE", value); }
        }
    }
}
