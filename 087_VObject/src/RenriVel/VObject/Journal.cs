/*
 * Represents a VJOURNAL component by mapping each NoteBase property onto a typed entry in the
 * inherited Properties collection, using the calendar property classes. Each getter looks its
 * entry up by type with Find and yields null when the entry is absent. Each setter hands Replace
 * the property name with either a new typed object or null. Both constructors set VERSION and
 * PRODID after the base constructor finishes, so a journal built from a reader ends up with these
 * two values rather than the ones the reader loaded.
 */
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Values;
using System;
using System.IO;
using Uri = RenriVel.VObject.Values.Uri;
using DateTime = System.DateTime;
using Version = RenriVel.VObject.CalendarProperties.Version;

namespace RenriVel.VObject
{
    public class Journal : NoteBase
    {
        /// <summary>
        /// Version is stored as the text form of the calendar 2.0 version value, not as the value
        /// object itself.
        /// </summary>
        public Journal()
            : base(JournalName)
        {
            Version = CalendarProperties.Version.TwoPointZero.Value.ToString();
            ProductId = CalendarProperties.ProdId.RenriVelVObject;
        }

        public Journal(TextReader reader)
            : base(reader, JournalName)
        {
            Version = CalendarProperties.Version.TwoPointZero.Value.ToString();
            ProductId = CalendarProperties.ProdId.RenriVelVObject;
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
            get => Properties.Find<Description>()?.Text;
            set => Properties.Replace("DESCRIPTION", value == null ? null : new Description(value));
        }

        public override string HtmlBody
        {
            get => Properties.Find<AlternateDescription>()?.Text;
            set
            {
                var alt = Properties.Find<AlternateDescription>();
                // An existing X-ALT-DESC entry is edited in place, so its parameters are kept; a
                // null value becomes an empty string here, so the entry stays with empty text.
                if (alt != null) 
                    alt.Text = value ?? string.Empty;
                else 
                    alt = value == null ? null : new AlternateDescription(value);
                    
                // Replace receives the edited object or the new one, or null when there was no
                // entry and the value is null.
                Properties.Replace("X-ALT-DESC", alt);
            }
        }

        public override string[] Categories
        {
            get => Properties.Find<CalendarProperties.Categories>()?.Text;
            set => Properties.Replace("CATEGORIES", value == null ? null : new CalendarProperties.Categories(value));
        }

        public override string Uid
        {
            get
            {
                // UID may hold a Text or a Uri value, and either one is returned as its string;
                // any other value type, or a missing UID, gives null.
                var uid = Properties.Find<Uid>();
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
            // A null DateTime? is passed to Replace as null; otherwise its Value is unwrapped into
            // the new property object.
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
