/*
 * ContactAddress is an immutable address value whose constructor rejects null parts and any
 * preference outside 1 to 100. TryParse sends free text through a new ContactAddressParser and
 * keeps its result. WithPurpose, With and WithPreference build changed copies, and two of them
 * hand back the same instance when nothing differs. Equality compares all ten values, while
 * hashing and both ToString forms use only the six postal parts (name, street, city, county,
 * country, zip), skipping empty ones.
 */
using RenriVel.Utils.Text;

using System;
using System.Text;

namespace RenriVel.Contact;

/// <summary>
///   A contact address.
/// </summary>
public sealed class ContactAddress
{
  private readonly string mailingName;
  private readonly string street;
  private readonly string city;
  private readonly string county;
  private readonly string country;
  private readonly string zip;
  private readonly string purpose;
  private readonly string description;
  private readonly string geo;
  private readonly int preference;

  /// <summary>
  ///   Constructs a new contact address object containing the specified data.
  /// </summary>
  public ContactAddress(
      string mailingName,
      string street,
      string city,
      string county,
      string country,
      string zip,
      string purpose,
      string description,
      string geo,
      int preference)
  {
    if (mailingName == null)
      throw new ArgumentNullException(nameof(mailingName));
    if (street == null)
      throw new ArgumentNullException(nameof(street));
    if (city == null)
      throw new ArgumentNullException(nameof(city));
    if (county == null)
      throw new ArgumentNullException(nameof(county));
    if (country == null)
      throw new ArgumentNullException(nameof(country));
    if (zip == null)
      throw new ArgumentNullException(nameof(zip));
    if (purpose == null)
      throw new ArgumentNullException(nameof(purpose));
    if (description == null)
      throw new ArgumentNullException(nameof(description));
    if (geo == null)
      throw new ArgumentNullException(nameof(geo));
    // Pattern bounds are inclusive, so 1 and 100 pass while 0 or 101 throw; the shorter
    // constructor supplies 100.
    if (preference is < 1 or > 100)
      throw new ArgumentOutOfRangeException(nameof(preference));

    this.mailingName = mailingName;
    this.street = street;
    this.city = city;
    this.county = county;
    this.country = country;
    this.zip = zip;
    this.purpose = purpose;
    this.description = description;
    this.geo = geo;
    this.preference = preference;
  }

  /// <summary>
  ///   Constructs a new contact address object containing the specified data.
  /// </summary>
  public ContactAddress(
      string mailingName,
      string street,
      string city,
      string county,
      string country,
      string zip,
      string purpose,
      string description,
      string geo) : this(mailingName, street, city, county, country, zip, purpose, description, geo, 100) { }

  /// <summary>
  /// Returns true whenever it returns, so callers cannot use the result to detect bad input; only
  /// FormatException is caught and any other exception propagates.
  /// </summary>
  public static bool TryParse(string text, out ContactAddress address)
  {
    ContactAddressParser parser = new();

    try
    {
      // A fresh parser has empty stored data and zero field lengths, so any non-empty text marks
      // it ambiguous and GetAddress splits the rows heuristically; empty text matches the stored
      // data and yields an all-empty address.
      parser.UpdateData(text);
      address = parser.GetAddress();
    }
    catch (FormatException)
    {
      // Fallback keeps the whole input as the street so no text is lost; purpose, description and
      // geo stay empty and preference becomes 100.
      address = new ContactAddress(
          string.Empty,
          text,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty);
    }
    return true;
  }

  public string MailingName
  {
    get
    {
      return this.mailingName;
    }
  }

  public string Street
  {
    get
    {
      return this.street;
    }
  }

  public string City
  {
    get
    {
      return this.city;
    }
  }

  public string County
  {
    get
    {
      return this.county;
    }
  }

  public string Country
  {
    get
    {
      return this.country;
    }
  }

  public string Zip
  {
    get
    {
      return this.zip;
    }
  }

  public string Purpose
  {
    get
    {
      return this.purpose;
    }
  }

  public string Description
  {
    get
    {
      return this.description;
    }
  }

  public string GEO
  {
    get
    {
      return this.geo;
    }
  }

  public int Preference
  {
    get
    {
      return this.preference;
    }
  }

  public ContactAddress WithPurpose(string purpose)
  {
    // Both the stored purpose and the argument are compared by value, so an equal string returns
    // this instance; a null purpose reaches the constructor and throws.
    return (purpose == this.purpose) ?
      this :
      new ContactAddress(
        MailingName,
        Street,
        City,
        County,
        Country,
        Zip,
        purpose,
        Description,
        GEO,
        Preference);
  }

  /// <summary>
  ///   A copy with the given parts changed; parts left null are kept.
  /// </summary>
  public ContactAddress With(string mailingName = null, string street = null, string city = null, string county = null, string country = null, string zip = null)
  {
    // Null means "keep", so clearing a part requires passing string.Empty; purpose, description,
    // geo and preference are always carried over.
    return new ContactAddress(mailingName ?? MailingName, street ?? Street, city ?? City, county ?? County, country ?? Country, zip ?? Zip, Purpose, Description, GEO, Preference);
  }

  public ContactAddress WithPreference(int preference)
  {
    // A new value still goes through the constructor's 1 to 100 check.
    return (preference == Preference) ?
      this :
      new ContactAddress(
        MailingName,
        Street,
        City,
        County,
        Country,
        Zip,
        Purpose,
        Description,
        GEO,
        preference);
  }

  public bool IsEmpty()
  {
    // Preference is ignored, so an address with only a preference set still counts as empty; parts
    // are never null, so this is effectively an emptiness test.
    return
      string.IsNullOrEmpty(MailingName) &&
      string.IsNullOrEmpty(Street) &&
      string.IsNullOrEmpty(City) &&
      string.IsNullOrEmpty(County) &&
      string.IsNullOrEmpty(Country) &&
      string.IsNullOrEmpty(Zip) &&
      string.IsNullOrEmpty(Purpose) &&
      string.IsNullOrEmpty(Description) &&
      string.IsNullOrEmpty(GEO);
  }

  public override bool Equals(object obj)
  {
    if (ReferenceEquals(this, obj))
    {
      return true;
    }

    ContactAddress o = obj as ContactAddress;
    if (o is null)
    {
      return false;
    }

    // String parts compare ordinally, so "Oslo" and "oslo" differ.
    return
      MailingName == o.MailingName &&
      Street == o.Street &&
      City == o.City &&
      County == o.County &&
      Country == o.Country &&
      Zip == o.Zip &&
      Purpose == o.Purpose &&
      Description == o.Description &&
      GEO == o.GEO &&
      Preference == o.Preference;
  }

  public override int GetHashCode()
  {
    // Equal objects give equal ToString output and so equal hashes; addresses differing only in
    // purpose, description, geo or preference collide, which is allowed.
    return ToString().GetHashCode();
  }

  public override string ToString()
  {
    StringBuilder builder = StringBuilderCache.Acquire(16);

    if (!string.IsNullOrEmpty(this.mailingName))
      builder.AppendLine(this.mailingName);
    if (!string.IsNullOrEmpty(this.street))
      builder.AppendLine(this.street);
    if (!string.IsNullOrEmpty(this.city))
      builder.AppendLine(this.city);
    if (!string.IsNullOrEmpty(this.county))
      builder.AppendLine(this.county);
    if (!string.IsNullOrEmpty(this.country))
      builder.AppendLine(this.country);
    if (!string.IsNullOrEmpty(this.zip))
      builder.AppendLine(this.zip);

    // TrimEnd drops the newline left by the last AppendLine, so city "Oslo" plus zip "0150" gives
    // two lines with no trailing break.
    return StringBuilderCache.GetStringAndRelease(builder).TrimEnd();
  }

  /// <summary>
  ///   Get the string representation of the current address.
  /// </summary>
  /// <param name="singleline">
  ///   Whether to return a one-line string.
  /// </param>
  public string ToString(bool singleline)
  {
    // Multi-line output is just the parameterless ToString.
    if (!singleline)
    {
      return ToString();
    }

    StringBuilder builder = StringBuilderCache.Acquire(16);

    if (!string.IsNullOrEmpty(this.mailingName))
      builder.Append(this.mailingName).Append(", ");
    if (!string.IsNullOrEmpty(this.street))
      builder.Append(this.street).Append(", ");
    if (!string.IsNullOrEmpty(this.city))
      builder.Append(this.city).Append(", ");
    if (!string.IsNullOrEmpty(this.county))
      builder.Append(this.county).Append(", ");
    if (!string.IsNullOrEmpty(this.country))
      builder.Append(this.country).Append(", ");
    if (!string.IsNullOrEmpty(this.zip))
      builder.Append(this.zip).Append(", ");

    // Every append adds a non-empty part plus ", ", so a length above 1 means at least one part is
    // present; for an empty address the builder stays empty and this is skipped.
    if (builder.Length > 1)
    {
      // Removes the final ", ": "Oslo, 0150, " becomes "Oslo, 0150".
      builder.Length -= 2;
    }

    return StringBuilderCache.GetStringAndRelease(builder);
  }
}
