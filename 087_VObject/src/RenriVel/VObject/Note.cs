/*
 * Represents a VNOTE component, built on the note property classes and keeping the body under BODY
 * instead of DESCRIPTION. Getters find the typed entry in the inherited Properties collection and
 * return null when it is missing. Setters give Replace either a new property object or null. The
 * constructors set version 1.1 and the library's product id after the base constructor has run, so
 * these replace any values loaded from a reader. HTML content is kept in X-ALT-DESC and is
 * recognised only through its FMTTYPE parameter.
 */
using RenriVel.VObject.NoteProperties;
using RenriVel.VObject.SharedParameters;
using RenriVel.VObject.Values;
using System;
using System.IO;
using Uri = RenriVel.VObject.Values.Uri;
using DateTime = System.DateTime;
using Version = RenriVel.VObject.NoteProperties.Version;

namespace RenriVel.VObject
{
    public class Note : NoteBase
    {
        public Note()
            : base(NoteName)
        {
            Version = NoteProperties.Version.OnePointOne;
            ProductId = NoteProperties.ProdId.RenriVelVObject;
        }

        public Note(TextReader reader)
            : base(reader, NoteName)
        {
            Version = NoteProperties.Version.OnePointOne;
            ProductId = NoteProperties.ProdId.RenriVelVObject;
        }

        public override string Version
        {
            get => Properties.Find<Version>()?.Text;
            set => Properties.Replace("VERSION", value == null ? null : new Version(value));
        }

        public override string ProductId
        {
            get => Properties.Find<ProdId>()?.Text;
            set => Properties.Replace("PRODID", value == null ? null : new ProdId(value));
        }

        public override string Summary
        {
            get => Properties.Find<Summary>()?.Text;
            set => Properties.Replace("SUMMARY", value == null ? null : new Summary(value));
        }

        public override string Body
        {
            get => Properties.Find<Body>()?.Text;
            set => Properties.Replace("BODY", value == null ? null : new Body(value));
        }

        public override string HtmlBody
        {
            get
            {
                var adesc = Properties.Find<AlternateDescription>();
                // Returns the alternate description only when it has a FMTTYPE parameter equal to
                // text/html, ignoring case. The "is true" test turns the null produced by a
                // missing entry or missing parameter into false, so a plain-text alternate reads
                // as null.
                if (adesc != null && adesc.Parameters.Find<FmtType>()?.Value.Equals("text/html", StringComparison.InvariantCultureIgnoreCase) is true)
                    return adesc;
                return null;
            }
            set
            {
                var alt = Properties.Find<AlternateDescription>();
                // An existing entry keeps its other parameters and has its text changed in place;
                // null becomes an empty string, so the entry is kept rather than removed.
                if (alt != null) 
                    alt.Text = value ?? string.Empty; 
                else 
                    alt = value == null ? null : new AlternateDescription(value);

                // Tagging the entry with FMTTYPE=text/html lets the getter accept it; the
                // null-conditional skips this when there is nothing to store.
                alt?.Parameters.Add(new FmtType("text/html"));
                Properties.Replace("X-ALT-DESC", alt);
            }
        }

        public override string[] Categories
        {
            get => Properties.Find<NoteProperties.Categories>()?.Text;
            set => Properties.Replace("CATEGORIES", value == null ? null : new NoteProperties.Categories(value));
        }

        public override string Uid
        {
            get
            {
                var uid = Properties.Find<Uid>();
                // Text and Uri values come back as strings; any other value type, or a missing
                // UID, reads as null.
                if (uid?.Value is Text text) return text.Value;
                if (uid?.Value is Uri uri) return uri.Value;
                return null;
            }
            set => Properties.Replace("UID", value == null ? null : new Uid(value));
        }

        public override string PrivacyClass
        {
            get => Properties.Find<Class>()?.Text;
            set => Properties.Replace("CLASS", value == null ? null : new Class(value));
        }

        public override DateTime? Created
        {
            get => Properties.Find<Created>()?.DateTime;
            set => Properties.Replace("CREATED", value == null ? null : new Created(value.Value));
        }

        public override DateTime? Stamp
        {
            get => Properties.Find<DtStamp>()?.DateTime;
            set => Properties.Replace("DTSTAMP", value == null ? null : new DtStamp(value.Value));
        }

        public override DateTime? LastModified
        {
            get => Properties.Find<LastModified>()?.DateTime;
            set => Properties.Replace("LAST-MODIFIED", value == null ? null : new LastModified(value.Value));
        }
    }
}
