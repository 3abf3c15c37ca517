using System;
using System.IO;
using System.Linq;
using System.Text;
using Res = RenriVel.Resources.iCalendar_base;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Class Component representing a calendar component. This component can contain many other nested components. 
	/// </summary>
	/// <example>
	/// <code>
	/// - VCALENDAR
	/// -- VCARD
	/// -- VEVENT
	/// </code>
	/// </example>
	public class Component
	{
		/// <summary>
		/// This calendar's components collection.
		/// </summary>
		private readonly ComponentCollection components = new ComponentCollection();

		/// <summary>
		/// This calendar's properties collection.
		/// </summary>
		private readonly PropertyCollection properties = new PropertyCollection();

		/// <summary>
		/// Component name
		/// </summary>
		private readonly string name;

		/// <summary>
		/// Initializes a new instance of the <see cref="Component"/> class.
		/// </summary>
		public Component(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Component"/> class.
		/// </summary>
		public Component(string name, CalendarStreamReader reader)
			: this(name, reader, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Component"/> class.
		/// </summary>
		public Component(string name, CalendarStreamReader reader, bool skipFirstLine)
			: this(name)
		{
			if (skipFirstLine)
			{
				reader.ReadLine();
			}

			LoadComponent(reader);
		}

		/// <summary>
		/// Gets the component name.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the components collection.
		/// </summary>
		public virtual ComponentCollection Components
		{
			get { return components; }
		}

		/// <summary>
		/// Gets the properties collection.
		/// </summary>
		public virtual PropertyCollection Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Composes to the specified writer.
		/// </summary>
		public virtual void Compose(TextWriter writer)
		{
			writer.WriteLine("BEGIN:" + Name);

			properties.Compose(writer);
			components.Compose(writer);

			writer.WriteLine("END:" + Name);
		}

		/// <summary>
		/// Composes to the the stream and creates new string writer.
		/// </summary>
		public void Compose(Stream stream)
		{
			using (TextWriter output = new StreamWriter(stream, new UTF8Encoding(false)))
			{
				output.NewLine = "\r\n";
				Compose(output);
			}
		}

		/// <summary>
		/// Returns a <see cref="T:System.String"></see> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"></see> that represents this instance.
		/// </returns>
		public string Compose()
		{
			using (TextWriter output = new StringWriter())
			{
				output.NewLine = "\r\n";
				Compose(output);
				output.Flush();
				return output.ToString();
			}
		}

		private int lengthCache;

		public int Length
		{
			get
			{
				var cache = lengthCache;
				if (cache == 0)
				{
					lengthCache = cache = ComputeSize();
				}
				return cache;
			}
		}

		private int ComputeSize()
		{
			return 15 + 2 * Name.Length + Components.Sum(c => c.Length) + Properties.Sum(p => p.Length);
		}

		protected void LoadComponent(CalendarStreamReader reader)
		{
			this.lengthCache = "BEGIN:\r\n".Length + Name.Length - reader.Position;
			while (true)
			{
				string readLine = reader.ReadLine();
				if (readLine == null)
				{
					throw new FormatException(String.Format(Res.The0ComponentIsnTEnded, Name, String.Empty));
				}

				Component nestedComponent;
				if (readLine.StartsWith("BEGIN:", StringComparison.InvariantCultureIgnoreCase))
				{
					readLine = readLine.Substring("BEGIN:".Length).ToUpper();
					nestedComponent = CreateNestedComponent(readLine, reader);
					if (nestedComponent != null)
					{
						components.Add(nestedComponent);
					}
					else
					{
						throw new FormatException(String.Format(Res.The0ComponentContains, Name, readLine));
					}
				}
				else if (readLine.StartsWith("END:" + Name, StringComparison.InvariantCultureIgnoreCase))
				{
					break;
				}
				else
				{
					int valueIndex = readLine.IndexOfAny(new[] { ';', ':', ' ' });
					if (valueIndex != -1)
					{
						if (readLine[valueIndex] != ' ')
						{
							properties.Add(new Property(readLine, reader, this));
						}
					}
				}
			}

			this.lengthCache += reader.Position;

			// Validate the component
			ValidateComponent();
		}

		protected virtual Component CreateNestedComponent(string componentName, CalendarStreamReader reader)
		{
			// Fall back on a default nested component
			return new Component(componentName, reader);
		}

		/// <summary>
		/// Validates the component data against RFC spec
		/// </summary>
		protected virtual void ValidateComponent()
		{
			// do nothing
		}

		public virtual object Clone()
		{
			var copy = new Component(Name);

			foreach (Property p in this.properties)
			{
				copy.properties.Add((IProperty)p.Clone());
			}

			foreach (Component c in this.components)
			{
				copy.components.Add((Component)c.Clone());
			}

			return copy;
		}
	}
}
