namespace RenriVel.iCalendar
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// Property collection class is customized List for
	/// storing multiple properties.
	/// </summary>
	public class PropertyCollection : List<IProperty>
	{
		/// <summary>
		/// Composes the property value to string.
		/// </summary>
		/// <param name="writer">TextWriter Composed property value will be written to.</param>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is null.</exception>
		/// <exception cref="IOException">IO operation failed.</exception>
		public void Compose(TextWriter writer)
		{
			// Writes each property as name, parameters, colon and value, folding every physical
			// line so no output line is longer than 76 characters including the leading space.
			foreach (IProperty prop in this)
			{
				// Multiline values must be folded into more than one line.
				// First line is 75 characters + new line(CR & LF). Continuing lines
				// consist of 75 characters + LF. First character on line is whitespace
				// introduced to indicate line is not new property.
				string line = prop.Name + prop.Parameters.Compose() + ":";
				// Counts characters of the header line already written; the first chunk has no
				// leading space, so it may hold 76 characters, and later chunks hold 75 so that
				// the added space keeps them at 76.
				int charsWritten = 0;
				int charsWillWrite = 76;
				bool isBinaryProperty = false;
				
				// Check if property is binary (or any other property)
				// This might look somewhat complex but in fact trying to
				// avoid storing property full content in memory so it is
				// streamed sequentially.
				if (prop.Values.Count == 1 && prop.Values[0] is BinaryValue)
				{
					// A single binary value is left out of the header line so that its Base64 text
					// can be streamed afterwards rather than built into one string.
					isBinaryProperty = true;
				}
				else
				{
					line += prop.Values.Compose();
				}

				// Example: a 200 character line is written as 76, then space plus 75, then space
				// plus 49, each chunk ending with WriteLine.
				while (charsWritten < line.Length)
				{
					if (charsWritten > 0)
					{
						// A leading space on a continuation line marks it as a continuation of the
						// previous property rather than the start of a new one.
						writer.Write((char)0x20);
					}

					int charsToWrite = Math.Min(charsWillWrite, (line.Length - charsWritten));
					writer.Write(line.Substring(charsWritten, charsToWrite));

					writer.WriteLine();
					charsWritten += charsToWrite;
					// From the second chunk on, one character of every line is taken by the
					// leading space.
					charsWillWrite = 75;
				}

				// Binary data is written as stream and because it's streamed
				// the most error prone part of the composing
				if (isBinaryProperty)
				{
					BinaryValue value = (BinaryValue)prop.Values[0];
					// 72 characters plus the leading space gives 73 characters on each line of
					// binary data.
					char[] buffer = new char[72];
					
					// DataStream hands out a new stream over the stored data on each get, so
					// disposing this reader leaves the value itself usable.
					using (StreamReader reader = new StreamReader(value.DataStream))
					{
						int amount;

						while ((amount = reader.Read(buffer, 0, buffer.Length)) > 0)
						{
							// Every binary line, the first one included, starts with a space
							// because the header line above already ended with a line break.
							writer.Write((char)0x20);
							writer.WriteLine(buffer, 0, amount);
						}
					}
				}
			}
		}

		#region Find by name

		/// <summary>
		/// Finds the first property with specified property name.
		/// </summary>
		/// <param name="name">Name of the property to find.</param>
		/// <returns>The first property with the specified property name.</returns>
		public IProperty Find(string name)
		{
			// Names are compared ignoring case, so a search for "dtstart" finds "DTSTART"; the
			// first match in list order is returned, or null if none.
			return Find(delegate(IProperty item)
			{
				if (item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
					return true;
				return false;
			});
		}

		/// <summary>
		/// Finds all properties by the specified name.
		/// </summary>
		/// <param name="name">Name of the property to find.</param>
		/// <returns>List of properties with specified name.</returns>
		public List<IProperty> FindAll(string name)
		{
			return FindAll(delegate(IProperty item)
			{
				if (item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
					return true;
				return false;
			});
		}

		/// <summary>
		/// Removes all properties by the specified name.
		/// </summary>
		/// <param name="name">Name of the property to remove.</param>
		/// <returns>true if properties was removed, otherwise false.</returns>
		public bool Remove(string name)
		{
			bool removed = false;
			int i = 0;

			while (i < Count)
			{
				// Unlike Find and FindAll, this comparison is exact and case-sensitive, so a
				// property found by Find under other casing is not removed here.
				if (this[i].Name == name)
				{
					// The index is not advanced after a removal because the next item has shifted
					// into position i.
					base.Remove(this[i]);
					removed = true;
				}
				else
					i++;
			}

			return removed;
		}

		/// <summary>
		/// Gets if property collection contains property with a specified name.
		/// </summary>
		/// <param name="name">Name of the property to search for.</param>
		/// <returns>true if property exists, otherwise false.</returns>
		public bool Contains(string name)
		{
			return Find(name) != null;
		}

		#endregion

		#region Get/Set helpers

		/// <summary>
		/// Gets the date-time typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property value.</returns>
		public DateTime GetDateTimeValueProperty(string name)
		{
			// Both a date-time and a plain date value are accepted; default(DateTime) is returned
			// when the property is absent, empty or of another value type.
			IProperty prop = Find(name);
			
			if (prop != null && prop.Values.Count > 0)
			{
				DateTimeValue dateTimeValue = prop.Values[0] as DateTimeValue;
				if (dateTimeValue != null)
					return dateTimeValue.DateTimeData;

                DateValue dateValue = prop.Values[0] as DateValue;
                if (dateValue != null)
                    return dateValue.DateData;
            }

			return default(DateTime);
		}

		/// <summary>
		/// Sets the date-time typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		public void SetDateTimeValueProperty(string name, DateTime value)
		{
			// default(DateTime) works as "no value": setting it removes the property instead of
			// writing year one.
			if (value != default(DateTime))
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					// Remove possible VALUE parameter those only affects to another value type
					prop.Parameters.Remove("VALUE");

					// Only the first property of that name is updated; any further properties with
					// the same name stay as they are.
					prop.Values.Clear();
					prop.Values.Add(new DateTimeValue(value));
				}
				else
				{
					base.Add(new Property(name, new DateTimeValue(value)));
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Sets the date typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="name"/> is emtpy.</exception>
		public void SetDateValueProperty(string name, DateTime value)
		{
			// A date value is marked with a VALUE=DATE parameter; an existing VALUE parameter is
			// rewritten rather than a second one being added.
			if (value != default(DateTime))
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					prop.Values.Clear();

					IParameter parameter = prop.Parameters.Find("VALUE");
					if (parameter != null)
					{
						parameter.Values.Clear();
						// The second argument marks the text as given verbatim, the same form the
						// new ParameterValue would produce for DATE.
						parameter.Values.Add(new TextValue("DATE", true));
					}
					else
					{
						prop.Parameters.Add(
							new Parameter("VALUE", new ParameterValue("DATE")));
					}

					prop.Values.Add(new DateValue(value));
				}
				else
				{
					prop = new Property(name, new DateValue(value));
					
                    // For formality
                    prop.Parameters.Add(
                        new Parameter("VALUE", new ParameterValue("DATE")));

					base.Add(prop);
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Sets the vCard date-time typed property value.
		/// </summary>
		public void SetCardDateTimeValueProperty(string name, DateTime value)
		{
			// Same rules as SetDateTimeValueProperty, but the value is written in the dashed
			// address-card form.
			if (value != default(DateTime))
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					// Remove possible VALUE parameter those only affects to another value type
					prop.Parameters.Remove("VALUE");

					prop.Values.Clear();
					prop.Values.Add(new CardDateTimeValue(value));
				}
				else
				{
					base.Add(new Property(name, new CardDateTimeValue(value)));
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Sets the vCard typed property value.
		/// </summary>
		public void SetCardDateValueProperty(string name, DateTime value)
		{
			// Same rules as SetDateValueProperty, but the date is written in the dashed
			// address-card form.
			if (value != default(DateTime))
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					prop.Values.Clear();

					IParameter parameter = prop.Parameters.Find("VALUE");
					if (parameter != null)
					{
						parameter.Values.Clear();
						parameter.Values.Add(new TextValue("DATE", true));
					}
					else
					{
						prop.Parameters.Add(
							new Parameter("VALUE", new ParameterValue("DATE")));
					}

					prop.Values.Add(new CardDateValue(value));
				}
				else
				{
					prop = new Property(name, new CardDateValue(value));
            
                    // For formality
                    prop.Parameters.Add(
                        new Parameter("VALUE", new ParameterValue("DATE")));

					base.Add(prop);
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Gets the text typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property value.</returns>
		public string GetTextValueProperty(string name)
		{
			IProperty prop = Find(name);
			
			// Returns null both when the property is absent and when its first value is not text.
			if (prop != null && prop.Values.Count > 0)
			{
				TextValue textValue = prop.Values[0] as TextValue;
				if (textValue != null)
					return textValue.TextData;
			}

			return null;
		}

		/// <summary>
		/// Sets the text typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="name"/> is emtpy.</exception>
		public void SetTextValueProperty(string name, string value)
		{
			SetTextValueProperty(name, value, false);
		}

		/// <summary>
		/// Sets the text typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		/// <param name="keepEmpty">true to add empty property with only property name, otherwise false.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="name"/> is emtpy.</exception>
		public void SetTextValueProperty(string name, string value, bool keepEmpty)
		{
			// A null or empty value removes the property unless keepEmpty is set, in which case a
			// property with an empty text value is kept.
			if (string.IsNullOrEmpty(value) == false || keepEmpty)
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					prop.Values.Clear();
					prop.Values.Add(new TextValue(value ?? string.Empty, false));
				}
				else
				{
					base.Add(new Property(name, new TextValue(value ?? string.Empty, false)));
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Gets the text typed property values for all properties with a specified
		/// property name.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property values.</returns>
		public string[] GetAllTextValuesProperty(string name)
		{
			var props = FindAll(name);
			
			if (props.Count > 0)
			{
				// The capacity is only an estimate taken from the first property's value count.
				List<string> values = new List<string>(props[0].Values.Count * props.Count);

				foreach (var prop in props)
				{
					foreach (var value in prop.Values)
					{
						// Values that are not text appear as null entries, so the array length
						// always equals the total value count.
						values.Add((value as TextValue)?.TextData);
					}
				}

				return values.ToArray();
			}

			return null;
		}

		/// <summary>
		/// Sets the text typed property values for all properties with a specified
		/// property name.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="values">Values set to properties.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="name"/> is emtpy.</exception>
		public void SetAllTextValuesProperty(string name, string[] values)
		{
			// A null or empty array removes every property of that name; otherwise all values end
			// up on the first matching property alone.
			if (values != null && values.Length > 0)
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					// Remove all properties with the specified name
					// execept the first one.
					RemoveAll(delegate(IProperty item)
					{
						// The remaining same-named duplicates are dropped so the values are not
						// split over several properties.
						return item.Name.Equals(name, StringComparison.OrdinalIgnoreCase)
							&& item != prop;
					});

					prop.Values.Clear();

					foreach(string value in values)
					{
						prop.Values.Add(new TextValue(value, false));
					}
				}
				else
				{
					// Create new properties with the specified name.
					List<IValue> propertyValues = new List<IValue>(values.Length);

					foreach(string value in values)
					{
						propertyValues.Add(new TextValue(value, false));
					}

					// All values go onto one new property, which composes them as a single
					// comma-separated list.
					base.Add(new Property(name, propertyValues));
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Gets the structured text typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property value.</returns>
		public string[][] GetStructuredTextValueProperty(string name)
		{
			IProperty prop = Find(name);

			if (prop != null && prop.Values.Count > 0)
			{
				StructuredTextValue textValue = prop.Values[0] as StructuredTextValue;
				if (textValue != null)
					return textValue.StructuredData;
			}

			return null;
		}

		/// <summary>
		/// Sets the structured text typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="name"/> is emtpy.</exception>
		public void SetStructuredTextValueProperty(string name, string[][] value)
		{
			if (value != null)
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					prop.Values.Clear();
					prop.Values.Add(new StructuredTextValue(value));
				}
				else
				{
					base.Add(new Property(name, new StructuredTextValue(value)));
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Gets the integer typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property value.</returns>
		public int GetIntegerValueProperty(string name)
		{
			IProperty prop = Find(name);
			
			if (prop != null && prop.Values.Count > 0)
			{
				IntegerValue intValue = prop.Values[0] as IntegerValue;
				if (intValue != null)
					return intValue.IntegerData;
			}

			return 0;
		}

		/// <summary>
		/// Sets the integer typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		public void SetIntegerValueProperty(string name, int value)
		{
			// Zero means "no value": setting 0 removes the property, and the getter also returns 0
			// when it is absent.
			if (value != 0)
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					prop.Values.Clear();
					prop.Values.Add(new IntegerValue(value));
				}
				else
				{
					base.Add(new Property(name, new IntegerValue(value)));
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Gets the duration typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property value.</returns>
		public TimeSpan GetDurationValueProperty(string name)
		{
			IProperty prop = Find(name);
			
			if (prop != null && prop.Values.Count > 0)
			{
				DurationValue durationValue = prop.Values[0] as DurationValue;
				if (durationValue != null)
					return durationValue.DurationData;
			}
			
			return default(TimeSpan);
		}

		/// <summary>
		/// Sets the duration typed property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		public void SetDurationValueProperty(string name, TimeSpan value)
		{
			// A zero duration removes the property, so it cannot be stored through this method.
			if (value != default(TimeSpan))
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					prop.Values.Clear();
					prop.Values.Add(new DurationValue(value));
				}
				else
				{
					base.Add(new Property(name, new DurationValue(value)));
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Gets the URI property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property value.</returns>
		public string GetUriValueProperty(string name)
		{
			IProperty prop = Find(name);

			if (prop != null && prop.Values.Count > 0)
			{
				URIValue uriValue = prop.Values[0] as URIValue;
				if (uriValue != null)
					return uriValue.URIData;
			}

			return null;
		}

		/// <summary>
		/// Sets the URI property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		public void SetUriValueProperty(string name, string value)
		{
			// Only null removes the property; an empty string is stored as a value.
			if (value != null)
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					prop.Values.Clear();
					prop.Values.Add(new URIValue(value));
				}
				else
				{
					base.Add(new Property(name, new URIValue(value)));
				}
			}
			else
			{
				Remove(name);
			}
		}

		/// <summary>
		/// Gets the binary property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property value stream, do not close.</returns>
		public Stream GetBinaryValueProperty(string name)
		{
			IProperty prop = Find(name);

			if (prop != null && prop.Values.Count > 0)
			{
				// The returned stream decodes Base64 on the fly from a fresh copy of the stored
				// data.
				BinaryValue binaryValue = prop.Values[0] as BinaryValue;
				if (binaryValue != null)
					return binaryValue.BinaryDataStream;
			}

			return null;
		}
		
		/// <summary>
		/// Sets the binary property value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
		public void SetBinaryValueProperty(string name, Streams.ScatteredMemoryStream value)
		{
			if (value != null)
			{
				IProperty prop = Find(name);

				if (prop != null)
				{
					prop.Values.Clear();
					// The input stream is copied into a byte array and encoded to Base64 at once,
					// so later changes to it are not seen.
					prop.Values.Add(new BinaryValue(value.ToArray()));
				}
				else
				{
					base.Add(new Property(name, new BinaryValue(value.ToArray())));
				}
			}
			else
			{
				Remove(name);
			}
		}


		/// <summary>
		/// Returns the specified property parameter value.
		/// </summary>
		/// <param name="propertyName">Property name.</param>
		/// <param name="parameterName">Parameter name to get value for.</param>
		/// <returns>Parameter value if parameter exists, otherwise null.</returns>
		public string GetParameterValueParameter(string propertyName, string parameterName)
		{
			IProperty prop;

			if ((prop = Find(propertyName)) != null)
			{
				return prop.Parameters.GetParameterValueParameter(parameterName);
			}

			// Null both when the property is absent and when it has no such parameter.
			return null;
		}

		/// <summary>
		/// Sets the specified property parameter value.
		/// </summary>
		/// <param name="propertyName">Property name.</param>
		/// <param name="parameterName">Parameter name to set value.</param>
		/// <param name="value">Parameter value to set.</param>
		public void SetParameterValueParameter(string propertyName, string parameterName, string value)
		{
			SetParameterValueParameter(propertyName, parameterName, value, true);
		}

		/// <summary>
		/// Sets the specified property parameter value.
		/// </summary>
		/// <param name="propertyName">Property name.</param>
		/// <param name="parameterName">Parameter name to set value.</param>
		/// <param name="value">Parameter value to set.</param>
		/// <param name="quote">true to quote value, otherwise false.</param>
		public void SetParameterValueParameter(string propertyName, string parameterName,
			string value, bool quote)
		{
			IProperty prop = Find(propertyName);

			if (prop != null)
			{
				prop.Parameters.SetParameterValueParameter(parameterName, value, quote);
			}
			else
			{
				// With no property of that name, a new one with an empty value is added just to
				// carry the parameter.
				var parentProps = new Property(propertyName, new Value(""));
				parentProps.Parameters.SetParameterValueParameter(
					parameterName, value, quote);

				base.Add(parentProps);
			}
		}
		#endregion
	}
}
