/*
 * Chooses how a note is written out. A Journal goes through CalendarWriter as an iCalendar
 * component; a Note goes through the vNote writer nested here, which builds on ComponentWriter and
 * overrides only how value types are named, defaulted and written. Callers get either one as an
 * INoteWriter and call Write once per note.
 */
using System;
using System.IO;
using NoteValueType = RenriVel.VObject.NoteParameters.ValueType;

namespace RenriVel.VObject
{
    /// <summary>
    /// Writes a note component.
    /// </summary>
    internal interface INoteWriter
    {
        void Write(NoteBase note);
    }

    /// <summary>
    /// Picks the writer for a note: journals are written as iCalendar components, notes in the vNote format.
    /// </summary>
    internal static class NoteWriterFactory
    {
        internal static INoteWriter Create(TextWriter writer, NoteBase note)
        {
            // Any NoteBase other than a Note or a Journal is rejected with ArgumentException.
            return note switch
            {
                Note => new NoteWriter(writer),
                Journal => new JournalWriter(writer),
                _ => throw new ArgumentException()
            };
        }

        private sealed class JournalWriter(TextWriter writer) : INoteWriter
        {
            private readonly CalendarWriter calendarWriter = new(writer);

            public void Write(NoteBase note) => calendarWriter.WriteComponent(note);
        }

        /// <summary>
        /// Writes a VNOTE (vNote 1.1): text values, date-times for the date properties.
        /// </summary>
        private sealed class NoteWriter : ComponentWriter, INoteWriter
        {
            /// <summary>
            /// Every property is written against vNote 1.1, whatever the note's own VERSION
            /// property says.
            /// </summary>
            private static readonly System.Version version = new(1, 1);

            public NoteWriter(TextWriter writer)
                : base(writer)
            {
                // The base writer's binary comparand is set to the vNote value type, the same one
                // GetValueType returns for binary data.
                BinaryParameterComparand = NoteValueType.Binary;
            }

            public void Write(NoteBase note)
            {
                WriteComponentStart(note);
                foreach (var property in note.Properties)
                {
                    WriteProperty(property, version);
                }
                WriteComponentEnd(note);
            }

            protected override Parameter GetValueType(Value value)
            {
                // Date and DateTime both map to the vNote date-time type; any other value kind,
                // such as a UTC offset, throws.
                return value switch
                {
                    Values.Text => NoteValueType.Text,
                    Values.DateTime or Values.Date => NoteValueType.DateTime,
                    Values.Uri => NoteValueType.Uri,
                    Values.Binary => NoteValueType.Binary,
                    _ => throw new NotSupportedException()
                };
            }

            protected override Parameter GetDefaultValueType(System.Version version, Property property)
            {
                // Only CREATED, DTSTAMP and LAST-MODIFIED default to date-time; every other name,
                // DTSTART included, defaults to text.
                return property.Name switch
                {
                    "CREATED" or "DTSTAMP" or "LAST-MODIFIED" => NoteValueType.DateTime,
                    _ => NoteValueType.Text
                };
            }

            protected override void WriteValue(Value value, System.Version version)
            {
                // A URI is written as it stands, without text escaping. A Date is written
                // date-only, even though its value type is reported as date-time.
                switch (value)
                {
                    case Values.Text text:
                        WriteTextValue(text.Value);
                        break;
                    case Values.DateTime dateTime:
                        WriteDateTimeValue(dateTime.Value);
                        break;
                    case Values.Date date:
                        WriteDateValue(date.Value);
                        break;
                    case Values.Uri uri:
                        writer.Write(uri.Value);
                        break;
                    case Values.Binary binary:
                        WriteBinaryValue(binary.Value);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }
    }
}
