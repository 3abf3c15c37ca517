using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace RenriVel.Contact
{
	/// <summary>
	/// Object for parsing unstructured contact addresses into structured requests.
	/// </summary>
	public class ContactAddressParser
	{
		#region field

		class AddressField
		{
			public readonly AddressFieldNames FieldName;
			public readonly bool AppendNext;
			public readonly bool SingleLine;
			public readonly string AppendNextDelimiter;
			public int Length;

			/// <summary>
			/// Initialize new instance of <see cref="AddressField"/> class with IsSingleLine parameter.
			/// </summary>
			public AddressField(bool singleLine, AddressFieldNames field, bool appendNext)
			{
				SingleLine = singleLine;
				FieldName = field;
				AppendNext = appendNext;
				AppendNextDelimiter = " ";
			}

			/// <summary>
			/// Initialize new instance of <see cref="AddressField"/> class with IsSingleLine parameter.
			/// </summary>
			public AddressField(bool singleLine, AddressFieldNames field, bool appendNext, string appendNextDelimiter)
			{
				SingleLine = singleLine;
				FieldName = field;
				AppendNext = appendNext;
				AppendNextDelimiter = appendNextDelimiter;
			}
		}

		private enum AddressFieldNames
		{
			City,
			Country,
			County,
			MailingName,
			Street,
			Zip
		}

		private bool changed, ambiguous, primary;
		private readonly List<AddressField> addressFields;
		private string lastData = string.Empty, geo = string.Empty;

		#endregion

		#region constructor

		/// <summary>
		/// Initialize new instance of <see cref="ContactAddressParser"/> class via os language type request template.
		/// </summary>
		public ContactAddressParser()
		{
			addressFields = new List<AddressField>();

			int currentCulture = -1;

			// Every English culture uses US-style order (city, county, zip on one line). Czech,
			// Slovak and Russian put city on its own line, with zip and county after it. All other
			// cultures use zip followed by city.
			if (CultureInfo.CurrentCulture.Parent.Name == "en")
				currentCulture = 0;
			else
				switch (CultureInfo.CurrentCulture.Name)
				{
					case "cs-CZ":
					case "sk-SK":
					case "ru-RU":
						currentCulture = 1;
						break;
				}

			switch (currentCulture)
			{
				case 0:
					addressFields.AddRange(new[] {
						new AddressField(true, AddressFieldNames.MailingName, false),
						new AddressField(false, AddressFieldNames.Street, false),
						new AddressField(true, AddressFieldNames.City, true),
						new AddressField(true, AddressFieldNames.County, true),
						new AddressField(true, AddressFieldNames.Zip, false),
						new AddressField(true, AddressFieldNames.Country, false) });

					break;
				case 1:
					addressFields.AddRange(new[] {
						new AddressField(true, AddressFieldNames.MailingName, false),
						new AddressField(false, AddressFieldNames.Street, false),
						new AddressField(false, AddressFieldNames.City, false),
						new AddressField(true, AddressFieldNames.Zip, false),
						new AddressField(true, AddressFieldNames.County, false),
						new AddressField(true, AddressFieldNames.Country, false) });

					break;

				default:
					addressFields.AddRange(new[] {
						new AddressField(true, AddressFieldNames.MailingName, false),
						new AddressField(false, AddressFieldNames.Street, false),
						new AddressField(true, AddressFieldNames.Zip, true),
						new AddressField(true, AddressFieldNames.City, false),
						new AddressField(true, AddressFieldNames.County, false),
						new AddressField(true, AddressFieldNames.Country, false) });
					break;
			}
		}

		/// <summary>
		/// Initialize new instance of <see cref="ContactAddressParser"/> class via existing <see cref="IContactAddress"/> object.
		/// </summary>
		public ContactAddressParser(IContactAddress address)
			: this()
		{
			// address is not null		
			if (address != null)
			{
				geo = address.GEO;

				primary = address.IsPrimary;

				int appendNext = -1;
				string appendNextDelimiter = "";

				// append address object in sensitive field order of addressFields
				for (int i = 0; i < addressFields.Count; i++)
				{
					var addressField = addressFields[i];

					string addressValue;
					switch (addressField.FieldName)
					{
						case AddressFieldNames.City:
							addressValue = address.City;
							break;
						case AddressFieldNames.Country:
							addressValue = address.Country;
							break;
						case AddressFieldNames.County:
							addressValue = address.County;
							break;
						case AddressFieldNames.MailingName:
							addressValue = address.MailingName;
							break;
						case AddressFieldNames.Street:
							addressValue = address.Street;
							break;
						case AddressFieldNames.Zip:
							addressValue = address.Zip;
							break;
						default:
							addressValue = string.Empty;
							break;
					}

					// Stored values use "\n", while the editable block uses "\r\n". GetAddress
					// converts back at Exit. Field lengths are measured after this conversion, so
					// they match the block exactly.
					addressValue = addressValue.Replace("\n", "\r\n");
					if (!string.IsNullOrEmpty(addressValue))
					{
						if (!string.IsNullOrEmpty(lastData))
						{
							// Any field after the first carries its own leading separator inside
							// its Length. The separator is a delimiter when the previous field
							// asked to be joined on one line, otherwise a new line.
							addressValue = (i == appendNext ? appendNextDelimiter : "\r\n") + addressValue;
						}

						if (addressField.AppendNext)
						{
							appendNext = i + 1;
							appendNextDelimiter = addressField.AppendNextDelimiter;
						}

						// Empty fields keep Length 0, so the spans of all fields still cover
						// lastData end to end.
						addressField.Length = addressValue.Length;
						lastData += addressValue;
					}
					else if (i == appendNext && addressField.AppendNext)
					{
						appendNext++;
						appendNextDelimiter = addressField.AppendNextDelimiter;
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Get address from raw address data.
		/// </summary>
		public ContactAddress GetAddress()
		{
			return GetAddress(string.Empty);
		}

		/// <summary>
		/// Get address from raw address data against the request.
		/// </summary>
		public ContactAddress GetAddress(string purpose)
		{
			string city = string.Empty, country = string.Empty, county = string.Empty, mailingName = string.Empty, street = string.Empty, zip = string.Empty;

			if (IsAmbiguous)
			{
				// get address lines
				string[] addressLines = lastData.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

				// get lines numbers index
				bool[] linesCharNumber = new bool[addressLines.Length], linesCharLetter = new bool[addressLines.Length];
				Regex cityCounty = new Regex(@"^(?<city>.*?)((,\s*(?<county>.*?))|(\s+(?<county>[a-zA-Z]{2}?))),?$");
				// numberLineMin and numberLineMax are the first and last lines that contain a
				// digit. They stay int.MinValue when no digit is found and are clamped below.
				int numberLineMin = int.MinValue, numberLineMax = int.MinValue;
				for (int i = 0; i < addressLines.Length; i++)
				{
					linesCharNumber[i] = false;
					linesCharLetter[i] = false;
					string line = addressLines[i];
					for (int j = 0; j < line.Length; j++)
					{
						char lineChars = line[j];
						if (char.IsDigit(lineChars))
						{
							linesCharNumber[i] = true;
							if (numberLineMin == int.MinValue)
								numberLineMin = i;
							numberLineMax = i;
						}
						else if (char.IsLetter(lineChars))
						{
							linesCharLetter[i] = true;
						}

						if (linesCharLetter[i] && linesCharNumber[i])
							break;
					}
				}

				switch (addressLines.Length)
				{
					case 0:
						goto Exit;
						
					case 1:
						street = addressLines[0].Trim();
						goto Exit;
				}

				// ignore last 3 address lines(mailing name, city and optionaly country) to find out street address line
				if (numberLineMax < addressLines.Length - 3)
					numberLineMax = addressLines.Length - 3;

				if (numberLineMin > 1)
					numberLineMin = 1;

				if (numberLineMin < 0)
					numberLineMin = 0;

				/* if (numberLineMax <= numberLineMin), 
				   set line number for street as last line before city line, begining by index 2 (two address lines even) 
				   or index 3 (three address lines and more) */
				if (numberLineMax <= numberLineMin)
					switch (addressLines.Length)
					{
						case 2:
							numberLineMin = 0;
							numberLineMax = 1;
							break;

						case 3:
							if (linesCharNumber[0])
							{
								numberLineMin = 0;
								numberLineMax = 1;
							}
							else
							{
								numberLineMin = 1;
								numberLineMax = 2;
							}
							break;

						case 4:
							numberLineMin = 0;
							numberLineMax = 2;
							break;
					}

				// find out last address line for street
				int numberLineStreetFoundByMax;
				// A digit-only last line is taken as a zip on its own line, so the street ends one
				// line earlier.
				if (linesCharLetter[numberLineMax])
					numberLineStreetFoundByMax = numberLineMax;
				else
					numberLineStreetFoundByMax = numberLineMax - 1;

				// check optionaly city and street line empty order
				if (numberLineStreetFoundByMax == numberLineMin && numberLineMin > 0)
				{
					if (linesCharNumber[0])
						numberLineMin--;
					else
						numberLineStreetFoundByMax++;
				}

				// check optional order of address lines 
				if ((numberLineStreetFoundByMax - numberLineMin > 1) || (numberLineMin == 0 && !linesCharNumber[0] && linesCharNumber[1]))
					numberLineMin = 1;

				// find out optional mailing name and save parse data
				if (numberLineMin > 0)
					mailingName = addressLines[0].Trim();

				// find out more lines as parts of the street address and save parse data
				string streets = string.Empty;
				{
					for (int i = numberLineMin; i < numberLineStreetFoundByMax; i++)
						streets += Environment.NewLine + addressLines[i].Trim();

					street = streets.Trim();
				}

				// if city and zip are on separate lines, take city from the street end line and zip from numberLineMax index
				if (numberLineStreetFoundByMax != numberLineMax)
				{
					city = addressLines[numberLineStreetFoundByMax].Trim();
					zip = addressLines[numberLineMax].Trim();
				}
				else
				{
					/* find out if street address line or city address line has type of characters 
					 * and based on order set characters types to appropriate address line
					 * by deleted last index, address line has one of type of part by street address or city address
					 */
					if (linesCharNumber[numberLineMax] && !linesCharLetter[numberLineMax])
						zip = addressLines[numberLineMax].Trim();
					else if (!linesCharNumber[numberLineMax] && linesCharLetter[numberLineMax])
						city = addressLines[numberLineMax].Trim();
					else
					{
						// find out if address line has address part by zip or city in address line

						string addressPart = addressLines[numberLineMax].Trim();
						string[] addressWords = addressPart.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

						if (addressWords.Length > 0)
						{
							bool[] wordCharNumber = new bool[addressWords.Length], wordCharLetter = new bool[addressWords.Length];
							for (int i = 0; i < addressWords.Length; i++)
							{
								foreach (char wordChar in addressWords[i])
								{
									if (Char.IsDigit(wordChar))
										wordCharNumber[i] = true;
									else if (Char.IsLetter(wordChar))
										wordCharLetter[i] = true;

									if (wordCharLetter[i] && wordCharNumber[i])
										break;
								}
							}

							// address zip part characters check
							int addressZipWords = 0;
							bool hasAddressZipWords = false;

							// check first address part by zip, if contains digits, save it as zip part of the address
							if (wordCharNumber[0])
							{
								addressZipWords = 1;
								hasAddressZipWords = true;

								for (int i = 1; i < addressWords.Length; i++)
								{
									// further zip word has digits and more than 2 characters
									if (!wordCharNumber[i] || addressWords[i].Length <= 2)
										break;

									addressZipWords += 1;
								}
							}

							// check last address part by zip, if contains digits, save it as zip part of the address
							if (wordCharNumber[wordCharNumber.Length - 1])
							{
								addressZipWords = 1;

								for (int i = addressWords.Length - 2; i >= 0; i--)
								{
									// further zip word has digits and more than 2 characters
									if (!wordCharNumber[i] || addressWords[i].Length <= 2)
										break;

									addressZipWords += 1;
								}
							}

							// in the case of zip digits (on begining or end of address part)
							if (addressZipWords > 0)
							{
								int addressZipSpaces = 0;
								bool addressZipSpacesFoundChar = false;

								if (hasAddressZipWords)
								{
									// if starting with zip numbers
									int addressZipCharsIndex = 0;
									// Walks until the number of whitespace-separated words reaches
									// the zip word count. The cut index lands just after the
									// whitespace that follows the last zip word.
									for (int i = 0; i < addressPart.Length; i++)
									{
										addressZipCharsIndex += 1;

										if (!Char.IsWhiteSpace(addressPart[i]))
										{
											if (!addressZipSpacesFoundChar)
											{
												addressZipSpacesFoundChar = true;
												addressZipSpaces += 1;
											}
										}
										else
										{
											addressZipSpacesFoundChar = false;
											if (addressZipSpaces == addressZipWords)
												break;
										}
									}
									zip = addressPart.Substring(0, addressZipCharsIndex).Trim();
									city = addressPart.Substring(addressZipCharsIndex).Trim();
								}
								else
								{
									// if ending with zip numbers
									int addressCityCharsIndex = addressPart.Length;
									for (int i = addressPart.Length - 1; i >= 0; i--)
									{
										addressCityCharsIndex -= 1;

										if (!Char.IsWhiteSpace(addressPart[i]))
										{
											if (!addressZipSpacesFoundChar)
											{
												addressZipSpacesFoundChar = true;
												addressZipSpaces += 1;
											}
										}
										else
										{
											addressZipSpacesFoundChar = false;
											if (addressZipSpaces == addressZipWords)
												break;
										}
									}
									city = addressPart.Substring(0, addressCityCharsIndex).Trim();
									zip = addressPart.Substring(addressCityCharsIndex).Trim();
								}

							}
							else
							{
								// if not found zip digits in city name
								city = addressPart;
							}
						}
					}
				}
				
				// find out country address line
				if ((addressLines.Length - numberLineMax) > 1)
				{
					country = addressLines[addressLines.Length - 1].Trim();
				}

				// find out county address line
				if ((addressLines.Length - numberLineMax) > 2)
				{
					county = addressLines[addressLines.Length - 2].Trim();
				}
				else
				{
					// parse city and county from city address line if possible
					Match cityLine = cityCounty.Match(city);
					if (cityLine.Success)
					{
						city = cityLine.Groups["city"].Value;
						county = cityLine.Groups["county"].Value;
					}
				}
			}
			else
			{
				// access to address lines
				int offset = 0;
				// The non-ambiguous path cuts lastData strictly by the stored lengths. This is
				// only valid while UpdateData keeps those lengths equal to the text.
				foreach (AddressField field in addressFields)
				{
					string trimmed = lastData.Substring(offset, field.Length).Trim();
					offset += field.Length;

					switch (field.FieldName)
					{
						case AddressFieldNames.City:
							city = trimmed;
							break;

						case AddressFieldNames.Country:
							country = trimmed;
							break;

						case AddressFieldNames.County:
							county = trimmed;
							break;

						case AddressFieldNames.MailingName:
							mailingName = trimmed;
							break;

						case AddressFieldNames.Street:
							street = trimmed;
							break;

						case AddressFieldNames.Zip:
							zip = trimmed;
							break;
					}
				}
			}

		Exit:
			return new ContactAddress(mailingName.Replace("\r\n", "\n"), street.Replace("\r\n", "\n"), city.Replace("\r\n", "\n"), county.Replace("\r\n", "\n"), country.Replace("\r\n", "\n"), zip.Replace("\r\n", "\n"), purpose, string.Empty, geo, primary ? 1 : 100);
		}

		/// <summary>
		/// Get raw address data.
		/// </summary>
		public string GetData()
		{
			return lastData;
		}

		/// <summary>
		/// Get or set geographical coordinates of request.
		/// </summary>
		public string GEO
		{
			get
			{
				return geo;
			}
			set
			{
				if (geo != value)
				{
					geo = value;
					changed = true;
				}
			}
		}

		/// <summary>
		/// Get or set if request is primary.
		/// </summary>
		public bool IsPrimary
		{
			get
			{
				return primary;
			}
			set
			{
				if (primary != value)
				{
					primary = value;
					changed = true;
				}
			}
		}

		/// <summary>
		/// Update preview with changed raw address data.
		/// </summary>
		public void UpdateData(string update)
		{
			// The null check on update is left to the caller. An identical text changes neither
			// lastData nor the changed flag.
			if (update.Equals(lastData))
				return;

			if (!IsAmbiguous)
			{
				int off = 0, roff = 0;
				int min = Math.Min(update.Length, lastData.Length);
				while (off < min && update[off] == lastData[off]) off++;
				while (roff < min && update[update.Length - roff - 1] == lastData[lastData.Length - roff - 1]) roff++;

				// find edited field
				int i = -1, offset = 0;
				// Finds the field whose span holds the first changed character. Example: field
				// lengths 5, 12 and 9 with off = 14 stop at i = 1, offset = 17. The span is
				// half-open, so an edit that starts exactly at a field's end counts as part of
				// that field.
				do { offset += addressFields[++i].Length; }
				while (off > offset);

				// The edit is treated as local only when its last changed character in the old
				// text also lies inside the same field. An edit crossing a field boundary makes
				// the layout ambiguous, and the fixed-length spans are no longer trusted.
				if ((lastData.Length - roff - 1 < offset) && (lastData.Length - roff - 1 >= offset - addressFields[i].Length))
				{
					// in range
					int original = addressFields[i].Length;
					// Only the edited field absorbs the growth or shrinkage, so the lengths still
					// add up to lastData.Length. GetAddress relies on this when it cuts lastData
					// into spans by those lengths.
					addressFields[i].Length += update.Length - lastData.Length;

					if (addressFields[i].SingleLine)
					{
						//look for an edit involving a new line (including for the next field)
						string modified = update.Substring(offset - original, addressFields[i].Length).Trim();

						string delimiter = Environment.NewLine;
						int count = 0;

						for (int j = 0; j <= modified.Length - delimiter.Length; j++)
						{
							if (delimiter.Equals(modified.Substring(j, delimiter.Length)))
								count++;
						}

						if (count > 0)
							ambiguous = true;
					}
				}
				else
				{
					// out of range
					ambiguous = true;
				}
			}

			// In ambiguous mode the text is simply stored. Once set, ambiguous never resets, so
			// all later reads guess the fields.
			lastData = update;
			changed = true;
		}

		/// <summary>
		/// Get if request has changed.
		/// </summary>
		public bool HasChanged
		{
			get
			{
				return changed;
			}
		}

		/// <summary>
		/// Get if request has ambiguous result.
		/// </summary>
		public bool IsAmbiguous
		{
			get
			{
				return ambiguous;
			}
		}
	}
}
