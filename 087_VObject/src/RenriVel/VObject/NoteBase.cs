/*
 * Provides the shared base for VNOTE and VJOURNAL components and chooses between the two by
 * component name. A component read from a TextReader is filled by NoteReader inside the base
 * constructor, before the derived constructor body runs. Writing goes through a writer that
 * NoteWriterFactory picks for this instance. The property set is declared abstract so that each
 * concrete type maps it onto its own property classes. A small internal factory turns parameter
 * name and value pairs into typed parameter objects, with a separate mapping for each concrete
 * component type.
 */
using RenriVel.VObject.NoteParameters;
using RenriVel.VObject.SharedParameters;
using System;
using System.IO;
using ValueType = RenriVel.VObject.NoteParameters.ValueType;

namespace RenriVel.VObject
{
    public abstract class NoteBase : Component
    {
        /// <summary>
        /// Create matches these names after upper-casing its input, so "vnote" or "VJournal" also
        /// select a type.
        /// </summary>
        public const string NoteName = "VNOTE";
        public const string JournalName = "VJOURNAL";

        protected NoteBase(string name) : base(name) { }

        protected NoteBase(TextReader reader, string name) : base(name)
        {
            var nr = new NoteReader(reader);
            nr.LoadNote(this);
        }

        /// <summary>
        /// Create(Name) yields a new instance whose constructor has already added VERSION and
        /// PRODID; clearing the properties returns a component with none at all.
        /// </summary>
        protected override Component CloneComponent()
        {
            var note = Create(Name);
            note.Properties.Clear();
            return note;
        }

        public void Write(TextWriter writer)
        {
            NoteWriterFactory.Create(writer, this).Write(this);
        }

        #region Static Members

        /// <summary>
        /// The name is upper-cased with the current culture. Any name other than the two constants
        /// throws InvalidOperationException, and a null name fails at ToUpper.
        /// </summary>
        public static NoteBase Create(string name)
        {
            NoteBase note = name.ToUpper() switch
            {
                JournalName => new Journal(),
                NoteName => new Note(),
                _ => throw new InvalidOperationException("Invalid component name " + name)
            };
            return note;
        }

        public static NoteBase Create(string name, TextReader reader)
        {
            NoteBase note = name.ToUpper() switch
            {
                JournalName => new Journal(reader),
                NoteName => new Note(reader),
                _ => throw new InvalidOperationException("Invalid component name " + name)
            };
            return note;
        }

        #endregion

        #region Properties

        public abstract string Version { get; set; }
        public abstract string ProductId { get; set; }
        public abstract string Summary { get; set; }
        public abstract string Body { get; set; }
        public abstract string HtmlBody { get; set; }
        public abstract string[] Categories { get; set; }
        public abstract string Uid { get; set; }
        public abstract string PrivacyClass { get; set; }
        public abstract DateTime? Created { get; set; }
        public abstract DateTime? Stamp { get; set; }
        public abstract DateTime? LastModified { get; set; }

        #endregion
    }


    #region NoteParameter
    internal abstract class NoteParameterFactoryBase
    {
        internal abstract Parameter Create(string name, string value);

        /// <summary>
        /// Dispatches on the runtime type of the component; any other NoteBase subtype gets an
        /// ArgumentException.
        /// </summary>
        internal static NoteParameterFactoryBase Create(NoteBase note)
        {
            return note switch
            {
                Note => new NoteParameterFactory(),
                Journal => new JournalParameterFactory(),
                _ => throw new ArgumentException()
            };
        }

        private class NoteParameterFactory : NoteParameterFactoryBase
        {
            internal override Parameter Create(string name, string value)
            {
                // Names are compared after ToUpperInvariant; an unknown name becomes an XParameter
                // that keeps the name exactly as given.
                return name.ToUpperInvariant() switch
                {
                    "VALUE" => new ValueType(value),
                    "ENCODING" => new Encoding(value),
                    "FMTTYPE" => new FmtType(value),
                    _ => new XParameter(name, value),
                };
            }
        }

        private class JournalParameterFactory : NoteParameterFactoryBase
        {
            internal override Parameter Create(string name, string value)
            {
                // Here VALUE and ENCODING use the calendar parameter classes, while FMTTYPE uses
                // the same class as the note mapping.
                return name.ToUpperInvariant() switch
                {
                    "VALUE" => new CalendarParameters.ValueType(value),
                    "ENCODING" => new CalendarParameters.Encoding(value),
                    "FMTTYPE" => new FmtType(value),
                    _ => new XParameter(name, value),
                };
            }
        }
    } 

    #endregion
}
