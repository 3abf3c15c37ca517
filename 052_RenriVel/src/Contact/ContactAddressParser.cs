using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace RenriVel.Contact;

/// <summary>
///   A <see cref="ContactAddress" /> instance parser.
/// </summary>
/// <remarks>
///   <para>
///     This object parses a <see cref="ContactAddress" /> object into a format
///     suitable for presentation.
///   </para>
/// </remarks>
public sealed partial class ContactAddressParser
{
  private bool changed;
  private bool ambiguous;
  private string lastData = string.Empty;
  private string geo = string.Empty;
  private readonly List<AddressField> addressFields;

  /// <summary>
  ///   Initializes a new instance of the <see cref="ContactAddressParser"/>
  ///   class.
  /// </summary>
  public ContactAddressParser()
  {
    this.addressFields = new List<AddressField>();

    int addressOrder = -1;

    // A neutral parent culture of "en" covers en-US, en-GB and the like, and picks order 0.
    if (CultureInfo.CurrentCulture.Parent.Name == "en")
    {
      // English culture.

      addressOrder = 0;
    }
    else
    {
      switch (CultureInfo.CurrentCulture.Name)
      {
        case "cs-CZ":
        case "ru-RU":
        case "sk-SK":
          // Czech, Russian and Slovak cultures.

          addressOrder = 1;
          break;

        default:
          // ISO (and quite a few other) cultures.

          addressOrder = 2;
          break;
      }
    }

    switch (addressOrder)
    {
      case 0:
        // English culture.

        this.addressFields.AddRange(new AddressField[]
        {
          new AddressField(true , AddressFieldNames.MailingName , false),
          new AddressField(false, AddressFieldNames.Street      , false),
          new AddressField(true , AddressFieldNames.City        , true ),
          new AddressField(true , AddressFieldNames.County      , true ),
          new AddressField(true , AddressFieldNames.Zip         , false),
          new AddressField(true , AddressFieldNames.Country     , false)
        });

        break;

      case 1:
        // Czech, Russian and Slovak cultures.

        this.addressFields.AddRange(new AddressField[]
        {
          new AddressField(true , AddressFieldNames.MailingName , false),
          new AddressField(false, AddressFieldNames.Street      , false),
          new AddressField(false, AddressFieldNames.City        , false),
          new AddressField(true , AddressFieldNames.Zip         , false),
          new AddressField(true , AddressFieldNames.County      , false),
          new AddressField(true , AddressFieldNames.Country     , false)
        });

        break;

      default:
        // Order 2 puts Zip before City on one line, as in "12345 City".
        this.addressFields.AddRange(new AddressField[]
        {
          new AddressField(true , AddressFieldNames.MailingName , false),
          new AddressField(false, AddressFieldNames.Street      , false),
          new AddressField(true , AddressFieldNames.Zip         , true ),
          new AddressField(true , AddressFieldNames.City        , false),
          new AddressField(true , AddressFieldNames.County      , false),
          new AddressField(true , AddressFieldNames.Country     , false)
        });

        break;
    }
  }

  /// <summary>
  ///   Initializes a new instance of the <see cref="ContactAddressParser"/>
  ///   class.
  /// </summary>
  /// <param name="address">
  ///   A <see cref="ContactAddress"/> object.
  /// </param>
  public ContactAddressParser(ContactAddress address)
      : this()
  {
    if (address != null)
    {
      this.geo = address.GEO;

      // appendIndex marks the field that is joined to the previous one with appendNextDelimiter
      // instead of a line break.
      int appendIndex = -1;
      string appendDelimiter = string.Empty;

      for (int index = 0; index < this.addressFields.Count; index++)
      {
        AddressField addressField = this.addressFields[index];

        string append;

        switch (addressField.FieldName)
        {
          case AddressFieldNames.City:
            append = address.City;
            break;

          case AddressFieldNames.Country:
            append = address.Country;
            break;

          case AddressFieldNames.County:
            append = address.County;
            break;

          case AddressFieldNames.MailingName:
            append = address.MailingName;
            break;

          case AddressFieldNames.Street:
            append = address.Street;
            break;

          case AddressFieldNames.Zip:
            append = address.Zip;
            break;

          default:
            append = string.Empty;
            break;
        }

        // Stored text uses CRLF so that the single-line check in UpdateData can find
        // Environment.NewLine on Windows.
        append = append.Replace("\n", "\r\n");

        if (!string.IsNullOrEmpty(append))
        {
          if (!string.IsNullOrEmpty(this.lastData))
          {
            // Add a delimiter string.

            append = ((index == appendIndex) ? appendDelimiter : "\r\n") + append;
          }

          if (addressField.AppendNext)
          {
            // Mark next field for forced appending.

            appendIndex = index + 1;
            appendDelimiter = addressField.AppendNextDelimiter;
          }

          // Add the data.

          addressField.Length = append.Length;
          this.lastData += append;
        }
        else
        {
          // No information is available for this address for the given
          // field.

          if ((index == appendIndex) && addressField.AppendNext)
          {
            // Mark next field for forced appending.

            ++appendIndex;
            appendDelimiter = addressField.AppendNextDelimiter;
          }
        }
      }
    }
  }

  /// <summary>
  ///   Parses the data inside of the parser and produces a formatted
  ///   <see cref="ContactAddress"/> object.
  /// </summary>
  public ContactAddress GetAddress()
  {
    return GetAddress(string.Empty);
  }

  /// <summary>
  /// Splits "City, County" on the comma, or "City XX" where the last word is two letters.
  /// </summary>
  private static readonly Regex countyRegexInstance = new Regex(@"^(?<city>.*?)((,\s*(?<county>.*?))|(\s+(?<county>[a-zA-Z]{2}?))),?$", RegexOptions.Compiled);
  private static Regex CountyRegex() => countyRegexInstance;

  /// <summary>
  ///   Parses the data inside of the parser and produces a formatted
  ///   <see cref="ContactAddress"/> object.
  /// </summary>
  /// <param name="purpose">
  ///   An address purpose identifier for the new address object.
  /// </param>
  public ContactAddress GetAddress(string purpose)
  {
    string city = string.Empty;
    string country = string.Empty;
    string county = string.Empty;
    string mailingName = string.Empty;
    string street = string.Empty;
    string zip = string.Empty;

    // Ambiguous text no longer matches the field lengths, so fields are guessed from row shape:
    // which rows contain digits or letters.
    if (this.ambiguous)
    {
      // The address parser could not figure out where's what.

      string[] rows = this.lastData.Split(
          new char[] { '\r', '\n' },
          StringSplitOptions.RemoveEmptyEntries);
      bool[] digits = new bool[rows.Length];
      bool[] letters = new bool[rows.Length];

      Regex countyRegex = CountyRegex();

      // int.MinValue means no row has a digit. The clamps below then move it into 0..1.
      int firstDigitIndex = int.MinValue;
      int lastDigitIndex = int.MinValue;

      for (int i = 0; i < rows.Length; ++i)
      {
        digits[i] = false;
        letters[i] = false;

        foreach (char c in rows[i])
        {
          if (char.IsDigit(c))
          {
            digits[i] = true;

            if (firstDigitIndex == int.MinValue)
            {
              firstDigitIndex = i;
            }

            lastDigitIndex = i;
          }
          else if (char.IsLetter(c))
          {
            letters[i] = true;
          }

          // Once a row has both kinds of character, nothing more can change for it.
          if (letters[i] && digits[i])
          {
            break;
          }
        }
      }

      switch (rows.Length)
      {
        case 0:
          break;

        case 1:
          // Single line, no place for data.

          mailingName = rows[0].Trim();

          break;

        default:
          // Non-trivial cases.

          if (lastDigitIndex < rows.Length - 3)
          {
            lastDigitIndex = rows.Length - 3;
          }

          if (firstDigitIndex > 1)
          {
            firstDigitIndex = 1;
          }
          if (firstDigitIndex < 0)
          {
            firstDigitIndex = 0;
          }

          if (lastDigitIndex <= firstDigitIndex)
          {
            // Fixed layouts for short inputs whose digits gave no usable range. For example, two
            // rows become street 0 and zip row 1.
            switch (rows.Length)
            {
              case 2:
                firstDigitIndex = 0;
                lastDigitIndex = firstDigitIndex + 1;
                break;

              case 3:
                if (digits[0])
                {
                  firstDigitIndex = 0;
                  lastDigitIndex = firstDigitIndex + 1;
                }
                else
                {
                  firstDigitIndex = 1;
                  lastDigitIndex = firstDigitIndex + 1;
                }
                break;
              case 4:
                firstDigitIndex = 0;
                lastDigitIndex = firstDigitIndex + 2;
                break;
            }
          }

          // A row with letters and digits holds city and zip together, so the street ends on it.
          // Otherwise the row before it is the city.
          int streetIndexEnd = letters[lastDigitIndex] ?
              lastDigitIndex :
              (lastDigitIndex - 1);
          if (streetIndexEnd == firstDigitIndex && firstDigitIndex > 0)
          {
            if (digits[0])
            {
              --firstDigitIndex;
            }
            else
            {
              ++streetIndexEnd;
            }
          }
          // More than one street row, or a name row without digits followed by a row with digits,
          // means row 0 is the mailing name.
          if (((streetIndexEnd - firstDigitIndex) > 1) ||
              (firstDigitIndex == 0 && digits[0] == false && digits[1]))
          {
            firstDigitIndex = 1;
          }

          if (firstDigitIndex > 0)
          {
            mailingName = rows[0].Trim();
          }

          string streetData = string.Empty;

          for (int i = firstDigitIndex; i < streetIndexEnd; ++i)
          {
            streetData += Environment.NewLine + rows[i].Trim();
          }

          street = streetData.Trim();

          if (streetIndexEnd != lastDigitIndex)
          {
            city = rows[streetIndexEnd].Trim();
            zip = rows[lastDigitIndex].Trim();
          }
          else
          {
            if (digits[lastDigitIndex] && !letters[lastDigitIndex])
            {
              zip = rows[lastDigitIndex].Trim();
            }
            else if (!digits[lastDigitIndex] && letters[lastDigitIndex])
            {
              city = rows[lastDigitIndex].Trim();
            }
            else
            {
              string cityZip = rows[lastDigitIndex].Trim();

              string[] blocks = cityZip.Split(
                  ' ',
                  StringSplitOptions.RemoveEmptyEntries);

              if (blocks.Length > 0)
              {
                bool[] blockDigits = new bool[blocks.Length];
                bool[] blockLetters = new bool[blocks.Length];

                for (int index = 0; index < blocks.Length; ++index)
                {
                  foreach (char c in blocks[index])
                  {
                    if (char.IsDigit(c))
                    {
                      blockDigits[index] = true;
                    }
                    else if (char.IsLetter(c))
                    {
                      blockLetters[index] = true;
                    }

                    if (blockLetters[index] && blockDigits[index])
                    {
                      break;
                    }
                  }
                }

                // numberIndex counts the digit words at the start or end of the line that belong
                // to the zip. More digit words join only if longer than 2 characters.
                int numberIndex = 0;
                bool numberFirst = false;
                if (blockDigits[0])
                {
                  numberIndex = 1;
                  numberFirst = true;

                  for (int index = 1; index < blocks.Length; ++index)
                  {
                    if (blockDigits[index] && blocks[index].Length > 2)
                    {
                      ++numberIndex;
                    }
                    else
                    {
                      break;
                    }
                  }
                }
                // A trailing digit block overrides a leading one, and numberFirst stays as it was.
                if (blockDigits[blockDigits.Length - 1])
                {
                  numberIndex = 1;

                  for (int index = blocks.Length - 2; index >= 0; --index)
                  {
                    if (blockDigits[index] && blocks[index].Length > 2)
                    {
                      ++numberIndex;
                    }
                    else
                    {
                      break;
                    }
                  }
                }

                if (numberIndex > 0)
                {
                  // Found something.

                  int wordCount = 0;
                  bool currentWord = false;

                  if (numberFirst)
                  {
                    int length = 0;

                    // Counts characters until numberIndex words have passed. For "12345 Prague",
                    // the zip is "12345" and the city is "Prague".
                    for (int index = 0; index < cityZip.Length; ++index)
                    {
                      ++length;

                      if (char.IsWhiteSpace(cityZip[index]))
                      {
                        currentWord = false;

                        if (wordCount == numberIndex)
                        {
                          break;
                        }
                      }
                      else
                      {
                        if (!currentWord)
                        {
                          currentWord = true;
                          ++wordCount;
                        }
                      }
                    }

                    zip = cityZip.AsSpan(0, length).Trim().ToString();
                    city = cityZip.AsSpan(length).Trim().ToString();
                  }
                  else
                  {
                    int length = cityZip.Length;

                    for (int index = cityZip.Length - 1; index >= 0; --index)
                    {
                      --length;

                      if (char.IsWhiteSpace(cityZip[index]))
                      {
                        currentWord = false;

                        if (wordCount == numberIndex)
                        {
                          break;
                        }
                      }
                      else
                      {
                        if (!currentWord)
                        {
                          currentWord = true;
                          ++wordCount;
                        }
                      }
                    }

                    city = cityZip.AsSpan(0, length).Trim().ToString();
                    zip = cityZip.AsSpan(length).Trim().ToString();
                  }
                }
                else
                {
                  // No idea.

                  city = cityZip;
                }
              }
            }
          }

          // Rows after the zip row are country (last) and then county (second-to-last). Otherwise
          // the county is taken from the city line.
          if (rows.Length - lastDigitIndex > 1)
          {
            country = rows[rows.Length - 1].Trim();
          }
          if (rows.Length - lastDigitIndex > 2)
          {
            county = rows[rows.Length - 2].Trim();
          }
          else
          {
            Match countyMatch = countyRegex.Match(city);
            if (countyMatch.Success)
            {
              city = countyMatch.Groups["city"].Value;
              county = countyMatch.Groups["county"].Value;
            }
          }

          break;
      }
    }
    else
    {
      // Normal parsing according to order specified in the constructor.

      int fieldIndex = 0;
      foreach (AddressField addressField in this.addressFields)
      {
        // Cuts lastData by the stored field lengths in the culture order. This holds only while
        // the lengths still add up to the text.
        string fieldData = this.lastData.AsSpan(
            fieldIndex,
            addressField.Length).Trim().ToString();
        fieldIndex += addressField.Length;

        switch (addressField.FieldName)
        {
          case AddressFieldNames.City:
            city = fieldData;
            break;

          case AddressFieldNames.Country:
            country = fieldData;
            break;

          case AddressFieldNames.County:
            county = fieldData;
            break;

          case AddressFieldNames.MailingName:
            mailingName = fieldData;
            break;

          case AddressFieldNames.Street:
            street = fieldData;
            break;

          case AddressFieldNames.Zip:
            zip = fieldData;
            break;
        }
      }
    }

    // Converts CRLF back to LF, reversing the conversion made when the fields were loaded.
    return new ContactAddress(
        mailingName.Replace("\r\n", "\n"),
        street.Replace("\r\n", "\n"),
        city.Replace("\r\n", "\n"),
        county.Replace("\r\n", "\n"),
        country.Replace("\r\n", "\n"),
        zip.Replace("\r\n", "\n"),
        purpose,
        string.Empty,
        this.geo);
  }

  /// <summary>
  ///   Returns the data inside of the parser.
  /// </summary>
  public string GetData()
  {
    return this.lastData;
  }

  /// <summary>
  ///   The location of the address in GEO representation.
  /// </summary>
  public string GEO
  {
    get
    {
      return this.geo;
    }

    set
    {
      if (this.geo != value)
      {
        this.geo = value;
        this.changed = true;
      }
    }
  }

  /// <summary>
  ///   Parses a new set of address data.
  /// </summary>
  /// <param name="update">
  ///   The new contact address multi-line string.
  /// </param>
  public void UpdateData(string update)
  {
    // String.Equals throws on null, so update must not be null.
    if (update.Equals(this.lastData))
    {
      // Nothing to see here.

      return;
    }

    if (this.ambiguous == false)
    {
      // Try to guess what did the user type.

      int lengthMin = Math.Min(update.Length, this.lastData.Length);

      int startIndex = 0;
      // startIndex is the length of the common prefix and endIndex the length of the common suffix
      // between the old and new text.
      while (startIndex < lengthMin && update[startIndex] == this.lastData[startIndex])
      {
        ++startIndex;
      }

      int endIndex = 0;
      while (endIndex < lengthMin && update[update.Length - endIndex - 1] == this.lastData[^(endIndex + 1)])
      {
        ++endIndex;
      }

      int fieldIndex = -1;
      int length = 0;
      // Finds the field that contains the first changed character. If startIndex runs past the
      // total length, the index goes out of range and throws.
      do
      {
        length += this.addressFields[++fieldIndex].Length;
      } while (length < startIndex);

      // The edit must also end inside the same field. Only then can it be absorbed by changing
      // that field's length.
      if ((this.lastData.Length - endIndex - 1 < length) &&
          (this.lastData.Length - endIndex - 1 >= length - this.addressFields[fieldIndex].Length))
      {
        // This is about the same field so update the field length and all
        // should be fine.

        int lengthHere = this.addressFields[fieldIndex].Length;
        this.addressFields[fieldIndex].Length +=
            update.Length - this.lastData.Length;

        if (this.addressFields[fieldIndex].SingleLine)
        {
          ReadOnlySpan<char> newAddress = update.AsSpan(length - lengthHere, this.addressFields[fieldIndex].Length).Trim();
          ReadOnlySpan<char> newLine = Environment.NewLine.AsSpan();

          int newLines = 0;

          // Any new line break inside a single-line field makes the field layout unknown, so the
          // parser switches to ambiguous mode.
          for (int index = 0; index <= newAddress.Length - newLine.Length; ++index)
          {
            if (newLine.Equals(newAddress.Slice(index, newLine.Length), StringComparison.Ordinal))
            {
              ++newLines;
            }
          }

          if (newLines > 0)
          {
            // Ouch, a new row in a single line of address type. Meaning we
            // don't know where it originally went and shouldn't try to build
            // it back.

            this.ambiguous = true;
          }
        }
      }
      else
      {
        // Well, this is difficult. The addresses may be ambiguous and the
        // parser might not do a good job. Hopefully, things can manage all the
        // times as the layout seems predictable and consistent throughout
        // addresses.

        this.ambiguous = true;
      }
    }

    // Finally store the result.

    this.lastData = update;
    // Once ambiguous, the parser stays ambiguous for its lifetime, and the field lengths are no
    // longer updated.
    this.changed = true;
  }

  /// <summary>
  ///   Gets a value indicating whether the state of the parser has changed
  ///   since the last edit.
  /// </summary>
  public bool HasChanged
  {
    get
    {
      return this.changed;
    }
  }

  /// <summary>
  ///   Gets a value indicating whether the address edit was appropriately
  ///   interpretable using the parser.
  /// </summary>
  public bool IsAmbiguous
  {
    get
    {
      return this.ambiguous;
    }
  }

  // Enumeration AddressFieldNames: Address data field names.

  private enum AddressFieldNames
  {
    City,
    Country,
    County,
    MailingName,
    Street,
    Zip
  }

  // Class AddressField: Describes an address field data structure.

  private class AddressField
  {
    // NOTE: Those fields are settable only in the constructor and reading
    // them should be thread safe.

    public readonly AddressFieldNames FieldName;
    public readonly bool AppendNext;
    public readonly bool SingleLine;
    public readonly string AppendNextDelimiter;

    // Field length is read and written from/to only one thread so safety is
    // not required.

    public int Length;

    public AddressField(
        bool singleLine,
        AddressFieldNames field, bool appendNext)
    {
      this.SingleLine = singleLine;
      this.FieldName = field;
      this.AppendNext = appendNext;
      // Fields without an explicit delimiter join the next field with a single space.
      this.AppendNextDelimiter = " ";
    }

    public AddressField(
        bool singleLine,
        AddressFieldNames field, bool appendNext, string appendNextDelimiter)
    {
      this.SingleLine = singleLine;
      this.FieldName = field;
      this.AppendNext = appendNext;
      this.AppendNextDelimiter = appendNextDelimiter;
    }
  }
}
