using System;
using System.IO;
using System.Linq;
using System.Text;
using RenriVel.Contact;

namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents a name/value pair for calendars and different components.
    /// </summary>
    /// <remarks>
    /// The Component type is used by both vCard and vCalendar.
    /// </remarks>
    public class Component
    {
        #region Fields

        /// <summary>
        /// The name of the IComponent type.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// The cached length of the component.
        /// </summary>
        private int lengthCache;

        /// <summary>
        /// The nested components within the component.
        /// </summary>
        private readonly ComponentCollection components =
            new ComponentCollection();

        /// <summary>
        /// The properties within the current component.
        /// </summary>
        private readonly PropertyCollection properties =
            new PropertyCollection();

        #endregion


        #region Constructors

        /// <summary>
        /// Default constructor. Initializes a new empty instance of the
        /// <see cref="Component"/> class with the specified name.
        /// </summary>
        /// <param name="name">
        /// A string that contain the component name (BEGIN and END line).
        /// </param>
        public Component(
            string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Component"/> class
        /// using specied stream reader.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="reader">The calendar stream reader object.</param>
        public Component(
            string name,
            CalendarStreamReader reader)
            : this(name, reader, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Component"/> class
        /// using specied stream reader
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="skipFirstLine">
        /// Indicates whether to skip the first line of the component when 
        /// reading from the stream.
        /// </param>
        /// <param name="reader">The calendar stream reader object.</param>
        public Component(
            string name,
            CalendarStreamReader reader,
            bool skipFirstLine)
            : this(name)
        {
            if (skipFirstLine)
            {
                reader.ReadLine();
            }

            LoadComponent(reader);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of this Component instance.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Gets the collection of nested Components.
        /// </summary>
        /// <returns>
        /// A Sub Components object representing the collection of nested
        /// Components.
        /// </returns>
        /// <value>The components.</value>
        public virtual ComponentCollection Components
        {
            get
            {
                return components;
            }
        }

        /// <summary>
        /// Gets the collection of Properties associated with the Component.
        /// </summary>
        /// <returns>
        /// A Properties object representing the properties associated
        /// with the calendar components.
        /// </returns>
        /// <value>The properties.</value>
        public virtual PropertyCollection Properties
        {
            get
            {
                return properties;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Composes a component (and all child properties) according to the
        /// rules of RFC 2426 and RFC 2445.
        /// </summary>
        /// <param name="writer">
        /// Text writer containing the written content.
        /// </param>
        public virtual void Compose(TextWriter writer)
        {
            writer.WriteLine("BEGIN:" + Name);

            properties.Compose(writer);
            components.Compose(writer);

            writer.WriteLine("END:" + Name);
        }

        /// <summary>
        /// Composes a component (and all child properties) according to the
        /// rules of RFC 2426 and RFC 2445.
        /// </summary>
        /// <param name="stream">
        /// Stream containing the written content.
        /// </param>
        public void Compose(
            Stream stream)
        {
            // Uses UTF-8 without a byte order mark. Disposing the writer also closes the caller's
            // stream.
            using (TextWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                // The MIME standard requires the CRLF sequence as a delimiter.
                writer.NewLine = "\r\n";

                Compose(writer);
            }
        }

        /// <summary>
        /// Composes a component (and all child properties) according to the
        /// rules of RFC 2426 and RFC 2445.
        /// </summary>
        /// <returns>
        /// A string representing the calendar content.
        /// </returns>
        public string Compose()
        {
            using (TextWriter writer = new StringWriter())
            {
                // The MIME standard requires the CRLF sequence as a delimiter.
                writer.NewLine = "\r\n";

                Compose(writer);
                // Flush is not strictly needed for a StringWriter, but it keeps the pattern the
                // same as the stream overload.
                writer.Flush();

                return writer.ToString();
            }
        }

        #endregion

        #region Length

        /// <summary>
        /// Gets the size of this component.
        /// </summary>
        /// <value>The size in bytes of the component.</value>
        public int Length
        {
            get
            {
                int length = lengthCache;

                // Zero marks the value as not yet computed, so a component whose real length is
                // zero is recomputed on every read.
                if (length == 0)
                    lengthCache = length = ComputeSize();

                return length;
            }
        }

        /// <summary>
        /// Computes the size of the component and its sub-components and 
        /// properties.
        /// </summary>
        /// <returns>The size of the component.</returns>
        private int ComputeSize()
        {
            // 15 covers "BEGIN:" plus "END:" (10 characters) and the two CRLF pairs (4), plus one
            // more. For VCARD that gives 15 + 10 = 25 before children.
            return 15 + 2 * Name.Length + Components.Sum(c => c.Length)
                + Properties.Sum(p => p.Length);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Loads the specified calendar component.
        /// </summary>
        /// <param name="reader">
        /// The reader represent a component.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// s is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// s is not readable, closed or disposed.
        /// </exception>
        /// <exception cref="FormatException">
        /// If the component ends prematurally or if it contain undefined 
        /// properties or components.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If the property doesn't have any sub-properties.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If the property value contain invalid characters.
        /// </exception>
        protected void LoadComponent(CalendarStreamReader reader)
        {
            // Subtract the component name length + reader index
            // so that BEGIN:VCARD (with no shown CRLF):
            // (8 + Component.Name.Length) - 12 = -4

            lengthCache = 8 + Name.Length - reader.Position;

            // lengthCache holds the start offset, negated and adjusted by the BEGIN line size,
            // until the matching END is found. The reader position is then added to give the span
            // in bytes.
            while (true)
            {
                string line = reader.ReadLine();

                if (line == null)
                {
                    // End of stream before the matching END line is a format error; the partially
                    // loaded properties are not given back.
                    throw new FormatException(string.Format(
                        Resources.iCalendar_base.The0ComponentIsnTEnded,
                            Name, string.Empty));
                }

                // The nested name is upper-cased so that CreateNestedComponent and the END match
                // for that component work without regard to case.
                if (line.StartsWith("BEGIN:", StringComparison.OrdinalIgnoreCase))
                {
                    // Starts a nested component.

                    line = line.Substring(6).ToUpper();

                    // Create the nested component.
                    Component nestedComponent = CreateNestedComponent(line, reader);

                    if (nestedComponent != null)
                    {
                        // Add the nested component to the components collection. 
                        components.Add(nestedComponent);
                    }
                    else
                    {
                        // A null from CreateNestedComponent means the nested component is not
                        // allowed here, and the load fails.
                        throw new FormatException(string.Format(
                            Resources.iCalendar_base.The0ComponentContains,
                                Name, line));
                    }
                }
                else if (line.StartsWith("END:" + Name, StringComparison.OrdinalIgnoreCase))
                {
                    // Reaching the end of the component.
                    break;
                }
                else
                {
                    // A line with no ';', ':' or space is dropped silently. A line whose first
                    // such character is a space is also dropped, so text that is not a property is
                    // ignored.
                    int p = line.IndexOfAny(new[] { ';', ':', ' ' });

                    if (p != -1)
                    {
                        if (line[p] != ' ')
                            properties.Add(new Property(line, reader, this));
                    }
                }
            }

            /*
            Add the index of the reader (which contions the calendar position) 
            to the calendar length so the property has the whole length of this
            calendar. 
            */

            lengthCache += reader.Position;

            // Validate the component.
            ValidateComponent();
        }

        /// <summary>
        /// Create a nested calendar.
        /// </summary>
        /// <param name="componentName">
        /// The component's name, i.e. "VCARD".
        /// </param>
        /// <param name="reader">
        /// The reader reading the components content.
        /// </param>
        /// <returns>
        /// The nested component.
        /// </returns>
        protected virtual Component CreateNestedComponent(
            string componentName,
            CalendarStreamReader reader)
        {
            // The nested component reads its own lines up to its END, leaving the reader just
            // after that END for this loop.
            return new Component(componentName, reader);
        }

        /// <summary>
        /// Validates the Component.
        /// </summary>
        protected virtual void ValidateComponent()
        {
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clones this Component instance.
        /// </summary>
        /// <returns>The clone.</returns>
        public virtual object Clone()
        {
            // The base clone always creates a plain Component, so subclasses that need their own
            // type must override Clone, as Card does.
            Component clone = new Component(Name);

            foreach (Property property in properties)
            {
                clone.properties.Add((IProperty)property.Clone());
            }

            foreach (Component component in components)
            {
                clone.components.Add((Component)component.Clone());
            }

            return clone;
        }

        #endregion
    }
}
