/*
 * Serializes one category element, storing every property as an attribute and ignoring any child
 * content. Categories.ReadXml calls ReadXml with the reader on a category start element. ReadXml
 * leaves the reader past that element's end, so the parent loop can go on to the next sibling.
 * WriteXml writes only this element, and the parent writes the surrounding root. Numbers use the
 * invariant culture in both directions, and timestamps are written in UTC with
 * Categories.DateFormat.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace RenriVel.Protocols.Exchange.Categories
{
    /// <summary>
    /// A single category with its properties to represent one color in the category list.
    /// </summary>
    public class Category : IXmlSerializable
    {
        /// <summary>
        /// Each instance starts with a fresh Guid, which ReadXml replaces. A missing or unparsable
        /// guid attribute yields Guid.Empty.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Nullable so that an absent usageCount attribute survives a round trip. ReadXml sets null
        /// when the attribute is missing or not an integer, and WriteXml then leaves it out.
        /// </summary>
        public int? UsageCount { get; set; }

        public int LastSessionUsed { get; set; }

        public int RenameOnFirstUse { get; set; }

        public int ColorIndex { get; set; }

        public int KeyboardShortcut { get; set; }

        /// <summary>
        /// These UTC defaults pass through ToUniversalTime unchanged on write. After ReadXml the
        /// values are local-kind times, which WriteXml converts back to UTC.
        /// </summary>
        public DateTime LastTimeUsedNotes { get; set; } = DateTime.UtcNow;

        public DateTime LastTimeUsedJournal { get; set; } = DateTime.UtcNow;

        public DateTime LastTimeUsedContacts { get; set; } = DateTime.UtcNow;

        public DateTime LastTimeUsedTasks { get; set; } = DateTime.UtcNow;

        public DateTime LastTimeUsedCalendar { get; set; } = DateTime.UtcNow;

        public DateTime LastTimeUsedMail { get; set; } = DateTime.UtcNow;

        public DateTime LastTimeUsed { get; set; } = DateTime.UtcNow;

        public XmlSchema? GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            var isEmpty = reader.IsEmptyElement;
            if (reader.IsStartElement("category", "CategoryList.xsd"))
            {
                // Guid.TryParse accepts the braced "B" form that WriteXml produces, so ids read
                // back unchanged.
                Guid.TryParse(reader.GetAttribute("guid"), out var id);
                Id = id;
                Name = reader.GetAttribute("name") ?? string.Empty;
                if (int.TryParse(reader.GetAttribute("usageCount"), System.Globalization.CultureInfo.InvariantCulture, out var usageCount))
                {
                    UsageCount = usageCount;
                }
                else
                {
                    UsageCount = null;
                }
                // Each failed integer parse stores 0, so a missing lastSessionUsed,
                // renameOnFirstUse, color or keyboardShortcut attribute reads back as zero.
                int.TryParse(reader.GetAttribute("lastSessionUsed"), System.Globalization.CultureInfo.InvariantCulture, out var lastSessionUsed);
                LastSessionUsed = lastSessionUsed;
                int.TryParse(reader.GetAttribute("renameOnFirstUse"), System.Globalization.CultureInfo.InvariantCulture, out var renameOnFirstUse);
                RenameOnFirstUse = renameOnFirstUse;
                // The attribute is named color, while the property it fills is ColorIndex.
                int.TryParse(reader.GetAttribute("color"), System.Globalization.CultureInfo.InvariantCulture, out var colorIndex);
                ColorIndex = colorIndex;
                int.TryParse(reader.GetAttribute("keyboardShortcut"), System.Globalization.CultureInfo.InvariantCulture, out var keyboardShortcut);
                KeyboardShortcut = keyboardShortcut;
                // AssumeUniversal treats text without a zone as UTC. Without AdjustToUniversal,
                // the result is converted to local time. A failed parse leaves DateTime.MinValue.
                DateTime.TryParse(reader.GetAttribute("lastTimeUsedNotes"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var lastTimeUsedNotes);
                LastTimeUsedNotes = lastTimeUsedNotes;
                DateTime.TryParse(reader.GetAttribute("lastTimeUsedJournal"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var lastTimeUsedJournal);
                LastTimeUsedJournal = lastTimeUsedJournal;
                DateTime.TryParse(reader.GetAttribute("lastTimeUsedContacts"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var lastTimeUsedContacts);
                LastTimeUsedContacts = lastTimeUsedContacts;
                DateTime.TryParse(reader.GetAttribute("lastTimeUsedTasks"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var lastTimeUsedTasks);
                LastTimeUsedTasks = lastTimeUsedTasks;
                DateTime.TryParse(reader.GetAttribute("lastTimeUsedCalendar"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var lastTimeUsedCalendar);
                LastTimeUsedCalendar = lastTimeUsedCalendar;
                DateTime.TryParse(reader.GetAttribute("lastTimeUsedMail"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var lastTimeUsedMail);
                LastTimeUsedMail = lastTimeUsedMail;
                DateTime.TryParse(reader.GetAttribute("lastTimeUsed"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var lastTimeUsed);
                LastTimeUsed = lastTimeUsed;
            }
            // Throws XmlException when the current node is not category in this namespace. Calls
            // from the parent loop never hit this, because it checks the name and namespace first.
            reader.ReadStartElement("category", "CategoryList.xsd");
            if (!isEmpty)
            {
                // Every child element is discarded whole, since no property is stored in element
                // content.
                while (reader.IsStartElement())
                {
                    reader.Skip();
                }
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("category", "CategoryList.xsd");
            // Format B writes the Guid as hyphenated hex digits inside curly braces.
            writer.WriteAttributeString("guid", Id.ToString("B"));
            writer.WriteAttributeString("name", Name);
            if (UsageCount is { } count)
            {
                writer.WriteAttributeString("usageCount", count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("lastSessionUsed", LastSessionUsed.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("renameOnFirstUse", RenameOnFirstUse.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("color", ColorIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("keyboardShortcut", KeyboardShortcut.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Each timestamp is converted to UTC and then formatted to milliseconds with no zone
            // suffix. This matches ReadXml, which assumes UTC for such text.
            writer.WriteAttributeString("lastTimeUsedNotes", LastTimeUsedNotes.ToUniversalTime().ToString(Categories.DateFormat, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("lastTimeUsedJournal", LastTimeUsedJournal.ToUniversalTime().ToString(Categories.DateFormat, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("lastTimeUsedContacts", LastTimeUsedContacts.ToUniversalTime().ToString(Categories.DateFormat, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("lastTimeUsedTasks", LastTimeUsedTasks.ToUniversalTime().ToString(Categories.DateFormat, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("lastTimeUsedCalendar", LastTimeUsedCalendar.ToUniversalTime().ToString(Categories.DateFormat, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("lastTimeUsedMail", LastTimeUsedMail.ToUniversalTime().ToString(Categories.DateFormat, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("lastTimeUsed", LastTimeUsed.ToUniversalTime().ToString(Categories.DateFormat, System.Globalization.CultureInfo.InvariantCulture));
            // Because no content was written, the element closes in self-closing form, unlike the
            // parent's full end tag.
            writer.WriteEndElement();
        }
    }
}
